/*
 * Reports presses on a table chip spot and shows its info popup while it is held. Pointer down
 * fires onTableChipsPress and places the popup at the touch point, and pointer up fires
 * onTableChipsExit and hides the popup.
 */
using Game13;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIGame13TableChipsPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public delegate void ChipsHandler(int chipIndex);

	public ChipsHandler onTableChipsPress;

	public ChipsHandler onTableChipsExit;

	private bool mIsPressed;

	public int ChipIndex { get; set; }

	internal bool IsSpecialChip { get; set; }

	public void OnPointerDown(PointerEventData eventData)
	{
		// mIsPressed stops the press callback from firing again until OnPointerUp resets it.
		if (!mIsPressed)
		{
			if (onTableChipsPress != null)
			{
				onTableChipsPress(ChipIndex);
			}
			mIsPressed = true;
		}
		if (!UIGame13Root.GetInstance())
		{
			return;
		}
		Vector3 worldPos = new Vector3();
		// Converts the screen touch point to a world position on the parent's RectTransform plane,
		// and when the conversion fails no popup is shown.
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(base.transform.parent.gameObject.GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out worldPos))
		{
			UIGame13Root.GetInstance().ShowSpotInfo(ChipIndex, false, IsSpecialChip, worldPos);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		mIsPressed = false;
		if (onTableChipsExit != null)
		{
			onTableChipsExit(ChipIndex);
		}
		if ((bool)UIGame13Root.GetInstance())
		{
			UIGame13Root.GetInstance().HideSpotInfo();
		}
	}
}
