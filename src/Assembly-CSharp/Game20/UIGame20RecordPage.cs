/*
 * Shows the detail of one past round for game 20 in both a horizontal and a vertical layout, which
 * are filled with the same values. InitRecordDetail wires the close buttons, hides the symbol
 * grid, subscribes to global event 9 and sends a detail query for a room and period. When a
 * DataPackOneNtf of type 17 arrives, OnMsg hands its body to OnShowGameData, which fills the text
 * fields and decodes the bet JSON. ShowPicWall then turns the result rows into sprites on the
 * grid. OnDestroy removes the listeners that InitRecordDetail added.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using SuperDragonDeluxeProto;
using ClientProto;

namespace Game20
{
    internal sealed class UIGame20RecordPage : MonoBehaviour
    {

        #region Horizontal
        [SerializeField]
        private UIWhirlScp m_WhirlScp;
        [Header("Horizontal")]
        [SerializeField]
        private Button m_CloseButton;
        [SerializeField]
        private Text m_UniqueIdText;
        [SerializeField]
        private Text m_GameIdText;
        [SerializeField]
        private Text m_PlayerNameText;
        [SerializeField]
        private Text m_EndBalanceText;
        [SerializeField]
        private Text m_TotalBetText;
        [SerializeField]
        private Text m_WinScoreText;
        [SerializeField]
        private Text m_TimeText;
        /// <summary>
        /// Symbol grid cells in column-major order, three rows per column, so cell index = row +
        /// column * 3; m_ScrollImgV is indexed the same way.
        /// </summary>
        [SerializeField]
        private Image[] m_ScrollImg;
        [SerializeField]
        private Text m_GameWinText;
        #endregion

        #region Vertical
        [Header("Vertical")]
        [SerializeField]
        private Button m_CloseButtonV;
        [SerializeField]
        private Text m_UniqueIdTextV;
        [SerializeField]
        private Text m_GameIdTextV;
        [SerializeField]
        private Text m_PlayerNameTextV;
        [SerializeField]
        private Text m_EndBalanceTextV;
        [SerializeField]
        private Text m_TotalBetTextV;
        [SerializeField]
        private Text m_WinScoreTextV;
        [SerializeField]
        private Text m_TimeTextV;
        [SerializeField]
        private Image[] m_ScrollImgV;
        [SerializeField]
        private Text m_GameWinTextV;
        #endregion

        [Header("Resource")]
        [Tooltip("0-up 1-mid 2-bot")]
        [SerializeField]
        private Sprite[] m_DragonSptGold;
        [SerializeField]
        private Sprite[] m_DragonSptBlue;
        [SerializeField]
        private Sprite[] m_DragonSptGray;
        [SerializeField]
        private Sprite[] m_DragonSptRed;

        /// <summary>
        /// Places one symbol, where _index is the column and _row is 0 to 2. Example: column 2, row
        /// 1 writes cell 7. The bounds check uses only the horizontal array, so the vertical array
        /// must be at least as long.
        /// </summary>
        private void HandleScrollImage(int _index, int _row, string _str)
        {
            int l_index = _row + _index * 3;

            if (l_index < 0 || l_index >= m_ScrollImg.Length)
            {
                return;
            }

            Sprite l_spt = null;
            int l_type = -1;
            // When parsing fails, TryParse sets l_type to 0, so text that is not a number hides
            // the cell, just as "0" does.
            int.TryParse(_str, out l_type);
            switch (l_type)
            {
                case 0:
                    break;
                case 1:
                    l_spt = m_DragonSptBlue[_row];
                    break;
                case 2:
                    l_spt = m_DragonSptGray[_row];
                    break;
                case 3:
                    l_spt = m_DragonSptRed[_row];
                    break;
                case 4:
                    l_spt = m_DragonSptGold[_row];
                    break;
                // Codes outside 1 to 4 leave l_spt null, so the cell is hidden.
                default:
                    break;
            }

            if (l_spt == null)
            {
                m_ScrollImg[l_index].enabled = false;
                m_ScrollImgV[l_index].enabled = false;
            }
            else
            {
                m_ScrollImg[l_index].sprite = l_spt;
                m_ScrollImg[l_index].enabled = true;
                m_ScrollImgV[l_index].sprite = l_spt;
                m_ScrollImgV[l_index].enabled = true;
            }
        }

        /// <summary>
        /// Must run before the reply arrives, because the event 9 listener registered here is what
        /// receives it; each call adds the button and event listeners again.
        /// </summary>
        internal void InitRecordDetail(string _roomId, string _gamePeriod)
        {

            if (m_CloseButton != null)
            {
                m_CloseButton.onClick.AddListener(OnClose);
            }

            if (m_CloseButtonV != null)
            {
                m_CloseButtonV.onClick.AddListener(OnClose);
            }

            ClearPicWall();

            GlobalEventNotify.GetInstance().AddEventListener(9, OnMsg);

            // Inner request with sub-command 17, serialized to JSON and carried as a string inside
            // the outer message.
            CS_SUBS_QUERY_ROOM_HISTROY_DETAIL l_cs = new CS_SUBS_QUERY_ROOM_HISTROY_DETAIL();
            l_cs.cmd = 17;
            l_cs.body = new CS_SUBS_QUERY_ROOM_HISTROY_DETAIL_body();
            // If a string fails to parse, its field is set to 0 and the request is still sent.
            int.TryParse(_roomId, out l_cs.body.roomId);
            long.TryParse(_gamePeriod, out l_cs.body.periode);
            string l_cs_str = JsonUtility.ToJson(l_cs);

            // Outer envelope with command 302 for game "20"; subMsgId matches the inner cmd, and
            // OnMsg filters replies on the same 17.
            CS_CMD_SINGLG_GAME_GLOBAL_MSG l_csMsg = new CS_CMD_SINGLG_GAME_GLOBAL_MSG();
            l_csMsg.cmd = 302;
            l_csMsg.body = new CS_CMD_SINGLG_GAME_GLOBAL_MSG_body();
            l_csMsg.body.gameId = "20";
            l_csMsg.body.subMsgId = 17;
            l_csMsg.body.subMsg = l_cs_str;

            string strInfo = JsonUtility.ToJson(l_csMsg);

            Network.SendDataToNetwork(strInfo, false);
        }
        /// <summary>
        /// Receives the reply's roomId as _endBalance and its periode as _endTime, so the unique-id
        /// text shows the period and the end-balance text shows the room id.
        /// </summary>
        private void OnShowGameData(int _endBalance, long _endTime, GameRecord _recode)
        {
            if (_recode == null)
            {
                return;
            }

            if (m_UniqueIdText != null)
            {
                m_UniqueIdText.text = _endTime.ToString();
            }

            if (m_UniqueIdTextV != null)
            {
                m_UniqueIdTextV.text = _endTime.ToString();
            }

            string _roomStatus = GameDefine.GetGameName(_recode.gi);

            if (m_GameIdText != null)
            {
                m_GameIdText.text = _roomStatus;
            }

            if (m_GameIdTextV != null)
            {
                m_GameIdTextV.text = _roomStatus;
            }

            if (m_PlayerNameText != null)
            {
                m_PlayerNameText.text = _recode.pe;
            }

            if (m_PlayerNameTextV != null)
            {
                m_PlayerNameTextV.text = _recode.pe;
            }

            if (m_EndBalanceText != null)
            {
                m_EndBalanceText.text = _endBalance.ToString();
            }

            if (m_EndBalanceTextV != null)
            {
                m_EndBalanceTextV.text = _endBalance.ToString();
            }

            string l_score = StringUtils.FormatBalanceStr(_recode.we) + " coin";
            if (m_WinScoreText != null)
            {
                m_WinScoreText.text = l_score;
            }

            if (m_WinScoreTextV != null)
            {
                m_WinScoreTextV.text = l_score;
            }

            // tp is read as seconds since the Unix epoch, counted from a local-time base.
            DateTime dt = new System.DateTime(1970, 1, 1).ToLocalTime().AddSeconds(_recode.tp);
            string gameTime = dt.ToString("yyyy/MM/dd HH:mm:ss");

            if (m_TimeText != null)
            {
                m_TimeText.text = gameTime;
            }

            if (m_TimeTextV != null)
            {
                m_TimeTextV.text = gameTime;
            }
            // be holds a JSON BaseGameRecord; if it yields null, total bet, the grid and the win
            // line keep their previous state.
            BaseGameRecord l_record = JsonUtility.FromJson<BaseGameRecord>(_recode.be);
            if (l_record != null)
            {
                // The stored bet is divided by 10 with integer division before display: 250 shows
                // as 25 coin.
                int l_bei = l_record.bet / 10;
                l_score = l_bei.ToString() + " coin";
                if (m_TotalBetText != null)
                {
                    m_TotalBetText.text = l_score;
                }
                if (m_TotalBetTextV != null)
                {
                    m_TotalBetTextV.text = l_score;
                }

                ShowPicWall(l_record.lb);

                StringBuilder l_sb = new StringBuilder();
                // Win line arguments: the bet, the multiplier te / bet and te. Example: bet 250
                // gives 25, and te 500 gives a multiplier of 20.
                if (l_record.te > 0)
                {
                    int l_bei2 = l_record.te / l_bei;
                    l_sb.Append(string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME20_RECORDS_BASEGAME_WIN), new object[] { l_bei, l_bei2, l_record.te }));
                }
                else
                {
                    l_sb.Append(string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME18_RECORDS_BASEGAME_LOSS), new object[] { 0 }));
                }
                l_score = l_sb.ToString();
                if (m_GameWinText != null)
                {
                    m_GameWinText.text = l_score;
                }

                if (m_GameWinTextV != null)
                {
                    m_GameWinTextV.text = l_score;
                }
            }
        }

        /// <summary>
        /// Hides every cell. The vertical array is indexed by the horizontal array's length, so it
        /// must have at least that many entries.
        /// </summary>
        private void ClearPicWall()
        {
            if (m_ScrollImg != null)
            {
                for (int i = 0; i < m_ScrollImg.Length; i++)
                {
                    m_ScrollImg[i].enabled = false;
                    if (m_ScrollImgV != null)
                    {
                        m_ScrollImgV[i].enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Closes the page registered under the vertical record page name, whichever close button
        /// is pressed.
        /// </summary>
        private void OnClose()
        {
            UIManager.RemovePageByName(UIManager.S_SUPER_DRAGON_DELUXE_RECORD_VERTICAL);
        }

        /// <summary>
        /// Unsubscribes from event 9 only if a notifier instance already exists.
        /// </summary>
        private void OnDestroy()
        {
            if (m_CloseButton != null)
            {
                m_CloseButton.onClick.RemoveListener(OnClose);
            }

            if (m_CloseButtonV != null)
            {
                m_CloseButtonV.onClick.RemoveListener(OnClose);
            }

            if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
            {
                GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener(9, OnMsg);
            }

        }

        /// <summary>
        /// Passes on only packets whose runtime type is exactly DataPackOneNtf with message type
        /// 17; other packets on event 9 are ignored.
        /// </summary>
        private void OnMsg(int eventid, object pakcet)
        {
            if (pakcet.GetType() != typeof(DataPackOneNtf))
                return;

            DataPackOneNtf l_data = (DataPackOneNtf)pakcet;
            if (l_data.enMT == 17)
            {
                OnShowGameData(l_data.s_cs.body.roomId, l_data.s_cs.body.periode, l_data.s_cs.body.recode);
            }
        }

        /// <summary>
        /// Unlike ClearPicWall, walks each array over its own length.
        /// </summary>
        private void ResetView()
        {
            if (m_ScrollImg != null)
            {
                for (int i = 0; i < m_ScrollImg.Length; i++)
                {
                    m_ScrollImg[i].enabled = false;
                }
            }

            if (m_ScrollImgV != null)
            {
                for (int i = 0; i < m_ScrollImgV.Length; i++)
                {
                    m_ScrollImgV[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// Splits each of the three rows on '-'. For each column where the middle row is not "0",
        /// the top and bottom cells become "0", so only the middle symbol shows. Example: rows
        /// "1-2", "0-3", "4-4" become "1-0", "0-3", "4-0". If the top or bottom row is shorter than
        /// the middle row, an exception is thrown.
        /// </summary>
        private string[][] PicsToStringArray(string[] result)
        {
            string[][] strs = new string[3][];
            for (int i = 0; i < result.Length; i++)
            {
                strs[i] = result[i].Split(new char[] { '-' });
            }
            for (int i = 0; i < strs[1].Length; i++)
            {
                if (strs[1][i] != "0")
                {
                    strs[0][i] = "0";
                    strs[2][i] = "0";
                }
            }
            return strs;
        }

        /// <summary>
        /// Expects exactly three row strings (top, middle, bottom). Anything else leaves the grid
        /// hidden, and any exception while decoding or drawing hides the grid again.
        /// </summary>
        private void ShowPicWall(string[] resultStrs)
        {
            ResetView();
            if (resultStrs == null || resultStrs.Length != 3)
            {
                return;
            }

            try
            {
                string[][] _strs = PicsToStringArray(resultStrs);

                // j is the row and i is the column, which matches HandleScrollImage's (column,
                // row) argument order.
                for (int j = 0; j < _strs.Length; ++j)
                {
                    for (int i = 0; i < _strs[j].Length; ++i)
                    {
                        HandleScrollImage(i, j, _strs[j][i]);
                    }
                }

            }
            catch (Exception)
            {
                ResetView();
            }
        }

        private void Update()
        {

        }

    }


}
