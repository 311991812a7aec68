/*
 * Drives a lottery lobby screen whose controls exist twice, once for the horizontal layout and
 * once for the vertical "S" layout, with every handler wired to both copies. InitPage stores the
 * game id, subscribes to global event 9 (country list) and event 26 (lobby word message), enters
 * the room and sends a lobby word request. When a country list arrives, DealQueryCountryListMsg
 * turns on the country buttons, starts countdowns, and fills gameList, countryName and gameMsg1.
 * Country clicks then read gameList to pick a room type and enter a room, and the video controls
 * read gameMsg1. PlayerPrefs "Screen" (1 horizontal, anything else vertical) decides which
 * layout's objects the video and settings code touches, so InitPage must run before country clicks
 * and a country list must arrive before video is opened.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LotteryProto;
using ClientProto;
using JsonProto;
using System;
using LiveEmbed;
public class UILotteryPage : MonoBehaviour
{
    /// <summary>
    /// Indexed directly by the server's country type value, so button i stands for country type i;
    /// OnEnable hides and wires only indices from 1 up.
    /// </summary>
    [SerializeField] Button[] countryBtn;
    [SerializeField] GameObject countryPage;
    [SerializeField] GameObject choosePage;
    [SerializeField] Button betList;
    [SerializeField] Button cashier;
    [SerializeField] Button transaction;
    [SerializeField] Button prizeNum;
    [SerializeField] Button rules;
    [SerializeField] Button mail;
    [SerializeField] Button setting;
    [SerializeField] Button returnCountry;
    [SerializeField] Button typeA;
    [SerializeField] Button typeB;
    [SerializeField] Button closeChoose;
    [SerializeField] Button openVideo;
    [SerializeField] GameObject videoObj;
    [SerializeField] GameObject china4Dimag;
    [SerializeField] GameObject indoImage;
	[SerializeField] GameObject titleChina4D;
	[SerializeField] GameObject titleIndo;
	[SerializeField] UILotteryLiveStream m_LiveStream;


        /// <summary>
        /// Maps a country type to its room type list from the latest country list;
        /// OnCountryBtnClick treats room types 1 and 2 as the two selectable kinds.
        /// </summary>
        Dictionary<int, int[]> gameList = new Dictionary<int, int[]>();
    /// <summary>
    /// Holds -1 (neither kind), 1 or 2; it is saved to PlayerPrefs "Special4D" and sent to
    /// EnterRoom as speace4D - 1, with -1 sent as 0.
    /// </summary>
    private int speace4D = -1;
    /// <summary>
    /// Country type to display name, rebuilt on every country list and handed to the prize number
    /// and bet list pages.
    /// </summary>
    Dictionary<int, string> countryName = new Dictionary<int, string>();
    Dictionary<int, float> openLeftSecond = new Dictionary<int, float>();
	[Space(10)]
	[Header("Vertical")]
		[SerializeField] Button[] countryBtnS;
	[SerializeField] GameObject countryPageS;
	[SerializeField] GameObject choosePageS;
	[SerializeField] Button betListS;
	[SerializeField] Button cashierS;
	[SerializeField] Button transactionS;
	[SerializeField] Button prizeNumS;
	[SerializeField] Button rulesS;
	[SerializeField] Button mailS;
	[SerializeField] Button settingS;
	[SerializeField] Button returnCountryS;
	[SerializeField] Button typeAS;
	[SerializeField] Button typeBS;
	[SerializeField] Button closeChooseS;
	[SerializeField] Button openVideoS;
	[SerializeField] GameObject videoObjS;
	[SerializeField] GameObject china4DimagS;
	[SerializeField] GameObject indoImageS;
	[SerializeField] GameObject titleChina4DS;
	[SerializeField] GameObject titleIndoS;
	[SerializeField] UILotteryLiveStream m_LiveStreamS;

    /// <summary>
    /// Event ids used with GlobalEventNotify; event 9 carries a GameMessageInfo and event 26
    /// carries an SC_CMD_LOBBY_WORD_GAME_body, matching the casts in the two handlers.
    /// </summary>
    private const int COUNTRY_LIST_EVENT = 9;
    private const int LOBBY_WORD_EVENT = 26;
    /// <summary>
    /// Only command value acted on by NotifyHandLottery; other commands on event 9 are ignored.
    /// </summary>
    private const int CMD_QUERY_COUNTRYLIST = 11;
    /// <summary>
    /// Seconds added to Time.time when mNextQueryJeackPotTime is reset in DealQueryCountryListMsg
    /// and Update.
    /// </summary>
    private const float QUERY_JEACK_POT_INTERVAL = 10f;

    /// <summary>
    /// Video entries from the latest country list; assigned only when the message's vidioShow has
    /// entries, and ShowVidio and ShowOrHideVido index into it by position.
    /// </summary>
    LotteryProto.oneVeido[] gameMsg1;
    void OnEnable()
    {
        // The lambda captures the copy j rather than i because a for loop variable is shared by
        // all closures; with four buttons, capturing i would make every button call
        // OnCountryBtnClick(4).
        for (int i = 1; i < countryBtn.Length; i++)
        {
            int j = i;
            // Buttons stay hidden until DealQueryCountryListMsg turns on the ones the server
            // reports.
            countryBtn[i].gameObject.SetActive(false);
            countryBtn[i].onClick.AddListener(() => { OnCountryBtnClick(j); });
			countryBtnS[i].gameObject.SetActive(false);
			countryBtnS[i].onClick.AddListener(() => { OnCountryBtnClick(j); });
        }
		// Each named handler is added to both the horizontal and vertical control, so either
		// layout reaches the same logic and the same shared fields.
		returnCountry.onClick.AddListener(OnReturnClick);
        cashier.onClick.AddListener(OnCashierClick);
        setting.onClick.AddListener(OnSettingClick);
        mail.onClick.AddListener(OnMailClick);
        rules.onClick.AddListener(OnRulesClick);
        betList.onClick.AddListener(OnBetListClick);
        transaction.onClick.AddListener(OnTransactionsClick);
        prizeNum.onClick.AddListener(OnPrizeNumClick);
        typeA.onClick.AddListener(OnClickTypeA);
        typeB.onClick.AddListener(OnClickTypeB);
        closeChoose.onClick.AddListener(OnClickCloseChoose);
        openVideo.onClick.AddListener(OpenVideo);
		openVideoS.onClick.AddListener(OpenVideo);

		returnCountryS.onClick.AddListener(OnReturnClick);
		cashierS.onClick.AddListener(OnCashierClick);
		settingS.onClick.AddListener(OnSettingClick);
		mailS.onClick.AddListener(OnMailClick);
		rulesS.onClick.AddListener(OnRulesClick);
		betListS.onClick.AddListener(OnBetListClick);
		transactionS.onClick.AddListener(OnTransactionsClick);
		prizeNumS.onClick.AddListener(OnPrizeNumClick);
		typeAS.onClick.AddListener(OnClickTypeA);
		typeBS.onClick.AddListener(OnClickTypeB);
		closeChooseS.onClick.AddListener(OnClickCloseChoose);


    }
    /// <summary>
    /// Country buttons are cleared with RemoveAllListeners because their lambdas cannot be removed
    /// by reference; named handlers are removed one by one. The event 26 subscription made in
    /// InitPage is dropped here, so after re-enabling, lobby word messages arrive only once
    /// InitPage runs again.
    /// </summary>
    void OnDisable()
    {
        for (int i = 1; i < countryBtn.Length; i++)
        {
            countryBtn[i].onClick.RemoveAllListeners();
            countryBtnS[i].onClick.RemoveAllListeners();
        }
        returnCountry.onClick.RemoveListener(OnReturnClick);
        cashier.onClick.RemoveListener(OnCashierClick);
        setting.onClick.RemoveListener(OnSettingClick);
        mail.onClick.RemoveListener(OnMailClick);
        rules.onClick.RemoveListener(OnRulesClick);
        betList.onClick.RemoveListener(OnBetListClick);
        transaction.onClick.RemoveListener(OnTransactionsClick);
        prizeNum.onClick.RemoveListener(OnPrizeNumClick);
        typeA.onClick.RemoveListener(OnClickTypeA);
        typeB.onClick.RemoveListener(OnClickTypeB);
        closeChoose.onClick.RemoveListener(OnClickCloseChoose);
        openVideo.onClick.RemoveListener(OpenVideo);
        openVideoS.onClick.RemoveListener(OpenVideo);

        returnCountryS.onClick.RemoveListener(OnReturnClick);
        cashierS.onClick.RemoveListener(OnCashierClick);
        settingS.onClick.RemoveListener(OnSettingClick);
        mailS.onClick.RemoveListener(OnMailClick);
        rulesS.onClick.RemoveListener(OnRulesClick);
        betListS.onClick.RemoveListener(OnBetListClick);
        transactionS.onClick.RemoveListener(OnTransactionsClick);
        prizeNumS.onClick.RemoveListener(OnPrizeNumClick);
        typeAS.onClick.RemoveListener(OnClickTypeA);
        typeBS.onClick.RemoveListener(OnClickTypeB);
        closeChooseS.onClick.RemoveListener(OnClickCloseChoose);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(LOBBY_WORD_EVENT, NotifyHandLotteryForJackPot);
    }
    /// <summary>
    /// Game id stored by InitPage and passed to every EnterRoom call from the country and type
    /// buttons.
    /// </summary>
    private string mGameID;
	/// <summary>
	/// Country type of the last clicked country button, reused by OnClickTypeA and OnClickTypeB
	/// after the choose page is shown.
	/// </summary>
	private int mCountyrID;
    private float mNextQueryJeackPotTime;

    /// <summary>
    /// Must run before any country click, since the room calls use mGameID. The room is entered
    /// with -8, and the lobby word request sent at the end is answered through event 26.
    /// </summary>
    public void InitPage(string gameId)
    {
        mGameID = gameId;
        GameMessageInfo.Register();
        // Removing before adding keeps a single subscription when InitPage is called more than
        // once, so each message is handled once.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(COUNTRY_LIST_EVENT, NotifyHandLottery);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(COUNTRY_LIST_EVENT, NotifyHandLottery);
        LMMonoSingleton<LobbyManager>.GetInstance().EnterRoom(gameId, -8);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(LOBBY_WORD_EVENT, NotifyHandLotteryForJackPot);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(LOBBY_WORD_EVENT, NotifyHandLotteryForJackPot);
        QueryRoomPlayerCountToJackPot();
    }
    void OnReturnClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        Debug.Log("返回主界面");
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
        UILobby.GetInstance().OpenLobbyPage();
    }

    /// <summary>
    /// Handles the country list reply: removes the waiting page, updates every country button,
    /// rebuilds the lookup tables, sets the video controls and reports a failure reason when result
    /// is false.
    /// </summary>
    void DealQueryCountryListMsg(SC_SUBS_QUERY_COUNTRYLIST msg)
    {
        mNextQueryJeackPotTime = Time.time + QUERY_JEACK_POT_INTERVAL;
        openLeftSecond.Clear();
        UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);
        if (msg.haveCountryTypes.Length > 0)
        {
            // For each country type the server offers, the button with that index is shown and the
            // matching countryList entry is searched for to fill its "Image" panel.
            for (int i = 0; i < msg.haveCountryTypes.Length; i++)
            {
                countryBtn[msg.haveCountryTypes[i]].gameObject.SetActive(true);
				countryBtnS[msg.haveCountryTypes[i]].gameObject.SetActive(true);
                for (int j = 0; j < countryBtn.Length; j++)
                {
                    if (msg.haveCountryTypes[i] == msg.countryList[j].countryType)
                    {
                        countryBtn[msg.haveCountryTypes[i]].transform.Find("Image").gameObject.SetActive(true);
						countryBtnS[msg.haveCountryTypes[i]].transform.Find("Image").gameObject.SetActive(true);
						// Three display states: betting open with time left starts a countdown in
						// both layouts and shows openShowStr; closed with a notOpenShowStr shows
						// the date in red at size 25; otherwise the panel is hidden.
						if(msg.countryList[j].betIsOpen&&msg.countryList[j].openLeftSecond!=0){
							// Each layout gets its own Timing coroutine, so the two countdowns
							// tick independently from the same starting second count.
							StartCoroutine(Timing(msg.countryList[j].openLeftSecond,countryBtn[msg.haveCountryTypes[i]].transform.Find("Image/TextTime").GetComponent<Text>()));
							StartCoroutine(Timing(msg.countryList[j].openLeftSecond,countryBtnS[msg.haveCountryTypes[i]].transform.Find("Image/TextTime").GetComponent<Text>()));
							countryBtn[msg.haveCountryTypes[i]].transform.Find("Image/TextTotal").GetComponent<Text>().text=msg.countryList[j].openShowStr;
							countryBtnS[msg.haveCountryTypes[i]].transform.Find("Image/TextTotal").GetComponent<Text>().text=msg.countryList[j].openShowStr;
						}else if((msg.countryList[j].notOpenShowStr!=null)&&(msg.countryList[j].notOpenShowStr.Length>0)){
							countryBtn[msg.haveCountryTypes[i]].transform.Find("Image/TextTime").GetComponent<Text>().text=msg.countryList[j].notOpenShowDate;
							countryBtnS[msg.haveCountryTypes[i]].transform.Find("Image/TextTime").GetComponent<Text>().text=msg.countryList[j].notOpenShowDate;
							countryBtn[msg.haveCountryTypes[i]].transform.Find("Image/TextTotal").GetComponent<Text>().text=msg.countryList[j].notOpenShowStr;
							countryBtnS[msg.haveCountryTypes[i]].transform.Find("Image/TextTotal").GetComponent<Text>().text=msg.countryList[j].notOpenShowStr;
							countryBtn[msg.haveCountryTypes[i]].transform.Find("Image/TextTime").GetComponent<Text>().color=Color.red;
							countryBtnS[msg.haveCountryTypes[i]].transform.Find("Image/TextTime").GetComponent<Text>().color=Color.red;
							countryBtn[msg.haveCountryTypes[i]].transform.Find("Image/TextTime").GetComponent<Text>().fontSize=25;
							countryBtnS[msg.haveCountryTypes[i]].transform.Find("Image/TextTime").GetComponent<Text>().fontSize=25;
						}else{
							countryBtn[msg.haveCountryTypes[i]].transform.Find("Image").gameObject.SetActive(false);
							countryBtnS[msg.haveCountryTypes[i]].transform.Find("Image").gameObject.SetActive(false);
						}
                        // Stops at the first countryList entry whose type matches.
                        break;
                    }
                }
            }
        }
        else
        {
            // With no country types at all, every button including index 0 is hidden in both
            // layouts.
            for (int i = 0; i < countryBtn.Length; i++)
            {
                countryBtn[i].gameObject.SetActive(false);
				countryBtnS[i].gameObject.SetActive(false);
            }
        }
        // Both tables are rebuilt from scratch; Dictionary.Add throws if the same countryType
        // appears twice in one message.
        gameList.Clear();
        countryName.Clear();
        for (int i = 0; i < msg.countryList.Length; i++)
        {
            gameList.Add(msg.countryList[i].countryType, msg.countryList[i].roomTypeList);
            countryName.Add(msg.countryList[i].countryType, msg.countryList[i].showName);
        }
        // The video buttons appear only when there are video entries, and ToggleTitle shifts the
        // bottom buttons to make room for them.
        if (msg.vidioShow==null||msg.vidioShow.Length == 0)
        {
            openVideo.gameObject.SetActive(false);
			openVideoS.gameObject.SetActive(false);
			ToggleTitle (false);
        }
        else
        {
            openVideo.gameObject.SetActive(true);
			openVideoS.gameObject.SetActive(true);
			ToggleTitle (true);
                gameMsg1 = msg.vidioShow;
        }
        int m = 0;
        // On failure a numeric reason is treated as a localization key and any other reason is
        // shown as text; for example "12" shows the text for LocKey 12, while "Server busy" is
        // shown unchanged.
        if (!msg.result)
        {
            GameObject oPanel = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            if (oPanel != null)
            {
                UITipsPage oTipsPage = oPanel.GetComponent<UITipsPage>();
                if (oTipsPage != null)
                {
                    if (int.TryParse(msg.reason, out m))
                    {
                        oTipsPage.OpenTipsPage(LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)int.Parse(msg.reason)), 1.0f);
                    }
                    else
                    {
                        oTipsPage.OpenTipsPage(msg.reason, 1.0f);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Writes the remaining time as hh:mm:ss once per second and hides the text's parent panel at
    /// zero. For endTime 2 it shows 00:00:02, 00:00:01, then 00:00:00 and hides the panel;
    /// WaitForSeconds uses scaled game time.
    /// </summary>
    IEnumerator Timing(int endTime, Text text)
    {
        while (true)
        {
            text.text = StringEndTime(endTime);
            text.color=Color.green;
            if (endTime <= 0)
            {
                text.transform.parent.gameObject.SetActive(false);
                break;
            }
            yield return new WaitForSeconds(1f);
            endTime--;
        }
    }
    void OnClickCloseChoose()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        choosePage.SetActive(false);
		choosePageS.SetActive(false);
    }

    /// <summary>
    /// Event 9 handler; the payload is cast to GameMessageInfo and dispatched on its cmd field.
    /// </summary>
    void NotifyHandLottery(int msgType, object message)
    {
        GameMessageInfo ShowMsg = (GameMessageInfo)message;
        Debug.Log("显示当前的CMD" + ShowMsg.cmd);
        int sendCmd = ShowMsg.cmd;
        switch (sendCmd)
        {
            case CMD_QUERY_COUNTRYLIST:
                DealQueryCountryListMsg(ShowMsg.queryCountryList);
                break;
        }

    }

    /// <summary>
    /// Opens the prize number page, gives it the country name table, and requests its data with 0
    /// and false.
    /// </summary>
    void OnPrizeNumClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        GameObject oPrizeNumRP100x = UIManager.OpenPage(UIManager.s_LOTTERY_NUMBAR_PAGE, false);
        if (oPrizeNumRP100x != null)
        {
            oPrizeNumRP100x.GetComponent<UIGame40LotteryNumber>().BindCase(countryName);
            oPrizeNumRP100x.GetComponent<UIGame40LotteryNumber>().SendGameData(0, false);
        }

    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds. For 3725, minute is 62, hour is 1, minute
    /// becomes 2 and second is 3725 - 3600 - 120 = 5, giving "01:02:05"; zero or less gives
    /// "00:00:00", and 360000 seconds or more is capped at "99:59:59".
    /// </summary>
    static string StringEndTime(int time)
    {
        string str = null;
        int hour = 0;
        int minute = 0;
        int second = 0;
        if (time <= 0)
        {
            return "00:00:00";
        }
        else
        {
            minute = time / 60;
            hour = minute / 60;
            if (hour > 99)
                return "99:59:59";
            minute = minute % 60;
            second = time - hour * 3600 - minute * 60;
            str = GetTimeDigits(hour) + ":" + GetTimeDigits(minute) + ":" + GetTimeDigits(second);
        }
        return str;
    }
    /// <summary>
    /// If the country offers both room types 1 and 2, the choose page is shown and room entry waits
    /// for OnClickTypeA or OnClickTypeB. Otherwise speace4D is set from whichever type exists, a
    /// waiting page opens and the room is entered at once. When the list is null or empty, that
    /// block is skipped and speace4D keeps its previous value.
    /// </summary>
    void OnCountryBtnClick(int cttype)
    {
        mCountyrID = cttype;
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        if (gameList[cttype] != null && gameList[cttype].Length > 0)
        {
            ArrayList arr = new ArrayList(gameList[cttype]);
            if (arr.Contains(1) && arr.Contains(2))
            {
                string content = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyName.KEY_CNTYPETYPEB);
                // The localized label uses the placeholder {CM} where a comma should appear.
                content = content.Replace("{CM}", ",");
                typeB.transform.Find("Text").GetComponent<Text>().text = content;
				typeBS.transform.Find("Text").GetComponent<Text>().text = content;
                choosePage.SetActive(true);
				choosePageS.SetActive(true);
                return;
            }
            else
            {
                if (arr.Contains(1))
                {
                    speace4D = 1;
                }
                else if (arr.Contains(2))
                {
                    speace4D = 2;
                }
                else
                    speace4D = -1;
				UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
            }
        }
        // Maps speace4D to the room argument: 1 becomes 0, 2 becomes 1, and -1 becomes 0.
        LMMonoSingleton<LobbyManager>.GetInstance().EnterRoom(mGameID, mCountyrID.ToString(), speace4D == -1 ? 0 : speace4D - 1);
        PlayerPrefs.SetInt("Special4D", speace4D);
    }

    /// <summary>
    /// The vertical bank page opens unless the app identifier equals
    /// LoginManager.NORMAL_APP_LIVE_ID and the platform is not the Windows player; both pages
    /// receive the game id "40".
    /// </summary>
    void OnCashierClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        if (Application.identifier != LoginManager.NORMAL_APP_LIVE_ID||Application.platform == RuntimePlatform.WindowsPlayer)
        {
            GameObject oPanel = UIManager.OpenPage(UIManager.S_BANK_VERTICAL, false);
            if (oPanel != null)
            {
                UIBankPageForVertical oBankRP100x = oPanel.GetComponent<UIBankPageForVertical>();
                if (oBankRP100x != null)
                {
                    oBankRP100x.OpenBankPage(true, false, "40", false);
                }
            }
        }
        else
        {
            GameObject oPanel = UIManager.OpenPage(UIManager.S_BANK, false);
            if (oPanel != null)
            {
                UIBankGartaroPage oBankRP100x = oPanel.GetComponent<UIBankGartaroPage>();
                if (oBankRP100x != null)
                {
                    oBankRP100x.OpenBankPage(true, false, "40");
                }
            }
        }
    }
    /// <summary>
    /// Picks room type 1, sent as 0, for the country stored in mCountyrID by the last country
    /// click; OnClickTypeB does the same with type 2, sent as 1.
    /// </summary>
    void OnClickTypeA()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);        
        speace4D = 1;
		PlayerPrefs.SetInt("Special4D",speace4D);
		LMMonoSingleton<LobbyManager>.GetInstance().EnterRoom(mGameID, mCountyrID.ToString(),speace4D-1);
    }
    void OnClickTypeB()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        speace4D = 2;
		PlayerPrefs.SetInt("Special4D",speace4D);
		LMMonoSingleton<LobbyManager>.GetInstance().EnterRoom(mGameID, mCountyrID.ToString(), speace4D - 1);
    }
    void OnRulesClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        UIManager.OpenPage(UIManager.S_LOTTERY_GAMEGUIDE, false);
    }
    /// <summary>
    /// Opens the waiting page first, then the bet list with the country name table, and switches
    /// the list to 0 with false.
    /// </summary>
    void OnBetListClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);

        UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
        GameObject oPanelRP100x = UIManager.OpenPage(UIManager.S_LOTTERY_BETLIST, false);
        if (oPanelRP100x != null)
        {
            oPanelRP100x.GetComponent<UIGame40HisBetList>().SetGameNumber(countryName);
            oPanelRP100x.GetComponent<UIGame40HisBetList>().SwitchBetList(0, false);
        }
    }
    /// <summary>
    /// Any existing UIWhirlScp on the record page is destroyed and a new one added each time the
    /// page opens; OnMailClick does the same for the mail page.
    /// </summary>
    void OnTransactionsClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
		Debug.Log("银行存取记录");
        GameObject oBankRecordPage = UIManager.OpenPage(UIManager.S_BANKRECVORD, false);
        if (oBankRecordPage != null)
        {
            UIBankRecordPage oBankRecordRP09x=oBankRecordPage.GetComponent<UIBankRecordPage>();
            UIWhirlScp oWhirlScp=oBankRecordPage.GetComponent<UIWhirlScp>();
            if(oWhirlScp!=null)
            {
                GameObject.Destroy(oBankRecordPage.GetComponent<UIWhirlScp>());
            }
            oBankRecordPage.AddComponent<UIWhirlScp>();
            if (oBankRecordRP09x != null)
            {
                oBankRecordRP09x.OpenBankRecordPage(UIBankRecordPageWlClick.eWaterType.Lobby);
            }
        }
    }
    void OnMailClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        GameObject oMailRP200x = UIManager.OpenPage(UIManager.S_MAIlPAGE_VERTICAL, false);
        if (oMailRP200x != null)
        {
            UIMailPageForVertical oMailRP09X = oMailRP200x.GetComponent<UIMailPageForVertical>();
            UIWhirlScp oWhirlScp=oMailRP200x.GetComponent<UIWhirlScp>();
            if(oWhirlScp!=null)
            {
                GameObject.Destroy(oMailRP200x.GetComponent<UIWhirlScp>());
            }
            oMailRP200x.AddComponent<UIWhirlScp>();
            if (oMailRP09X != null)
            {
                oMailRP09X.ShowMailPage();
            }
        }
    }

    /// <summary>
    /// Toggles PlayerPrefs "Screen" between 1 (horizontal) and 2 (vertical) and tells the
    /// UIWhirlScp on this object to match. An unset value reads as 0 and counts as not 1, so the
    /// first press switches to horizontal.
    /// </summary>
    void OnSettingClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        if (PlayerPrefs.GetInt("Screen") == 1)
        {
            PlayerPrefs.SetInt("Screen", 2);
            GetComponent<UIWhirlScp>().SetMode(UIWhirlScp.WhirlMode.Vertical);
        }
        else
        {
            PlayerPrefs.SetInt("Screen", 1);
            GetComponent<UIWhirlScp>().SetMode(UIWhirlScp.WhirlMode.Horizontal);
        }
    }


    /// <summary>
    /// Pauses and hides the stream belonging to the current layout only, chosen by the same
    /// "Screen" value that OpenVideo used.
    /// </summary>
    public void CloseVideo()
    {
        if (PlayerPrefs.GetInt("Screen") == 1)
        {
            m_LiveStream.OnApplicationPause(true);
            videoObj.SetActive(false);
        }
        else
        {
            m_LiveStreamS.OnApplicationPause(true);
            videoObjS.SetActive(false);
        }
    }
    /// <summary>
    /// Shows the video object for the current layout and starts the first video entry, index 0.
    /// </summary>
    void OpenVideo()
    {
        if (PlayerPrefs.GetInt("Screen") == 1)
        {
            videoObj.SetActive(true);
        }
        else
        {
            videoObjS.SetActive(true);
        }
        StartVidio(0);
    }
    void Start()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(SoundKey.Lottery_LOST_BG.ToString());
    }
    /// <summary>
    /// GetInstanceWithoutCreate keeps teardown from creating a new GlobalEventNotify just to
    /// unsubscribe. Autorotation is then allowed in every direction, and StopAllCoroutines ends any
    /// running Timing countdowns.
    /// </summary>
    void OnDestroy()
    {
        if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(COUNTRY_LIST_EVENT, NotifyHandLottery);
        }

        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortraitUpsideDown = true;
        StopAllCoroutines();
    }
    void Update()
    {
        if (Time.time > mNextQueryJeackPotTime)
        {
            mNextQueryJeackPotTime = Time.time + QUERY_JEACK_POT_INTERVAL;
        }

    }

    /// <summary>
    /// Pads 0 to 9 with a leading zero, so 5 gives "05" and 42 gives "42"; negative values are not
    /// padded.
    /// </summary>
    static string GetTimeDigits(int num)
    {
        string str = null;
        if (num < 10 && num >= 0)
        {
            str = "0" + num;
        }
        else
        {
            str = string.Empty + num;
        }
        return str;
    }
	/// <summary>
	/// Labels the first two video entries with their country names and hides the second label's
	/// parent when there is only one entry; nothing changes when the array is empty.
	/// </summary>
	public void ShowVidio(Text willImageOne,Text willImageTwo){
		if (gameMsg1.Length > 0) {

			willImageOne.text = gameMsg1 [0].countryName;
			if (gameMsg1.Length == 1) {
				willImageTwo.transform.parent.gameObject.SetActive (false);
			} else {
				willImageTwo.text = gameMsg1 [1].countryName;
			}
		}
	}
    /// <summary>
    /// Moves the transaction, prize number and rules buttons of the horizontal layout; true selects
    /// the positions used when video entries exist, false the default ones.
    /// </summary>
    public void ToggleTitle(bool startPos)
    {
        Vector2 anchoredPositionOne = new Vector2(-169f, 4f);
        Vector2 anchoredPositionTwo = new Vector2(17f, 4f);
        Vector2 anchoredPositionThree = new Vector2(198f, 4f);
        if (startPos)
        {
            anchoredPositionOne = new Vector2(-77f, 4f);
            anchoredPositionTwo = new Vector2(83.5f, 4f);
            anchoredPositionThree = new Vector2(223f, 4f);
        }
        transaction.GetComponent<RectTransform>().anchoredPosition = anchoredPositionOne;
        prizeNum.GetComponent<RectTransform>().anchoredPosition = anchoredPositionTwo;
        rules.GetComponent<RectTransform>().anchoredPosition = anchoredPositionThree;
    }

	/// <summary>
	/// Starts the live stream component of the current layout, then shows entry m.
	/// </summary>
	public void StartVidio(int m){
		if (UnityEngine.PlayerPrefs.GetInt ("Screen") == 1) {
			m_LiveStream.MyStart ();
		} else {
			m_LiveStreamS.MyStart ();
		}
		ShowOrHideVido(m);
	}

    /// <summary>
    /// For entry m, a video status hides both image panels, shows the title for country type 3 or
    /// the other title, and opens the stream address. An image status shows the country type 3
    /// image with the first time string, or the other image with one or two time strings. Any other
    /// status changes nothing, and the vertical branch repeats this on the S objects.
    /// </summary>
    public void ShowOrHideVido(int m)
    {
        if (UnityEngine.PlayerPrefs.GetInt("Screen") == 1)
        {
            if (gameMsg1[m].videoStatus == VideoShowType.haveVideo)
            {
                china4Dimag.SetActive(false);
                indoImage.SetActive(false);
                if (gameMsg1[m].countryType == 3)
                {
                    titleChina4D.SetActive(true);
                    titleIndo.SetActive(false);
                }
                else
                {
                    titleChina4D.SetActive(false);
                    titleIndo.SetActive(true);
                }
                m_LiveStream.OpenLive(gameMsg1[m].timeVedioAddress, true);
                Debug.Log("当前播放第：" + m + "个视频  地址为：" + gameMsg1[m].timeVedioAddress);
            }
            else if (gameMsg1[m].videoStatus == VideoShowType.haveImage)
            {
                if (gameMsg1[m].countryType == 3)
                {
                    china4Dimag.SetActive(true);
                    indoImage.SetActive(false);
                    china4Dimag.transform.GetChild(0).GetComponent<Text>().text = gameMsg1[m].timeVedioTime[0];
                }
                else
                {
                    indoImage.SetActive(true);
                    china4Dimag.SetActive(false);
                    // With one time string Image1 is hidden and the time goes in Image2; with two
                    // or more the first two fill Image1 and Image2; an empty array leaves the
                    // panel's text unchanged.
                    if (gameMsg1[m].timeVedioTime.Length == 1)
                    {
                        indoImage.transform.Find("Image1").gameObject.SetActive(false);
                        indoImage.transform.Find("Image2/Text2").GetComponent<Text>().text = gameMsg1[m].timeVedioTime[0];
                    }
                    else if (gameMsg1[m].timeVedioTime.Length > 1)
                    {
                        indoImage.transform.Find("Image1/Text1").GetComponent<Text>().text = gameMsg1[m].timeVedioTime[0];
                        indoImage.transform.Find("Image2/Text2").GetComponent<Text>().text = gameMsg1[m].timeVedioTime[1];
                    }
                }
            }
        }
        else
        {
            if (gameMsg1[m].videoStatus == VideoShowType.haveVideo)
            {
                china4DimagS.SetActive(false);
                indoImageS.SetActive(false);
                if (gameMsg1[m].countryType == 3)
                {
                    titleChina4DS.SetActive(true);
                    titleIndoS.SetActive(false);
                }
                else
                {
                    titleChina4DS.SetActive(false);
                    titleIndoS.SetActive(true);
                }
                m_LiveStreamS.OpenLive(gameMsg1[m].timeVedioAddress, true);
            }
            else if (gameMsg1[m].videoStatus == VideoShowType.haveImage)
            {
                if (gameMsg1[m].countryType == 3)
                {
                    china4DimagS.SetActive(true);
                    indoImageS.SetActive(false);
                    china4DimagS.transform.GetChild(0).GetComponent<Text>().text = gameMsg1[m].timeVedioTime[0];
                }
                else
                {
                    indoImageS.SetActive(true);
                    china4DimagS.SetActive(false);
                    if (gameMsg1[m].timeVedioTime.Length == 1)
                    {
                        indoImageS.transform.Find("Image1").gameObject.SetActive(false);
                        indoImageS.transform.Find("Image2/Text2").GetComponent<Text>().text = gameMsg1[m].timeVedioTime[0];
                    }
                    else if (gameMsg1[m].timeVedioTime.Length > 1)
                    {
                        indoImageS.transform.Find("Image1/Text1").GetComponent<Text>().text = gameMsg1[m].timeVedioTime[0];
                        indoImageS.transform.Find("Image2/Text2").GetComponent<Text>().text = gameMsg1[m].timeVedioTime[1];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a JSON lobby word request for game id "40" and sends it; the reply comes back through
    /// event 26 to NotifyHandLotteryForJackPot.
    /// </summary>
    private void QueryRoomPlayerCountToJackPot()
    {
        Debug.Log("发送盒子信息");
        CS_CMD_LOBBY_WORD_GAME temp = new CS_CMD_LOBBY_WORD_GAME();
        temp.cmd = (int)S2C_MSG_CMD.CMD_LOBBY_WORD_GAME;
        temp.body = new CS_CMD_LOBBY_WORD_GAME_body();
        temp.body.gameId = "40";
        string tempJson = JsonUtility.ToJson(temp);
        Network.SendDataToNetwork(tempJson, false);
    }

    /// <summary>
    /// Shows the received word in an OK message box with overflowing text, unless the word is null
    /// or empty; pressing OK removes the message box page.
    /// </summary>
    void NotifyHandLotteryForJackPot(int msgType, object message)
    {
        Debug.Log("接收盒子信息");
        SC_CMD_LOBBY_WORD_GAME_body msg = (SC_CMD_LOBBY_WORD_GAME_body)message;
        string str = msg.word;
        if (string.IsNullOrEmpty(str))
            return;
        GameObject panel = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        if (panel)
        {
            UIMessageBoxPage tempo = panel.GetComponent<UIMessageBoxPage>();
            if (tempo != null)
            {
                tempo.SetModel(VerticalWrapMode.Overflow);
                tempo.Init(MessageBoxType.enMessageBoxType_OK, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_LOBBY_BOX_TITLE), str, delegate(MessageBoxResult result) { if(result==MessageBoxResult.OK){ UIManager.RemovePageByName(UIManager.S_MESSAGEBOX); }});
            }
        }
    }
}
