/*
 * Drives one bet row in which the player picks up to two of four dropdown plays and types a stake
 * digit by digit. Dropdown changes go through TypeDo, which keeps the chosen plays in two parallel
 * lists, masks the other dropdowns once two are chosen, asks the owner for odds through writeOdds
 * and refreshes the discount display. Digits come from outside through SetCurBetNum into curBet,
 * while the highlighted stake button flashes until a digit exists. The UIGame40Root singleton
 * coordinates highlighting across rows, and GetCurChangeData turns the two choices and the stake
 * into a LotteryProto.oneBet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game15Item : MonoBehaviour {

    public delegate void WriteOdds ();

    /// <summary>
    /// Called from TypeDo after every dropdown change with no null check, so the owner must assign
    /// it before any dropdown can change.
    /// </summary>
    public WriteOdds writeOdds;

    //注单四类玩法
    [SerializeField] Dropdown[] typeObj;
    //折扣总额
    [SerializeField] Text txtDiscount;
    //折扣后小计
    [SerializeField] Text txtSubtotal;
    //赔率
    [SerializeField] Text txtOdds;
    //下注按钮
    [SerializeField] Button payBet;

    int index = -1;

    /// <summary>
    /// Dropdown indexes of the chosen plays; typeNum holds each one's selected option at the same
    /// list position, so both lists must always be added to and removed from together.
    /// </summary>
    List<int> typeBetOn = new List<int>();

    string[] type = { "AS", "KOP", "KEPALA", "EKOR" };

    /// <summary>
    /// Stake as typed digits; empty means no stake, and every int.Parse of it below assumes it is
    /// non-empty.
    /// </summary>
    string curBet = string.Empty;

    int curItemId;

    GameObject curBtn;

    /// <summary>
    /// Discount rate in ten-thousandths, taken from disc_normal; 500 means 5%.
    /// </summary>
    int curDisNum;

    int multiple;
    List<int> typeNum = new List<int>();

    int specialOddNum;

    int specialOdd1;

    int specialOdd2;

    // Use this for initialization
    void Start() {
        for (int i = 0; i < typeObj.Length; i++) {
            for (int j = 0; j < typeObj[i].options.Count - 1; j++) {
                // The last option of each dropdown, the unchosen "guess" entry, is not relabelled;
                // options 0 and 1 are keyed from KEY_GAMETYPE_KEPALA and options 2 and up from
                // KEY_GAMETYPE_AS, each offset by the option index.
                typeObj[i].options[j].text = LocManager.GetInstance().GetText((KeyName)(j >= 2 ? j + KeyName.KEY_GAMETYPE_AS : j + KeyName.KEY_GAMETYPE_KEPALA));
                typeObj[i].transform.Find("ImageGuess/Text").GetComponent<Text>().text = LocManager.GetInstance().GetText(KeyName.KEY_GAMETYPE_GUESS);
            }
        }
        txtOdds.verticalOverflow = VerticalWrapMode.Overflow;

    }


    /// <summary>
    /// Blinks the TextS cursor in 0.7 s steps and restarts itself by name, so
    /// StopCoroutine("LoopFlash") can stop it at any point.
    /// </summary>
    IEnumerator LoopFlash() {
        curBtn.transform.Find("TextS").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        curBtn.transform.Find("TextS").gameObject.SetActive(false);
        yield return new WaitForSeconds(0.7f);
        StartCoroutine("LoopFlash");
    }

    private void OnEnable() {
        payBet.onClick.AddListener(OnClickPayBet);

        for (int i = 0; i < typeObj.Length; i++) {
            // Copies the loop variable so that each listener captures its own dropdown index
            // rather than the final value of i.
            int j = i;
            typeObj[i].onValueChanged.AddListener((a) => {
                UIGame40Root.GetInstance().SureColBtn(curItemId);
                UIGame40Root.GetInstance().SetSureBtnUnable();
                TypeDo(a, j);
            });
        }
    }

    private void OnDisable() {
        payBet.onClick.RemoveAllListeners();
        for (int i = 0; i < typeObj.Length; i++) {
            typeObj[i].onValueChanged.RemoveAllListeners();
        }
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Moves the highlight to trans across all rows. It must run before curBtn is reassigned,
    /// because it compares trans with the previously highlighted button to un-highlight it and
    /// restore its placeholder.
    /// </summary>
    private void OnClickBet(Transform trans) {

        UIGame40Root.GetInstance().CloseAllBetBg();
        UIGame40Root.GetInstance().ClearAllUsedBtn();
        UIGame40Root.GetInstance().SureColBtn(curItemId);

        trans.Find("ImageBg").gameObject.SetActive(true);
        trans.Find("Texth").gameObject.SetActive(false);

        StopCoroutine("LoopFlash");
        if (curBtn != trans.gameObject && curBtn != null) {
            curBtn.transform.Find("ImageBg").gameObject.SetActive(false);
            if (curBtn.name == "ButtonBet") {
                SetCurBtnToZero(false);
                Debug.Log("上一个按钮是钱");
            }
            else {
                SetCurBtnToZero(true);
                Debug.Log("上一个按钮是数字");
            }
        }
    }

    private void OnClickPayBet() {
        OnHighLightBet(payBet.transform);
    }

    /// <summary>
    /// x is the selected option (4 means unchosen) and j is the dropdown index. The resulting bet
    /// type code is j * 4 + x + 2001; for example, dropdown 1 with option 2 gives 2007.
    /// </summary>
    private void TypeDo(int x, int j) {
        Debug.Log("当前X为:" + x + " 当前j为：" + j);

        if (x == 4) {
            typeObj[j].transform.Find("ImageGuess").gameObject.SetActive(true);
            // The typeNum entry is removed first, at the position found in typeBetOn, because
            // removing from typeBetOn first would make that position impossible to find.
            if (typeBetOn.Contains(j)) {
                for (int i = 0; i < typeBetOn.Count; i++) {
                    if (typeBetOn[i] == j) {
                        typeNum.RemoveAt(i);
                        break;
                    }
                }
                typeBetOn.Remove(j);
            }
        }
        else {
            typeObj[j].transform.Find("ImageGuess").gameObject.SetActive(false);
            if (typeBetOn.Contains(j)) {
                //修改玩法值
                for (int i = 0; i < typeBetOn.Count; i++) {
                    if (typeBetOn[i] == j) {
                        typeNum[i] = x;
                        break;
                    }
                }
            }
            else {
                typeBetOn.Add(j);
                typeNum.Add(x);
            }
        }
        // With exactly two plays chosen, every other dropdown is masked and disabled, which caps a
        // row at two choices; otherwise all dropdowns are usable again.
        for (int i = 0; i < typeObj.Length; i++) {
            if (typeNum.Count == 2 && !typeBetOn.Contains(i)) {

                Debug.Log("显示遮罩:" + i);
                typeObj[i].transform.Find("ImageMask").gameObject.SetActive(true);
                typeObj[i].enabled = false;
            }
            else {
                typeObj[i].transform.Find("ImageMask").gameObject.SetActive(false);
                typeObj[i].enabled = true;
            }
        }

        writeOdds();
        // Clears the amounts first; they are recomputed with the stake only when two plays are
        // chosen and a stake exists.
        SetDisCountInfo(curDisNum, 0);

        if (typeNum.Count == 2) {

            Debug.Log("当前类型1:" + (typeBetOn[0] * 4 + typeNum[0] + 2001) + " 当前类型二为:" + (typeBetOn[1] * 4 + typeNum[1] + 2001));
            int type1 = typeBetOn[0] * 4 + typeNum[0] + 2001;
            int type2 = typeBetOn[1] * 4 + typeNum[1] + 2001;
            if (curBet != string.Empty) {
                SetDisCountInfo(curDisNum, int.Parse(curBet));
            }

        }
        else {
            txtOdds.text = "-";
            txtOdds.fontSize = 80;
        }
    }

    /// <summary>
    /// Amounts are scaled by 1000 and truncated. For example, bet 5 and disNum 500 give a discount
    /// of 5000 * 0.05 = 250 and a subtotal of 4750.
    /// </summary>
    private void SetDisCountInfo(float disNum, int bet) {
        txtSubtotal.text = StringUtils.FormatBalanceStr((int)(bet * 1000 - bet * 1000 * (disNum / 10000f)));
        txtDiscount.text = StringUtils.FormatBalanceStr((int)(bet * 1000 * (disNum / 10000f)));
        // A zero stake or zero rate hides the value texts and shows their Texth placeholders
        // instead.
        if (bet == 0 || disNum == 0f) {
            transform.Find("TextDis").GetComponent<Text>().enabled = false;
            transform.Find("TextSubtotal").GetComponent<Text>().enabled = false;
            transform.Find("TextDis/Texth").GetComponent<Text>().enabled = true;
            transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = true;
        }
        else {
            transform.Find("TextDis").GetComponent<Text>().enabled = true;
            transform.Find("TextSubtotal").GetComponent<Text>().enabled = true;
            transform.Find("TextDis/Texth").GetComponent<Text>().enabled = false;
            transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = false;
        }
    }

    public void DefaultCurTextShow() {
        transform.Find("TextDis").GetComponent<Text>().enabled = false;
        transform.Find("TextSubtotal").GetComponent<Text>().enabled = false;
        transform.Find("TextDis/Texth").GetComponent<Text>().enabled = true;
        transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = true;
    }

    private void ResetOdds() {
        txtOdds.text = "-";
        txtOdds.fontSize = 80;
    }

    public void SetOdds(int odds) {
        WriteAllCoinData.WriteNoColorMoney(txtOdds, odds);
        txtOdds.fontSize = 25;
    }

    public void SetDisCountInfo(LotteryProto.roomDisc info) {
        curDisNum = info.disc_normal;
    }

    public void SetMultiple(int x) {
        multiple = x;
    }

    /// <summary>
    /// -1 deletes the last digit, and any other value appends one digit. The stake length is capped
    /// at the root's betCount.
    /// </summary>
    public void SetCurBetNum(int num) {
        if (num == -1) {
            if (curBet != string.Empty) {
                curBet = curBet.Substring(0, curBet.Length - 1);
            }
        }
        else {
            // A leading zero is rejected, so "0" can never start the stake.
            if (curBet == string.Empty && num != 0 && curBet.Length < UIGame40Root.GetInstance().betCount) {
                curBet += num;
            }
            else if (curBet != string.Empty && curBet.Length < UIGame40Root.GetInstance().betCount) {
                curBet += num;
            }
        }
        // Refreshes the highlighted button: it shows the digits and discounted amounts, or, once
        // the stake is empty, restarts the flashing cursor and zeroes the display.
        if (curBtn != null) {
            StopCoroutine("LoopFlash");
            if (curBet != string.Empty) {
                curBtn.transform.Find("TextNum").GetComponent<Text>().text = curBet;
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
                curBtn.transform.Find("TextNum").gameObject.SetActive(true);

                SetDisCountInfo(curDisNum, int.Parse(curBet));
            }
            else {
                curBtn.transform.Find("TextNum").gameObject.SetActive(false);
                StartCoroutine("LoopFlash");

                SetDisCountInfo(0, 0);
            }

        }
    }

    /// <summary>
    /// Ends editing of the highlighted button. An empty stake on ButtonBet gets its Texth
    /// placeholder back, and curBtn is released.
    /// </summary>
    public void SureCurBetBtn() {
        if (curBtn != null) {
            StopCoroutine("LoopFlash");
            curBtn.transform.Find("ImageBg").gameObject.SetActive(false);
            if (curBet == string.Empty && curBtn.name == "ButtonBet") {
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
                curBtn.transform.Find("Texth").gameObject.SetActive(true);
            }
            index = -1;
            curBtn = null;
        }
    }

    /// <summary>
    /// Flags the root that the bet button is active, then hands over the highlight. TextNum appears
    /// if a stake exists; otherwise the cursor flashes.
    /// </summary>
    private void OnHighLightBet(Transform trans) {
        UIGame40Root.GetInstance().btnData = UIGame40Root.ButtonPosition.bet;
        OnClickBet(trans);
        curBtn = trans.gameObject;
        if (curBet != string.Empty) {
            trans.Find("TextS").gameObject.SetActive(false);
            trans.Find("TextNum").gameObject.SetActive(true);
        }
        else {
            StartCoroutine("LoopFlash");
            trans.Find("TextNum").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Restores the previous button's placeholder only when it is the money button and its stake is
    /// empty; true does nothing.
    /// </summary>
    void SetCurBtnToZero(bool isItem) {
        if (isItem) {

        }
        else if (curBet == string.Empty) {
            curBtn.transform.Find("Texth").gameObject.SetActive(true);
            curBtn.transform.Find("TextS").gameObject.SetActive(false);
        }
        else {
            curBtn.transform.Find("Texth").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the row to its initial state: all dropdowns set to option 4, the stake button reset,
    /// the texts defaulted, flashing stopped, and the choice and stake lists emptied.
    /// </summary>
    public void ClearCurSelectInfo() {
        for (int i = 0; i < typeObj.Length; i++) {
            typeObj[i].value = 4;
            typeObj[i].transform.Find("ImageGuess").gameObject.SetActive(true);
            typeObj[i].transform.Find("ImageMask").gameObject.SetActive(false);
        }
        payBet.transform.Find("ImageBg").gameObject.SetActive(false);
        payBet.transform.Find("TextS").gameObject.SetActive(false);
        payBet.transform.Find("TextNum").gameObject.SetActive(false);
        payBet.transform.Find("Texth").gameObject.SetActive(true);
        DefaultCurTextShow();
        ResetOdds();
        StopCoroutine("LoopFlash");

        curBtn = null;
        index = -1;
        typeBetOn.Clear();
        curBet = string.Empty;
        typeNum.Clear();
    }

    public void SetCurItemIndex(int itemIndex) {
        curItemId = itemIndex;
        // Shows the zero-based index as a one-based title, so index 0 appears as "1.".
        transform.Find("TextTitle").GetComponent<Text>().text = (curItemId + 1) + ".";
        ResetOdds();
    }

    public void SetCurSelectType(int x) {

    }

    /// <summary>
    /// Returns the stake times multiple, or 0 when no stake has been typed.
    /// </summary>
    public int GetCurCost() {
        if (curBet == string.Empty) {
            return 0;
        }
        return int.Parse(curBet) * multiple;
    }

    /// <summary>
    /// Stake times multiple minus the discount, truncated. For example, stake 10, multiple 2 and
    /// rate 500 give 20 - 1 = 19. curBet must be non-empty.
    /// </summary>
    public int GetCurRealCost() {
        return (int)(int.Parse(curBet) * multiple - int.Parse(curBet) * multiple * (curDisNum / 10000f));
    }

    public int GetCurDeductMoney() {
        return (int)(int.Parse(curBet) * multiple * (curDisNum / 10000f));
    }

    /// <summary>
    /// Each entry overwrites specialOdd1 and specialOdd2, so only the last entry's betType and
    /// first specalNum remain, while specialOddNum comes from the first entry's first detail.
    /// </summary>
    public void SetSpecilOdds(LotteryProto.specalNumRoomOdds[] specials) {
        for (int i = 0; i < specials.Length; i++) {
            specialOdd1 = specials[i].betType;
            specialOdd2 = int.Parse(specials[i].detail[0].specalNum);
        }
        if (specials.Length > 0) {
            specialOddNum = specials[0].detail[0].odds;
        }
    }

    public int GetCurSelectCount() {
        return typeNum.Count;
    }

    /// <summary>
    /// Requires exactly two chosen plays, because both list positions 0 and 1 are read, and a
    /// non-empty stake.
    /// </summary>
    public LotteryProto.oneBet GetCurChangeData() {
        LotteryProto.oneBet oneBetInfo = new LotteryProto.oneBet();
        oneBetInfo.countryType = UIGame40Root.GetInstance().curCountryId;
        // Game ids of 4 and above are sent as the room type directly; lower ids use the root's
        // speace4D value instead.
        if (UIGame40Root.GetInstance().curGameId >= 4) {
            oneBetInfo.roomType = UIGame40Root.GetInstance().curGameId;
        }
        else {
            oneBetInfo.roomType = UIGame40Root.GetInstance().speace4D;
        }

        oneBetInfo.betType = typeBetOn[0] * 4 + typeNum[0] + 2001;
        oneBetInfo.betType_2 = typeBetOn[1] * 4 + typeNum[1] + 2001;
        oneBetInfo.betNumber = "0";
        // The stake is parsed as a long, so the multiplication by multiple is done in long
        // arithmetic.
        oneBetInfo.betJetton = long.Parse(curBet) * multiple;

        return oneBetInfo;
    }
}
