/*
 * A quick-seat picker shown in two layouts, Root_h and Root_v, whose button sets mirror each
 * other. OpenQuickSeatPage must be called with a game id. It hooks every tab button to a handler
 * that uses the button's GameObject name as its index, paints both tab bars, and asks LobbyManager
 * for quick-seat info when needed. The chosen tabs live in static indices, and each tab handler
 * sets one index and repaints both layouts together. The search button sends a quick-seat request
 * and disables both search buttons until Update re-enables them one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBdDaDuSeatPage : MonoBehaviour
{
    [SerializeField]
    private Button mSearchBtn;
    [SerializeField]
    private Button[] mTableLimitTapBar;
    [SerializeField]
    private Button[] mPlayerLimitTapBar;
    [SerializeField]
    private Button mCloseButton;

    //V的按钮
    [SerializeField]
    private Button mSearchBtn_v;
    [SerializeField]
    private Button[] mTableLimitTapBar_v;
    [SerializeField]
    private Button[] mPlayerLimitTapBar_v;
    [SerializeField]
    private Button mCloseButton_v;


    [SerializeField]
    private GameObject Root_h;//横版

    [SerializeField]
    private GameObject Root_v;//竖版


    private Color mTextChooseBlack = new Color(0, 0, 0, 1);
    private Color mTextUnChooseWhite = new Color(1, 1, 1, 1);
    private string mGameId = null;
    /// <summary>
    /// A value of -1 means no re-enable is pending; Update only acts while this is positive.
    /// </summary>
    private float mNextShowSearchButtonTime = -1f;


    /// <summary>
    /// These are static, so the last chosen table and player tabs carry over when the page is
    /// closed and opened again.
    /// </summary>
    public static int sTableLimitIndex = 0;
    public static int sPlayerLimitIndex = 0;

    /// <summary>
    /// This is the player count sent with a quick-seat request. _updatePlayerLimitTapBar sets it
    /// from sPlayerLimitIndex: 0 gives 5 and 1 gives 8, and any other index keeps the previous
    /// value.
    /// </summary>
    private int people;

    private void CloseButtonOnClick()
    {
        SoundManager.GetInstance().PlayEffect(AudioLangKey.BANDERDADU_UICLOSE);
        UIManager.RemovePageByName(UIManager.S_BANDAR_SEAT);
    }

    // Update is called once per frame
    void Update()
    {
        // realtimeSinceStartup is not scaled by Time.timeScale, so the cooldown lasts one real
        // second even while game time is slowed or paused.
        if (mNextShowSearchButtonTime > 0.0f && Time.realtimeSinceStartup > mNextShowSearchButtonTime)
        {
            mNextShowSearchButtonTime = -1.0f;
            mSearchBtn.enabled = true;
            mSearchBtn_v.enabled = true;                
        }
    }

    #region 点击事件

    private void _onSearchButton()
    {
        mSearchBtn.enabled = false;
        mSearchBtn_v.enabled = false;
        // For example, a click at 100.0s re-enables both search buttons on the first frame after
        // 101.0s, which blocks repeated requests.
        mNextShowSearchButtonTime = Time.realtimeSinceStartup + 1.0f;

        SoundManager.GetInstance().PlayEffect(AudioLangKey.BANDERDADU_UICLICK);
        // The table index is shifted by 2 before it is sent, so tab 0 sends 2 and tab 1 sends 3.
        LobbyManager.GetInstance().ReqQuickSeat(mGameId, sTableLimitIndex+2, people, -1);
    }
    private void _onPlayerLimitTapBar(int index)
    {
        Debug.LogError("onClick:" + index);
        SoundManager.GetInstance().PlayEffect(AudioLangKey.BANDERDADU_UICLICK);
        sPlayerLimitIndex = index;
        _updatePlayerLimitTapBar();
    }
    #endregion





    /// <summary>
    /// A selected tab shows its "Image" child and gets black text; an unselected tab hides the
    /// image and gets white text. A button without either child is skipped for that part.
    /// </summary>
    private void changeTapBarShow(Button btn, bool isShow)
    {
        Transform tb = btn.transform.Find("Image");
        if (tb != null)
        {
            if (isShow)
            {
                tb.gameObject.SetActive(true);
            }
            else
            {
                tb.gameObject.SetActive(false);
            }
        }
        Transform ctb = btn.transform.Find("Text");
        if (ctb != null)
        {
            if (isShow)
            {
                ctb.GetComponent<Text>().color = mTextChooseBlack;
            }
            else
            {
                ctb.GetComponent<Text>().color = mTextUnChooseWhite;
            }
        }
    }

    /// <summary>
    /// Both layouts read the same index, so they stay in step. Each array gets exactly one
    /// highlighted button while the index is in range, and none otherwise.
    /// </summary>
    private void _updateTableLimitTapBar()
    {
        for (int i = 0; i < mTableLimitTapBar.Length; i++)
        {
            changeTapBarShow(mTableLimitTapBar[i], (i == sTableLimitIndex));
        }
        for (int i = 0; i < mTableLimitTapBar_v.Length; i++)
        {
            changeTapBarShow(mTableLimitTapBar_v[i], (i == sTableLimitIndex));
        }
    }
    private void _onTableLimitTapBar(int index)
    {      
        Debug.LogError("onClick:" + index);
        SoundManager.GetInstance().PlayEffect(AudioLangKey.BANDERDADU_UICLICK);
        sTableLimitIndex = index;
        _updateTableLimitTapBar();
    }
    public void OpenQuickSeatPage(string gameId)
    {
        mGameId = gameId;

        for (int i = 0; i < mTableLimitTapBar.Length; i++)
        {
            Button btn = mTableLimitTapBar[i];
            // Copying the button into btn gives each lambda its own button. The index is parsed
            // from the GameObject name, so every tab must be named with an integer such as "1", or
            // int.Parse throws when it is clicked.
            mTableLimitTapBar[i].onClick.AddListener(() => _onTableLimitTapBar(int.Parse(btn.gameObject.name)));
        }
        for (int i = 0; i < mPlayerLimitTapBar.Length; i++)
        {
            Button btn = mPlayerLimitTapBar[i];
            mPlayerLimitTapBar[i].onClick.AddListener(() => _onPlayerLimitTapBar(int.Parse(btn.gameObject.name)));
        }
        for (int i = 0; i < mTableLimitTapBar_v.Length; i++)
        {
            Button btn = mTableLimitTapBar_v[i];
            mTableLimitTapBar_v[i].onClick.AddListener(() => _onTableLimitTapBar(int.Parse(btn.gameObject.name)));
        }
        for (int i = 0; i < mPlayerLimitTapBar_v.Length; i++)
        {
            Button btn = mPlayerLimitTapBar_v[i];
            mPlayerLimitTapBar_v[i].onClick.AddListener(() => _onPlayerLimitTapBar(int.Parse(btn.gameObject.name)));
        }

        mSearchBtn.onClick.AddListener(_onSearchButton);
        mCloseButton.onClick.AddListener(CloseButtonOnClick);
        mSearchBtn_v.onClick.AddListener(_onSearchButton);
        mCloseButton_v.onClick.AddListener(CloseButtonOnClick);
        _updateTableLimitTapBar();
        _updatePlayerLimitTapBar();


        // Info is requested only when none is cached or the cached game id differs from gameId.
        // The new id is then stored so that reopening the page for the same game does not fetch
        // the info again.
        if (LobbyManager.GetInstance().GetSC_CMD_QUICKSEAT_INFO() == null ||
            LobbyManager.GetInstance().GetCurrentQuickSeatGameID().CompareTo(gameId) != 0)
        {
            LobbyManager.GetInstance().RequestQuickSeatInfo(gameId);
            LobbyManager.GetInstance().SetCurrentQuickSeatGameID(mGameId);
        }
    }

    // Use this for initialization
    void Start()
    {
        // The default of 5 matches player tab index 0.
        people = 5;
    }
    private void _updatePlayerLimitTapBar()
    {
        switch (sPlayerLimitIndex)
        {
            case 0:
                people = 5;
                break;
            case 1:
                people = 8;
                break;
        }
        for (int i = 0; i < mPlayerLimitTapBar.Length; i++)
        {
            changeTapBarShow(mPlayerLimitTapBar[i], (i == sPlayerLimitIndex));
        }
        for (int i = 0; i < mPlayerLimitTapBar_v.Length; i++)
        {
            changeTapBarShow(mPlayerLimitTapBar_v[i], (i == sPlayerLimitIndex));
        }
    }
}
