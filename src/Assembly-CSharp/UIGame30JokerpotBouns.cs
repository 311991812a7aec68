/*
 * Writes two int values into two text fields through StringUtils.FormatBalanceStr; the caller
 * decides which value goes to which field.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏 30（Joker poker）的奖池显示：本地奖池和在线奖池的数值
/// </summary>
public class UIGame30JokerpotBouns : MonoBehaviour
{
    [SerializeField] private Text localText;
    [SerializeField] private Text onlineText;

    public void SetLocalBounsText(int value)
    {
        localText.text = StringUtils.FormatBalanceStr(value);
    }

    public void SetOnlineBounsText(int value)
    {
        onlineText.text = StringUtils.FormatBalanceStr(value);
    }
}
