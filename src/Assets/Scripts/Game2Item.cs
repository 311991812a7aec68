/*
 * Drives one row of a four-digit bet form: four digit buttons, an amount button, and labels for
 * bet type, odds, discount and subtotal. Tapping a button makes it the current target (curBtn),
 * closes the previous selection through the shared UIGame40Root, and starts a blinking cursor
 * while the target is empty. Outside callers then feed input into that target: DeleteNum edits the
 * amount, while SetRandomNum (or RollToNum followed by StopItem) sets a digit and moves to the
 * next button. Each digit change reclassifies the row as 4D, 3D or a 2D variant from the filled
 * positions, picks the matching discount and refreshes the subtotal. GetFinalBet and the other
 * getters turn the row into a oneBet, with the amount scaled by multiple.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using LotteryProto;
using DG.Tweening;

/// <summary>
/// Relies on fixed child names found with Transform.Find: each button holds ImageBg (shown while
/// selected), Texth (shown while empty), TextS (blinking cursor) and TextNum (value); the row
/// itself holds TextDis, TextSubtotal and TextTitle.
/// </summary>
public class Game2Item : MonoBehaviour {
    [SerializeField]
    private Button[] numsBtn;//存储4位组合按钮
    [SerializeField]
    private Text txtType;//类型
    [SerializeField]
    private Text txtOdds;//赔率
    [SerializeField]
    private Text txtDiscount;//折扣
    [SerializeField]
    private Text txtSubtotal;//小计
    [SerializeField]
    private Button payBet;//投注按钮

    /// <summary>
    /// Passed to UIGame40Root.SureColBtn on every tap, and shown one higher in the title by
    /// BindData.
    /// </summary>
    private int curItemId = 0;//当前点击的Item--DATA_ID
    /// <summary>
    /// Null when nothing is selected; a name of "ButtonBet" marks the amount button, and any other
    /// name is treated as a digit button.
    /// </summary>
    private GameObject curBtn = null;//存储当前点击下注的按钮
    private int curLuckNum = 0;//添加莫名之后滚动图片到指定的图片的值
    private int numType = 0;//竞投类型，1-4D，2-3D，3-2Dfront,4-2Dmiddle,5-2Drear
    /// <summary>
    /// Discount in parts per 10000, so 1500 means 15 percent off; it is set only by UpdateGameInfo
    /// from discT.
    /// </summary>
    private float curDisNum = 0f;//当前类型下的折扣。
    /// <summary>
    /// Scales the amount in every getter and in GetFinalBet; it stays 0 until SetMultiple is
    /// called, so those amounts are 0 until then.
    /// </summary>
    private int multiple = 0;//竞投倍数
    private int stopLucklyNum = 0;//滚动完成后显示的数字
    /// <summary>
    /// Set by SetBlockState and cleared again only by setOdds.
    /// </summary>
    private bool isBlock = false;
    /// <summary>
    /// -1 while no digit button is selected; picking the amount button leaves it at the last digit
    /// index.
    /// </summary>
    private int index = -1;//四种竞投数字的下标
    private int[] numBet = { -1, -1, -1, -1 };//存储四种竞投数字,如果选择的为-1则为莫名其数
    /// <summary>
    /// Holds only digits, never starts with 0, and is capped at UIGame40Root.betCount characters by
    /// DeleteNum.
    /// </summary>
    private string curBet = string.Empty;//存储选择的钱数
    private int targetLuckNum = 9;//库存控制下的滚动图片的值
    private roomDisc discT = new roomDisc();//服务器传回的折扣

    /// <summary>
    /// 4位竞投号按钮添加事件
    /// </summary>
    void OnEnable () {
        for (int i = 0; i < 4; i++) {
            // The lambda needs a per-iteration copy; capturing i directly would give every button
            // the final loop value 4.
            int k = i;
            numsBtn[i].onClick.AddListener(() => NumsButtonEvent(numsBtn[k].transform, k));
        }
        // These listeners are removed in OnDisable, so each enable adds exactly one set.
        payBet.onClick.AddListener(OnCoinBtnEvnet);
    }

    /// <summary>
    /// 数字按钮事件
    /// </summary>
    /// <param name="a"></param>
    private void NumsButtonEvent (Transform a, int k) {
        UIGame40Root.GetInstance().btnData = UIGame40Root.ButtonPosition.num;
        // OnButton must run before index and curBtn change, because it restores the previous
        // button using their old values.
        OnButton(a);
        index = k;
        curBtn = a.gameObject;
        // A chosen digit is shown at once; an empty slot gets the blinking cursor instead.
        if (numBet[k] != -1) {
            a.Find("TextS").gameObject.SetActive(false);
            a.Find("TextNum").gameObject.SetActive(true);
        }
        else {
            // LoopFlash reads curBtn on every blink, so curBtn is assigned above before it starts.
            StartCoroutine("LoopFlash");
            a.Find("TextNum").gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 金币按钮事件
    /// </summary>
    private void OnCoinBtnEvnet () {
        UIGame40Root.GetInstance().btnData = UIGame40Root.ButtonPosition.bet;
        OnButton(payBet.transform);
        curBtn = payBet.gameObject;
        // Same rule as for digits: show the typed amount, or blink when nothing has been typed
        // yet.
        if (curBet != string.Empty) {
            payBet.transform.Find("TextS").gameObject.SetActive(false);
            payBet.transform.Find("TextNum").gameObject.SetActive(true);
        }
        else {
            StartCoroutine("LoopFlash");
            payBet.transform.Find("TextNum").gameObject.SetActive(false);
        }
    }

    private void OnDisable () {
        for (int i = 0; i < 4; i++) {
            // RemoveAllListeners pairs with OnEnable so that toggling the object does not stack
            // duplicate handlers.
            numsBtn[i].onClick.RemoveAllListeners();
        }
        payBet.onClick.RemoveAllListeners();

    }
    /// <summary>
    /// 点击组合按钮获取选择的数字
    /// </summary>
    /// <param name="a">按钮上面的数字</param>
    private void OnButton (Transform a) {
        // Stops the cursor of the previous target; the string form matches how LoopFlash is
        // started.
        StopCoroutine("LoopFlash");
        UIGame40Root.GetInstance().CloseAllBetBg();
        UIGame40Root.GetInstance().ClearAllUsedBtn();
        UIGame40Root.GetInstance().SureColBtn(curItemId);
        a.Find("ImageBg").gameObject.SetActive(true);
        a.Find("Texth").gameObject.SetActive(false);
        // Only a real switch to a different button restores the old one; tapping the same button
        // again keeps its state.
        if (curBtn != a.gameObject&&curBtn!=null) {
            if (curBtn.name == "ButtonBet") {
                CloseXiaBtn(false);
                Debug.Log("上一个按钮是钱");
            }
            else {
                CloseXiaBtn(true);
                Debug.Log("上一个按钮是数字");
            }
            curBtn.transform.Find("ImageBg").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the cursor of curBtn with a 0.7 second on and 0.7 second off cycle until it is
    /// stopped by name.
    /// </summary>
    IEnumerator LoopFlash () {
        while (true) {
            curBtn.transform.Find("TextS").gameObject.SetActive(true);
            yield return new WaitForSeconds(0.7f);
            curBtn.transform.Find("TextS").gameObject.SetActive(false);
            yield return new WaitForSeconds(0.7f);
        }
    }

    public void DeleteNum (int b) {
        //设置为-1是退格
        if (b == -1) {
            // Backspace on an empty amount does nothing.
            if (curBet != string.Empty) {
                curBet = curBet.Substring(0, curBet.Length - 1);
            }
        }
        else if (curBet == string.Empty && b != 0 && curBet.Length < UIGame40Root.GetInstance().betCount) {//为空时不能以0开头
            curBet += b;
        }
        else if (curBet != string.Empty && curBet.Length < UIGame40Root.GetInstance().betCount) {
            curBet += b;
        }

        // The new amount is written into whichever button is current, and the subtotal is
        // recomputed with the discount of the current bet type.
        if (curBtn != null) {
            StopCoroutine("LoopFlash");
            if (curBet != string.Empty) {
                Debug.Log("当前的折扣为：" + curDisNum + " 钱数为：" + curBet);
                // long.Parse is safe to call here because curBet holds only digits and was just
                // checked to be non-empty.
                UpdateSubtotalAndDiscountState(curDisNum, long.Parse(curBet));
                curBtn.transform.Find("TextNum").GetComponent<Text>().text = curBet;
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
                curBtn.transform.Find("TextNum").gameObject.SetActive(true);
            }
            else {
                curBtn.transform.Find("TextNum").gameObject.SetActive(false);
                StartCoroutine("LoopFlash");
                UpdateSubtotalAndDiscountState(curDisNum, 0);
            }
        }
    }

    #region 设置类型
    public void setType (int type, int b) {//设置赔率
        // Selects which of the three odds labels receives the value: 1 writes the main label, 2
        // and 3 write its TextOdds2 and TextOdds3 children; any other b writes nothing.
        switch (b) {
            case 1:
                WriteAllCoinData.WriteNoColorMoney(txtOdds, type);
                break;
            case 2:
                WriteAllCoinData.WriteNoColorMoney(txtOdds.transform.Find("TextOdds2").GetComponent<Text>(), type);
                break;
            case 3:
                WriteAllCoinData.WriteNoColorMoney(txtOdds.transform.Find("TextOdds3").GetComponent<Text>(), type);
                break;
        }
    }
    #endregion

    #region 赔率
    public void setOdds (roomOdds odds) {//设置赔率
        isBlock = false;
        txtOdds.GetComponent<Text>().enabled = true;
        WriteAllCoinData.WriteNoColorMoney(txtOdds, odds.odds);
        txtOdds.transform.Find("Texth").gameObject.SetActive(false);
        // temp is 20 only when speace4D is 2, which matches the +20 offset that GetBetInt and
        // GetFinalBet add to the bet type.
        int temp = UIGame40Root.GetInstance().speace4D != 2 ? 0 : 20;
        // Three odds are shown only for bet types 21 and 22 in that mode (4D and 3D plus 20); the
        // main label then shifts up to make room for odds_1 and odds_2.
        if (odds.betType >= 1 + temp && odds.betType <= 2 + temp && temp == 20) {
            txtOdds.transform.localPosition = new Vector3(-33, 20, 0);
            txtOdds.transform.Find("Texth").localPosition = new Vector3(0, -3, 0);
            txtOdds.transform.Find("TextOdds2").gameObject.SetActive(true);
            txtOdds.transform.Find("TextOdds3").gameObject.SetActive(true);
            WriteAllCoinData.WriteNoColorMoney(txtOdds.transform.Find("TextOdds2").GetComponent<Text>(), odds.odds_1);
            WriteAllCoinData.WriteNoColorMoney(txtOdds.transform.Find("TextOdds3").GetComponent<Text>(), odds.odds_2);
        }
        else {
            txtOdds.transform.localPosition = new Vector3(-33, 0, 0);
            txtOdds.transform.Find("Texth").localPosition = new Vector3(0, 17, 0);
            txtOdds.transform.Find("TextOdds2").gameObject.SetActive(false);
            txtOdds.transform.Find("TextOdds3").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 设置封盘状态
    /// </summary>
    public void SetBlockState () {
        // The main odds label text is replaced with "BLOCK" until setOdds writes real odds again.
        isBlock = true;
        txtOdds.text = "BLOCK";
        txtOdds.transform.Find("TextOdds2").gameObject.SetActive(false);
        txtOdds.transform.Find("TextOdds3").gameObject.SetActive(false);
    }
    #endregion
    #region 这个button下
    private void CloseXiaBtn (bool a) {
        if (a) {
            // Used when leaving a digit button: its placeholder comes back only if no digit was
            // chosen; index still refers to that button here.
            if (numBet[index] == -1) {
                curBtn.transform.Find("Texth").gameObject.SetActive(true);
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
            }
            else {
                curBtn.transform.Find("Texth").gameObject.SetActive(false);
            }
        }
        else {
            if (curBet == string.Empty) {
                curBtn.transform.Find("Texth").gameObject.SetActive(true);
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
            }
            else {
                curBtn.transform.Find("Texth").gameObject.SetActive(false);
            }
        }
    }
    #endregion
    /// <summary>
    /// 重新设置本页的数字
    /// </summary>
    /// <param name="a"></param>
    public void SetRandomNum (int a) {
        if (curBtn != null) {
            StopCoroutine("LoopFlash");
            // index must point at a digit slot; -1 clears the slot so that position no longer
            // counts toward the bet type.
            numBet[index] = a; //设置当前按钮的数字

            if (a != -1) {
                curBtn.transform.Find("TextNum").GetComponent<Text>().text = a.ToString();
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
                curBtn.transform.Find("TextNum").gameObject.SetActive(true);
                // Auto-advance: after slot 3 the amount button is selected, otherwise the next
                // digit slot, which also updates index and curBtn.
                if (index == 3) {
                    OnCoinBtnEvnet();
                }
                else {
                    NumsButtonEvent(numsBtn[index + 1].transform, index + 1);
                }
            }
            else {
                curBtn.transform.Find("TextNum").gameObject.SetActive(false);
                StartCoroutine("LoopFlash");
            }
            // Runs after any advance, so the bet type reflects the slot just set.
            UpdateGameInfo();
        }
    }

    /// <summary>
    /// 更新类型和折扣
    /// </summary>
    private void UpdateGameInfo () {
        string speaceType = "N/A";
        numType = 0;
        curDisNum = 0;
        UIGame40Root.GetInstance().SetOddsState(true);
        // The bet type comes from which slots are filled; for example a filled pattern of empty,
        // 1, 2, 3 gives 3D and disc_3d.
        if (numBet[3] != -1 && numBet[2] != -1 && numBet[1] != -1 && numBet[0] != -1) {
            speaceType = "4D";
            numType = 1;
            curDisNum = discT.disc_4d;
        }
        else if (numBet[3] != -1 && numBet[2] != -1 && numBet[1] != -1 && numBet[0] == -1) {
            speaceType = "3D";
            numType = 2;
            curDisNum = discT.disc_3d;
        }
        else if (numBet[3] != -1 && numBet[2] != -1 && numBet[1] == -1 && numBet[0] == -1) {
            speaceType = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyName.KEY_GAMETYPE_2DREAR);
            numType = 5;
            curDisNum = discT.disc_2d;
        }
        else if (numBet[3] == -1 && numBet[2] != -1 && numBet[1] != -1 && numBet[0] == -1) {
            speaceType = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyName.KEY_GAMETYPE_2DMIDDLE);
            numType = 4;
            curDisNum = discT.disc_2d;
        }
        else if (numBet[3] == -1 && numBet[2] == -1 && numBet[1] != -1 && numBet[0] != -1) {
            speaceType = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyName.KEY_GAMETYPE_2DFRONT);
            numType = 3;
            curDisNum = discT.disc_2d;
        }
        else if (numBet[0] == -1 && numBet[1] == -1 && numBet[2] == -1 && numBet[3] == -1) {
            txtType.GetComponent<Text>().enabled = false;
            txtType.transform.Find("Texth").gameObject.SetActive(true);
            return;
        }
        else {
            // Any other pattern, such as slots 0 and 2 only, is not a valid bet type; the odds are
            // turned off and numType becomes -1 below.
            UIGame40Root.GetInstance().SetOddsState(false);
        }

        // -1 separates an invalid pattern from 0, which means nothing has been classified yet.
        if (speaceType == "N/A") {
            numType = -1;
        }
        Debug.Log("当前的折扣为：" + curDisNum + " 类型为：" + speaceType + "  " + numType);
        if (curBet != string.Empty) {
            UpdateSubtotalAndDiscountState(curDisNum, long.Parse(curBet));
        }

        txtType.GetComponent<Text>().enabled = true;
        txtType.transform.Find("Texth").gameObject.SetActive(false);
        txtType.text = speaceType;
        // The 2D labels come from the localisation lookup, so this font choice depends on those
        // strings containing "2D".
        if (speaceType.Contains("2D")) {
            txtType.fontSize = 20;
        }
        else {
            txtType.fontSize = 30;
        }
    }

    /// <summary>
    /// 更新小计和折扣
    /// </summary>
    /// <param name="a">折扣</param>
    /// <param name="b">初始钱数</param>
    private void UpdateSubtotalAndDiscountState (float a, long b) {
        // The amount is multiplied by 1000 for display; for b = 10 and a = 1500 the subtotal is
        // 10000 - 1500 = 8500 and the discount is 1500, with the cast dropping any fraction.
        txtSubtotal.text = StringUtils.FormatBalanceStr((long)(b * 1000 - b * 1000 * (a / 10000))); //小计
        txtDiscount.text = StringUtils.FormatBalanceStr((long)(b * 1000 * (a / 10000))); //扣减
        // The values are still written first; an amount of 0 only hides the labels in favour of
        // their placeholders.
        if (b <= 0) {//钱数小于0则不显示折扣和小计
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

    /// <summary>
    /// 关闭箭头
    /// </summary>
    public void CloseTF () {
        if (curBtn != null) {
            StopCoroutine("LoopFlash");
            curBtn.transform.Find("ImageBg").gameObject.SetActive(false);
            // The placeholder returns only when the deselected button is empty, whether it is a
            // digit slot or the amount button.
            if (index != -1 && numBet[index] == -1 && curBtn.name != "ButtonBet") {
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
                curBtn.transform.Find("Texth").gameObject.SetActive(true);
            }
            else if (curBet == string.Empty && curBtn.name == "ButtonBet") {
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
                curBtn.transform.Find("Texth").gameObject.SetActive(true);
            }
            index = -1;
            curBtn = null;
        }
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public void ResetData () {
        // Clears both the digit slots and the visuals; multiple, discT and curDisNum are left as
        // they are.
        for (int i = 0; i < numsBtn.Length; i++) {
            numBet[i] = -1;
            numsBtn[i].transform.Find("ImageBg").gameObject.SetActive(false);
            numsBtn[i].transform.Find("TextS").gameObject.SetActive(false);
            numsBtn[i].transform.Find("TextNum").gameObject.SetActive(false);
            numsBtn[i].transform.Find("Texth").gameObject.SetActive(true);
        }

        txtType.GetComponent<Text>().enabled = false;
        txtType.transform.Find("Texth").gameObject.SetActive(true);

        txtOdds.GetComponent<Text>().enabled = false;
        txtOdds.transform.Find("Texth").gameObject.SetActive(true);

        payBet.transform.Find("ImageBg").gameObject.SetActive(false);
        payBet.transform.Find("TextS").gameObject.SetActive(false);
        payBet.transform.Find("TextNum").gameObject.SetActive(false);
        payBet.transform.Find("Texth").gameObject.SetActive(true);

        CloseOddsAndTotal();
        StopCoroutine("LoopFlash");

        // Clearing curBtn makes the input methods that check it (DeleteNum, SetRandomNum, CloseTF)
        // do nothing until a button is tapped again.
        curBtn = null;
        index = -1;
        for (int i = 0; i < numBet.Length; i++) {
            numBet[i] = -1;
        }
        curBet = string.Empty;
        curLuckNum = 0;
        targetLuckNum = 9;
        numType = 0;
    }

    /// <summary>
    /// 隐藏赔率、折扣和小计
    /// </summary>
    public void CloseOddsAndTotal () {
        txtOdds.GetComponent<Text>().enabled = false;
        txtOdds.transform.Find("TextOdds2").gameObject.SetActive(false);
        txtOdds.transform.Find("TextOdds3").gameObject.SetActive(false);
        txtOdds.transform.Find("Texth").gameObject.SetActive(true);
        transform.Find("TextDis").GetComponent<Text>().enabled = false;
        transform.Find("TextSubtotal").GetComponent<Text>().enabled = false;
        transform.Find("TextDis/Texth").GetComponent<Text>().enabled = true;
        transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = true;
    }

    /// <summary>
    /// 设置对倍数
    /// </summary>
    /// <param name="a"></param>
    public void SetMultiple (int a) {
        multiple = a;
    }

    /// <summary>
    /// 获取计算后的钱数
    /// </summary>
    /// <returns></returns>
    public long GetNumBet () {
        if (curBet == string.Empty) {
            return 0;
        }
        // Example: amount "25" with multiple 2 returns 50, before any discount.
        return long.Parse(curBet) * multiple;
    }

    public void BindData (int itemId) {
        curItemId = itemId;
        // itemId 0 shows "1.".
        transform.Find("TextTitle").GetComponent<Text>().text = (curItemId + 1) + ".";
    }

    /// <summary>
    /// 获取赔率是否封盘
    /// </summary>
    /// <returns></returns>
    public bool GetBlockState () {
        return isBlock;
    }

    /// <summary>
    /// 获取最终扣除折扣后的金额
    /// </summary>
    /// <returns></returns>
    public long GetFinalPriceNum () {
        // Requires a typed amount, since long.Parse fails on an empty curBet. Example: "25",
        // multiple 2, discount 1500 gives 50 - 7.5 = 42.5, truncated to 42.
        return (long)(long.Parse(curBet) * multiple - long.Parse(curBet) * multiple * (curDisNum / 10000));
    }

    /// <summary>
    /// 获取折扣金额
    /// </summary>
    /// <returns></returns>
    public long GetDistcountNum () {
        return (long)(long.Parse(curBet) * multiple * (curDisNum / 10000));
    }

    /// <summary>
    /// 获取4D竞投数字
    /// </summary>
    /// <returns></returns>
    public string GetSpecTypeNum () {
        string temp = string.Empty;
        // Joins only the filled slots, so the empty slots of 3D and 2D bets vanish from the
        // string; the bet type carries the positions.
        for (int j = 0; j < numBet.Length; j++) {
            if (numBet[j] != -1) {
                temp = temp + numBet[j];
            }

        }
        return temp;
    }

    public int GetBetInt () {
        // speace4D 1 uses types 1 to 5 as they are; any other value adds 20, so 4D becomes 21.
        return UIGame40Root.GetInstance().speace4D == 1 ? numType : numType + 20;
    }

    /// <summary>
    /// 获取要传给服务器的数据
    /// </summary> 
    /// <returns></returns>
    public oneBet GetFinalBet () {
        oneBet oneBet = new oneBet();
        oneBet.countryType = UIGame40Root.GetInstance().curCountryId;
        // Game ids of 4 and above are sent as the room type; lower ids send speace4D instead.
        if (UIGame40Root.GetInstance().curGameId >= 4) {
            oneBet.roomType = UIGame40Root.GetInstance().curGameId;
        }
        else {
            oneBet.roomType = UIGame40Root.GetInstance().speace4D;
        }
        if (UIGame40Root.GetInstance().speace4D == 1) {
            oneBet.betType = numType;
        }
        else {
            oneBet.betType = numType + 20;
        }
        string betNum = string.Empty;
        // Same joining as GetSpecTypeNum: a 2D middle bet on slots 1 and 2 holding 4 and 7 is sent
        // as "47".
        for (int j = 0; j < numBet.Length; j++) {
            if (numBet[j] != -1) {
                betNum = betNum + numBet[j];
            }
        }
        oneBet.betNumber = betNum;
        oneBet.disc = (int)curDisNum;
        oneBet.betJetton = long.Parse(curBet) * multiple;
        oneBet.betType_2 = 0;
        // Requires a typed amount; the discounted value is computed in float and truncated, and
        // matches GetFinalPriceNum.
        float temp = long.Parse(curBet) * multiple - long.Parse(curBet) * multiple * (curDisNum / 10000);
        oneBet.betActualJetton = (long)temp;
        Debug.Log("当前传入服务器真实的钱数为：" + temp);
        return oneBet;
    }

    /// <summary>
    /// 设置折扣
    /// </summary>
    public void SetDisc (roomDisc a) {
        discT = a;
    }

    /// <summary>
    /// 设置赔率（不含第二、第三赔率）
    /// </summary>
    public void SetOddsValue (int odds) {
        txtOdds.GetComponent<Text>().enabled = true;
        txtOdds.transform.Find("Texth").gameObject.SetActive(false);
        WriteAllCoinData.WriteNoColorMoney(txtOdds, odds);
    }

    /// <summary>
    /// 获取4位竞投数字，-1为未选
    /// </summary>
    public int[] GetNumBets () {
        // Returns the array itself, so a caller writing into it changes this row's digits.
        return numBet;
    }

    #region 设置选中的号码

    /// <summary>
    /// 滚动到指定的数字
    /// </summary>
    /// <param name="a"></param>
    public void RollToNum (int a) {
        // An empty slot rolls from 0.
        int temp = numBet[index] == -1 ? 0 : numBet[index];
        if (temp == a) {
            // When the target equals the shown digit it is bumped so that the roll still moves: 0
            // goes to 1, 9 wraps to 0, and for example 4 goes to 5. The bumped value is also the
            // one committed later.
            if (a == 0) {
                a = 1;
            }
            else if (a == 9) {
                a = 0;
            }
            else {
                a += 1;
            }
        }
        // curBtn must be a digit button that has the "GameObject" child with CalendarAni; StopItem
        // later finishes this roll.
        curBtn.transform.Find("GameObject").GetComponent<CalendarAni>().LotteryNum(temp, a);
        stopLucklyNum = a; //设置滚动完成后显示的数字
    }
    #endregion
    #region 停止图片滚动

    /// <summary>
    /// 停止滚动
    /// </summary>
    public void StopItem () {
        // Committing through SetRandomNum stores the rolled digit, updates the bet type and
        // advances the selection.
        curBtn.transform.Find("GameObject").GetComponent<CalendarAni>().Stop();
        SetRandomNum(stopLucklyNum);
    }
    #endregion
}
