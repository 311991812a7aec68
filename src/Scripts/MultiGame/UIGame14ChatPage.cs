/*
 * Drives an in-game panel with a chat tab (emoji and preset short messages) and a game-move
 * history tab, built twice: a landscape copy and a portrait copy whose fields end in S. InitInfoUI
 * must run first: it stores the caller's move queue, fills both copies with emoji and message
 * items, slides them in and picks the opening tab. On every tenth frame, Update copies the queue
 * into mShowContentList if it changed, and each layout then recycles a small pool of row items so
 * only rows near the scroll position are shown. The tab and close controls of both copies share
 * handlers, so both copies always show the same tab. Picking a chat item closes the page and sends
 * the item through LobbyManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenbeNex;
using DG.Tweening;

public class UIGame14ChatPage : MonoBehaviour
{
    public enum EventType
    {
        UnDone = 0,
        Done = 1,
    }

    [SerializeField]
    private Image mRootImage;
    [SerializeField]
    private Button mCloseButton;
    [SerializeField]
    private Button mCloseMask;
    [SerializeField]
    private GameObject mEmotionRootObj;
    [SerializeField]
    private GameObject mEmotionPrefabObj;
    [SerializeField]
    private GameObject mShorMsgRootObj;
    [SerializeField]
    private GameObject mShorMsgPrefabObj;
    [SerializeField]
    private GameObject mChatTransFather;
    [SerializeField]
    private GameObject mGameMoveTransFather;
    [SerializeField]
    private Button mTapBarChat;
    [SerializeField]
    private Button mTapBarGameMove;
    [SerializeField]
    private Text mGameMoveText;
    [SerializeField]
    private ScrollRect mGameMoveScroll;
    [SerializeField]
    private GameObject mHisObj;
    [SerializeField]
    private GameObject mPlayerRootObj;
    [SerializeField]
    private UIBig2GameMoveItem[] objItem;
    [SerializeField]
    private UIBig2CardItem[] cardItem;
    [SerializeField]
    private Scrollbar sBar;
    /// <summary>
    /// Fields from here to sBarS mirror the ones above for the portrait layout; every handler
    /// updates both sets together.
    /// </summary>
    [SerializeField]
    private Image mRootImageS;
    [SerializeField]
    private Button mCloseButtonS;
    [SerializeField]
    private Button mCloseMaskS;
    [SerializeField]
    private GameObject mEmotionRootObjS;
    [SerializeField]
    private GameObject mShorMsgRootObjS;
    [SerializeField]
    private GameObject mChatTransFatherS;
    [SerializeField]
    private GameObject mGameMoveTransFatherS;
    [SerializeField]
    private Button mTapBarChatS;
    [SerializeField]
    private Button mTapBarGameMoveS;
    [SerializeField]
    private Text mGameMoveTextS;
    [SerializeField]
    private ScrollRect mGameMoveScrollS;
    [SerializeField]
    private GameObject mHisObjS;
    [SerializeField]
    private GameObject mPlayerRootObjS;
    [SerializeField]
    private UIBig2GameMoveItem[] objItemS;
    [SerializeField]
    private UIBig2CardItem[] cardItemS;
    [SerializeField]
    private Scrollbar sBarS;
    [SerializeField]
    private Sprite[] mEmojItemSprite;

    /// <summary>
    /// Only one of these is visible at a time, chosen each frame in Update from the screen's
    /// aspect.
    /// </summary>
    [SerializeField] private GameObject horizontalRoot;
    [SerializeField] private GameObject verticalRoot;

    /// <summary>
    /// True while the chat tab is selected, false for the game-move tab.
    /// </summary>
    private bool chatBtn = false;

    /// <summary>
    /// Holds the caller's queue by reference, so entries the caller enqueues later are seen by
    /// UpdateData without calling InitInfoUI again.
    /// </summary>
    private Queue<string> mOriginalGameMoveList;

    private float lastStartIndex;

    /// <summary>
    /// Invoked by name from InitInfoUI, so renaming it breaks that call without a compile error.
    /// </summary>
    private void BottomContent()
    {
        // Scrolls the landscape content to its last rows at 70 units per row: with 10 rows, 700 >
        // 560, so y = 140; with 8 or fewer rows, y stays 0.
        mPlayerRootObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, mShowContentList.Count * 70 > 560 ? mShowContentList.Count * 70 - 560 : 0);
        // Portrait rows are 110 units high: 5 rows give 650 < 920, so y = 920; 10 rows give 1110.
        // The threshold adds 100 but the result adds only 10.
        mPlayerRootObjS.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, mShowContentList.Count * 110 + 100 < 920 ? 920 : mShowContentList.Count * 110 + 10);
    }

    /// <summary>
    /// Listeners are added on every enable and removed in OnDisable; without that pairing,
    /// re-enabling the page would stack duplicate handlers.
    /// </summary>
    private void OnEnable()
    {
        mCloseMask.onClick.AddListener(OnClick_CloseBtn);
        mCloseButton.onClick.AddListener(OnClick_CloseBtn);
        mTapBarChat.onClick.AddListener(OnClick_TapBarChat);
        mTapBarGameMove.onClick.AddListener(OnClick_TapBarGameMove);
        mCloseMaskS.onClick.AddListener(OnClick_CloseBtn);
        mCloseButtonS.onClick.AddListener(OnClick_CloseBtn);
        mTapBarChatS.onClick.AddListener(OnClick_TapBarChat);
        mTapBarGameMoveS.onClick.AddListener(OnClick_TapBarGameMove);
    }

    private void OnClick_CloseBtn()
    {
        SoundManager.GetInstance().PlayEffect(AudioLangKey.BigTwo_Close);
        // Both copies slide out, and each tween removes the page when it completes, so the removal
        // follows whichever tween finishes first.
        mRootImage.rectTransform.DOLocalMoveX(-800, 0.25f, false).SetEase(DG.Tweening.Ease.OutQuad).OnComplete(() => UIManager.RemovePageByName(UIManager.S_GAME14_CHAT));
        mRootImageS.rectTransform.DOLocalMoveX(2, 2015.25f, false).SetEase(DG.Tweening.Ease.OutQuad).OnComplete(() => UIManager.RemovePageByName(UIManager.S_GAME14_CHAT));
    }

    public void OnClick_TapBarGameMove()
    {
        chatBtn = false;
        mChatTransFather.gameObject.SetActive(false);
        mGameMoveTransFather.gameObject.SetActive(true);
        // A normalized position of 0 is the bottom of a ScrollRect, so the newest moves are in
        // view when the tab opens.
        mGameMoveScroll.verticalNormalizedPosition = 0;

        mChatTransFatherS.gameObject.SetActive(false);
        mGameMoveTransFatherS.gameObject.SetActive(true);
        mGameMoveScrollS.verticalNormalizedPosition = 0;
        UpdatedTapbarChecker(chatBtn);
    }

    private void OnClick_TapBarChat()
    {
        chatBtn = true;
        mChatTransFather.gameObject.SetActive(true);
        mGameMoveTransFather.gameObject.SetActive(false);

        mChatTransFatherS.gameObject.SetActive(true);
        mGameMoveTransFatherS.gameObject.SetActive(false);
        UpdatedTapbarChecker(chatBtn);
    }

    /// <summary>
    /// Each tab button needs a child named "Checkmark"; Find returns null otherwise and the
    /// SetActive call throws.
    /// </summary>
    private void UpdatedTapbarChecker(bool anIsSelectedChat)
    {
        // Both callers set chatBtn to the same value they pass in, so the root is told the same
        // tab that the checkmarks show.
        UIGame14Root.GetInstance().ButtomTap(chatBtn);
        mTapBarChat.transform.Find("Checkmark").gameObject.SetActive(anIsSelectedChat);
        mTapBarChatS.transform.Find("Checkmark").gameObject.SetActive(anIsSelectedChat);

        mTapBarGameMove.transform.Find("Checkmark").gameObject.SetActive(!anIsSelectedChat);
        mTapBarGameMoveS.transform.Find("Checkmark").gameObject.SetActive(!anIsSelectedChat);
    }

    /// <summary>
    /// Called back by the short-message items, which InitInfoUI wires with mFather = this. The page
    /// is removed before the request is sent, and true marks the content as a common message.
    /// </summary>
    public void OnClick_CommonMsg(GameObject anItem, string anContent)
    {
        SoundManager.GetInstance().PlayEffect(AudioLangKey.BigTwo_Close);
        UIManager.RemovePageByName(UIManager.S_GAME14_CHAT);
        LobbyManager.GetInstance().Req_SendInteractive(true, anContent);
    }

    /// <summary>
    /// The emoji counterpart of OnClick_CommonMsg: it sends false and plays no sound.
    /// </summary>
    public void OnClick_Emotion(GameObject anItem, string anContent)
    {
        UIManager.RemovePageByName(UIManager.S_GAME14_CHAT);
        LobbyManager.GetInstance().Req_SendInteractive(false, anContent);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Refreshes only every tenth frame to limit the per-frame cost of comparing lists and
        // scanning the pools.
        if (Time.frameCount % 10 == 0)
        {
            UpdateData();
            ShowGameMoveUI();
            ShowGameMoveUIS();
        }

        // Hides the unused layout by scaling its height to 0 instead of deactivating it, so both
        // layouts keep receiving updates and stay in sync for a rotation.
        if (Screen.width > Screen.height)
        {
            horizontalRoot.transform.localScale = new Vector3(1, 1, 1);
            verticalRoot.transform.localScale = new Vector3(1, 0, 1);
        }
        else
        {
            horizontalRoot.transform.localScale = new Vector3(1, 0, 1);
            verticalRoot.transform.localScale = new Vector3(1, 1, 1);
        }

    }

    /// <summary>
    /// A snapshot of the move queue, in queue order. The game-move views and BottomContent read it,
    /// never the queue itself.
    /// </summary>
    List<string> mShowContentList = new List<string>();
    /// <summary>
    /// mOriginalGameMoveList must already be set by InitInfoUI, since it is read without a null
    /// check. Passing false skips the comparison and always copies.
    /// </summary>
    private void UpdateData(bool anIsUpdateGameMove = true)
    {
        if (anIsUpdateGameMove)
        {
            bool isUpdateGameMove = false;
            // A change in count, or any differing string at the same position, counts as an
            // update. For example, a snapshot ["a","b"] against the queue ["a","b","c"] differs in
            // count, so the snapshot is rebuilt.
            if (mShowContentList.Count == mOriginalGameMoveList.Count)
            {
                string[] originalArray = mOriginalGameMoveList.ToArray();
                for (int i = 0; i < mShowContentList.Count; ++i)
                {
                    if (mShowContentList[i] != originalArray[i])
                    {
                        isUpdateGameMove = true;
                        break;
                    }
                }
            }
            else
            {
                isUpdateGameMove = true;
            }

            if (!isUpdateGameMove)
                return;
        }
        // Rebuilds the snapshot completely rather than appending, so removals from the front of
        // the queue are reflected too.
        mShowContentList.Clear();
        mShowContentList.AddRange(mOriginalGameMoveList);
    }

    /// <summary>
    /// Expected to be called once after the page is created. Each call instantiates a new set of
    /// emoji and message items in both layouts.
    /// </summary>
    public void InitInfoUI(Queue<string> anOriginalGameMoveList, bool anIsChat)
    {
        // A logged-out user can only see the game-move tab: the chat tab buttons are hidden and
        // anIsChat is overridden.
        if (LoginManager.GetInstance().IsLogined() == false)
        {
            anIsChat = false;
            mTapBarChat.gameObject.SetActive(false);
            mTapBarChatS.gameObject.SetActive(false);
        }
        chatBtn = anIsChat;
        mOriginalGameMoveList = anOriginalGameMoveList;
        // All four pools are indexed by objItem.Length, so each must be at least that long.
        // Starting with every pool item inactive lets the Init methods treat any inactive item as
        // free.
        for (int i = 0; i < objItem.Length; i++)
        {
            objItem[i].gameObject.SetActive(false);
            cardItem[i].gameObject.SetActive(false);

            objItemS[i].gameObject.SetActive(false);
            cardItemS[i].gameObject.SetActive(false);
        }
        // Forces the first copy of the queue without comparing.
        UpdateData(false);
        List<ChatEmojItem> chatEmojInfo = LobbyManager.GetInstance().GetChatEmojInfo("4");
        for (int i = 0; i < chatEmojInfo.Count; i++)
        {
            // Each emoji gets two instances, one per layout. The portrait copy is scaled 2x.
            GameObject obj = Instantiate(mEmotionPrefabObj);

            GameObject objs = Instantiate(mEmotionPrefabObj);
            if (obj != null)
            {
                obj.transform.SetParent(mEmotionRootObj.transform);
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.transform.localPosition = Vector3.zero;
                UIGame14ChatEmotionItem scr = obj.GetComponent<UIGame14ChatEmotionItem>();
                if (scr != null)
                {
                    scr.mFather = this;
                    scr.Init(chatEmojInfo[i], mEmojItemSprite);
                }

                objs.transform.SetParent(mEmotionRootObjS.transform);
                objs.transform.localScale = new Vector3(2, 2, 1);
                objs.transform.localPosition = Vector3.zero;
                UIGame14ChatEmotionItem scrs = objs.GetComponent<UIGame14ChatEmotionItem>();
                if (scrs != null)
                {
                    scrs.mFather = this;
                    scrs.Init(chatEmojInfo[i], mEmojItemSprite);
                }
            }
        }

        List<ChatCommonItem> chatCommonInfo = LobbyManager.GetInstance().GetChatCommonInfo("4");
        for (int i = 0; i < chatCommonInfo.Count; i++)
        {
            GameObject obj = Instantiate(mShorMsgPrefabObj);
            if (obj != null)
            {
                obj.transform.SetParent(mShorMsgRootObj.transform);
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.transform.localPosition = Vector3.zero;
                UIGame14ChatShortMsgItem scr = obj.GetComponent<UIGame14ChatShortMsgItem>();
                if (scr != null)
                {
                    scr.mFather = this;
                    scr.Init(chatCommonInfo[i]);
                }
            }

            GameObject objs = Instantiate(mShorMsgPrefabObj);
            if (objs != null)
            {
                objs.transform.SetParent(mShorMsgRootObjS.transform);
                objs.transform.localScale = new Vector3(2, 2, 1);
                objs.transform.localPosition = Vector3.zero;
                UIGame14ChatShortMsgItem scrs = objs.GetComponent<UIGame14ChatShortMsgItem>();
                if (scrs != null)
                {
                    scrs.mFather = this;
                    scrs.Init(chatCommonInfo[i]);
                }
            }

        }
        // Slides both copies in after 0.1 s: the landscape copy to x = -337 and the portrait copy
        // to x = 2.
        mRootImage.rectTransform.DOLocalMoveX(-337, 0.4f, false).SetEase(DG.Tweening.Ease.OutQuad).SetDelay(0.1f);
        mRootImageS.rectTransform.DOLocalMoveX(2, 0.4f, false).SetEase(DG.Tweening.Ease.OutQuad).SetDelay(0.1f);

        // Selecting the tab through the click handlers also sets the active panels, the checkmarks
        // and UIGame14Root's tab state.
        if (chatBtn)
        {
            OnClick_TapBarChat();
        }
        else
        {
            OnClick_TapBarGameMove();
        }
        // Delayed 0.2 s, presumably so layout has settled before the content is positioned at its
        // bottom.
        Invoke("BottomContent", 0.2f);

    }

    void OnDisable()
    {
        mCloseMask.onClick.RemoveListener(OnClick_CloseBtn);
        mCloseButton.onClick.RemoveListener(OnClick_CloseBtn);
        mTapBarChat.onClick.RemoveListener(OnClick_TapBarChat);
        mTapBarGameMove.onClick.RemoveListener(OnClick_TapBarGameMove);
        mCloseMaskS.onClick.RemoveListener(OnClick_CloseBtn);
        mCloseButtonS.onClick.RemoveListener(OnClick_CloseBtn);
        mTapBarChatS.onClick.RemoveListener(OnClick_TapBarChat);
        mTapBarGameMoveS.onClick.RemoveListener(OnClick_TapBarGameMove);
    }

    /// <summary>
    /// Drops references to the serialized objects. The pools and the portrait scroll fields are not
    /// cleared here.
    /// </summary>
    void OnDestroy()
    {
        mRootImage = null;
        mCloseButton = null;
        mCloseMask = null;
        mEmotionRootObj = null;
        mEmotionPrefabObj = null;
        mShorMsgRootObj = null;
        mShorMsgPrefabObj = null;
        mTapBarChat = null;
        mTapBarGameMove = null;
        mGameMoveText = null;

        mRootImageS = null;
        mCloseButtonS = null;
        mCloseMaskS = null;
        mEmotionRootObjS = null;
        mShorMsgRootObjS = null;
        mTapBarChatS = null;
        mTapBarGameMoveS = null;
        mGameMoveTextS = null;

    }


    public static int MAX_LENGTH = 90;
    /// <summary>
    /// Written by the Init methods as the y of the last placed row and its height plus 100. The
    /// local startIdx in the Show methods shadows this field.
    /// </summary>
    private float startIdx = -70;
    private float maxHight = 400;
    /// <summary>
    /// The items argument is ignored; the method picks a free item from objItem itself. If no item
    /// is free, the row is skipped and retried on a later refresh.
    /// </summary>
    private void InitGameMoveItem3(UIBig2GameMoveItem items, int num, string str)
    {
        // An active item already showing row num means the row is on screen, so nothing is placed
        // twice.
        bool use = false;
        items = null;
        for (int j = 0; j < objItem.Length; j++)
        {
            if (objItem[j].gameObject.activeSelf && objItem[j].mCurNum == num)
            {
                use = true;
                break;
            }
        }
        if (!use)
        {
            for (int j = 0; j < objItem.Length; j++)
            {
                if (objItem[j].gameObject.activeSelf == false)
                {
                    items = objItem[j];
                    break;
                }
            }
            // The value "0" and empty strings leave the row blank.
            if (items != null && str != "0" && str != string.Empty && str != null)
            {
                items.gameObject.SetActive(true);
                // Rows are 70 units apart going downward; for example, num = 4 gives y = -280 and
                // maxHight = 380.
                startIdx = num * -70;
                items.SetData(str, num);
                items.GetComponent<RectTransform>().anchoredPosition = new Vector2(60, startIdx);
                maxHight = -1 * startIdx + 100;
            }
        }
    }
    /// <summary>
    /// Shows a 14-row window of the landscape move list, starting at the row under the current
    /// scroll offset, and recycles pool items that leave it.
    /// </summary>
    public void ShowGameMoveUI()
    {
        float contentPosY = mPlayerRootObj.transform.localPosition.y;
        // The cast applies to the clamped offset before the integer division, so y = 215.7 gives
        // 215 / 70 = 3 and the window covers rows 3 to 16.
        int startIdx = (int)(contentPosY < 0 ? 0 : contentPosY) / 70;
        int endIdx = startIdx + 14;

        // Assumes at least 10 items per pool. Because of the break, only the first item found
        // outside the window, active or not, is deactivated per refresh; the others are released
        // on later refreshes.
        for (int i = 0; i < 10; i++)
        {
            int curNum = objItem[i].mCurNum;
            if (curNum < startIdx || curNum >= endIdx)
            {
                objItem[i].gameObject.SetActive(false);
                break;
            }
        }
        for (int i = 0; i < 10; i++)
        {
            int curNum = cardItem[i].mCurNum;
            if (curNum < startIdx || curNum >= endIdx)
            {
                cardItem[i].gameObject.SetActive(false);
                break;
            }
        }
        // With 100 or more rows, every pool item is freed on each refresh, and the loop below
        // places the visible rows again.
        if (mShowContentList.Count >= 100)
        {
            for (int j = 0; j < 10; j++)
            {
                cardItem[j].gameObject.SetActive(false);
                objItem[j].gameObject.SetActive(false);
            }
        }
        UIBig2GameMoveItem items = null;
        UIBig2CardItem cardsItem = null;
        string str = null;
        // Entries containing "?" go to the card pool and the others to the text pool; each pool
        // tracks its rows through mCurNum.
        for (int i = startIdx >= 0 ? startIdx : 0; i < mShowContentList.Count && i < endIdx; i++)
        {
            str = mShowContentList[i];
            if (str.Contains("?"))
            {
                InitGameMoveCard3(cardsItem, i, str);
            }
            else
            {
                InitGameMoveItem3(items, i, str);
            }
        }

        // The content is at least 563 high: 3 rows give 310 < 563, so 563; 8 rows give 660, so
        // 570.
        mPlayerRootObj.GetComponent<RectTransform>().sizeDelta = new Vector2(300, mShowContentList.Count * 70 + 100 < 563 ? 563 : mShowContentList.Count * 70 + 10);
    }

    //---小卡片
    private void InitGameMoveCard3(UIBig2CardItem items, int num, string str)
    {
        // Same placement rules as InitGameMoveItem3, but with the card pool at x = 0. The Vector3
        // is converted to the Vector2 anchoredPosition, dropping z.
        bool use = false;
        items = null;
        for (int j = 0; j < cardItem.Length; j++)
        {
            if (cardItem[j].gameObject.activeSelf && cardItem[j].mCurNum == num)
            {
                use = true;
                break;
            }
        }
        if (!use)
        {
            for (int j = 0; j < cardItem.Length; j++)
            {
                if (cardItem[j].gameObject.activeSelf == false)
                {
                    items = cardItem[j];
                    break;
                }
            }
            if (items != null && str != "0" && str != string.Empty && str != null)
            {
                items.gameObject.SetActive(true);
                startIdx = num * -70;
                items.SetData(str, num);
                items.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, startIdx);
                maxHight = -1 * startIdx + 100;
            }
        }
    }

    /// <summary>
    /// Portrait version of ShowGameMoveUI: the same 14-row window and recycling, with 110-unit
    /// rows.
    /// </summary>
    public void ShowGameMoveUIS()
    {
        float contentPosY = mPlayerRootObjS.transform.localPosition.y;
        // For example, an offset of 450 gives 450 / 110 = 4, so rows 4 to 17 are shown.
        int startIdx = (int)(contentPosY < 0 ? 0 : contentPosY) / 110;
        int endIdx = startIdx + 14;

        for (int i = 0; i < 10; i++)
        {
            int curNum = objItemS[i].mCurNum;
            if (curNum < startIdx || curNum >= endIdx)
            {
                objItemS[i].gameObject.SetActive(false);
                break;
            }
        }
        for (int i = 0; i < 10; i++)
        {
            int curNum = cardItemS[i].mCurNum;
            if (curNum < startIdx || curNum >= endIdx)
            {
                cardItemS[i].gameObject.SetActive(false);
                break;
            }
        }
        if (mShowContentList.Count >= 100)
        {
            for (int j = 0; j < 10; j++)
            {
                cardItemS[j].gameObject.SetActive(false);
                objItemS[j].gameObject.SetActive(false);
            }
        }
        UIBig2GameMoveItem items = null;
        UIBig2CardItem cardsItem = null;
        string str = null;
        for (int i = startIdx >= 0 ? startIdx : 0; i < mShowContentList.Count && i < endIdx; i++)
        {
            str = mShowContentList[i];
            if (str.Contains("?"))
            {
                InitGameMoveCardS(cardsItem, i, str);
            }
            else
            {
                InitGameMoveItemS(items, i, str);
            }
        }

        // Matches BottomContent's portrait formula: at least 920, otherwise the row count times
        // 110, plus 10.
        mPlayerRootObjS.GetComponent<RectTransform>().sizeDelta = new Vector2(300, mShowContentList.Count * 110 + 100 < 920 ? 920 : mShowContentList.Count * 110 + 10);
    }

    /// <summary>
    /// Portrait text rows are placed at x = -150, 110 units apart; for example, num = 3 gives y =
    /// -330.
    /// </summary>
    private void InitGameMoveItemS(UIBig2GameMoveItem items, int num, string str)
    {
        bool use = false;
        items = null;
        for (int j = 0; j < objItemS.Length; j++)
        {
            if (objItemS[j].gameObject.activeSelf && objItemS[j].mCurNum == num)
            {
                use = true;
                break;
            }
        }
        if (!use)
        {
            // The loop is bounded by objItem.Length but reads objItemS, which relies on the length
            // rule noted in InitInfoUI.
            for (int j = 0; j < objItem.Length; j++)
            {
                if (objItemS[j].gameObject.activeSelf == false)
                {
                    items = objItemS[j];
                    break;
                }
            }
            if (items != null && str != "0" && str != string.Empty && str != null)
            {
                items.gameObject.SetActive(true);
                startIdx = num * -110;
                items.SetData(str, num);
                items.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150, startIdx);
                maxHight = -1 * startIdx + 100;
            }
        }
    }

    //---小卡片
    private void InitGameMoveCardS(UIBig2CardItem items, int num, string str)
    {
        // Portrait card rows are placed at x = -310 with the same 110-unit spacing and the same
        // rules for skipping duplicates and blank entries.
        bool use = false;
        items = null;
        for (int j = 0; j < cardItemS.Length; j++)
        {
            if (cardItemS[j].gameObject.activeSelf && cardItemS[j].mCurNum == num)
            {
                use = true;
                break;
            }
        }
        if (!use)
        {
            for (int j = 0; j < cardItemS.Length; j++)
            {
                if (cardItemS[j].gameObject.activeSelf == false)
                {
                    items = cardItemS[j];
                    break;
                }
            }
            if (items != null && str != "0" && str != string.Empty && str != null)
            {
                items.gameObject.SetActive(true);
                startIdx = num * -110;
                items.SetData(str, num);
                items.GetComponent<RectTransform>().anchoredPosition = new Vector3(-310, startIdx);
                maxHight = -1 * startIdx + 100;
            }
        }
    }

}
