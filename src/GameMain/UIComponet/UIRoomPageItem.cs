/*
 * Displays one fixed room in a room list and enters it when clicked. FloatInfo stores the room
 * data and fills in the three-digit room number, seat counts, blinds, coin limits and fast-room
 * marker. The button handler then passes the stored game and room ids to LobbyManager.EnterGame.
 * RefreshRoomPersonCount redraws only the seat count from the stored room info.
 */
using FenbeNex;
using UnityEngine;
using UnityEngine.UI;
public class UIRoomPageItem : MonoBehaviour {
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
	private string mGameID = string.Empty;
	private string mRoomID = string.Empty;
	private RoomType mRoomtype = RoomType.enRoomType_Smallest;
	//球局信息
	public ClientProto.FixRoomInfo mFixRoomInfo;
	void Start ()
	{

	}

	void OnEnable()
	{
		// Paired with the removal in OnDisable so the handler is registered once per enable cycle.
		mRoomPageItemButton.onClick.AddListener (OnRoomPageItemButtonButtonClick);
	}

	void OnRoomPageItemButtonButtonClick ()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
		// Uses the ids saved by FloatInfo; before FloatInfo runs, both are empty strings.
		LMMonoSingleton<LobbyManager>.GetInstance().EnterGame(mGameID, mRoomID, -1L);
	}

	void OnDestroy ()
	{
		mRoomPageItemButton = null;
		mIndexText = null;
		mTableMemberCountText = null;
		mBlindText = null;
		mMinMaxText = null;
	}

	void OnDisable()
	{
		mRoomPageItemButton.onClick.RemoveListener (OnRoomPageItemButtonButtonClick);
	}

	//显示信息
	public void FloatInfo(string id,ClientProto.FixRoomInfo mFixRoomInfo)
	{
	
		this.mFixRoomInfo = mFixRoomInfo;
		this.mGameID = id;
		this.mRoomID = mFixRoomInfo.roomId;
		this.mRoomtype = (RoomType)mFixRoomInfo.roomtype;
		// roomId must be a decimal integer string, or int.Parse throws. It is zero-padded to three
		// digits: 7 gives "007", 42 gives "042", and 123 stays "123".
		int roomId = int.Parse (this.mRoomID);
		string ShowRoomId = string.Empty;
		if (roomId < 10) {
			ShowRoomId = "00" + roomId.ToString();
		} else if (roomId >= 10 && roomId < 100) {
			ShowRoomId = "0" + roomId.ToString();
		} else {
			ShowRoomId = roomId.ToString();
		}
		mIndexText.text = ShowRoomId;

		mTableMemberCountText.text = mFixRoomInfo.iCurNumber+"/"+mFixRoomInfo.iMaxNumber;
        mBlindText.text = "Blind:"+StringUtils.ShortFormatMoneyStr(mFixRoomInfo.smallBlind, 1) + "/" + StringUtils.ShortFormatMoneyStr(mFixRoomInfo.bigBlind, 1);
		long min = mFixRoomInfo.minCoin;
		long max = mFixRoomInfo.maxCoin;
		mMinMaxText.text = "Min/Max:" + StringUtils.ShortFormatMoneyStr(min, 1) + "/" + StringUtils.ShortFormatMoneyStr(max, 1);
		if(mFixRoomInfo.IsFast){
			mFastImg.gameObject.SetActive(true);
		}else{
			mFastImg.gameObject.SetActive(false);
		}
	}


	//刷新人数
	public void RefreshRoomPersonCount()
	{
		// Reads iCurNumber and iMaxNumber again from the stored object, so changes made to it
		// since FloatInfo appear; before FloatInfo nothing happens.
		if (this.mFixRoomInfo != null) {
			mTableMemberCountText.text = mFixRoomInfo.iCurNumber+"/"+mFixRoomInfo.iMaxNumber;
		}
	}

}
