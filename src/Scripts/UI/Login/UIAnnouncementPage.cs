/*
 * Shows the rules announcement fetched from the server. InitWithNoQuery registers the reply
 * handler, hides both buttons, starts a five-second timer and sends the query, with the wait-tips
 * page open until a reply arrives. A successful rules reply fills the text and shows Yes, and a
 * failed reply shows Close. If Yes is still hidden when the timer runs out, Update reveals Close.
 * Button listeners live only while the page is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAnnouncementPage : MonoBehaviour 
{

	[SerializeField]
	private Button mCloseButton;
	[SerializeField]
	private Button mYesButton;
	[SerializeField]
	private Text mContentText;

	/// <summary>
	/// A value of -1 means the timer is off; Update acts only while it is positive.
	/// </summary>
	float showCloseButtonTime = -1f;

	void OnDestroy()
	{
		Network.UnregisterMsgReceiver (S2C_MSG_CMD.CMD_QUERY_RULES_NEWS,OnReceiveQueryRulesNews);

		mYesButton = null;
		mCloseButton = null;
		mContentText = null;
	}

	void Update()
	{
		// Example: InitWithNoQuery at Time.time 12.0 sets the deadline to 17.0. After that, if no
		// successful reply has shown Yes, Close appears and the timer is reset so it fires only
		// once.
		if (showCloseButtonTime > 0.0f && !mYesButton.gameObject.activeSelf && Time.time > showCloseButtonTime) {
			mCloseButton.gameObject.SetActive (true);
			showCloseButtonTime = -1.0f;
		}
	}

	void Start()
	{
	}

	public void InitWithNoQuery(string content)
	{
		// The receiver is active from here until OnDestroy unregisters it.
		Network.RegisterMsgReceiver (S2C_MSG_CMD.CMD_QUERY_RULES_NEWS,OnReceiveQueryRulesNews);
		mCloseButton.gameObject.SetActive (false);
		mYesButton.gameObject.SetActive (false);
		showCloseButtonTime = Time.time + 5.0f;
		QueryAnnouncement();

	}

	public void QueryAnnouncement()
	{
		UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
		ClientProto.CS_CMD_RULES_NEWS rules = new ClientProto.CS_CMD_RULES_NEWS ();
		rules.cmd = 66;
		rules.body = new ClientProto.CS_CMD_RULES_NEWS_body ();
		rules.body.isRules = true;
		string content = JsonUtility.ToJson(rules);
		Network.SendDataToNetwork(content, false);
	}

	public void OnReceiveQueryRulesNews(SocketPackage socketMsg)
	{
		// The wait page is removed before the package is checked, so a null package also clears
		// it.
		UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);
		if (socketMsg != null) {
			ClientProto.SC_CMD_RULES_NEWS msg = socketMsg.Parse<ClientProto.SC_CMD_RULES_NEWS>();
			// A successful reply with isRules false changes nothing, so only the timer can then
			// reveal Close.
			if (msg.body.result) {
				if (msg.body.isRules) {
					mContentText.text = msg.body.content;
					mYesButton.gameObject.SetActive (true);
				}
			} else {
				mCloseButton.gameObject.SetActive (true);
			}
		}
	}
	#region 按钮事件
	private void OnCloseClick()
	{
		Debug.Log ("关闭公告");
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
		UIManager.RemovePageByName(UIManager.S_ANNOUNCEMENTPAGE_DUOMINO);
	}
	private void OnYesClick()
	{
		Debug.Log ("关闭公告");
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
		UIManager.RemovePageByName(UIManager.S_ANNOUNCEMENTPAGE_DUOMINO);
		UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
		// A stored room-enter body means the player goes back into the game state; otherwise the
		// player goes home.
		if (LMMonoSingleton<LobbyManager>.GetInstance ().GetRoomEnterBody () != null) {
			CoreEntry.ChangeState ("CStateGame", false);
		} else {
            LMMonoSingleton<LoginManager>.GetInstance ().EnterCStateHome();
		}
	}

	void OnDisable()
	{
		mYesButton.onClick.RemoveListener (OnYesClick);
		mCloseButton.onClick.RemoveListener (OnCloseClick);
	}
	#endregion

	void OnEnable()
	{
		mYesButton.onClick.AddListener (OnYesClick);
		mCloseButton.onClick.AddListener (OnCloseClick);
	}
}
