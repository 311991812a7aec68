/*
 * Keeps the last report passed to SetReport and renders it as one text block, one line per player:
 * the name, the hand cards joined by commas, then the winnings net of the fee. Rendering runs on
 * every SetReport and on OpenPageNow, so the report shows whether it arrives before or after the
 * page opens.
 */
using DominoProto;
using UnityEngine;
using UnityEngine.UI;

namespace Game5
{
    // The last hand's report (game 5): each player's dominoes and winnings, from the server's answer to subcmd 15.
    public class UIGame5HistoryPage : MonoBehaviour
    {
        [SerializeField]
        private Text mReportText;
        [SerializeField]
        private Button mCloseButton;

        private hisMemberInfo[] mReport;

        private void OnEnable()
        {
            mCloseButton.onClick.AddListener(Close);
        }

        private void OnDisable()
        {
            mCloseButton.onClick.RemoveListener(Close);
        }

        private void Close()
        {
            UIManager.RemovePageByName(UIManager.S_HISTORYPAGE_GAME5);
        }

        public void OpenPageNow()
        {
            gameObject.SetActive(true);
            UpdateReportPage();
        }

        public void SetReport(hisMemberInfo[] report)
        {
            mReport = report;
            UpdateReportPage();
        }

        public void UpdateReportPage()
        {
            // With no report yet, the page shows empty text rather than old text.
            if (mReport == null)
            {
                mReportText.text = string.Empty;
                return;
            }
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            for (int i = 0; i < mReport.Length; i++)
            {
                hisMemberInfo info = mReport[i];
                text.Append(info.name).Append(' ');
                if (info.handCards != null)
                {
                    text.Append(string.Join(",", info.handCards)).Append(' ');
                }
                // Example: winJetton 500 and feeJetton 25 show as 475, formatted by
                // FormatBalanceStr.
                text.AppendLine(StringUtils.FormatBalanceStr(info.winJetton - info.feeJetton));
            }
            mReportText.text = text.ToString();
        }
    }
}
