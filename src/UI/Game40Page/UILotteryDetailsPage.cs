/*
 * SetBetData keeps the whole answer for GetBetData and formats totalJetton with
 * StringUtils.FormatBalanceStr. The close listener exists only while the page is enabled.
 */
using LotteryProto;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 押注成功后的详情页：押注后的余额，关闭键关掉本页
/// </summary>
public class UILotteryDetailsPage : MonoBehaviour
{
    [SerializeField]
    private Text txtBalance;

    [SerializeField]
    private Button btnClose;

    private SC_SUBS_SEND_BET betData;

    /// <summary>
    /// A null data throws here, because totalJetton is read at once.
    /// </summary>
    public void SetBetData(SC_SUBS_SEND_BET data)
    {
        betData = data;
        txtBalance.text = StringUtils.FormatBalanceStr(data.totalJetton);
    }

    public SC_SUBS_SEND_BET GetBetData()
    {
        return betData;
    }

    private void OnEnable()
    {
        btnClose.onClick.AddListener(OnClickClose);
    }

    private void OnDisable()
    {
        btnClose.onClick.RemoveListener(OnClickClose);
    }

    private void OnClickClose()
    {
        UIManager.RemovePageByName(UIManager.S_LOTTERY_SENDBET);
    }
}
