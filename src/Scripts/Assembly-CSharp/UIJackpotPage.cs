/*
 * Runs a jackpot winners page: four tabs each pick a win type, and two game buttons switch between
 * the Texas and domino lists. Awake wires the listeners, sets the tab labels and marks the Texas
 * button. ShowPage clears the old data, hides the rows, shows the wait mask and asks the lobby
 * manager for a refresh. The win list comes back through a global event into
 * HandleQueryJackpotWinList, which stores it, relabels the tabs for the current game and opens tab
 * 0. SelectBar_Oper fills the rows, newest first, from the matching group's item list, which it
 * reads as a ring buffer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ClientProto;

public class UIJackpotPage : MonoBehaviour
{
	#region SerializeField

    [SerializeField]
    private Button mBackButton;        //返回按钮
    [SerializeField]
    private GameObject mWaitCircle;		//遮罩
    [SerializeField]
    private Transform[] mTapBar;
    [SerializeField]
    private Transform[] mContent;
    [SerializeField]
    private Button mTexasItemButton;
    [SerializeField]
    private Button mDuominoButton;

    #endregion

    /// <summary>
    /// Chooses which labels the tabs get; DEFAULT uses the same labels as TEXAS.
    /// </summary>
    private enum CurGame
    {
        DEFAULT,
        TEXAS,
        DOMINO,
    }

    private CurGame mENCurGame;//当前查看的游戏

    /// <summary>
    /// One label per tab index; SelectBar_Oper also writes it into each row's "prize" field for the
    /// selected tab.
    /// </summary>
    private string[] mWinTypeStrs;		//4条字符串

    private Color mBarTextChooseColor = new Color(1f, 1f, 1f,1f);

    private Color mBarTextNotChooseColor = new Color(95f / 255f, 142f / 255f, 222f / 255f, 1f);

    /// <summary>
    /// The last win list received; it is null after InitUI until the event arrives, and ordinary
    /// tab clicks are ignored while it is null.
    /// </summary>
    private ClientProto.SC_CMD_QUERY_JACKPOT_WINLIST mShowData;

    private void OnDestroy()
    {
        mBackButton = null;
        // Unregisters so the global notifier stops calling this handler once the page is
        // destroyed.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_JackpotWinList, HandleQueryJackpotWinList);
    }

    private void Awake()
    {
        mTexasItemButton.gameObject.transform.Find("Value").GetComponent<Text>().text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_TITLE);
        mDuominoButton.gameObject.transform.Find("Value").GetComponent<Text>().text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_TITLE);

        // Added in Awake and removed only in OnDestroy, so replies are still handled while the
        // page is disabled.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_JackpotWinList, HandleQueryJackpotWinList);

        // Tab i is bound to index i, and SelectBar_Oper looks for the group whose jackPotType is i
        // + 1.
        mTapBar[0].GetComponent<Button>().onClick.AddListener(delegate { SelectBar_Oper(0); });
        mTapBar[1].GetComponent<Button>().onClick.AddListener(delegate { SelectBar_Oper(1); });
        mTapBar[2].GetComponent<Button>().onClick.AddListener(delegate { SelectBar_Oper(2); });
        mTapBar[3].GetComponent<Button>().onClick.AddListener(delegate { SelectBar_Oper(3); });

        mTexasItemButton.onClick.AddListener(delegate { texasItemButton_Click_Oper(mTexasItemButton.gameObject); });
        mDuominoButton.onClick.AddListener(delegate { duominoButton_Click_Oper(mDuominoButton.gameObject); });

        // mENCurGame is still DEFAULT at this point, so the tabs first show the Texas labels.
        SetTapBarTypeText();
        SetContentWinTypeText();

        // Sets only the selection marks; it plays no sound, sends no request and leaves mENCurGame
        // unchanged.
        GameItemButton_Click_Oper(mTexasItemButton.gameObject);
    }

    private void Start()
    {
    }

    /// <summary>
    /// Shows the "Mark" child on one game button and hides it on the other; any object that is not
    /// the Texas button is treated as the domino button.
    /// </summary>
    private void GameItemButton_Click_Oper(GameObject oper)
    {
        if (oper == mTexasItemButton.gameObject)
        {
            mTexasItemButton.transform.Find("Mark").gameObject.SetActive(true);
            mDuominoButton.transform.Find("Mark").gameObject.SetActive(false);
        }
        else
        {
            mTexasItemButton.transform.Find("Mark").gameObject.SetActive(false);
            mDuominoButton.transform.Find("Mark").gameObject.SetActive(true);
        }
    }

    private void SetTapBarTypeText()
    {
        // A new array on each call; entries 0 to 3 follow the tab order and jackPotType values 1
        // to 4.
        mWinTypeStrs = new string[4];

        switch (mENCurGame)
        {
            case CurGame.TEXAS:
                mWinTypeStrs[0] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_10);
                mWinTypeStrs[1] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_9);
                mWinTypeStrs[2] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_8);
                mWinTypeStrs[3] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_7);
                break;
            case CurGame.DOMINO:
                mWinTypeStrs[0] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_WIN_TYPE_SIX_GOD);
                mWinTypeStrs[1] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_WIN_TYPE_TWIN_SERIES);
                mWinTypeStrs[2] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_WIN_TYPE_BIG_SERIES);
                mWinTypeStrs[3] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_WIN_TYPE_SMALL_SERIES);
                break;
            default:
                mWinTypeStrs[0] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_10);
                mWinTypeStrs[1] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_9);
                mWinTypeStrs[2] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_8);
                mWinTypeStrs[3] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_7);
                break;
        }
    }

    private void SetContentWinTypeText()
    {
        // Indexes mWinTypeStrs by tab index, so mTapBar must have no more than four entries.
        for (int tIdx = 0; tIdx < mTapBar.Length; ++tIdx)
        {
            mTapBar[tIdx].Find("Text").GetComponent<Text>().text = mWinTypeStrs[tIdx];
        }
    }

    private void OnEnable()
    {
        // Added on enable and removed on disable, so hiding and showing the page again does not
        // stack duplicate click handlers.
        mBackButton.onClick.AddListener(PopPage_OnClick);
    }

    private void OnDisable()
    {
        mBackButton.onClick.RemoveListener(PopPage_OnClick);
    }

    public void ShowPage()
    {
        InitUI();
        LMMonoSingleton<LobbyManager>.GetInstance().RefreshGamePage("4");
    }

    private void SelectBar_Oper(int index, bool force = false)
    {
		Debug.LogError ("SelectBar：" + index+":"+mShowData);
		// force lets InitUI highlight tab 0 before any data exists; without it, clicks made before
		// the reply do nothing.
		if(!force && mShowData == null)return;
        for (int i = 0; i < mTapBar.Length; i++)
        {
            var tBar = mTapBar[i];
            if (i == index)
            {
                tBar.Find("Image").gameObject.SetActive(true);
                tBar.Find("Text").GetComponent<UnityEngine.UI.Text>().color = mBarTextChooseColor;
            }
            else
            {
                tBar.Find("Image").gameObject.SetActive(false);
                tBar.Find("Text").GetComponent<UnityEngine.UI.Text>().color = mBarTextNotChooseColor;
            }
        }

        if (mShowData != null)
        {
            int tTypeMaxCount = 0;
            ClientProto.JackPotGroup tJackPotGroup = null;

            // If more than one group has the same type, the last match is kept.
            if (mShowData.body != null && mShowData.body.jackpotGroupList != null)
            {
                for (int i = 0; i < mShowData.body.jackpotGroupList.Length; i++)
                {
                    if (mShowData.body.jackpotGroupList[i].jackPotType == index + 1)
                    {
                        tJackPotGroup = mShowData.body.jackpotGroupList[i];
                        tTypeMaxCount = mShowData.body.jackpotGroupList[i].itemList == null ? 0
                            : mShowData.body.jackpotGroupList[i].itemList.Length;
                    }
                }
            }


            int tShowIdx = 0;
            string tWinType = mWinTypeStrs[index];
            if (tJackPotGroup != null)
            {
                // nextSaveIndex is the slot for the next write, so the newest item sits just
                // before it. Example: with 5 items and nextSaveIndex 2, the rows show indices 1,
                // 0, 4, 3, 2; with nextSaveIndex 0, they start at 4.
                tShowIdx = tJackPotGroup.nextSaveIndex - 1;
                if (tShowIdx < 0)
                {
                    tShowIdx = tTypeMaxCount - 1;
                }
            }

            
            // Rows past the item count are hidden; when there are fewer rows than items, the
            // oldest items are not shown.
            for (int i = 0; i < mContent.Length; i++)
            {
                if (tTypeMaxCount > i)
                {
                    // tTypeMaxCount is above zero only when a group was found, so tJackPotGroup is
                    // not null here.
                    ClientProto.JackPotItem tItem = tJackPotGroup.itemList[tShowIdx];

                    mContent[i].Find("date").GetComponent<Text>().text = tItem.date;
                    mContent[i].Find("name").GetComponent<Text>().text =tItem.name;
                    mContent[i].Find("prize").GetComponent<Text>().text = tWinType;
                    mContent[i].Find("win").GetComponent<Text>().text = tItem.win.ToString();
                    mContent[i].Find("roomId").GetComponent<Text>().text = tItem.roomId.ToString();


                    mContent[i].gameObject.SetActive(true);

                    // Steps backwards and wraps to the last slot, which keeps rows in
                    // newest-to-oldest order.
                    --tShowIdx;
                    if(tShowIdx < 0)
                    {
                        tShowIdx = tTypeMaxCount - 1;
                    }
                }
                else
                {
                    mContent[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void texasItemButton_Click_Oper(GameObject oper)
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        GameItemButton_Click_Oper(oper);
        // The mask stays up until HandleQueryJackpotWinList hides it.
        mWaitCircle.gameObject.SetActive(true);
        mENCurGame = CurGame.TEXAS;
        // The refresh key is "4" for Texas and "5" for domino; the reply comes back through the
        // registered event.
        LMMonoSingleton<LobbyManager>.GetInstance().RefreshGamePage("4");
    }

    private void duominoButton_Click_Oper(GameObject oper)
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        GameItemButton_Click_Oper(oper);
        mWaitCircle.gameObject.SetActive(true);
        mENCurGame = CurGame.DOMINO;
        LMMonoSingleton<LobbyManager>.GetInstance().RefreshGamePage("5");
    }


	#region 索引按钮

    public void HandleQueryJackpotWinList(int result, object data)
    {
		Debug.LogError ("HandleQueryJackpotWinList");
        // The cast expects a JackpotWinListEvent; any other payload throws InvalidCastException.
        mShowData = ((JackpotWinListEvent)data).mData;

        mWaitCircle.gameObject.SetActive(false);
        // The tabs are relabelled after the reply so they match the mENCurGame value set by the
        // last game button.
        SetTapBarTypeText();
        SetContentWinTypeText();

        // Each reply opens the first tab, whichever tab was selected before.
        SelectBar_Oper(0);
    }

    #endregion

    #region 返回按钮
    private void PopPage_OnClick()
    {
        Debug.Log("关闭 Jackpot");
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
        // Closes the page by its registered name instead of disabling this object.
        UIManager.RemovePageByName(UIManager.S_JACKPOTPAGE_FINALGAME4);
        

    }

    #endregion

    private void InitUI()
    {

		Debug.LogError ("initUI");
		// Clearing the data first means old rows cannot reappear and tab clicks wait for the new
		// reply.
		mShowData = null;
        SelectBar_Oper(0, true);
        for(int i=0;i< mContent.Length;++i)
        {
            // Needed because SelectBar_Oper leaves the rows untouched when there is no data.
            mContent[i].gameObject.SetActive(false);
        }
        mWaitCircle.gameObject.SetActive(true);

    }

}
