/*
 * Shows the detail of one game record in two layouts: a horizontal and a vertical set of widgets
 * that get the same values. InitRecordDetail wires the close buttons, subscribes to the global
 * game message event and sends a subcommand 17 query wrapped in a single-game envelope.
 * OnRecordInfo picks the matching reply and hands it to ShowRecord. ShowRecord fills the texts,
 * decodes the nested bet record and passes its three dragon rows to ShowDragons, which splits them
 * into cells and lights one scroll image per cell. OnDestroy removes the listeners that
 * InitRecordDetail added.
 */
namespace Game19
{
    using UnityEngine;
    using UnityEngine.UI;

    internal sealed class UIGame19RecordPage : MonoBehaviour
    {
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
        /// Scroll images are grouped three per column and addressed as row + column * 3; the
        /// vertical array is addressed with the same index.
        /// </summary>
        [SerializeField]
        private Image[] m_ScrollImg;
        [SerializeField]
        private Text m_GameWinText;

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

        /// <summary>
        /// Each dragon sprite array is indexed by row and is picked by cell value in
        /// SetDragonImage: 1 blue, 2 gray, 3 red.
        /// </summary>
        [Header("Resource")]
        [Tooltip("0-up 1-mid 2-bot")]
        [SerializeField]
        private Sprite[] m_DragonSptBlue;
        [SerializeField]
        private Sprite[] m_DragonSptGray;
        [SerializeField]
        private Sprite[] m_DragonSptRed;

        /// <summary>
        /// Splits each of the three '-'-separated rows into cells, then blanks the top and bottom
        /// cells of every column whose middle cell is not "0". Example: rows "1-0-2", "3-2-0",
        /// "0-1-1" give middle cells 3, 2, 0, so the top row becomes 0, 0, 2 and the bottom row
        /// becomes 0, 0, 1.
        /// </summary>
        private string[][] SplitDragonRows(string[] rows)
        {
            // Sized for three rows; ShowDragons only calls this with exactly three, since a fourth
            // row would run past this array.
            string[][] result = new string[3][];
            for (int i = 0; i < rows.Length; ++i)
            {
                result[i] = rows[i].Split('-');
            }
            // If the top or bottom row has fewer cells than the middle row, these writes throw;
            // ShowDragons catches that and hides all images.
            for (int i = 0; i < result[1].Length; ++i)
            {
                if (result[1][i] != "0")
                {
                    result[0][i] = "0";
                    result[2][i] = "0";
                }
            }
            return result;
        }

        /// <summary>
        /// roomId and periode arrive as strings; a value that fails to parse leaves its request
        /// field at 0.
        /// </summary>
        internal void InitRecordDetail(string roomId, string periode)
        {
            if (m_CloseButton != null)
            {
                m_CloseButton.onClick.AddListener(this.OnCloseClick);
            }
            if (m_CloseButtonV != null)
            {
                m_CloseButtonV.onClick.AddListener(this.OnCloseClick);
            }
            this.HideScrollImages();
            // The listener is registered before the request goes out, so OnRecordInfo is in place
            // when the reply is dispatched; OnDestroy removes it.
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, this.OnRecordInfo);
            // The inner request is serialized on its own and carried as a string inside the outer
            // message, whose subMsgId 17 repeats the inner cmd and whose gameId is "19".
            SuperDragonProto.CS_SUBS_QUERY_ROOM_HISTROY_DETAIL req = new SuperDragonProto.CS_SUBS_QUERY_ROOM_HISTROY_DETAIL();
            req.cmd = 17;
            req.body = new SuperDragonProto.CS_SUBS_QUERY_ROOM_HISTROY_DETAIL_body();
            int.TryParse(roomId, out req.body.roomId);
            long.TryParse(periode, out req.body.periode);
            string sReq = JsonUtility.ToJson(req);
            ClientProto.CS_CMD_SINGLG_GAME_GLOBAL_MSG inform = new ClientProto.CS_CMD_SINGLG_GAME_GLOBAL_MSG();
            inform.cmd = (int)S2C_MSG_CMD.CMD_SINGLG_GAME_GLOBAL_MSG;
            inform.body = new ClientProto.CS_CMD_SINGLG_GAME_GLOBAL_MSG_body();
            inform.body.gameId = "19";
            inform.body.subMsgId = 17;
            inform.body.subMsg = sReq;
            string jsReq = JsonUtility.ToJson(inform);
            Network.SendDataToNetwork(jsReq, false);
        }

        /// <summary>
        /// Walks the horizontal array's length and hides the vertical image at each same index
        /// along with it.
        /// </summary>
        private void HideScrollImages()
        {
            if (m_ScrollImg != null)
            {
                for (int i = 0; i < m_ScrollImg.Length; ++i)
                {
                    m_ScrollImg[i].enabled = false;
                    if (this.m_ScrollImgV != null)
                    {
                        this.m_ScrollImgV[i].enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike HideScrollImages, this walks each array by its own length, so every image in both
        /// arrays is hidden.
        /// </summary>
        private void HideAllScrollImages()
        {
            if (m_ScrollImg != null)
            {
                for (int i = 0; i < m_ScrollImg.Length; ++i)
                {
                    m_ScrollImg[i].enabled = false;
                }
            }
            if (m_ScrollImgV != null)
            {
                for (int i = 0; i < m_ScrollImgV.Length; ++i)
                {
                    m_ScrollImgV[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// Both close buttons route here, and the page is removed by the vertical record page name
        /// in either layout.
        /// </summary>
        private void OnCloseClick()
        {
            UIManager.RemovePageByName(UIManager.S_SUPER_DRAGON_RECORD_VERTICAL);
        }

        private void OnRecordInfo(int eventId, object data)
        {
            // The exact type is compared, so only a SuperDragonMessage itself passes; other
            // messages on the same event are ignored.
            if (data.GetType() != typeof(SuperDragonMessage))
            {
                return;
            }
            SuperDragonMessage net = (SuperDragonMessage)data;
            // 17 is the subcommand sent by InitRecordDetail's query.
            if (net.subCmd == 17)
            {
                // The reply's roomId, periode and record fill ShowRecord's three parameters in
                // that order.
                this.ShowRecord(net.queryRoomHistroyDetail.body.roomId, net.queryRoomHistroyDetail.body.periode, net.queryRoomHistroyDetail.body.recode);
            }
        }

        void OnDestroy()
        {
            if (m_CloseButton != null)
            {
                m_CloseButton.onClick.RemoveListener(this.OnCloseClick);
            }
            if (m_CloseButtonV != null)
            {
                m_CloseButtonV.onClick.RemoveListener(this.OnCloseClick);
            }
            // Unsubscribes only when the notifier instance exists.
            if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
            {
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, this.OnRecordInfo);
            }
        }

        private void SetDragonImage(int column, int row, string value)
        {
            // Cells run column by column, three per column: column 2, row 1 gives index 7.
            int index = row + column * 3;
            // The bound is checked against the horizontal array; the vertical array is addressed
            // by the same index.
            if (index < 0 || index >= m_ScrollImg.Length)
            {
                return;
            }
            Sprite sprite = null;
            int type = -1;
            // A value that fails to parse yields 0, and like any value outside 1 to 3 it leaves
            // sprite null, which hides the cell in both layouts.
            int.TryParse(value, out type);
            switch (type)
            {
                case 1:
                    sprite = m_DragonSptBlue[row];
                    break;
                case 2:
                    sprite = m_DragonSptGray[row];
                    break;
                case 3:
                    sprite = m_DragonSptRed[row];
                    break;
                default:
                    break;
            }
            if (sprite == null)
            {
                m_ScrollImg[index].enabled = false;
                m_ScrollImgV[index].enabled = false;
            }
            else
            {
                m_ScrollImg[index].sprite = sprite;
                m_ScrollImg[index].enabled = true;
                m_ScrollImgV[index].sprite = sprite;
                m_ScrollImgV[index].enabled = true;
            }
        }

        private void ShowDragons(string[] rows)
        {
            // Clears every image first, so cells missing from the new rows stay hidden.
            this.HideAllScrollImages();
            if (rows == null || rows.Length != 3)
            {
                return;
            }
            // Any exception while splitting or drawing, such as uneven row lengths, ends with all
            // images hidden rather than a partly drawn grid.
            try
            {
                string[][] cells = this.SplitDragonRows(rows);
                for (int row = 0; row < cells.Length; ++row)
                {
                    for (int column = 0; column < cells[row].Length; ++column)
                    {
                        this.SetDragonImage(column, row, cells[row][column]);
                    }
                }
            }
            catch (System.Exception)
            {
                this.HideAllScrollImages();
            }
        }

        private void ShowRecord(int endBalance, long uniqueId, SuperDragonProto.GameRecord record)
        {
            // A null record leaves every text as it was.
            if (record == null)
            {
                return;
            }
            if (this.m_UniqueIdText != null) {
                m_UniqueIdText.text = uniqueId.ToString();
            }
            if (this.m_UniqueIdTextV != null) {
                m_UniqueIdTextV.text = uniqueId.ToString();
            }
            string text = GameDefine.GetGameName(record.gi);
            if (this.m_GameIdText != null) {
                m_GameIdText.text = text;
            }
            if (this.m_GameIdTextV != null) {
                m_GameIdTextV.text = text;
            }
            if (this.m_PlayerNameText != null) {
                m_PlayerNameText.text = record.pe;
            }
            if (this.m_PlayerNameTextV != null) {
                m_PlayerNameTextV.text = record.pe;
            }
            if (this.m_EndBalanceText != null) {
                m_EndBalanceText.text = endBalance.ToString();
            }
            if (this.m_EndBalanceTextV != null) {
                m_EndBalanceTextV.text = endBalance.ToString();
            }
            text = StringUtils.FormatBalanceStr(record.we) + " coin";
            if (this.m_WinScoreText != null) {
                m_WinScoreText.text = text;
            }
            if (this.m_WinScoreTextV != null) {
                m_WinScoreTextV.text = text;
            }
            // record.tp counts seconds from the Unix epoch; the epoch is shifted into the current
            // time zone, the seconds are added, and the result is formatted as year/month/day with
            // 24-hour time.
            text = (System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1))).AddSeconds(record.tp).ToString("yyyy/MM/dd HH:mm:ss");
            if (this.m_TimeText != null) {
                m_TimeText.text = text;
            }
            if (this.m_TimeTextV != null) {
                m_TimeTextV.text = text;
            }
            // record.be holds a second JSON document with the bet, the dragon rows and the total
            // win; a null result skips the bet, dragon and win displays.
            SuperDragonProto.BaseGameRecord subRecord = JsonUtility.FromJson<SuperDragonProto.BaseGameRecord>(record.be);
            if (subRecord != null)
            {
                // The stored bet is divided by 10 with integer division before display, so 255
                // shows as "25 coin".
                int bet = subRecord.bet / 10;
                text = bet.ToString() + " coin";
                if (this.m_TotalBetText != null) {
                    m_TotalBetText.text = text;
                }
                if (this.m_TotalBetTextV != null) {
                    m_TotalBetTextV.text = text;
                }
                this.ShowDragons(subRecord.lb);
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                if (subRecord.te > 0)
                {
                    // The multiple is total win over the displayed bet, truncated: te 510 with bet
                    // 25 gives 20. The localized text receives bet, multiple and te in that order.
                    int win = subRecord.te / bet;
                    builder.Append(string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME19_RECORDS_BASEGAME_WIN), bet, win, subRecord.te));
                }
                else
                {
                    // With no win, the loss text is formatted with 0.
                    builder.Append(string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME18_RECORDS_BASEGAME_LOSS), 0));
                }
                text = builder.ToString();
                if (this.m_GameWinText != null) {
                    m_GameWinText.text = text;
                }
                if (this.m_GameWinTextV != null) {
                    m_GameWinTextV.text = text;
                }
            }
        }
    }
}
