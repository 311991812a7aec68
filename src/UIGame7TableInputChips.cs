/*
 * Runs an on-screen numeric keypad that builds a positive whole number digit by digit in mNowNum
 * and shows it through StringUtils.FormatBalanceStr. Init or InitButtons must run first to wire
 * the buttons, and OpenPage or ResetInput then clears the value. OK hides the panel and passes the
 * number to onInputOk, while close hides it and passes 0 to onInputClose.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game7
{
	public class UIGame7TableInputChips : MonoBehaviour
	{
		public delegate void InputOk_Delegate(long num);

		public InputOk_Delegate onInputOk;

		public InputOk_Delegate onInputClose;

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

		private void HandDeleteEvent()
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_CLICK2);
			// Integer division drops the last digit, so 1234 becomes 123, and 0 stays 0.
			mNowNum /= 10L;
			SetNumShow();
		}

		private void Start()
		{
		}

		private void Update()
		{
		}

		/// <summary>
		/// Each call adds the handlers again, so wire a given instance through only one of Init or
		/// InitButtons, once.
		/// </summary>
		public void Init()
		{
			for (int i = 0; i < mNumberButton.Length; i++)
			{
				EventTriggerListener.Get(mNumberButton[i].gameObject).onClick += HandNumberEvent;
			}
			mCloseBtn.onClick.AddListener(HandCloseEvent);
			mOkBtn.onClick.AddListener(HandOKEvent);
			mDeleteBtn.onClick.AddListener(HandDeleteEvent);
			mNumText.text = string.Empty;
		}

		public void InitButtons()
		{
			for (int i = 0; i < mNumberButton.Length; i++)
			{
				EventTriggerListener.Get(mNumberButton[i].gameObject).onClick += HandNumberEvent;
			}
			mCloseBtn.onClick.AddListener(HandCloseEvent);
			mOkBtn.onClick.AddListener(HandOKEvent);
			mDeleteBtn.onClick.AddListener(HandDeleteEvent);
			mNumText.text = string.Empty;
		}

		public void ResetInput()
		{
			mNowNum = 0L;
			SetNumShow();
		}

		public void OpenPage()
		{
			mNowNum = 0L;
			SetNumShow();
		}

		private void HandOKEvent()
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_CLICK2);
			// A value of zero is rejected with a localized tip shown for 2 seconds, and the panel
			// stays open.
			if (mNowNum > 0)
			{
				gameObject.SetActive(false);
				if (onInputOk != null)
				{
					onInputOk(mNowNum);
				}
			}
			else
			{
				UIGame7Root.Instance.ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_INPUT_ERROR), 2f);
			}
		}

		private void HandCloseEvent()
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_CLICK2);
			gameObject.SetActive(false);
			if (onInputClose != null)
			{
				onInputClose(0L);
			}
		}

		private void HandNumberEvent(GameObject go, PointerEventData eventData)
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LocalSound.ROULETTE_CLICK2);
			// The cap checks the length of the formatted display string, not the digit count of
			// mNowNum.
			if (mNumText.text.Length < 18)
			{
				// The digit comes from the button GameObject's name, so each keypad button must be
				// named with a single digit; for example, 12 followed by a press on "5" gives 125.
				int num = int.Parse(go.name);
				mNowNum = mNowNum * 10 + num;
				SetNumShow();
			}
		}

		private void SetNumShow()
		{
			// Zero shows as an empty field rather than "0".
			if (mNowNum == 0)
			{
				mNumText.text = string.Empty;
			}
			else
			{
				mNumText.text = StringUtils.FormatBalanceStr(mNowNum);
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
