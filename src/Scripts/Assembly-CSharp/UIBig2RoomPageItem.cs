/*
 * Shows one room entry in a room list and lets the player join that room by clicking it.
 * RefreshRoomPageItem and SetItemDataAndShow store the game and room ids and fill the whole entry:
 * a three-digit room number, up to four seated players with avatar and name, a full or not-full
 * table sprite, the blind amount and a fast marker. UpdateMemberHead and RefreshMemberHead redraw
 * only the seats and the table sprite. The click handler is attached in OnEnable and detached in
 * OnDisable. A click enters whatever game and room were last stored, so one of the fill methods
 * must run before the entry is clickable, or the ids are still empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using ClientProto;

public class UIBig2RoomPageItem: MonoBehaviour
{
    [SerializeField]
    private Button mRoomPageItemButton;
    [SerializeField]
    private Text mIndexText;
    [SerializeField]
    private Transform[] mTableMemberCount;
    [SerializeField]
    private Sprite[] mTableMemberImg;
    /// <summary>
    /// Index 0 is used when the room has four chairs and index 1 for any other count, so two
    /// sprites are needed.
    /// </summary>
    [SerializeField]
    private Sprite[] mTableFullImg;

    [SerializeField]
    private Text mBlindText;

    [SerializeField]
    private GameObject mFastImg;

    [SerializeField]
    private GameObject mTableMemberFull;
    /// <summary>
    /// Game and room ids are set by the fill methods and handed to LobbyManager.EnterGame on click;
    /// they stay empty until a fill method runs.
    /// </summary>
    string mGameID = String.Empty;
    string mRoomID = String.Empty;
    RoomType mRoomtype = RoomType.enRoomType_Smallest;

    /// <summary>
    /// The last RoomInfo passed to RefreshRoomPageItem or SetItemDataAndShow.
    /// </summary>
    public UIBig2RoomPage.RoomInfo mFixRoomInfo;

    // Use this for initialization
    void Start()
    {
    }

    void InitItem()
    {
    }

	void OnDestroy ()
    {
        mRoomPageItemButton = null;
        mIndexText = null;
        mBlindText = null;
    }

    void ClearReferences()
    {
        mRoomPageItemButton = null;
        mIndexText = null;
        mBlindText = null;
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so disabling and re-enabling the item does not
        // stack a second copy of the click handler.
        mRoomPageItemButton.onClick.AddListener(HandleRoomPageItemEvent);
    }

    void OnDisable()
    {
        mRoomPageItemButton.onClick.RemoveListener(HandleRoomPageItemEvent);
    }

    void AddItemListener()
    {
        mRoomPageItemButton.onClick.AddListener(HandleRoomPageItemEvent);
    }

    void RemoveItemListener()
    {
        mRoomPageItemButton.onClick.RemoveListener(HandleRoomPageItemEvent);
    }

    public void UpdateMemberHead(UIBig2RoomPage.RoomInfo roomInfo)
    {
        // Each seat is hidden first and shown again only when its chairGender value is 0 or more,
        // so negative values leave the seat empty; chairGender and chairName need at least four
        // entries.
        for (int i = 0; i < 4; ++i)
        {
            mTableMemberCount[i].gameObject.SetActive(false);
            if (roomInfo.chairGender[i] >= 0)
            {
                mTableMemberCount[i].gameObject.SetActive(true);
                // The chairGender value also selects the avatar sprite through
                // UIManager.GetImageSpriteByAtlas.
                mTableMemberCount[i].Find("People").GetComponent<Image>().sprite = UIManager.GetImageSpriteByAtlas(roomInfo.chairGender[i]);
                mTableMemberCount[i].Find("People/Text").GetComponent<Text>().text = roomInfo.chairName[i];

                float textWidth = mTableMemberCount[i].Find("People/Text").GetComponent<Text>().preferredWidth;
                // The name's background is widened to the text's preferred width plus 10 while its
                // height is kept; for example, a name 62 units wide gets a 72-unit background.
                mTableMemberCount[i].Find("People/Image").GetComponent<RectTransform>().sizeDelta = new Vector2(textWidth + 10, mTableMemberCount[i].Find("People/Image").GetComponent<RectTransform>().sizeDelta.y);
            }
        }
        // Exactly four chairs picks the first sprite; any other ChairCount picks the second.
        if (roomInfo.ChairCount == 4)
        {
            mTableMemberFull.GetComponent<Image>().sprite = mTableFullImg[0];
        }
        else
        {
            mTableMemberFull.GetComponent<Image>().sprite = mTableFullImg[1];
        }
    }

    public void RefreshMemberHead(UIBig2RoomPage.RoomInfo roomInfo)
    {
        UpdateMemberHead(roomInfo);
    }

    void HandleRoomPageItemEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        // Enters the stored game and room; the third argument is always -1.
        LMMonoSingleton<LobbyManager>.GetInstance().EnterGame(mGameID, mRoomID, -1);
    }

    void HandleRoomPageItemClick()
    {
        HandleRoomPageItemEvent();
    }

    /// <summary>
    /// Sets the room's current players
    /// </summary>
    /// <param name="gameId"></param>
    /// <param name="roomInfo"></param>
    public void RefreshRoomPageItem(string gameId, UIBig2RoomPage.RoomInfo roomInfo)
    {
        mFixRoomInfo = roomInfo;
        mGameID = gameId;
        mRoomID = roomInfo.roomId.ToString();
        mRoomtype = (RoomType)roomInfo.roomType;

        // The room id is turned into a string and parsed back, so int.Parse throws if that text is
        // not an integer within int range.
        int roomIndex = int.Parse(mRoomID);
        string boaderLine = String.Empty;

        // Pads to three digits: 7 becomes "007", 42 becomes "042", and 123 or more is shown
        // unchanged.
        if (roomIndex < 10)
        {
            boaderLine = "00" + roomIndex.ToString();
        }
        else if (roomIndex >= 10 && roomIndex < 100)
        {
            boaderLine = "0" + roomIndex.ToString();
        }
        else
        {
            boaderLine = roomIndex.ToString();
        }

        mIndexText.text = boaderLine;

        for (int i = 0; i < 4; ++i)
        {
            mTableMemberCount[i].gameObject.SetActive(false);
            if (roomInfo.chairGender[i] >= 0)
            {
                mTableMemberCount[i].gameObject.SetActive(true);
                mTableMemberCount[i].Find("People").GetComponent<Image>().sprite = UIManager.GetImageSpriteByAtlas(roomInfo.chairGender[i]);
                mTableMemberCount[i].Find("People/Text").GetComponent<Text>().text = roomInfo.chairName[i];

                float textWidth = mTableMemberCount[i].Find("People/Text").GetComponent<Text>().preferredWidth;
                float textHeight = mTableMemberCount[i].Find("People/Text").GetComponent<Text>().preferredHeight;
                mTableMemberCount[i].Find("People/Image").GetComponent<RectTransform>().sizeDelta = new Vector2(textWidth + 10, mTableMemberCount[i].Find("People/Image").GetComponent<RectTransform>().sizeDelta.y);
            }
        }
        if (roomInfo.ChairCount == 4)
        {
            mTableMemberFull.GetComponent<Image>().sprite = mTableFullImg[0];
        }
        else
        {
            mTableMemberFull.GetComponent<Image>().sprite = mTableFullImg[1];
        }

        // The blind is shown in the short money format provided by
        // StringUtils.ShortFormatMoneyStr.
        mBlindText.text = StringUtils.ShortFormatMoneyStr(roomInfo.Blind, 1);

        // The fast marker is visible only for rooms flagged isFast.
        mFastImg.gameObject.SetActive(roomInfo.isFast);
    }

    /// <summary>
    /// Does the same steps as RefreshRoomPageItem in the same order, so a change to one should be
    /// mirrored in the other.
    /// </summary>
    public void SetItemDataAndShow(string gameId, UIBig2RoomPage.RoomInfo roomInfo)
    {
        mFixRoomInfo = roomInfo;
        mGameID = gameId;
        mRoomID = roomInfo.roomId.ToString();
        mRoomtype = (RoomType)roomInfo.roomType;

        int roomIndex = int.Parse(mRoomID);
        string boaderLine = String.Empty;

        if (roomIndex < 10)
        {
            boaderLine = "00" + roomIndex.ToString();
        }
        else if (roomIndex >= 10 && roomIndex < 100)
        {
            boaderLine = "0" + roomIndex.ToString();
        }
        else
        {
            boaderLine = roomIndex.ToString();
        }

        mIndexText.text = boaderLine;
        for (int i = 0; i < 4; ++i)
        {
            mTableMemberCount[i].gameObject.SetActive(false);
            if (roomInfo.chairGender[i] >= 0)
            {
                mTableMemberCount[i].gameObject.SetActive(true);
                mTableMemberCount[i].Find("People").GetComponent<Image>().sprite = UIManager.GetImageSpriteByAtlas(roomInfo.chairGender[i]);
                mTableMemberCount[i].Find("People/Text").GetComponent<Text>().text = roomInfo.chairName[i];

                float textWidth = mTableMemberCount[i].Find("People/Text").GetComponent<Text>().preferredWidth;
                float textHeight = mTableMemberCount[i].Find("People/Text").GetComponent<Text>().preferredHeight;
                mTableMemberCount[i].Find("People/Image").GetComponent<RectTransform>().sizeDelta = new Vector2(textWidth + 10, mTableMemberCount[i].Find("People/Image").GetComponent<RectTransform>().sizeDelta.y);
            }
        }
        if (roomInfo.ChairCount == 4)
        {
            mTableMemberFull.GetComponent<Image>().sprite = mTableFullImg[0];
        }
        else
        {
            mTableMemberFull.GetComponent<Image>().sprite = mTableFullImg[1];
        }

        mBlindText.text = StringUtils.ShortFormatMoneyStr(roomInfo.Blind, 1);

        mFastImg.gameObject.SetActive(roomInfo.isFast);
    }
}
