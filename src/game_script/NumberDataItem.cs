/*
 * Builds one line of a draw's details from its numbers, with the format chosen by index.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开奖详情页的一行：某种玩法（index）按开奖号码中的号码
/// 0 4D/3D/2D，1 特别奖三个号码，6 生肖，其余为头奖号码
/// </summary>
public class NumberDataItem : MonoBehaviour {
    [SerializeField] Text txtNumber;

    public void UpData(string number1st, int index, string number2st = "", string number3st = "", int shioWinBetType = 0) {
        string number = number1st ?? string.Empty;
        switch (index) {
            case 0:
                // For 1234 this shows 1234 / 234 / 34. Tail returns a number that is no longer
                // than count unchanged.
                txtNumber.text = number + " / " + Tail(number, 3) + " / " + Tail(number, 2);
                break;
            case 1:
                txtNumber.text = number + " / " + number2st + " / " + number3st;
                break;
            case 6:
                // shioWinBetType 1 reads KEY_SHIO_1 and 2 reads the next key id, 4021, and so on.
                // A value of 0 or less shows the last two digits instead.
                txtNumber.text = shioWinBetType > 0 ? LocManager.GetInstance().GetText((KeyName)((int)KeyName.KEY_SHIO_1 + shioWinBetType - 1)) : Tail(number, 2);
                break;
            default:
                txtNumber.text = number;
                break;
        }
    }

    static string Tail(string number, int count) {
        return number.Length > count ? number.Substring(number.Length - count) : number;
    }
}
