/*
 * Runs the settings panel: music and sound-effect toggles stored in PlayerPrefs, a language
 * dropdown, logout and close. DataBinding must be called to register the language-refresh
 * listener, fill the dropdown and set the toggle icons from saved state. Choosing a language saves
 * it under LocalStore.KEY_LANGUAGE and raises NotifyEvent_LanguageChange through
 * GlobalEventNotify, and RefreshLanguage answers that event by reloading the panel's labels.
 * Logout goes through an OK/Cancel message box whose callback signs out and switches to the login
 * state. The listener is removed both on close and on destroy.
 */
using FenbeNex;
using System;
using UnityEngine;
using UnityEngine.UI;
public class UISettingPage : MonoBehaviour {

	/// <summary>
	/// Event id shared by the NotifyEvent calls and the RefreshLanguage listener in this class, so
	/// both sides stay on the same channel.
	/// </summary>
	const int NotifyEvent_LanguageChange = 5;

	[SerializeField]
	Sprite mOpenSprite;
	[SerializeField]
	Sprite mCloseSprite;
	[SerializeField]
	Image mMusicImage;
	[SerializeField]
	Image mSoundImage;
	[SerializeField]
	Button mBackButton;
	[SerializeField]
	Button mMusicButton;
	[SerializeField]
	Button mSoundButton;
	[SerializeField]
	Button mLogoutButton;
	[SerializeField]
	GameObject mSettingItemObj;
	[SerializeField]
	GameObject mSettingRootObj;
	[SerializeField]
	UIDropDown mSettingDropdown;
	[SerializeField]
	Text mTitleText;
	[SerializeField]
	Text mMusicText;
	[SerializeField]
	Text mSoundText;
	[SerializeField]
	Text mLanguageText;
	[SerializeField]
	Text mLogOutText;

	void OnDisable()
	{
		mBackButton.onClick.RemoveListener (BackButtonClick);
		mLogoutButton.onClick.RemoveListener (LogoutButtonClick);
		mMusicButton.onClick.RemoveListener (MusicButtonClick);
		mSoundButton.onClick.RemoveListener (SoundButtonClick);
	}

	void OnEnable()
	{
		mBackButton.onClick.AddListener (BackButtonClick);
		mLogoutButton.onClick.AddListener (LogoutButtonClick);
		mMusicButton.onClick.AddListener (MusicButtonClick);
		mSoundButton.onClick.AddListener (SoundButtonClick);
	}

	//点击后选中语言
	void ClickOneItem(UISettingPageItem item)
	{
		// Clears the selection mark on every child of mSettingRootObj before marking the clicked
		// item; each child needs a UISettingPageItem, otherwise GetComponent returns null and the
		// call throws.
		for (int i = 0; i < mSettingRootObj.transform.childCount; i++) {
			mSettingRootObj.transform.GetChild (i).GetComponent<UISettingPageItem> ().BindingPanel (false);
		}
		item.BindingPanel (true);
		//保存设置的语言
		PlayerPrefs.SetString (LocalStore.KEY_LANGUAGE, item.GetLanguage ());
		//发送语言刷新事件
		LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent(NotifyEvent_LanguageChange, null);
	}

	void Start()
	{
	}
	//进行数据绑定
	public void DataBinding()
	{
		// Removing before adding keeps RefreshLanguage registered once even if DataBinding is
		// called more than once.
		LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(NotifyEvent_LanguageChange, RefreshLanguage);
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(NotifyEvent_LanguageChange, RefreshLanguage);
		//绑定语言
		BindLanguage ();
		// A saved value above 0 means the option is off and shows mCloseSprite; the default 0
		// shows mOpenSprite, matching what the toggle handlers write.
		int soundState = PlayerPrefs.GetInt (OptionPref.S_Effect, 0);
		if (soundState > 0) {
			mSoundImage.sprite = mCloseSprite;
		
		} else {
			mSoundImage.sprite = mOpenSprite;
		}
		int musicState = PlayerPrefs.GetInt (OptionPref.S_Bgm, 0);
		if (musicState > 0) {
			mMusicImage.sprite = mCloseSprite;

		} else {
			mMusicImage.sprite = mOpenSprite;
		}
	}

	//点击退出登陆
	void LogoutButtonClick()
	{
		Debug.Log("退出登录");
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
		// Opens an OK/Cancel box; the player's choice arrives in DialogSignOutCallback, which also
		// closes the box.
		GameObject tipsObj = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
		if(tipsObj != null)
		{
			UIMessageBoxPage messagePage = tipsObj.GetComponent<UIMessageBoxPage>();
			if(messagePage != null)
			{
				messagePage.Init(MessageBoxType.enMessageBoxType_OK_CACNEL,LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE) ,LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_REGISTER_LOCAL_TIPS_9), DialogSignOutCallback);
			}
		}
	}
	//绑定语言;
	public void BindLanguage()
	{
		string language = UIDropDown.GetLocal ();
		var languages = LMMonoSingleton<LocManager>.GetInstance ().GetLocalization ();
		//选食语言
		mSettingDropdown.onItemEvent = ClickRole;
		for (int i = 0; i < languages.Count; i++) {
			mSettingDropdown.AddValue (languages [i].mLanguageDes);

			// The entry whose mLanguage equals the current locale becomes the displayed text; if
			// none match, mCurText keeps its previous text.
			if (language.Equals (languages [i].mLanguage)) {
				mSettingDropdown.mCurText.text = languages[i].mLanguageDes;
			}
		}
	}

	void ClickRole(int index)
	{
		string language = LMMonoSingleton<LocManager>.GetInstance().GetLocalization()[index].mLanguage;
		PlayerPrefs.SetString (LocalStore.KEY_LANGUAGE, language);
		//发送语言刷新事件
		LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent(NotifyEvent_LanguageChange, null);
		// After the event, every UGUILocText in the scene re-localizes itself, then
		// SendLanguageChoose reports the choice.
		UGUILocText[] tempLocTexts = GameObject.FindObjectsOfType<UGUILocText> ();
		foreach (UGUILocText loc in tempLocTexts) {
			loc.LocText ();
		}
		//重新刷新大厅
		LMMonoSingleton<LoginManager>.GetInstance().SendLanguageChoose();
	}

	void RefreshLanguage(int eventType,object pParam)
	{
		mTitleText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_SETTING_TITLE);
		mMusicText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_SETTING_MUSIC);
		mSoundText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_SETTING_SOUND);
		mLanguageText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_SETTING_LANGUAGE);
		mLogOutText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_SETTING_LOG_OUT);
	}

	//反注册语言
	void OnDestroy()
	{
		// During teardown the notifier is looked up with GetInstanceWithoutCreate and null-checked
		// before unregistering.
		if(LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
		{
			LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(NotifyEvent_LanguageChange, RefreshLanguage);
		}
		mOpenSprite = null;
		mCloseSprite = null;
		mMusicImage = null;
		mSoundImage = null;
		mBackButton = null;
		mMusicButton = null;
		mSoundButton = null;
		mLogoutButton = null;
		mSettingItemObj = null;
		mSettingRootObj = null;
		mTitleText = null;
		mMusicText = null;
		mSoundText = null;
		mLanguageText = null;
		mLogOutText = null;
	}
	//音乐设置
	void MusicButtonClick()
	{
		Debug.Log("音乐设置");
		int musicState = PlayerPrefs.GetInt (OptionPref.S_Bgm, 0);
		// A stored value above 0 (off) becomes 0, shows the open icon and restarts LOGIN_BGM;
		// otherwise 1 is stored, the close icon is shown and BGM stops. The click sound plays
		// after the change in both branches.
		if (musicState > 0) {
			PlayerPrefs.SetInt (OptionPref.S_Bgm, 0);
			mMusicImage.sprite = mOpenSprite;
			LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(SoundId.LOGIN_BGM, false);
		} else {
			PlayerPrefs.SetInt (OptionPref.S_Bgm, 1);
			mMusicImage.sprite = mCloseSprite;
			LMMonoSingleton<SoundManager>.GetInstance().StopBGM();
		}
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);

	}

	//音效设置
	void SoundButtonClick()
	{
		Debug.Log("音效设置");
		int soundState = PlayerPrefs.GetInt (OptionPref.S_Effect, 0);
		// Same 0/1 toggle as the music button, but only the stored flag and the icon change; the
		// only SoundManager call is the click sound.
		if (soundState > 0) {
			PlayerPrefs.SetInt (OptionPref.S_Effect, 0);
			mSoundImage.sprite = mOpenSprite;
		} else {
			PlayerPrefs.SetInt (OptionPref.S_Effect, 1);
			mSoundImage.sprite = mCloseSprite;
		}
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
	}
	//关闭
	void BackButtonClick()
	{
		Debug.Log("关闭设置页面");
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
		// Unregisters before the page is removed so RefreshLanguage no longer targets the closing
		// panel.
		if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate () != null) {
			LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(NotifyEvent_LanguageChange, RefreshLanguage);
		}
		UIManager.RemovePageByName(UIManager.S_BIRDS_PARTY_SETTING);
	}
	//退出游戏回调
	void DialogSignOutCallback(MessageBoxResult btnType)
	{
		//退出
		if (btnType == MessageBoxResult.OK) {
			LMMonoSingleton<LobbyManager>.GetInstance().SignOut();
			CoreEntry.ChangeState("CStateLogin", false);
		}
		//隐藏退出窗口
		UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
	}
}
