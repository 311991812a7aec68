/*
 * Keeps the draw it shows, so a click can play the click sound, open the number-data page and pass
 * that draw to UIGame40LotteryNumberData.showData.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开奖号码列表的一行：日期和号码；点击打开这一期的详情页（UIGame40LotteryNumberData）
/// </summary>
public class NumberItem : MonoBehaviour {
    [SerializeField] Text txtDate;
    [SerializeField] Text txtNumber;
    [SerializeField] Button btnDetail;

    ClientProto.winNumber_Lottery data;

    void OnEnable() {
        btnDetail.onClick.AddListener(OpenDetail);
    }

    void OnDisable() {
        btnDetail.onClick.RemoveListener(OpenDetail);
    }

    public void UpData(ClientProto.winNumber_Lottery para) {
        data = para;
        txtDate.text = para.dateStr;
        txtNumber.text = para.number1st;
    }

    void OpenDetail() {
        SoundManager.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        GameObject page = UIManager.OpenPage(UIManager.s_LOTTERY_NUMBAR_DATA_PAGE, false);
        // Skips the fill when the page did not open or UpData was never called, which leaves the
        // page as it was.
        if (page != null && data != null) {
            page.GetComponent<UIGame40LotteryNumberData>().showData(data);
        }
    }
}
