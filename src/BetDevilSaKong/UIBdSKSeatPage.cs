/*
 * Runs a quick-seat picker that exists in both a landscape and a portrait layout, each with its
 * own tab buttons, search button and close button. OpenQuickSeatPage wires every button, paints
 * the current selections and asks LobbyManager for quick-seat info when none is cached or the
 * cache belongs to another game ID. A tab click stores its index in a static field shared by both
 * layouts and repaints both tab sets. Update shows one layout root based on the y scale of the
 * scene object named "TableButton", and turns the search button back on one second after a search
 * request.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 快速选房间界面
/// </summary>
public class UIBdSKSeatPage : MonoBehaviour
{
    [SerializeField]
    private Button mSearchBtn;

    [SerializeField]
    private Button[] mTableLimitTapBar;


    [SerializeField]
    private Button[] mPlayerLimitTapBar;


    [SerializeField]
    private Button mCloseButton;

    [SerializeField]
    private Button mSearchBtn_v;

    [SerializeField]
    private Button[] mTableLimitTapBar_v;


    [SerializeField]
    private Button[] mPlayerLimitTapBar_v;


    [SerializeField]
    private Button mCloseButton_v;

    private Color mTextChooseBlack = new Color(0f, 0f, 0f, 1f);

    private Color mTextUnChooseWhite = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// Static, so every instance of the page and both layouts share this value. ChooseResultPressed
    /// sends it plus 2 as the table limit.
    /// </summary>
    public static int sTableLimitIndex = 0;

    public static int sPlayerLimitIndex = 0;

    /// <summary>
    /// A value of -1 means no re-enable is pending. A positive value is the realtimeSinceStartup
    /// moment at which a search button is turned back on.
    /// </summary>
    private float mNextShowSearchButtonTime = -1f;
    private GameObject RenRoom;
    [SerializeField]
    private GameObject Root_h;
    [SerializeField]
    private GameObject Root_v;
    private string mGameId;
    private int people;  //人数
    private void Start()
    {
        // Update reads this object's y scale every frame, so an active object named "TableButton"
        // must exist when Start runs.
        RenRoom = GameObject.Find("TableButton");
        people = 6;
    }
    /// <summary>
    /// The index arrives from the clicked button's GameObject name, parsed in OnOpenQuickSeatPage's
    /// listeners, and both layouts are repainted from it.
    /// </summary>
    private void ChooseTableLimit(int index)
    {
        Debug.LogError("onClick:" + index);
        //播放点击音效
        SoundManager.GetInstance().PlayEffect(AudioLangKey.BANDERSK_UICLICK);
        sTableLimitIndex = index;
        SetTableLimitArea();
    }
    private void ChoosePlayerLimit(int index)
    {
        Debug.LogError("onClick:" + index);
        //播放点击音效
        SoundManager.GetInstance().PlayEffect(AudioLangKey.BANDERSK_UICLICK);
        sPlayerLimitIndex = index;
        SetPlayerLimitArea();
    }
    private void SetTableLimitArea()
    {
        

            // Buttons are highlighted by array position while the stored index comes from button
            // names. The highlight only matches the clicked tab when each button's name equals its
            // position in the array.
            for (int i = 0; i < mTableLimitTapBar.Length; i++)
            {
                SetTableButtonDisplay(mTableLimitTapBar[i], (i == sTableLimitIndex));
            }
            for (int i = 0; i < mTableLimitTapBar_v.Length; i++)
            {
                SetTableButtonDisplay(mTableLimitTapBar_v[i], (i == sTableLimitIndex));
            }


    }
    
    public UIBdSKSeatPage()
    {
    }


    private void SetPlayerLimitArea()
    {
        // Both known indices give 6 players. Any other index leaves people at its previous value.
        switch (sPlayerLimitIndex)
        {
            case 0:
                people = 6;
                break;
            case 1:
                people = 6;
                break;
        }

            for (int i = 0; i < mPlayerLimitTapBar.Length; i++)
            {
                SetTableButtonDisplay(mPlayerLimitTapBar[i], (i == sPlayerLimitIndex));

            }
            for (int i = 0; i < mPlayerLimitTapBar_v.Length; i++)
            {
                SetTableButtonDisplay(mPlayerLimitTapBar_v[i], (i == sPlayerLimitIndex));

            }
        
    }

    /// <summary>
    /// Listeners are added here and never removed in this class, so a second call on the same
    /// instance makes each click run its handler twice.
    /// </summary>
    public void OpenQuickSeatPage(string gameID)
    {
        this.mGameId = gameID;
        for (int i = 0; i < mTableLimitTapBar.Length; i++)
        {
            int index = i;
            var tButton = mTableLimitTapBar[index];
            tButton.onClick.AddListener(() =>
            {
                // Each button's name must parse as an integer, such as "0" or "1". Otherwise
                // int.Parse throws when the button is clicked.
                ChooseTableLimit(int.Parse(tButton.gameObject.name));
            });
        }

        for (int i = 0; i < mPlayerLimitTapBar.Length; i++)
        {
            var pButton = mPlayerLimitTapBar[i];
            pButton.onClick.AddListener(() =>
            {
                ChoosePlayerLimit(int.Parse(pButton.gameObject.name));
            });
        }

        for (int i = 0; i < mTableLimitTapBar_v.Length; i++)
        {
            var tButton = mTableLimitTapBar_v[i];
            tButton.onClick.AddListener(() =>
            {
                ChooseTableLimit(int.Parse(tButton.gameObject.name));
            });
        }

        for (int i = 0; i < mPlayerLimitTapBar_v.Length; i++)
        {
            var pButton = mPlayerLimitTapBar_v[i];
            pButton.onClick.AddListener(() =>
            {
                ChoosePlayerLimit(int.Parse(pButton.gameObject.name));
            });
        }


        mSearchBtn.onClick.AddListener(ChooseResultPressed);
        mCloseButton.onClick.AddListener(CloseSeatPage);

        mSearchBtn_v.onClick.AddListener(ChooseResultPressed);
        mCloseButton_v.onClick.AddListener(CloseSeatPage);
        SetTableLimitArea();
        SetPlayerLimitArea();


        // Requests fresh info only when nothing is cached or the cached game ID differs from
        // gameID. For example, if the cache holds "A" and the page is opened for "B", a request is
        // sent and the current ID becomes "B".
        if (LobbyManager.GetInstance().GetSC_CMD_QUICKSEAT_INFO() == null || LobbyManager.GetInstance().GetCurrentQuickSeatGameID().CompareTo(gameID) != 0)
        {
            LobbyManager.GetInstance().RequestQuickSeatInfo(gameID);
            LobbyManager.GetInstance().SetCurrentQuickSeatGameID(mGameId);
        }


    }

    /// <summary>
    /// When chosen, shows the child "Image" and makes the "Text" black; otherwise hides the image
    /// and makes the text white. A missing child is skipped.
    /// </summary>
    private void SetTableButtonDisplay(Button tButton, bool bChoose)
    {
        Transform imgTransform = tButton.transform.Find("Image");
        if (imgTransform != null)
        {
            if (bChoose)
            {
                imgTransform.gameObject.SetActive(true);
            }
            else
            {
                imgTransform.gameObject.SetActive(false);
            }
        }

        Transform textTransform = tButton.transform.Find("Text");
        if (textTransform != null)
        {
            if (bChoose)
            {
                textTransform.GetComponent<Text>().color = mTextChooseBlack;
            }
            else
            {
                textTransform.GetComponent<Text>().color = mTextUnChooseWhite;
            }
        }
    }



    private void Update()
    {

        // Uses real time, so the one-second delay is not affected by Time.timeScale.
        if (mNextShowSearchButtonTime > 0 && UnityEngine.Time.realtimeSinceStartup > mNextShowSearchButtonTime)
        {
            mNextShowSearchButtonTime = -1f;
            // Only the search button of the layout showing now is re-enabled. The other one stays
            // disabled until a later timeout finds its layout active.
            if (RenRoom.transform.localScale.y == 1)
            { //横屏
                mSearchBtn.enabled = true;
            }
            if (RenRoom.transform.localScale.y == 0)
            { //竖屏
                mSearchBtn_v.enabled = true;
            }
        }

        // Only an exact scale of 1 or 0 switches layouts. Any other value leaves both roots as
        // they were.
        if (RenRoom.transform.localScale.y == 1)
        { //横屏
            Root_h.SetActive(true);
            Root_v.SetActive(false);
        }
        else if (RenRoom.transform.localScale.y == 0)
        { //竖屏
            Root_v.SetActive(true);
            Root_h.SetActive(false);
        }
        
    }

    private void ChooseResultPressed()
    {
        // Both search buttons are disabled for one second so that repeated clicks cannot send
        // repeated quick-seat requests.
        mSearchBtn.enabled = false;
        mSearchBtn_v.enabled = false;
        mNextShowSearchButtonTime = UnityEngine.Time.realtimeSinceStartup + 1f;
        //播放点击音效
        SoundManager.GetInstance().PlayEffect(AudioLangKey.BANDERSK_UICLICK);
        // Tab index 0 is sent as 2 and tab index 1 as 3.
        LobbyManager.GetInstance().ReqQuickSeat(mGameId, sTableLimitIndex + 2, people, -1);
    }

    private void CloseSeatPage()
    {
        SoundManager.GetInstance().PlayEffect(AudioLangKey.BANDERSK_UICLOSE);
        UIManager.RemovePageByName(UIManager.S_SAKONG_SEAT);
    }

    
}
