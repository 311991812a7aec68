/*
 * Drives a mail-composing panel. OnEnable wires the back and send buttons and OnDisable unwires
 * them, so each enable cycle registers each handler once. Sending checks the title and then the
 * content, and passes both trimmed to LobbyManager.SendMail. If either field is blank, a localized
 * message is shown in a tips page instead. SelectOneMailTitle lets other code prefill the title
 * field.
 */
using FenbeNex;
using System;
using UnityEngine;
using UnityEngine.UI;
public class UISendMailPage : MonoBehaviour {
	[SerializeField]
	Button mBackButton;
	[SerializeField]
	Button mSendButton;
	[SerializeField]
	InputField mTitleInputField;
    [SerializeField]
	InputField mContentField;
	void Start () {
		
	}

	public UISendMailPage(){}
			
	void OnDisable()
	{
		mBackButton.onClick.RemoveListener (BackButtonClick);
		mSendButton.onClick.RemoveListener (SendButtonClick);
	}
	void OnEnable()
	{
		mBackButton.onClick.AddListener (BackButtonClick);
		mSendButton.onClick.AddListener (SendButtonClick);
	}
	//检查字符穿是否只是空格
	bool CheckIsOnlyTrim(string mString)
	{
		if(mString == null)
		{
			return false;
		}
		if(mString.Trim().Length < 1)
		{
			return false;
		}
		return true;
	}
	//关闭yj
	void BackButtonClick()
	{
		Debug.Log("关闭发送邮件");
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
		UIManager.RemovePageByName(UIManager.S_SENDMAILPAGE_VERTICAL);
	}
	//填入发送项
	public void SelectOneMailTitle(string title)
	{
		mTitleInputField.text = title;
	}
	//发送服务器
	void SendButtonClick()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
		string errorString = null;
		//检查title是否为空
		if(!CheckIsOnlyTrim(mTitleInputField.text))
		{
			errorString = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_MAIL_INSERT_MESSAGE_TITLE_NOT_NULL);
		}
		//检查内容是否为空
		else if(!CheckIsOnlyTrim(mContentField.text))
		{
			errorString = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_MAIL_INSERT_MESSAGE_MESSAGE_NOT_NULL);
		}
		//如果没有错误信息
		if(errorString == null)
		{
			//发送服务器发送信息
			LMMonoSingleton<LobbyManager>.GetInstance().SendMail(mTitleInputField.text.Trim(), mContentField.text.Trim());
		}
		//如果有错误信息
		else
		{
			// On error the tips page is opened under the UIManager.S_BIRDS_PARTY_RULE name, and
			// the message is shown only if that page exists and carries a UITipsPage.
			GameObject tipsObj = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
			if(tipsObj != null)
			{
				UITipsPage tipsPage = tipsObj.GetComponent<UITipsPage>();
				if(tipsPage != null)
				{
					tipsPage.OpenTipsPage (errorString, 1f);
				}
			}
		}
		Debug.Log("发送邮件");
	}

	void OnDestroy()
	{
		mBackButton = null;
		mSendButton = null;
		mTitleInputField = null;
		mContentField = null;
	}
}
