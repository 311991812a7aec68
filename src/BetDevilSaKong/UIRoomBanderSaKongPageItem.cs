/*
 * Fills one room tile in the room list from a FixRoomInfo message and sends the player into that
 * room when the tile is clicked. InitRoom and InitMyRoom do the same work: store the game and room
 * IDs, show the room ID and occupancy, alternate the background sprite by the parity of the table
 * index, format the stakes, and shrink the fonts for large amounts. The click listener is added in
 * OnEnable and removed in OnDisable. UpdateCurMemberCount refreshes the occupancy text from the
 * stored message, so that message's counts must be updated before it is called.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选房间界面：房间格子UI
/// </summary>
public class UIRoomBanderSaKongPageItem : MonoBehaviour
{
    [SerializeField]
    private Button mPlayItemButton;
    [SerializeField]
    private Text mTableText;
    [SerializeField]
    private Text mTableMemberCountText;
    [SerializeField]
    private Text mBounderText;
    [SerializeField]
    private Text mMinText;
    [SerializeField]
    private Text mMaxText;
    /// <summary>
    /// At least two sprites are required: index 0 for even table ids and index 1 for odd ones.
    /// </summary>
    [SerializeField]
    Sprite[] btnList;
    /// <summary>
    /// 游戏ID
    /// </summary>
    private string mGameID = string.Empty;
    /// <summary>
    /// 房间ID
    /// </summary>
    private string mRoomID = string.Empty;

    private RoomType mRoomtype = RoomType.enRoomType_Smallest;
    /// <summary>
    /// Public and kept after init so UpdateCurMemberCount can redraw the counts from it later.
    /// </summary>
    public ClientProto.FixRoomInfo mFixRoomInfo;
    private int mCurId = 0;
    private void Start()
    {
    }

    /// <summary>
    /// 初始化房间
    /// </summary>
    /// <param name="gameID">游戏ID</param>
    /// <param name="info">协议数据</param>
    public void InitRoom(string gameID, ClientProto.FixRoomInfo info, int tableid)
    {
        
        mFixRoomInfo = info;
        mGameID = gameID;
        mRoomID = info.roomId;
        mRoomtype = (RoomType)info.roomtype;
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
        // roomId must have at least two characters followed by digits, such as "AB12" giving 12.
        // Otherwise Substring or int.Parse throws and the tile is left partly filled.
        int roomNo = int.Parse(mRoomID.Substring(2));
        string roomNoStr = string.Empty;
        roomNoStr = mRoomID;
        mTableText.text = roomNoStr;
        mTableMemberCountText.text = info.iCurNumber + "/" + info.iMaxNumber;
        // Table ids 0, 2 and 4 get btnList[0]; 1 and 3 get btnList[1]. This gives alternating
        // backgrounds down the list.
        if (tableid % 2 == 0)
        {
            transform.GetComponent<Image>().sprite = btnList[0];
        }
        else
        {
            transform.GetComponent<Image>().sprite = btnList[1];
        }

        mBounderText.text = StringUtils.FormatBalanceStr(info.bounder);
        mMinText.text = StringUtils.ShortFormatMoneyStr(info.minCoin, 1);
        mMaxText.text = StringUtils.ShortFormatMoneyStr(info.maxCoin, 1);
        // A bounder over 10,000,000 gives size 14. Otherwise, any of min, max or bounder over
        // 1,000,000 gives 16, and everything else gives 20. For example, bounder 5,000 with
        // maxCoin 2,000,000 gives 16.
        if (info.bounder > 10000000)
        {
            mMinText.fontSize = 14;
            mMaxText.fontSize = 14;
            mBounderText.fontSize = 14;
        }
        else if (info.minCoin > 1000000 || info.maxCoin > 1000000 || info.bounder > 1000000)
        {
            mMinText.fontSize = 16;
            mMaxText.fontSize = 16;
            mBounderText.fontSize = 16;
        }
        else
        {
            mMinText.fontSize = 20;
            mMaxText.fontSize = 20;
            mBounderText.fontSize = 20;
        }
    }

    /// <summary>
    /// Does exactly the same as InitRoom, step for step.
    /// </summary>
    public void InitMyRoom(string gameID, ClientProto.FixRoomInfo info, int tableid )
    {
        mFixRoomInfo = info;
        mGameID = gameID;
        mRoomID = info.roomId;
        mRoomtype = (RoomType)info.roomtype;
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
        int roomNo = int.Parse(mRoomID.Substring(2));
        string roomNoStr = string.Empty;
        roomNoStr = mRoomID;
        mTableText.text = roomNoStr;
        mTableMemberCountText.text = info.iCurNumber + "/" + info.iMaxNumber;
        if (tableid % 2 == 0)
        {
            transform.GetComponent<Image>().sprite = btnList[0];
        }
        else
        {
            transform.GetComponent<Image>().sprite = btnList[1];
        }

        mBounderText.text = StringUtils.FormatBalanceStr(info.bounder);
        mMinText.text = StringUtils.ShortFormatMoneyStr(info.minCoin, 1);
        mMaxText.text = StringUtils.ShortFormatMoneyStr(info.maxCoin, 1);
        if (info.bounder > 10000000)
        {
            mMinText.fontSize = 14;
            mMaxText.fontSize = 14;
            mBounderText.fontSize = 14;
        }
        else if (info.minCoin > 1000000 || info.maxCoin > 1000000 || info.bounder > 1000000)
        {
            mMinText.fontSize = 16;
            mMaxText.fontSize = 16;
            mBounderText.fontSize = 16;
        }
        else
        {
            mMinText.fontSize = 20;
            mMaxText.fontSize = 20;
            mBounderText.fontSize = 20;
        }
    }

    private void AddButtonEvent()
    {
        mPlayItemButton.onClick.AddListener(OnPlayButtonClickHandler);
    }

    private void RemoveButtonListener()
    {
        mPlayItemButton.onClick.RemoveListener(OnPlayButtonClickHandler);
    }
    public void UpdateCurMemberCount()
    {
        // Does nothing until InitRoom or InitMyRoom has stored a message.
        if (mFixRoomInfo != null)
        {
            mTableMemberCountText.text = mFixRoomInfo.iCurNumber + "/" + mFixRoomInfo.iMaxNumber;
        }
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so disabling and re-enabling the tile does not
        // stack listeners.
        mPlayItemButton.onClick.AddListener(OnPlayButtonClickHandler);
        
    }

    /// <summary>
    /// 修改显示底注
    /// </summary>
    void OnChangeShowBounder()
    {
        
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    private void OnPlayButtonClickHandler()
    {
        //播放点击音效
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        //发送连接房间通知
        LobbyManager.GetInstance().EnterGame(mGameID, mRoomID, -1);

    }
    void Update()
    {
        
    }
    /// <summary>
    /// Performs the same click sound and EnterGame call as OnPlayButtonClickHandler.
    /// </summary>
    void OnButtonClick()
    {
        //播放点击音效
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        LobbyManager.GetInstance().EnterGame(mGameID, mRoomID, -1);
    }
    private void OnDisable()
    {
        mPlayItemButton.onClick.RemoveListener(OnPlayButtonClickHandler);
    }

    //删除组件
    private void RemoveComponent()
    {
        mPlayItemButton = null;
        mBounderText = null;
        mMaxText = null;
        mMinText = null;
        mTableMemberCountText = null;
        mTableText = null;
    }



    private void OnDestroy()
    {
        // Clears the same references as RemoveComponent.
        mPlayItemButton = null;
        mBounderText = null;
        mMaxText = null;
        mMinText = null;
        mTableMemberCountText = null;
        mTableText = null;
    }
}
