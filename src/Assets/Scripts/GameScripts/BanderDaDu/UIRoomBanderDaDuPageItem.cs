/*
 * Shows one row of a room list. _fillInfo copies a FixRoomInfo into the row's labels and
 * background, and a click on the row enters that room through LobbyManager with the stored game
 * and room ids. The click listener is added in OnEnable and removed in OnDisable, so it is
 * attached only while the row is active. UpdateRoomPeopleCount re-reads the occupancy from the
 * stored FixRoomInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoomBanderDaDuPageItem : MonoBehaviour
{
	//通用按钮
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

	[SerializeField]
	private Sprite[] btnList;

	/// <summary>
	/// This stays null until _fillInfo runs; UpdateRoomPeopleCount does nothing before then.
	/// </summary>
	public ClientProto.FixRoomInfo mFixRoomInfo;

	private string mGameID = string.Empty;
	private string mRoomID = string.Empty;
	private RoomType mRoomtype = RoomType.enRoomType_Smallest;

	private void OnEnable()
	{
		mPlayItemButton.onClick.AddListener(_onPlayItemButtonClick);
	}

	private void _onPlayItemButtonClick()
	{
		SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
		LobbyManager.GetInstance().EnterGame(mGameID, mRoomID, -1L);
	}

	private void Update()
	{
	}

	public void UpdateRoomPeopleCount()
	{
		if(mFixRoomInfo != null)
			mTableMemberCountText.text = mFixRoomInfo.iCurNumber + "/" +
									 mFixRoomInfo.iMaxNumber;				
	}
	public void _fillInfo(string gameId,ClientProto.FixRoomInfo fix)
	{
		mFixRoomInfo = fix;
		mGameID = gameId;
		mRoomID = fix.roomId;
		mRoomtype = (RoomType)fix.roomtype;
		// The first two characters of the room id are dropped and the rest is parsed, so "ab12"
		// gives 12. A shorter or non-numeric id throws here.
		int roomID = int.Parse(mRoomID.Substring(2));
        string table = string.Empty;
		table = mRoomID.ToString();
        
        // Background sprites alternate by room number: even numbers use btnList[1] and odd numbers
        // use btnList[0], so btnList needs at least two entries.
        if (roomID % 2 == 0)
        {
            transform.GetComponent<Image>().sprite = btnList[1];
        }
        else
        {
            transform.GetComponent<Image>().sprite = btnList[0];
        }
        
		mTableText.text = table;
		mTableMemberCountText.text = fix.iCurNumber + "/" +
									 fix.iMaxNumber;
		mBounderText.text = StringUtils.FormatBalanceStr(fix.bounder);

		mMinText.text = StringUtils.FormatBalanceStr(fix.minCoin);

		mMaxText.text =StringUtils.FormatBalanceStr(fix.maxCoin);
		// If any of the three amounts is over 1,000,000, all three labels shrink to 18 so they
		// match. The else branch sets them back to 20 when the row is filled again with smaller
		// amounts.
		if (fix.minCoin > 1000000 || fix.maxCoin > 1000000 || fix.bounder > 1000000)
		{
			mMinText.fontSize = 18;
			mMaxText.fontSize = 18;
			mBounderText.fontSize = 18;
		}
		else
		{
			mMinText.fontSize = 20;
			mMaxText.fontSize = 20;
			mBounderText.fontSize = 20;
		}
		
	}
	
	private void OnDisable()
	{
		mPlayItemButton.onClick.RemoveListener(_onPlayItemButtonClick);
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
		mPlayItemButton = null;
		mBounderText = null;
		mMaxText = null;
		mMinText = null;
		mTableMemberCountText = null;
		mTableText = null;
	}
}
