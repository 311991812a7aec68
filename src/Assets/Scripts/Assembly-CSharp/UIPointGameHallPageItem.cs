/*
 * Shows one fixed room as a row in a hall list. UpdateUI or ApplyRoomInfo copies the room info
 * into fields and fills the texts and the fast marker. A button click then plays a sound and asks
 * LobbyManager to enter that game and room with the stored IDs. The click handler is attached in
 * OnEnable and detached in OnDisable, and the member count methods reread the stored room info.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPointGameHallPageItem : MonoBehaviour
{
	/// <summary>
	/// Kept after UpdateUI or ApplyRoomInfo so the member count methods can reread the counts
	/// later. A change to this object's counts appears only when one of those methods runs.
	/// </summary>
	public ClientProto.FixRoomInfo mFixRoomInfo;

	private string mGameID = string.Empty;

	private string mRoomID = string.Empty;

	private RoomType mRoomtype = RoomType.enRoomType_Smallest;

	[SerializeField]
	private Button mRoomPageItemButton;

	[SerializeField]
	private Text mIndexText;

	[SerializeField]
	private Text mTableMemberCountText;

	[SerializeField]
	private Text mBlindText;

	[SerializeField]
	private Text mMinMaxText;

	[SerializeField]
	private GameObject mFastImg;

	private void Start()
	{
	}

	/// <summary>
	/// Rebuilds the current/max text from the stored room info, for example 3 of 9 gives "3/9". It
	/// needs UpdateUI or ApplyRoomInfo to have run first so that mFixRoomInfo holds the room.
	/// </summary>
	public void UpdateMemberCount()
	{
		mTableMemberCountText.text = mFixRoomInfo.iCurNumber + "/" + mFixRoomInfo.iMaxNumber;
	}

	private void AddButtonEventListener()
	{
		mRoomPageItemButton.onClick.AddListener(OnClickRoomPageItemButton);
	}

	/// <summary>
	/// Pairs with OnEnable, so each enable adds the click handler once and each disable removes it,
	/// and repeated enable cycles do not stack listeners.
	/// </summary>
	private void OnDisable()
	{
		mRoomPageItemButton.onClick.RemoveListener(OnClickRoomPageItemButton);
	}

	/// <summary>
	/// Drops the serialized UI references on destroy, the same set that ClearReferences clears.
	/// </summary>
	private void OnDestroy()
	{
		mRoomPageItemButton = null;
		mIndexText = null;
		mTableMemberCountText = null;
		mBlindText = null;
		mMinMaxText = null;
	}

	public void RefreshMemberCount()
	{
		mTableMemberCountText.text = mFixRoomInfo.iCurNumber + "/" + mFixRoomInfo.iMaxNumber;
	}

	/// <summary>
	/// Does the same work as OnClickRoomPageItemButton, but only that method is registered in this
	/// class.
	/// </summary>
	private void onRoomPageItemButtonClick()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
		LMMonoSingleton<LobbyManager>.GetInstance().EnterGame(mGameID, mRoomID, -1L);
	}

	private void ClearReferences()
	{
		mRoomPageItemButton = null;
		mIndexText = null;
		mTableMemberCountText = null;
		mBlindText = null;
		mMinMaxText = null;
	}

	private void Prepare()
	{
	}

	private void RemoveButtonEventListener()
	{
		mRoomPageItemButton.onClick.RemoveListener(OnClickRoomPageItemButton);
	}

	/// <summary>
	/// Plays the click sound first, then enters the game and room taken from the most recent
	/// UpdateUI or ApplyRoomInfo call.
	/// </summary>
	private void OnClickRoomPageItemButton()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
		LMMonoSingleton<LobbyManager>.GetInstance().EnterGame(mGameID, mRoomID, -1L);
	}

	/// <summary>
	/// Stores the room info and IDs, then fills every text. ApplyRoomInfo repeats these steps.
	/// </summary>
	public void UpdateUI(string gameID, ClientProto.FixRoomInfo fixRoomInfo)
	{
		mFixRoomInfo = fixRoomInfo;
		mGameID = gameID;
		mRoomID = fixRoomInfo.roomId;
		mRoomtype = (RoomType)fixRoomInfo.iRoomType;
		// int.Parse throws FormatException if roomId is not a plain integer, after the fields are
		// set but before any text is written.
		int num = int.Parse(mRoomID);
		string empty = string.Empty;
		// Pads the room number to three digits: 7 gives "007", 42 gives "042", and 123 or more
		// prints as is.
		empty = ((num >= 10) ? ((num >= 100) ? num.ToString() : ("0" + num)) : ("00" + num));
		mIndexText.text = empty;
		mTableMemberCountText.text = fixRoomInfo.iCurNumber + "/" + fixRoomInfo.iMaxNumber;
		mBlindText.text = StringUtils.ShortFormatMoneyStr(fixRoomInfo.mFee, 1);
		long num2 = fixRoomInfo.minCoin;
		long num3 = fixRoomInfo.maxCoin;
		mMinMaxText.text = StringUtils.ShortFormatMoneyStr(num2, 1) + "/" + StringUtils.ShortFormatMoneyStr(num3, 1);
		// Shows the fast marker only for fast rooms and hides it otherwise, so a reused row loses
		// a stale marker.
		if (fixRoomInfo.IsFast)
		{
			mFastImg.gameObject.SetActive(value: true);
		}
		else
		{
			mFastImg.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Unity calls this on enable, registering the click handler that OnDisable removes.
	/// </summary>
	private void OnEnable()
	{
		mRoomPageItemButton.onClick.AddListener(OnClickRoomPageItemButton);
	}

	/// <summary>
	/// Same steps as UpdateUI, with the fast marker set straight from IsFast.
	/// </summary>
	public void ApplyRoomInfo(string gameID, ClientProto.FixRoomInfo roomInfo)
	{
		mFixRoomInfo = roomInfo;
		mGameID = gameID;
		mRoomID = roomInfo.roomId;
		mRoomtype = (RoomType)roomInfo.iRoomType;
		int roomNumber = int.Parse(mRoomID);
		string indexText = string.Empty;
		// The same three-digit padding as UpdateUI: 5 gives "005".
		indexText = ((roomNumber >= 10) ? ((roomNumber >= 100) ? roomNumber.ToString() : ("0" + roomNumber)) : ("00" + roomNumber));
		mIndexText.text = indexText;
		mTableMemberCountText.text = roomInfo.iCurNumber + "/" + roomInfo.iMaxNumber;
		mBlindText.text = StringUtils.ShortFormatMoneyStr(roomInfo.mFee, 1);
		long minCoin = roomInfo.minCoin;
		long maxCoin = roomInfo.maxCoin;
		mMinMaxText.text = StringUtils.ShortFormatMoneyStr(minCoin, 1) + "/" + StringUtils.ShortFormatMoneyStr(maxCoin, 1);
		mFastImg.gameObject.SetActive(roomInfo.IsFast);
	}
}
