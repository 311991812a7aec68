/*
 * Shows a dialog with a title and body text and wires its four buttons: the OK button plays a
 * click sound, hides the box and then runs the caller's callback, while the cancel, background and
 * close buttons only play the sound and hide. Each show clears every button's listeners before
 * adding new ones, so reopening the box never stacks handlers. CloseBox and HideBox clear them
 * too, but a button press only deactivates the object and leaves its listeners in place until the
 * next show or close.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game7
{
	public class UIGame7Box : MonoBehaviour
	{
		private void Start()
		{
		}

		public bool IsOpen
		{
			get
			{
				// Reads activeSelf, the object's own flag, so this can be true while a parent
				// object is inactive.
				return base.gameObject.activeSelf;
			}
		}

		public void CloseBox()
		{
			base.gameObject.SetActive(false);
			this.mButtonOk.onClick.RemoveAllListeners();
			this.mBuutonCancle.onClick.RemoveAllListeners();
			this.mBkgClick.onClick.RemoveAllListeners();
			this.mButtonClose.onClick.RemoveAllListeners();
		}

		public void ShowBox(string title, string content, UIGame7Box.OnClick okEvent)
		{
			base.gameObject.SetActive(true);
			this.mTitleText.text = title;
			this.mContenText.text = content;
			this.mButtonOk.onClick.RemoveAllListeners();
			this.mBuutonCancle.onClick.RemoveAllListeners();
			this.mBkgClick.onClick.RemoveAllListeners();
			this.mButtonClose.onClick.RemoveAllListeners();
			// okEvent runs after the box is hidden, so a callback that opens the box again leaves
			// it shown; a null okEvent makes OK act like cancel.
			this.mButtonOk.onClick.AddListener(delegate
			{
				this.PlayClickAndHide();
				if (okEvent != null)
				{
					okEvent();
				}
			});
			this.mBuutonCancle.onClick.AddListener(new UnityAction(this.PlayClickAndHide));
			this.mBkgClick.onClick.AddListener(new UnityAction(this.PlayClickAndHide));
			this.mButtonClose.onClick.AddListener(new UnityAction(this.PlayClickAndHide));
		}

		public bool IsShown
		{
			get
			{
				return base.gameObject.activeSelf;
			}
		}

		public void OpenBox(string title, string content, UIGame7Box.OnClick okEvent)
		{
			base.gameObject.SetActive(true);
			this.mTitleText.text = title;
			this.mContenText.text = content;
			this.mButtonOk.onClick.RemoveAllListeners();
			this.mBuutonCancle.onClick.RemoveAllListeners();
			this.mBkgClick.onClick.RemoveAllListeners();
			this.mButtonClose.onClick.RemoveAllListeners();
			// Same order as in ShowBox: hide first, then the optional callback.
			this.mButtonOk.onClick.AddListener(delegate
			{
				this.PlayClickAndHide();
				if (okEvent != null)
				{
					okEvent();
				}
			});
			this.mBuutonCancle.onClick.AddListener(new UnityAction(this.PlayClickAndHide));
			this.mBkgClick.onClick.AddListener(new UnityAction(this.PlayClickAndHide));
			this.mButtonClose.onClick.AddListener(new UnityAction(this.PlayClickAndHide));
		}

		public void HideBox()
		{
			base.gameObject.SetActive(false);
			this.mButtonOk.onClick.RemoveAllListeners();
			this.mBuutonCancle.onClick.RemoveAllListeners();
			this.mBkgClick.onClick.RemoveAllListeners();
			this.mButtonClose.onClick.RemoveAllListeners();
		}

		private void PlayClickAndHide()
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_CLICK2);
			base.gameObject.SetActive(false);
		}

		private void OnDestroy()
		{
			this.mTitleText = null;
			this.mContenText = null;
			this.mButtonOk = null;
			this.mBuutonCancle = null;
			this.mBkgClick = null;
			this.mButtonClose = null;
		}

		[SerializeField]
		private Text mTitleText;

		[SerializeField]
		private Text mContenText;

		[SerializeField]
		private Button mButtonOk;

		[SerializeField]
		private Button mBuutonCancle;

		[SerializeField]
		private Button mBkgClick;

		[SerializeField]
		private Button mButtonClose;

		/// <summary>
		/// Parameterless callback that ShowBox and OpenBox run when OK is pressed.
		/// </summary>
		public delegate void OnClick();
	}
}
