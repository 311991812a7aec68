/*
 * Turns a press on a table chip into callbacks and a floating info box. On pointer down it reports
 * the chip index once per press, projects the pointer onto the parent rectangle, and asks
 * UIGame7Root to open the box there with the index and both option flags. On pointer up it reports
 * the exit and asks the root to close the box. The mIsPressed flag is shared by both handler pairs
 * and stops repeated downs from re-sending the press callback until an up clears it.
 */
using Game7;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIGame7TableChipsPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IEventSystemHandler
{
    public delegate void TableChipsDelegate(int index);

    /// <summary>
    /// Backing field for both ChipsIndex and Index, so the two properties read and write the same
    /// value.
    /// </summary>
    private int mChipsIndex;

    private bool mFirstOption;

    private bool mSecondOption;

    public TableChipsDelegate onTableChipsPress;

    public TableChipsDelegate onTableChipsExit;

    /// <summary>
    /// True between a down and the next up; it only gates onTableChipsPress, not the opening of the
    /// box.
    /// </summary>
    private bool mIsPressed;

    public int ChipsIndex
    {
        get { return mChipsIndex; }
        set { mChipsIndex = value; }
    }

    public int Index
    {
        get { return mChipsIndex; }
        set { mChipsIndex = value; }
    }

    internal bool IsFirstOption
    {
        get { return mFirstOption; }
        set { mFirstOption = value; }
    }

    internal bool FirstOption
    {
        get { return mFirstOption; }
        set { mFirstOption = value; }
    }

    internal bool IsSecondOption
    {
        get { return mSecondOption; }
        set { mSecondOption = value; }
    }

    internal bool SecondOption
    {
        get { return mSecondOption; }
        set { mSecondOption = value; }
    }

    /// <summary>
    /// Runs the same steps as OnPointerDown but can be called directly, and shares mIsPressed with
    /// it.
    /// </summary>
    public void HandlePointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!mIsPressed && onTableChipsPress != null)
        {
            onTableChipsPress(Index);
        }
        mIsPressed = true;
        if (UIGame7Root.Instance != null)
        {
            UnityEngine.Vector3 vector = new UnityEngine.Vector3();
            // The point is taken in the parent's rectangle plane using the event's enter camera;
            // if the projection fails the box stays closed, although the press callback has
            // already fired.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.parent.gameObject.GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out vector))
            {
                UIGame7Root.Instance.OpenFLoatBoxWillChipsPressDown(Index, FirstOption, SecondOption, vector);
            }
        }
    }

    public void HandlePointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        mIsPressed = false;
        if (onTableChipsExit != null)
        {
            onTableChipsExit(Index);
        }
        if (UIGame7Root.Instance != null)
        {
            UIGame7Root.Instance.CloseFLoatBoxWillChipsPressUp();
        }
    }

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!mIsPressed && onTableChipsPress != null)
        {
            onTableChipsPress(Index);
        }
        mIsPressed = true;
        if (UIGame7Root.Instance != null)
        {
            UnityEngine.Vector3 vector = new UnityEngine.Vector3();
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.parent.gameObject.GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out vector))
            {
                UIGame7Root.Instance.OpenFLoatBoxWillChipsPressDown(Index, FirstOption, SecondOption, vector);
            }
        }
    }

    /// <summary>
    /// Always clears the flag and fires onTableChipsExit, even without a matching down.
    /// </summary>
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        mIsPressed = false;
        if (onTableChipsExit != null)
        {
            onTableChipsExit(Index);
        }
        if (UIGame7Root.Instance != null)
        {
            UIGame7Root.Instance.CloseFLoatBoxWillChipsPressUp();
        }
    }
}
