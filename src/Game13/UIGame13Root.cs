using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game13
{
    /// <summary>
    /// What UIGame13Root.ClosePopups closes.
    /// </summary>
    public enum ClosePopupType
    {
        CloseAll,
    }

    /// <summary>
    /// The road-map data of Sic Bo: the odd/even grid (bow) and the big/small grid (box), each ball at its row and column.
    /// </summary>
    public class RoadMapData
    {
        public List<SICBOProto.historyBall> bow = new List<SICBOProto.historyBall>();

        public List<SICBOProto.historyBall> box = new List<SICBOProto.historyBall>();
    }

    /// <summary>
    /// The Sic Bo table (game 13): the floating info of a long-pressed spot (the spots' odds), the custom chip keypad
    /// (the chip shown on its button), the road maps (the room's, then each round's: game message 10), the tips, the
    /// home button and the logic sequence the heartbeat reports.
    /// </summary>
    public class UIGame13Root : MonoBehaviour
    {
        /// <summary>
        /// Set by the newest Awake. OnDestroy clears it only while it still points at this object.
        /// </summary>
        private static UIGame13Root sInstance;

        [SerializeField]
        private GameObject mInfoBox;

        [SerializeField]
        private Text mInfoText;

        [SerializeField]
        private UIGame13TableInputChips mInputChips;

        [SerializeField]
        private Button mInputChipsButton;

        [SerializeField]
        private UIGame13DataRecord mDataRecord;

        [SerializeField]
        private Button mRoadMapButton;

        [SerializeField]
        private Button mHomeButton;

        // the table's spots, long-pressed for their odds (spot i: mSpotOdds[i])
        [SerializeField]
        private UIGame13TableChipsPress[] mSpotPress;

        /// <summary>
        /// The odds of each spot (the special spots after the normal ones): small, big, odd, even, the totals 4-17,
        /// a die's number 1-6, a double 1-6, any triple, a triple 1-6.
        /// </summary>
        [SerializeField]
        private int[] mSpotOdds;

        private long mCustomChip;

        private RoadMapData mRoadMap;

        private int mLogicSeq;

        public static UIGame13Root GetInstance()
        {
            return sInstance;
        }

        public int GetLogicSeq()
        {
            return mLogicSeq;
        }

        private void Awake()
        {
            sInstance = this;
            // Registered with the same game id, message id and handler that OnDestroy unregisters,
            // so round results stop reaching this object once it is destroyed.
            Network.RegisterGameMsgReceiver("13", 10, OnRoundResult);
        }

        private void Start()
        {
            mInfoBox.SetActive(false);
            mInputChips.Init();
            mInputChips.onInputOk = OnCustomChip;
            mInputChips.gameObject.SetActive(false);
            mInputChipsButton.onClick.AddListener(OnClickInputChips);
            mDataRecord.Init();
            mDataRecord.gameObject.SetActive(false);
            mRoadMapButton.onClick.AddListener(OnClickRoadMap);
            mHomeButton.onClick.AddListener(LMMonoSingleton<LobbyManager>.GetInstance().BackLobby);
            for (int i = 0; i < mSpotPress.Length; i++)
            {
                // A spot's ChipIndex is its index in mSpotPress, and ShowSpotInfo looks up its
                // odds at that same index in mSpotOdds. The two arrays must stay in the same
                // order.
                mSpotPress[i].ChipIndex = i;
            }
            // the table's road maps as the room's status carries them
            ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            // The room's status may carry no road maps. mRoadMap then stays null until the first
            // round result arrives.
            if (body != null && body.roomInfo != null && !string.IsNullOrEmpty(body.roomInfo.fixRoomPrivate))
            {
                SetRoadMap(JsonUtility.FromJson<RoadMapData>(body.roomInfo.fixRoomPrivate));
            }
        }

        private void OnDestroy()
        {
            Network.UnregisterGameMsgReceiver("13", 10, OnRoundResult);
            if (sInstance == this)
            {
                sInstance = null;
            }
        }

        private void OnClickInputChips()
        {
            mInputChips.ResetInput();
            mInputChips.gameObject.SetActive(true);
        }

        private void OnCustomChip(long num)
        {
            mCustomChip = num;
            // The keypad's button shows the chosen chip in its first child Text, formatted like a
            // balance.
            mInputChipsButton.GetComponentInChildren<Text>().text = StringUtils.FormatBalanceStr(num);
        }

        private void OnRoundResult(SocketPackage msg)
        {
            SetRoadMap(JsonUtility.FromJson<RoadMapData>(msg.Parse<ClientProto.SC_CMD_GAME_MESSAGE>().body.privatedata));
        }

        private void OnClickRoadMap()
        {
            // The road maps are filled only if Open reports that the record opened.
            if (mDataRecord.Open(true))
            {
                mDataRecord.ShowRoadMap(mRoadMap);
            }
        }

        /// <summary>
        /// New road-map data: kept, and shown if the road maps are open.
        /// </summary>
        public void SetRoadMap(RoadMapData roadMap)
        {
            mRoadMap = roadMap;
            // While the record is closed, the data is only kept. OnClickRoadMap shows it on the
            // next open.
            if (mDataRecord.gameObject.activeSelf)
            {
                mDataRecord.ShowRoadMap(mRoadMap);
            }
        }

        /// <summary>
        /// Shows the floating info of a pressed spot at worldPos: its odds.
        /// </summary>
        public void ShowSpotInfo(int spot, bool isVertical, bool isSpecial, Vector3 worldPos)
        {
            // A spot outside mSpotOdds shows odds 0, as "1:0". A special spot with odds 150 shows
            // "* 1:150".
            int odds = spot >= 0 && spot < mSpotOdds.Length ? mSpotOdds[spot] : 0;
            mInfoText.text = (isSpecial ? "* " : string.Empty) + "1:" + odds;
            mInfoBox.transform.position = worldPos;
            mInfoBox.SetActive(true);
        }

        /// <summary>
        /// Hides the floating info.
        /// </summary>
        public void HideSpotInfo()
        {
            mInfoBox.SetActive(false);
        }

        /// <summary>
        /// Shows a tip for closeCD seconds.
        /// </summary>
        public void ShowTips(string text, float closeCD)
        {
            GameObject page = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
            page.GetComponent<UITipsPage>().OpenTipsPage(text, closeCD);
        }

        /// <summary>
        /// Closes the popups: the road maps, the keypad and the floating info.
        /// </summary>
        public void ClosePopups(ClosePopupType what)
        {
            // Only CloseAll closes anything. Any other value does nothing.
            if (what == ClosePopupType.CloseAll)
            {
                mDataRecord.Close();
                mInputChips.gameObject.SetActive(false);
                HideSpotInfo();
            }
        }
    }
}
