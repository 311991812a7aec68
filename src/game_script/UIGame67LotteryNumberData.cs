/*
 * Fills a detail page for one winning lottery result, mirrored on a landscape set (obj) and a
 * portrait set (objS). SetModel and showData do the same work. Each sets the title, chooses how
 * row 1 is shown from the d3d3d2Specail and d4d3d2 flags, and shows or hides rows 2 to 12 from one
 * flag each. Each then updates every row from 2 onward with the first number and shioWinBetType.
 * Either close button plays a click sound and removes the page by name.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGame40LotteryNumberData : MonoBehaviour {
    [SerializeField] GameObject[] obj;
    [SerializeField] Text txtTital;
    [SerializeField] Button close;

    [SerializeField] GameObject[] objS;
    [SerializeField] Text txtTitalS;
    [SerializeField] Button closeS;

    /// <summary>
    /// Both arrays need at least 13 entries, because rows 1 to 12 are used directly, and objS needs
    /// at least as many entries as obj for the final loop. Row 0 is never touched here.
    /// </summary>
    public void SetModel(ClientProto.winNumber_Lottery para) {
        txtTital.text = "Number:" + para.number1st;
        txtTitalS.text = "Number:" + para.number1st;
        // d3d3d2Specail wins over d4d3d2. It passes mode 1 with the second and third numbers and
        // extends the title to first/second/third. d4d3d2 alone passes mode 0 with only the first
        // number, and with neither flag row 1 is hidden.
        if (para.d3d3d2Specail) {
            obj[1].SetActive(true);
            obj[1].GetComponent<NumberDataItem>().UpData(para.number1st, 1, para.number2st, para.number3st);
            objS[1].SetActive(true);
            objS[1].GetComponent<NumberDataItem>().UpData(para.number1st, 1, para.number2st, para.number3st);

            txtTital.text = "Number:" + para.number1st + "/" + para.number2st + "/" + para.number3st;
            txtTitalS.text = "Number:" + para.number1st + "/" + para.number2st + "/" + para.number3st;
        }
        else if (para.d4d3d2) {
            obj[1].SetActive(true);
            obj[1].GetComponent<NumberDataItem>().UpData(para.number1st, 0);
            objS[1].SetActive(true);
            objS[1].GetComponent<NumberDataItem>().UpData(para.number1st, 0);
        }
        else {
            obj[1].SetActive(false);
            objS[1].SetActive(false);
        }
        // Each flag decides only whether its row is visible. The row contents are filled by the
        // loop below.
        obj[2].SetActive(para.jitu);
        obj[3].SetActive(para.bebas);
        obj[4].SetActive(para.bebas2d);
        obj[5].SetActive(para.naga);
        obj[6].SetActive(para.shio);
        obj[7].SetActive(para.tepi);
        obj[8].SetActive(para.dasar);
        obj[9].SetActive(para.s5050);
        obj[10].SetActive(para.silangHomo);
        obj[11].SetActive(para.kembangKempis);
        obj[12].SetActive(para.kombinasi);

        //竖版
        objS[2].SetActive(para.jitu);
        objS[3].SetActive(para.bebas);
        objS[4].SetActive(para.bebas2d);
        objS[5].SetActive(para.naga);
        objS[6].SetActive(para.shio);
        objS[7].SetActive(para.tepi);
        objS[8].SetActive(para.dasar);
        objS[9].SetActive(para.s5050);
        objS[10].SetActive(para.silangHomo);
        objS[11].SetActive(para.kembangKempis);
        objS[12].SetActive(para.kombinasi);

        // Every row from index 2 to the end is updated, hidden ones included, with its own index
        // as the second argument, so row 5 receives 5. The two empty strings fill the slots that
        // row 1 uses for the second and third numbers.
        for (int i = 2; i < obj.Length; i++) {
            obj[i].GetComponent<NumberDataItem>().UpData(para.number1st, i, string.Empty, string.Empty, para.shioWinBetType);
            objS[i].GetComponent<NumberDataItem>().UpData(para.number1st, i, string.Empty, string.Empty, para.shioWinBetType);
        }
    }

    private void Start() {

    }

    private void Update() {

    }

    /// <summary>
    /// Listeners are added on enable and removed in OnDisable, so showing the page again does not
    /// attach them twice.
    /// </summary>
    private void OnEnable() {
        close.onClick.AddListener(cloase);
        closeS.onClick.AddListener(cloase);
    }

    /// <summary>
    /// The click sound plays before the page is removed, since removal may destroy this object.
    /// </summary>
    private void cloase() {
        SoundManager.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        UIManager.RemovePageByName(UIManager.s_LOTTERY_NUMBAR_DATA_PAGE);
    }

    void OnDisable() {
        close.onClick.RemoveListener(cloase);
        closeS.onClick.RemoveListener(cloase);
    }

    //展示数据
    public void showData(ClientProto.winNumber_Lottery numberLottery) {
        // Performs the same steps as SetModel for numberLottery: the title is set to the first
        // number here and extended only in the d3d3d2Specail case.
        txtTital.text = "Number:" + numberLottery.number1st;
        txtTitalS.text = "Number:" + numberLottery.number1st;
        // Row 1 follows the same precedence as in SetModel: d3d3d2Specail first, then d4d3d2,
        // otherwise hidden.
        if (numberLottery.d3d3d2Specail) {
            obj[1].SetActive(true);
            obj[1].GetComponent<NumberDataItem>().UpData(numberLottery.number1st, 1, numberLottery.number2st, numberLottery.number3st);
            objS[1].SetActive(true);
            objS[1].GetComponent<NumberDataItem>().UpData(numberLottery.number1st, 1, numberLottery.number2st, numberLottery.number3st);

            txtTital.text = "Number:" + numberLottery.number1st + "/" + numberLottery.number2st + "/" + numberLottery.number3st;
            txtTitalS.text = "Number:" + numberLottery.number1st + "/" + numberLottery.number2st + "/" + numberLottery.number3st;
        }
        else if (numberLottery.d4d3d2) {
            obj[1].SetActive(true);
            obj[1].GetComponent<NumberDataItem>().UpData(numberLottery.number1st, 0);
            objS[1].SetActive(true);
            objS[1].GetComponent<NumberDataItem>().UpData(numberLottery.number1st, 0);
        }
        else {
            obj[1].SetActive(false);
            objS[1].SetActive(false);
        }
        obj[2].SetActive(numberLottery.jitu);
        obj[3].SetActive(numberLottery.bebas);
        obj[4].SetActive(numberLottery.bebas2d);
        obj[5].SetActive(numberLottery.naga);
        obj[6].SetActive(numberLottery.shio);
        obj[7].SetActive(numberLottery.tepi);
        obj[8].SetActive(numberLottery.dasar);
        obj[9].SetActive(numberLottery.s5050);
        obj[10].SetActive(numberLottery.silangHomo);
        obj[11].SetActive(numberLottery.kembangKempis);
        obj[12].SetActive(numberLottery.kombinasi);

        //竖版
        objS[2].SetActive(numberLottery.jitu);
        objS[3].SetActive(numberLottery.bebas);
        objS[4].SetActive(numberLottery.bebas2d);
        objS[5].SetActive(numberLottery.naga);
        objS[6].SetActive(numberLottery.shio);
        objS[7].SetActive(numberLottery.tepi);
        objS[8].SetActive(numberLottery.dasar);
        objS[9].SetActive(numberLottery.s5050);
        objS[10].SetActive(numberLottery.silangHomo);
        objS[11].SetActive(numberLottery.kembangKempis);
        objS[12].SetActive(numberLottery.kombinasi);

        // As in SetModel, each row gets its own index and the shioWinBetType of this result.
        for (int i = 2; i < obj.Length; i++) {
            obj[i].GetComponent<NumberDataItem>().UpData(numberLottery.number1st, i, string.Empty, string.Empty, numberLottery.shioWinBetType);
            objS[i].GetComponent<NumberDataItem>().UpData(numberLottery.number1st, i, string.Empty, string.Empty, numberLottery.shioWinBetType);
        }
    }
}
