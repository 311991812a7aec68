/*
 * Implements a numeric keypad for typing a positive whole amount. Init wires the buttons: each
 * digit press shifts the running value one decimal place left and appends the digit, and delete
 * drops the last digit. The value lives only in mNowNum and is redrawn by RefreshNumText after
 * every change. OK passes it to onInputOk and hides the pad only when it is above zero, while
 * close hides the pad and reports 0 through onInputClose.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game13
{
	public class UIGame13TableInputChips : MonoBehaviour
	{
		public delegate void InputHandler(long num);

		public InputHandler onInputOk;

		public InputHandler onInputClose;

		[SerializeField]
		private Button mCloseBtn;

		[SerializeField]
		private Button mOkBtn;

		[SerializeField]
		private Button mDeleteBtn;

		[SerializeField]
		private Button[] mNumberButton;

		[SerializeField]
		private Text mNumText;

		private long mNowNum;

		private void RefreshNumText()
		{
			// Zero shows a blank field rather than "0", so an empty pad reads as no input.
			if (mNowNum == 0L)
			{
				mNumText.text = string.Empty;
			}
			else
			{
				mNumText.text = StringUtils.FormatBalanceStr(mNowNum);
			}
		}

		/// <summary>
		/// Must run once before the pad is used; calling it again would add every listener a second
		/// time.
		/// </summary>
		public void Init()
		{
			for (int i = 0; i < mNumberButton.Length; i++)
			{
				EventTriggerListener.Get(mNumberButton[i].gameObject).onClick += OnNumberClick;
			}
			mCloseBtn.onClick.AddListener(OnCloseClick);
			mOkBtn.onClick.AddListener(OnOkClick);
			mDeleteBtn.onClick.AddListener(OnDeleteClick);
			mNumText.text = string.Empty;
		}

		public void ResetInput()
		{
			mNowNum = 0L;
			RefreshNumText();
		}

		private void OnNumberClick(GameObject button, PointerEventData eventData)
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.SICBO_CLICK);
			// The limit counts characters of the formatted text rather than digits.
			if (mNumText.text.Length < 18)
			{
				// Each digit button's GameObject name is its digit, e.g. 12 followed by the button
				// named "3" gives 12 * 10 + 3 = 123.
				int num = int.Parse(button.name);
				mNowNum = mNowNum * 10 + num;
				RefreshNumText();
			}
		}

		private void OnCloseClick()
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.SICBO_CLICK);
			base.gameObject.SetActive(false);
			if (onInputClose != null)
			{
				onInputClose(0L);
			}
		}

		private void OnDeleteClick()
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.SICBO_CLICK);
			// Integer division drops the last digit, e.g. 123 becomes 12, and 0 stays 0.
			mNowNum /= 10L;
			RefreshNumText();
		}

		private void OnOkClick()
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.SICBO_CLICK);
			if (mNowNum > 0)
			{
				base.gameObject.SetActive(false);
				if (onInputOk != null)
				{
					onInputOk(mNowNum);
				}
			}
			else
			{
				UIGame13Root.GetInstance().ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME13_PROMPT_INPUT_ERROR), 2f);
			}
		}

		private void OnDestroy()
		{
			mCloseBtn.onClick.RemoveAllListeners();
			mOkBtn.onClick.RemoveAllListeners();
			mDeleteBtn.onClick.RemoveAllListeners();
			for (int i = 0; i < mNumberButton.Length; i++)
			{
				EventTriggerListener.Get(mNumberButton[i].gameObject).onClick = null;
			}
			onInputOk = null;
			onInputClose = null;
			mCloseBtn = null;
			mOkBtn = null;
			mDeleteBtn = null;
			mNumberButton = null;
			mNumText = null;
		}
	}
}
