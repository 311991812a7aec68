/*
 * Shows a room's play history as a page. ReqHistoryData sends the query and subscribes
 * OnReceiveHistroyData to the global event. On reply, the records are converted to HistroyInfo
 * rows and sorted newest first. Up to ten left buttons are labelled with each row's hand name. The
 * first row is then shown. Clicking a button reuses OnLeftButtonClicked2 to highlight it and
 * redraw the card images and detail texts. lastIndex carries the highlighted button between calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGame30HistoryPage : MonoBehaviour
{
    /// <summary>
    /// One history row, copied from a server record in OnReceiveHistroyData. The field achor holds
    /// the values of the cards to be raised out of Card.
    /// </summary>
    public struct HistroyInfo {
        public string PlayerName;
        public int type;
        public long bet;
        public long Score;
        public string Date;
        public int periode;
        public int[] Card;
        public int[] achor;
        public int timestamp;
    }

    [SerializeField]
    private Button mCloseButton;
    [SerializeField]
    private Button[] mLeftButtonArray;
    [SerializeField]
    private Image[] mCardImage;
    [SerializeField]
    private Sprite[] mCardAll;

    [SerializeField]
    private Text mPlayerNameText;
    [SerializeField]
    private Text mTypeText;
    [SerializeField]
    private Text mBetText;
    [SerializeField]
    private Text mScoreText;
    [SerializeField]
    private Text mDateText;
    [SerializeField]
    private Text mHistoryIdText;
    [SerializeField]
    private Text mPeriodeText;

    [SerializeField]
    private GameObject playInfo;
    [SerializeField]
    private GameObject playCard;



    private List<HistroyInfo> mHistoryList;

    /// <summary>
    /// Indexed by hand type minus 6, so valid types run from 6 to 12. Types 6 and 7 both read
    /// "FUL". Any other type throws in every lookup below.
    /// </summary>
    private string[] cardType = new string[]{
            "FUL",
         "FUL",   "4K",
            "STR",
         "5K",
            "ROYAL",
             "H ROYAL"
        };

    /// <summary>
    /// Index of the currently highlighted left button, so the next click can switch it back off.
    /// </summary>
    private int lastIndex = 0;

    private void OnEnable()
    {
        //add listener for ui event
        mCloseButton.onClick.AddListener(OnCloseButtonClicked);

        for (int i = 0; i < mLeftButtonArray.Length; ++i)
        {
            // Copies the loop variable so each lambda keeps its own button index.
            var index = i;
            mLeftButtonArray[index].onClick.AddListener(() =>
            {
                OnLeftButtonClicked(index);
            });
        }
    }

    private void OnDisable()
    {
        mCloseButton.onClick.RemoveListener(OnCloseButtonClicked);

        for (int i = 0; i < mLeftButtonArray.Length; ++i)
        {
            var index = i;
            // Removes every listener, including the lambdas added in OnEnable, which could not be
            // removed by reference.
            mLeftButtonArray[index].onClick.RemoveAllListeners();
        }
    }

    private void OnDestroy()
    {
        // The detail listener is added in ReqHistoryData rather than OnEnable, so it is released
        // only here.
        GlobalEventNotify.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.Gaming30HitoryDetail, OnReceiveHistroyData);
    }

    private void Update()
    {
        // Rescales Root every frame: 1.2x in landscape and 2x in portrait.
        if (Screen.width > Screen.height)
        {
            transform.Find("Root").GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        else
        {
            transform.Find("Root").GetComponent<RectTransform>().localScale = new Vector3(2f, 2f, 1f);
        }
    }


    private void OnCloseButtonClicked()
    {
        Debug.Log("退出页面");
        UIManager.RemovePageByName(UIManager.s_UIGame30RecordPage_Path);
        GameManager.SetPageVisible(GameManager.PageStep.SDPage, true);   // the room rows, hidden while the history shows
    }
    private void OnLeftButtonClicked(int i)
    {
        // Throws if the button index is beyond the rows received, or if no reply has arrived yet
        // and the list is still null.
        HistroyInfo his = mHistoryList[i];

        OnLeftButtonClicked2(his, i, lastIndex);
    }


    private void OnLeftButtonClicked2(HistroyInfo his, int index, int lastIndex)
    {
        Debug.Log(mLeftButtonArray[index].name + " 000000000000000000");
        // Skipping the reset when both indexes match avoids switching off the button that is about
        // to be turned on.
        if (lastIndex != index)
        {
            var lastbutton = mLeftButtonArray[lastIndex].transform.Find("button_on").gameObject;
            lastbutton.SetActive(false);
            mLeftButtonArray[lastIndex].transform.Find("Text").GetComponent<Text>().color = new Color(0f,0.8f,1f);
        }
        var leftbutton = mLeftButtonArray[index].transform.Find("button_on").gameObject;
        leftbutton.SetActive(true);
        mLeftButtonArray[index].transform.Find("Text").GetComponent<Text>().color = new Color(1f, 1f, 1f);

        this.lastIndex = index;

        //刷新牌形
        Debug.Log("his.Card.Length"+his.Card.Length);
        // Every card is first shadowed and lowered to y = -10. The loop below raises only the
        // cards that appear in achor.
        for (int i = 0; i < his.Card.Length; i++)
        {
            if (his.Card[i] == 0x42)
            {
                Debug.Log("是大王");
                mCardImage[i].sprite = mCardAll[52];
            }
            else
            {
                // Sprites are grouped thirteen per high nibble. For example, card 0x21 (33) gives
                // 2*13 + 1 - 1 = sprite 26. Value 0x42 is special-cased to sprite 52 above.
                mCardImage[i].sprite = mCardAll[(his.Card[i] / 16) * 13 + (his.Card[i] % 16) - 1];
            }

            mCardImage[i].transform.Find("Shadow").gameObject.SetActive(true);
            mCardImage[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(mCardImage[i].GetComponent<RectTransform>().anchoredPosition.x, -10);
        }


        for (int i = 0; i < his.achor.Length; i++)
        {
            // Only the first five cards are checked. A card whose value matches any achor entry is
            // unshadowed and set to y = 0.
            for (int j = 0; j<5;j++)
            {
                if(his.achor[i]==his.Card[j])
                {
                    mCardImage[j].transform.Find("Shadow").gameObject.SetActive(false);
                    mCardImage[j].GetComponent<RectTransform>().anchoredPosition = new Vector2(mCardImage[j].GetComponent<RectTransform>().anchoredPosition.x, 0);
                }
            }
        }

        mPlayerNameText.text = his.PlayerName;
        mTypeText.text = "Tipe: " + cardType[his.type-6];
        mBetText.text = "Bet: " + StringUtils.FormatBalanceStr(his.bet);
        mScoreText.text = "Score: " + StringUtils.FormatBalanceStr(his.Score);
        mDateText.text = "Date: " + his.Date;
        mPeriodeText.text = "P: " + his.periode;
        // Period 0 hides the period text entirely.
        mPeriodeText.gameObject.SetActive(his.periode==0 ? false : true);
    }

    private void InitArrowButton(int number)
    {
        // Only turns buttons on. Buttons beyond number keep whatever state they already had.
        for (int i = 0; i < number; i++)
        {
            mLeftButtonArray[i].gameObject.SetActive(true);
        }
    }

    public void ReqHistoryData(int roomId)
    {
        UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
        ClientProto.CS_CMD_SINGLG_GAME_GLOBAL_MSG data = new ClientProto.CS_CMD_SINGLG_GAME_GLOBAL_MSG();
        data.cmd = (int)S2C_MSG_CMD.CMD_SINGLG_GAME_GLOBAL_MSG;
        data.body = new ClientProto.
            CS_CMD_SINGLG_GAME_GLOBAL_MSG_body();
        data.body.gameId = "30";
        data.body.subMsgId = 15;

        JokerPokerProto.CS_SUBS_QUERY_ROOM_HISTROY_DETAIL subData = new JokerPokerProto.CS_SUBS_QUERY_ROOM_HISTROY_DETAIL();
        subData.roomId = roomId;
      
        data.body.subMsg = JsonUtility.ToJson(subData);
        var json = JsonUtility.ToJson(data);

        Network.SendDataToNetwork(json, false);

        // Removing before adding keeps repeated requests from registering the handler twice.
        GlobalEventNotify.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.Gaming30HitoryDetail, OnReceiveHistroyData);
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.Gaming30HitoryDetail, OnReceiveHistroyData);
    }


    private void OnReceiveHistroyData(int type, object e)
    {
        UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);

        JokerPokerProto.SC_SUBS_QUERY_ROOM_HISTROY_DETAIL gameDate = (JokerPokerProto.SC_SUBS_QUERY_ROOM_HISTROY_DETAIL)e;

        // The list is reset before the null check, so a null reply leaves an empty list and the
        // panels unchanged.
        mHistoryList = new List<HistroyInfo>();
        if (gameDate==null)
        {
            Debug.LogError("empty history");
            return;
        }

        if(gameDate.histroyList.Length>0)
        {
            playInfo.SetActive(true);
            playCard.SetActive(true);
        }

        mHistoryIdText.text = "Room" + gameDate.roomId + " History";

        Debug.Log("当前我的历史记录为"+gameDate.histroyList.Length);
        // At most ten buttons are used, though every record is still added to mHistoryList.
        InitArrowButton(gameDate.histroyList.Length>10? 10 : gameDate.histroyList.Length);
        for (int i = 0; i < gameDate.histroyList.Length; i++)
        {
            var histroy = gameDate.histroyList[i];
            mHistoryList.Add(new HistroyInfo{
                type = histroy.cardType,
                PlayerName = histroy.nickName,
                bet = histroy.Bet,
                Score = histroy.score,
                Card = histroy.cardList,
                achor = histroy.WinCardList,
                periode = histroy.periode,
                timestamp = histroy.timeStamp,
                Date =  new DateTime(1970, 1, 1).AddSeconds(histroy.timeStamp).AddHours(7).ToString("dd-MM-yyyy    HH:mm")
            });

            Debug.Log("当前按钮的类型为"+ cardType[histroy.cardType - 6]);
        }
        // Sorts newest first. The comparer never returns 0, so equal timestamps have no defined
        // order.
        mHistoryList.Sort(delegate (HistroyInfo x, HistroyInfo y) {
            if (x.timestamp > y.timestamp)
            {
                return -1;
            }
            else
            {
                return 1;
            }

        });
        if (mHistoryList.Count>0)
        {
            for (int i = 0; i < (mHistoryList.Count > 10 ? 10 : mHistoryList.Count); i++)
            {
                mLeftButtonArray[i].transform.Find("Text").GetComponent<Text>().text = cardType[mHistoryList[i].type - 6];
            }
            // Shows the newest row. Passing 0 as the last index skips the deselect step.
            OnLeftButtonClicked2(mHistoryList[0], 0, 0);
        }
    }
}
