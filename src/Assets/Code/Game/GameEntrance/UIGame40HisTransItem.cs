/*
 * Fills one row's six text fields from a lotteryHistoryItem. The bet and win amounts go through
 * StringUtils.FormatBalanceStr, and the other four fields are copied as given.
 */
using ClientProto;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 投注记录的一行：日期、国家、号码、押注、赢分、状态
/// </summary>
public class UIGame40HisTransItem : MonoBehaviour {
    [SerializeField] private Text txtDate;
    [SerializeField] private Text txtCountry;
    [SerializeField] private Text txtNumber;
    [SerializeField] private Text txtBet;
    [SerializeField] private Text txtWin;
    [SerializeField] private Text txtStatus;

    /// <summary>
    /// Overwrites every field, so the same row object can be reused for another item.
    /// </summary>
    public void InitData(lotteryHistoryItem item) {
        txtDate.text = item.dateStr;
        txtCountry.text = item.countryName;
        txtNumber.text = item.betNumber;
        txtBet.text = StringUtils.FormatBalanceStr(item.betJetton);
        txtWin.text = StringUtils.FormatBalanceStr(item.winJetton);
        txtStatus.text = item.status;
    }
}
