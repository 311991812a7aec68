/*
 * A quick-seat filter panel where three tab bars choose the table type, player count and speed.
 * The lobby's cached quick-seat info decides which player and speed tabs are visible, and the
 * search button sends the chosen filters. OpenQuickSeatPage has to run first: it subscribes to the
 * quick-seat notification, wires every button, paints the stored selection, and then either
 * requests fresh info or applies the cached info. The selection lives in static indices, so it
 * outlives any single page instance. Table and player indices map to server values by adding 2.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UIQuickSeatPage : MonoBehaviour {

    [SerializeField]
    private Button mSearchBtn;

    /// <summary>
    /// Each button's GameObject name is parsed with int.Parse when clicked, so it must be an
    /// integer. The highlight code compares that number with the button's array position, so the
    /// name should equal its position.
    /// </summary>
    [SerializeField]
    private Button[] mTableLimitTapBar;


    [SerializeField]
    private Button[] mPlayerLimitTapBar;

    [SerializeField]
    private Button[] mSpeedLimitTapBar;

    [SerializeField]
    private Button mCloseButton;

    /// <summary>
    /// Static, so it is shared by every instance and kept after the page closes. Index i stands for
    /// a maxPlayer of i + 2.
    /// </summary>
    public static int sPlayerLimitIndex = 0;
    /// <summary>
    /// 0 matches entries with isFast false and 1 matches isFast true. It is sent to the server
    /// unchanged.
    /// </summary>
    public static int sSpeedLimitIndex = 0;
    /// <summary>
    /// Index i stands for roomType i + 2, both when filtering and in the search request.
    /// </summary>
    public static int sTableLimitIndex = 0;
    private Color mTextChooseBlack = new Color(0.0f, 0.0f, 0.0f, 1);
    private Color mTextUnChooseWhite = new Color(1, 1, 1, 1);
    /// <summary>
    /// Set by OpenQuickSeatPage and sent with every search request.
    /// </summary>
    private string mGameId = String.Empty;

		/// <summary>
		/// Unlike the other two click handlers, this one does not rerun HandleQuickSeatInfo. Tab
		/// visibility there depends only on the table and player indices.
		/// </summary>
		private void OnSpeedClick(int tap)
        {
            Debug.LogError("onClick:" + tap);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
            sSpeedLimitIndex = tap;
            SetSpeedLimitTapColor();
        }

        void OnDestroy()
        {
            // Checking without creating avoids building a new notifier just to unsubscribe while
            // the scene is being torn down.
            if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
            {
                LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_QuickSeatInfo, OnQuickSeatInfoCallBack);
            }
        }

    /// <summary>
    /// -1 means no cooldown is pending. A positive value is the realtime moment when Update
    /// re-enables the search button.
    /// </summary>
    private float mNextShowSearchButtonTime = -1;


    public void OpenQuickSeatPage(string gameID)
    {
        mGameId = gameID;
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_QuickSeatInfo, OnQuickSeatInfoCallBack);

        // Each loop copies the button into a local so every delegate captures its own button
        // rather than the shared loop variable.
        for (int i = 0; i < mTableLimitTapBar.Length; i++)
        {
            Button tableButton = mTableLimitTapBar[i];
            mTableLimitTapBar[i].onClick.AddListener(delegate {
                OnTableLimitClick(int.Parse(tableButton.gameObject.name));
                });
        }
        for (int i = 0; i < mPlayerLimitTapBar.Length; i++)
        {
            Button playerButton = mPlayerLimitTapBar[i];
            mPlayerLimitTapBar[i].onClick.AddListener(delegate {
                OnPlayerLimitClick(int.Parse(playerButton.gameObject.name));
            });
        }
        for (int i = 0; i < mSpeedLimitTapBar.Length; i++)
        {
            Button speedButton = mSpeedLimitTapBar[i];
            mSpeedLimitTapBar[i].onClick.AddListener(delegate {
                OnSpeedClick(int.Parse(speedButton.gameObject.name));
            });
        }

        mSearchBtn.onClick.AddListener(OnSearchBtnClick);
        mCloseButton.onClick.AddListener(OnCloseClicked);

        Debug.LogError("OpenQuickSeatPage");

        // The stored static indices are painted straight away, before any info arrives.
        SetTableLimitTapColor();
        SetPlayerLimitTapColor();
        SetSpeedLimitTapColor();

        // Info is fetched again when nothing is cached or the cache belongs to another game id.
        // The reply arrives through OnQuickSeatInfoCallBack.
        if (LMMonoSingleton<LobbyManager>.GetInstance().GetSC_CMD_QUICKSEAT_INFO() == null || LMMonoSingleton<LobbyManager>.GetInstance().GetCurrentQuickSeatGameID().CompareTo(gameID) != 0)
        {
            LMMonoSingleton<LobbyManager>.GetInstance().RequestQuickSeatInfo(gameID);
            LMMonoSingleton<LobbyManager>.GetInstance().SetCurrentQuickSeatGameID(mGameId);
        }
        else
        {
            HandleQuickSeatInfo();
        }
    }

    void OnDisable()
    {
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Hides every player and speed tab, then shows only those some openThings entry supports. Any
    /// stored index left unsupported falls back to the smallest supported one, or to 0 when none
    /// exists. For example, with table index 1 (roomType 3) and entries for maxPlayer 4 and 6,
    /// player tabs 2 and 4 are shown, and a stored player index of 0 becomes 2.
    /// </summary>
    private void HandleQuickSeatInfo()
    {
        ClientProto.SC_CMD_QUICKSEAT_INFO_body mSC_CMD_QUICKSEAT_INFO_body = LMMonoSingleton<LobbyManager>.GetInstance().GetSC_CMD_QUICKSEAT_INFO();
        if (mSC_CMD_QUICKSEAT_INFO_body != null)
        {
            bool playerFind = false;
            // 10000 is a sentinel meaning nothing was found. The test against 100 below detects
            // that it was never lowered.
            int minPlayerIdx = 10000;
            for (int i = 0; i < mPlayerLimitTapBar.Length; i++)
            {
                mPlayerLimitTapBar[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < mSpeedLimitTapBar.Length; i++)
            {
                mSpeedLimitTapBar[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < mSC_CMD_QUICKSEAT_INFO_body.openThings.Length; i++)
            {
                // Keeping maxPlayer between 2 and 9 limits the tab index maxPlayer - 2 to the
                // range 0 to 7.
                if (sTableLimitIndex + 2 == mSC_CMD_QUICKSEAT_INFO_body.openThings[i].roomType && mSC_CMD_QUICKSEAT_INFO_body.openThings[i].maxPlayer < 10 && mSC_CMD_QUICKSEAT_INFO_body.openThings[i].maxPlayer >1)
                {
                    //可用标签
                    if (mSC_CMD_QUICKSEAT_INFO_body.openThings[i].maxPlayer - 2 == sPlayerLimitIndex)
                    {
                        playerFind = true;
                    }
                    if (minPlayerIdx > mSC_CMD_QUICKSEAT_INFO_body.openThings[i].maxPlayer - 2)
                    {
                        minPlayerIdx = mSC_CMD_QUICKSEAT_INFO_body.openThings[i].maxPlayer - 2;
                    }
                if (!mPlayerLimitTapBar[mSC_CMD_QUICKSEAT_INFO_body.openThings[i].maxPlayer - 2].gameObject.activeSelf)
                    {
                        mPlayerLimitTapBar[mSC_CMD_QUICKSEAT_INFO_body.openThings[i].maxPlayer - 2].gameObject.SetActive(true);
                    }
                }
            }
            Debug.LogError("player:" + sPlayerLimitIndex + ":" + playerFind + ":" + minPlayerIdx);
            // Runs only when the stored player index had no matching entry. It then moves to the
            // smallest available tab, or to 0 if the table has no valid entries.
            if (!playerFind)
            {
              if (minPlayerIdx > 100)
                {
                    sPlayerLimitIndex = 0;
                }
                else
                {
                    sPlayerLimitIndex = minPlayerIdx;
                }
            }
            // The speed pass runs after the player index is settled, so the speed tabs match the
            // final player count.
            bool speedFind = false;
            int minSpeeidIdx = 10000;
            for (int i = 0; i < mSC_CMD_QUICKSEAT_INFO_body.openThings.Length; i++)
            {
                if (sTableLimitIndex + 2 == mSC_CMD_QUICKSEAT_INFO_body.openThings[i].roomType && sPlayerLimitIndex + 2 == mSC_CMD_QUICKSEAT_INFO_body.openThings[i].maxPlayer)
                {
                    //可用标签
                    int speedIdx = mSC_CMD_QUICKSEAT_INFO_body.openThings[i].isFast ? 1 : 0;
                    if (sSpeedLimitIndex == speedIdx)
                    {
                        speedFind = true;
                    }
                    if (minSpeeidIdx > speedIdx)
                    {
                        minSpeeidIdx = speedIdx;
                    }
                    if (!mSpeedLimitTapBar[speedIdx].gameObject.activeSelf)
                    {
                        mSpeedLimitTapBar[speedIdx].gameObject.SetActive(true);
                    }
                }
            }
            // Same fallback as for players: the smallest supported speed, or 0 if none.
            if (!speedFind)
            {
                if (minSpeeidIdx > 100)
                {
                    sSpeedLimitIndex = 0;
                }
                else {
                    sSpeedLimitIndex = minSpeeidIdx;
                }

            }
            // Table tabs are not repainted because this method never changes the table index.
            SetPlayerLimitTapColor();
            SetSpeedLimitTapColor();
        }
    }
    /// <summary>
    /// Only pops the page. The event listener is removed later, in OnDestroy.
    /// </summary>
    private void OnCloseClicked()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
        UIManager.GetInstance().PopPage();
    }

    /// <summary>
    /// The selected tab shows its "Image" child and black text, and every other tab hides the image
    /// and uses white text. Missing children are skipped. The player and table versions below are
    /// identical apart from their array and index.
    /// </summary>
    private void SetSpeedLimitTapColor()
    {
        int i = 0;
        int length = mSpeedLimitTapBar.Length;
        while (i < length)
        {
            Button button = mSpeedLimitTapBar[i];
            Transform transform = button.transform.Find("Image");
            if (transform != null)
            {
                if (i == sSpeedLimitIndex)
                {
                    transform.gameObject.SetActive(true);
                }
                else
                {
                    transform.gameObject.SetActive(false);
                }
            }
            Transform transform2 = button.transform.Find("Text");
            if (transform2 != null)
            {
                if (i == sSpeedLimitIndex)
                {
                    transform2.GetComponent<Text>().color = mTextChooseBlack;
                }
                else
                {
                    transform2.GetComponent<Text>().color = mTextUnChooseWhite;
                }
            }
            i++;
        }
    }

    /// <summary>
    /// Disabling the button and setting a deadline one second ahead in realtimeSinceStartup, which
    /// ignores timeScale, blocks repeated requests until Update re-enables it. The request sends
    /// roomType as table index + 2, maxPlayer as player index + 2, and speed unchanged.
    /// </summary>
    private void OnSearchBtnClick()
    {
        mSearchBtn.enabled = false;
        mNextShowSearchButtonTime = Time.realtimeSinceStartup + 1;
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        LMMonoSingleton<LobbyManager>.GetInstance().ReqQuickSeat(mGameId,sTableLimitIndex + 2, sPlayerLimitIndex +2, sSpeedLimitIndex);
    }

    /// <summary>
    /// Same highlight rule as SetSpeedLimitTapColor, driven by sPlayerLimitIndex.
    /// </summary>
    private void SetPlayerLimitTapColor()
    {
        Debug.LogError("UIQuickSeatPage.sPlayerLimitIndex" + sPlayerLimitIndex);
        int i = 0;
        int length = mPlayerLimitTapBar.Length;
        while (i < length)
        {
            Button button = mPlayerLimitTapBar[i];
            Transform transform = button.transform.Find("Image");
            if (transform != null)
            {
                if (i == sPlayerLimitIndex)
                {
                    transform.gameObject.SetActive(true);
                }
                else
                {
                    transform.gameObject.SetActive(false);
                }
            }
            Transform transform2 = button.transform.Find("Text");
            if (transform2 != null)
            {
                if (i == sPlayerLimitIndex)
                {
                    transform2.GetComponent<Text>().color = mTextChooseBlack;
                }
                else
                {
                    transform2.GetComponent<Text>().color = mTextUnChooseWhite;
                }
            }
            i++;
        }
    }

    /// <summary>
    /// Same highlight rule, driven by sTableLimitIndex. The table index is never checked against
    /// the quick-seat info.
    /// </summary>
    private void SetTableLimitTapColor()
    {
        int i = 0;
        int length = mTableLimitTapBar.Length;
        while (i < length)
        {
            Button button = mTableLimitTapBar[i];
            Transform transform = button.transform.Find("Image");
            if (transform != null)
            {
                if (i == sTableLimitIndex)
                {
                    transform.gameObject.SetActive(true);
                }
                else
                {
                    transform.gameObject.SetActive(false);
                }
            }
            Transform transform2 = button.transform.Find("Text");
            if (transform2 != null)
            {
                if (i == sTableLimitIndex)
                {
                    transform2.GetComponent<Text>().color = mTextChooseBlack;
                }
                else
                {
                    transform2.GetComponent<Text>().color = mTextUnChooseWhite;
                }
            }
            i++;
        }
    }
    void Update()
    {
        // The cooldown ends on the first frame after the deadline, and resetting to -1 stops the
        // check from firing again.
        if (mNextShowSearchButtonTime > 0 && Time.realtimeSinceStartup > mNextShowSearchButtonTime)
        {
            mNextShowSearchButtonTime = -1;
            mSearchBtn.enabled = true;
        }
    }

    /// <summary>
    /// Reruns HandleQuickSeatInfo so the speed tabs follow the new player count. That call can also
    /// replace the player index if no entry supports it.
    /// </summary>
    void OnPlayerLimitClick(int tap)
    {
        Debug.LogError("onClick:" + tap);
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        sPlayerLimitIndex = tap;
        SetPlayerLimitTapColor();
        HandleQuickSeatInfo();
    }

    void Start()
    {
    }


    /// <summary>
    /// A new table type changes both the player and speed tabs, so both are rebuilt from the cached
    /// info.
    /// </summary>
    void OnTableLimitClick(int tap)
    {
        Debug.LogError("onClick:" + tap);
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        sTableLimitIndex = tap;
        SetTableLimitTapColor();
        HandleQuickSeatInfo();
    }

    /// <summary>
    /// Ignores type and data and reads the cached info from LobbyManager instead. Nothing changes
    /// while that cache is null.
    /// </summary>
    void OnQuickSeatInfoCallBack(int type, object data)
    {
        ClientProto.SC_CMD_QUICKSEAT_INFO_body mSC_CMD_QUICKSEAT_INFO_body = LMMonoSingleton<LobbyManager>.GetInstance().GetSC_CMD_QUICKSEAT_INFO();
        if (mSC_CMD_QUICKSEAT_INFO_body != null)
        {
            HandleQuickSeatInfo();
        }
    }
}
