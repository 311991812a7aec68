/*
 * Drives one bet row of a lottery screen: two single-digit number slots, a pay-bet button whose
 * amount is typed digit by digit, and discount and subtotal labels worked out from that amount.
 * Clicking a slot or the pay button makes it the selected button (curBtn). Keypad input then goes
 * to SetBet for a slot or GetCurCoin/CheckMoney for the amount, and a "TextS" placeholder blinks
 * while the selected button is empty. The shared UIGame40Root singleton supplies the digit limit
 * and room and country ids, and receives highlight and odds-state updates. setDataClass, the odds,
 * discount and multiple setters should run before amounts are typed, because SetDiscAndSub and
 * GetBetData read them.
 */
using LotteryProto;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game13Item : MonoBehaviour
{
    public delegate void WriteOdds();
    public WriteOdds writeOdds;

    [SerializeField]
    private Text txtDiscount;

    [SerializeField]
    private Text txtSubtotal;

    [SerializeField]
    private Text txtOdds;

    [SerializeField]
    private Button payBet;

    private int curItemId;
    private bool openFlash;
    private GameObject curBtn;
    private int curLuckNum;
    private int numType;
    /// <summary>
    /// Two digit slots; -1 means the slot has no digit yet. checkBetNum reports to the root whether
    /// both are filled.
    /// </summary>
    private int[] numBet = new int[] { - 1, -1 };
    private int curDisNum;
    /// <summary>
    /// Amount as a decimal digit string: its first digit is never 0 and its length is capped by the
    /// root's betCount. Empty means no amount entered.
    /// </summary>
    private string curBet = string.Empty;
    private int multiple;
    /// <summary>
    /// Digit that stopLoop and timer0 avoid landing on; ClearData and initData reset it to 9.
    /// </summary>
    private int targetLuckNum = 9;
    /// <summary>
    /// Odds as a fraction (raw value / 10000). A negative value switches SetDiscAndSub to its
    /// scaled-stake branch.
    /// </summary>
    private float oddsN;
    private float discN;
    private float subtoN;
    private int stopLucklyNum;
    /// <summary>
    /// Selected number slot (0 or 1), or -1 when no slot is selected.
    /// </summary>
    private int index = -1;

    public int getBetType()
    {
        return numType;
    }

    // Use this for initialization
    void Start()
    {
        initData();
    }

    /// <summary>
    /// Registered in OnEnable, so clicking the pay button selects it for amount entry.
    /// </summary>
    private void payBet_OnClick()
    {
        ClickUiType0(payBet.transform);
    }

    private void payBet_Click()
    {
        ClickUiType0(payBet.transform);
    }

    private void OnDisable()
    {
        // Pairs with the AddListener in OnEnable, so repeated enable/disable cycles do not stack
        // duplicate handlers.
        payBet.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Stores the discount raw; SetDiscAndSub divides it by 10000, so 500 becomes 0.05 of the
    /// stake.
    /// </summary>
    public void setDisNum(LotteryProto.roomDisc pData)
    {
        curDisNum = pData.disc_normal;
    }

    public void setRoomDisc(LotteryProto.roomDisc pData)
    {
        setDisNum(pData);
    }

    /// <summary>
    /// Restores the placeholder of a button that is losing selection. true means a number slot and
    /// is judged by numBet[index], so index must still hold the old slot. false means the pay
    /// button and is judged by curBet. An empty button gets "Texth" back and its blink text hidden;
    /// a filled one keeps its value shown.
    /// </summary>
    private void ChangeLoopFlag(bool pData)
    {
        if (pData)
        {
            if (numBet[index] == -1)
            {
                curBtn.transform.Find("Texth").gameObject.SetActive(true);
                curBtn.transform.Find("TextS").gameObject.SetActive(false);

            }
            else
            {
                curBtn.transform.Find("Texth").gameObject.SetActive(false);
            }
        }
        else
        {

            if (curBet == string.Empty)
            {
                curBtn.transform.Find("Texth").gameObject.SetActive(true);
                curBtn.transform.Find("TextS").gameObject.SetActive(false);

            }
            else
            {
                curBtn.transform.Find("Texth").gameObject.SetActive(false);
            }
        }
    }

    private void ChangeLastFlag(bool pData)
    {
        ChangeLoopFlag(pData);
    }

    /// <summary>
    /// Works like ClickBetNum. ShowPointer runs before index and curBtn change so it can restore
    /// the previously selected button.
    /// </summary>
    private void IniBottomBtn(Transform pData, int currentId)
    {
        UIGame40Root.GetInstance().btnData = UIGame40Root.ButtonPosition.num;
        ShowPointer(pData);
        index = currentId;
        curBtn = pData.gameObject;
        if (numBet[currentId] != -1)
        {
            pData.Find("TextS").gameObject.SetActive(false);
            pData.Find("TextNum").gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine("LoopFlash");
            pData.Find("TextNum").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps row id 0..5 to a bet type code and shows a 1-based title, e.g. id 2 gives "3." and 905.
    /// Other ids leave numType unchanged.
    /// </summary>
    public void setDataClass(int pData)
    {
        curItemId = pData;

        transform.Find("TextTitle").GetComponent<Text>().text = (curItemId + 1).ToString() + ".";

        switch (curItemId)
        {
            case 0:
                numType = 901;
                break;
            case 1:
                numType = 903;
                break;
            case 2:
                numType = 905;
                break;
            case 3:
                numType = 902;
                break;
            case 4:
                numType = 904;
                break;
            case 5:
                numType = 906;

                break;
        }
    }

    public void setItemId(int pData)
    {
        setDataClass(pData);
    }

    /// <summary>
    /// Example: 15000 gives oddsN 1.5 and -5000 gives -0.5; the raw value is also written to the
    /// odds label.
    /// </summary>
    public void setOddsN(int pData)
    {
        oddsN = pData / 10000f;
        WriteAllCoinData.WriteNoColorMoney(txtOdds, pData);
    }

    public int getState()
    {
        return numType;
    }

    public void changeOppenState()
    {
        // Needs curBtn set; stops the digit animation on the selected button.
        curBtn.transform.Find("GameObject").GetComponent<CalendarAni>().Stop();
    }

    /// <summary>
    /// Animates the selected slot from its old digit (0 if empty) to pData. When pData equals the
    /// old digit it is nudged so the animation still moves: 0 becomes 1, 9 becomes 0, and others go
    /// up by one, e.g. 4 to 4 becomes 4 to 5. index must be a valid slot, or numBet[index] throws.
    /// </summary>
    public void setIndex(int pData)
    {
        int tmpOriNum = 0;

        if (numBet[index] != -1)
        {
            tmpOriNum = numBet[index];
        }

        if (tmpOriNum == pData)
        {
            if (pData == 0)
            {
                pData = 1;
            }
            else if (pData == 9)
            {
                pData = 0;
            }
            else
            {
                pData += 1;
            }
        }


        stopLucklyNum = pData;
        curBtn.transform.Find("GameObject").GetComponent<CalendarAni>().LotteryNum(tmpOriNum, pData);
    }

    public void setLuckyIndex(int pData)
    {
        setIndex(pData);
    }

    /// <summary>
    /// Keypad entry for the amount, where -1 deletes the last digit. A leading 0 is ignored and
    /// other digits are appended while the length is below betCount. Example with betCount 3: ""
    /// then 0 stays "", then 3, 0, 0, 5 gives "300". The selected button's text and the totals are
    /// refreshed, and the blink restarts when the amount becomes empty.
    /// </summary>
    public void GetCurCoin(int pData)
    {
        if (pData == -1)
        {
            if (curBet != string.Empty)
            {
                curBet = curBet.Substring(0, curBet.Length - 1);
            }
        }
        else if (curBet == string.Empty && pData != 0 && curBet.Length < UIGame40Root.GetInstance().betCount)
        {
            curBet += pData;
        }
        else if (curBet != string.Empty && curBet.Length < UIGame40Root.GetInstance().betCount)
        {
            curBet += pData;
        }

        if (curBtn != null)
        {
            StopCoroutine("LoopFlash");
            if (curBet != string.Empty)
            {
                // int.Parse works here because curBet holds only digits and is non-empty in this
                // branch.
                SetDiscAndSub(curDisNum, int.Parse(curBet));
                curBtn.transform.Find("TextNum").GetComponent<Text>().text = curBet;
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
                curBtn.transform.Find("TextNum").gameObject.SetActive(true);
            }
            else
            {
                curBtn.transform.Find("TextNum").gameObject.SetActive(false);
                StartCoroutine("LoopFlash");
                SetDiscAndSub(0, 0);
            }
        }
    }

    void IniData()
    {
        payBet.onClick.RemoveAllListeners();
    }

    public void SetActiveMouth()
    {
        // Same effect as changeOppenState.
        curBtn.transform.Find("GameObject").GetComponent<CalendarAni>().Stop();
    }

    public long getSubtotal()
    {
        return (long)subtoN;
    }

    /// <summary>
    /// Returns the row to its blank state, clearing both slots, the amount and the totals. The
    /// multiple, odds and discount are kept.
    /// </summary>
    public void ClearData()
    {
        payBet.transform.Find("ImageBg").gameObject.SetActive(false);
        payBet.transform.Find("TextS").gameObject.SetActive(false);
        payBet.transform.Find("TextNum").gameObject.SetActive(false);
        payBet.transform.Find("Texth").gameObject.SetActive(true);

        SetDis();
        openFlash = false;
        curBtn = null;
        index = -1;

        for (int i = 0; i < numBet.Length; i++)
        {
            numBet[i] = -1;
        }

        curBet = string.Empty;
        curLuckNum = 0;
        targetLuckNum = 9;

        discN = 0;
        subtoN = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Picks the digit to show: a random 0..8 for an empty slot (Random.Range's int maximum is
    /// exclusive), otherwise the slot's digit. When that digit equals targetLuckNum it is moved
    /// down by one, wrapping 0 to 9, e.g. 9 with target 9 gives 8.
    /// </summary>
    void stopLoop()
    {
        if (numBet[index] == -1)
        {
            curLuckNum = Random.Range(0, 9);
        }
        else
        {
            curLuckNum = numBet[index];
            if (curLuckNum == targetLuckNum)
            {
                if (curLuckNum != 0)
                {
                    curLuckNum = curLuckNum - 1;
                }
                else
                {
                    curLuckNum = 9;
                }
            }
        }
    }

    /// <summary>
    /// Stake is pSub times multiple. For non-negative odds the discount is stake × pDataDis/10000
    /// and the subtotal is stake minus discount, e.g. 10 × 100 = 1000 with discount 500 gives 50
    /// and 950. For negative odds the stake is first scaled by (1 + |odds|): odds -0.5 gives 1500,
    /// then 75 and 1425. The labels show truncated longs, while discN and subtoN keep the float
    /// values.
    /// </summary>
    void SetDiscAndSub(float pDataDis, int pSub)
    {
        float tmpOriNum = pSub * multiple;

        if (oddsN >= 0)
        {
            txtDiscount.text = StringUtils.FormatBalanceStr((long)(tmpOriNum * (pDataDis / 10000f)));
            txtSubtotal.text = StringUtils.FormatBalanceStr((long)(tmpOriNum - (tmpOriNum * (pDataDis / 10000f))));
            discN = (tmpOriNum * (pDataDis / 10000f));
            subtoN = tmpOriNum - (tmpOriNum * (pDataDis / 10000f));
        }
        else
        {
            txtDiscount.text = StringUtils.FormatBalanceStr((long)(((tmpOriNum * (oddsN * -1f) + tmpOriNum) * (pDataDis / 10000f))));
            txtSubtotal.text = StringUtils.FormatBalanceStr((long)(tmpOriNum * (oddsN * -1f) + tmpOriNum - ((tmpOriNum * (oddsN * -1f) + tmpOriNum) * (pDataDis / 10000f))));
            Debug.Log("当前的ODDS: " + oddsN + " 当前的discount：" + curDisNum);

            discN = ((tmpOriNum * (oddsN * -1f) + tmpOriNum) * (pDataDis / 10000f));
            subtoN = tmpOriNum * (oddsN * -1f) + tmpOriNum - ((tmpOriNum * (oddsN * -1f) + tmpOriNum) * (pDataDis / 10000f));
        }

        // A zero amount, or a row whose type was never set, shows the placeholders instead of the
        // numbers.
        if (numType == 0 || pSub == 0)
        {
            transform.Find("TextDis").GetComponent<Text>().enabled = false;
            transform.Find("TextSubtotal").GetComponent<Text>().enabled = false;

            transform.Find("TextDis/Texth").GetComponent<Text>().enabled = true;
            transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = true;
        }
        else
        {
            transform.Find("TextDis").GetComponent<Text>().enabled = true;
            transform.Find("TextSubtotal").GetComponent<Text>().enabled = true;

            transform.Find("TextDis/Texth").GetComponent<Text>().enabled = false;
            transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = false;
        }
    }

    /// <summary>
    /// Hides the discount and subtotal values and turns their placeholders on, both the Text
    /// component and its GameObject.
    /// </summary>
    public void SetDis()
    {
        transform.Find("TextDis").GetComponent<Text>().enabled = false;
        transform.Find("TextSubtotal").GetComponent<Text>().enabled = false;

        transform.Find("TextDis/Texth").GetComponent<Text>().enabled = true;
        transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = true;

        transform.Find("TextDis/Texth").gameObject.SetActive(true);
        transform.Find("TextSubtotal/Texth").gameObject.SetActive(true);
    }

    private void AddPayBetListener()
    {
        payBet.onClick.AddListener(payBet_OnClick);
    }

    void OnEnable()
    {
        // Adds one listener per enable; OnDisable clears it again.
        payBet.onClick.AddListener(payBet_OnClick);
    }

    /// <summary>
    /// Builds the bet message. roomType is the current game id when it is at least 4 and speace4D
    /// otherwise. The stake is the amount times multiple, computed in long. curBet must be
    /// non-empty, or long.Parse throws.
    /// </summary>
    public oneBet GetBetData()
    {
        oneBet tmpReturn = new oneBet();
        tmpReturn.countryType = UIGame40Root.GetInstance().curCountryId;

        if (UIGame40Root.GetInstance().curGameId >= 4)
        {
            tmpReturn.roomType = UIGame40Root.GetInstance().curGameId;
        }
        else
        {
            tmpReturn.roomType = UIGame40Root.GetInstance().speace4D;
        }

        tmpReturn.betType = numType;
        tmpReturn.betNumber = "0";
        tmpReturn.betJetton = long.Parse(curBet) * multiple;
        tmpReturn.betType_2 = 0;

        return tmpReturn;
    }

    /// <summary>
    /// Deselects the current button, hiding its highlight and restoring its placeholder when it is
    /// an empty slot or an empty pay button. The pay button is recognised by the name "ButtonBet".
    /// </summary>
    public void ResetUIZero()
    {
        if (curBtn != null)
        {
            StopCoroutine("LoopFlash");
            curBtn.transform.Find("ImageBg").gameObject.SetActive(false);

            if (index != -1 && numBet[index] == -1)
            {
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
                curBtn.transform.Find("Texth").gameObject.SetActive(true);
            }

            if (curBet == string.Empty && curBtn.name == "ButtonBet")
            {
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
                curBtn.transform.Find("Texth").gameObject.SetActive(true);
            }

            index = -1;
            curBtn = null;
        }
    }

    /// <summary>
    /// Stores the typed digit in the selected slot; -1 clears the slot and restarts the blink.
    /// checkBetNum then updates the root's odds state.
    /// </summary>
    public void SetBet(int pData)
    {
        if (curBtn != null)
        {
            StopCoroutine("LoopFlash");
            numBet[index] = pData;
            if (pData != -1)
            {
                curBtn.transform.Find("TextNum").GetComponent<Text>().text = pData.ToString();
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
                curBtn.transform.Find("TextNum").gameObject.SetActive(true);
            }
            else
            {
                curBtn.transform.Find("TextNum").gameObject.SetActive(false);
                StartCoroutine("LoopFlash");
            }
            checkBetNum();
        }
    }

    public void setBetNum(int pData)
    {
        SetBet(pData);
    }

    /// <summary>
    /// Blinks the placeholder 0.7 s on and 0.7 s off, then restarts itself by name. Every start
    /// uses the string form, so StopCoroutine("LoopFlash") ends the whole chain. It reads curBtn at
    /// each step, so the blink has to be stopped before curBtn is cleared.
    /// </summary>
    IEnumerator LoopFlash()
    {
        curBtn.transform.Find("TextS").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        curBtn.transform.Find("TextS").gameObject.SetActive(false);
        yield return new WaitForSeconds(0.7f);
        StartCoroutine("LoopFlash");
    }

    /// <summary>
    /// Multiplies the typed amount in SetDiscAndSub, getBet and the bet messages. It is 0 until
    /// set, which makes every total 0.
    /// </summary>
    public void SetMutiple(int pData)
    {
        multiple = pData;
    }

    public void setMultiple(int pData)
    {
        SetMutiple(pData);
    }

    public long getDiscount()
    {
        return (long)discN;
    }

    /// <summary>
    /// Odds state is true only when both slots hold a digit.
    /// </summary>
    void checkBetNum()
    {
        if (numBet[0] == -1 || numBet[1] == -1)
        {
            UIGame40Root.GetInstance().SetOddsState(false);
        }
        else
        {
            UIGame40Root.GetInstance().SetOddsState(true);
        }
    }

    void checkBetState()
    {
        checkBetNum();
    }

    void ClearLoop()
    {

    }

    /// <summary>
    /// Selects number slot pData (0 or 1). An empty slot blinks; a filled one shows its digit.
    /// </summary>
    void ClickBetNum(Transform thisTran, int pData)
    {
        UIGame40Root.GetInstance().btnData = UIGame40Root.ButtonPosition.num;
        ShowPointer(thisTran);
        index = pData;
        curBtn = thisTran.gameObject;
        if (numBet[pData] != -1)
        {
            thisTran.Find("TextS").gameObject.SetActive(false);
            thisTran.Find("TextNum").gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine("LoopFlash");
            thisTran.Find("TextNum").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stops any blink and has the root clear the other highlights and mark this row's column, then
    /// highlights thisTran. If another button was selected, it loses its highlight and gets its
    /// placeholder back. This must run before curBtn and index are reassigned, because
    /// ChangeLoopFlag reads the old values.
    /// </summary>
    void ShowPointer(Transform thisTran)
    {
        StopCoroutine("LoopFlash");
        UIGame40Root.GetInstance().CloseAllBetBg();
        UIGame40Root.GetInstance().ClearAllUsedBtn();
        UIGame40Root.GetInstance().SureColBtn(curItemId);
        thisTran.Find("ImageBg").gameObject.SetActive(true);
        thisTran.Find("Texth").gameObject.SetActive(false);

        if (curBtn != thisTran.gameObject && curBtn != null)
        {
            curBtn.transform.Find("ImageBg").gameObject.SetActive(false);
            if (curBtn.name == "ButtonBet")
            {
                ChangeLoopFlag(false);
                Debug.Log("上一个按钮是钱");
            }
            else
            {
                ChangeLoopFlag(true);
                Debug.Log("上一个按钮是数字");
            }
        }
    }

    void ShowSelected(Transform thisTran)
    {
        ShowPointer(thisTran);
    }

    /// <summary>
    /// Same digit choice as stopLoop.
    /// </summary>
    void timer0()
    {
        if (numBet[index] == -1)
        {
            curLuckNum = Random.Range(0, 9);
        }
        else
        {
            curLuckNum = numBet[index];
            if (curLuckNum == targetLuckNum)
            {
                if (curLuckNum != 0)
                {
                    curLuckNum = curLuckNum - 1;
                }
                else
                {
                    curLuckNum = 9;
                }
            }
        }
    }

    void Start0()
    {
        initData();
    }

    /// <summary>
    /// Builds the same message as GetBetData and has the same non-empty amount requirement.
    /// </summary>
    public LotteryProto.oneBet sendAllData()
    {
        LotteryProto.oneBet tmpReturn = new LotteryProto.oneBet();

        tmpReturn.countryType = UIGame40Root.GetInstance().curCountryId;

        if (UIGame40Root.GetInstance().curGameId >= 4)
        {
            tmpReturn.roomType = UIGame40Root.GetInstance().curGameId;
        }
        else
        {
            tmpReturn.roomType = UIGame40Root.GetInstance().speace4D;
        }
        tmpReturn.betType = numType;
        tmpReturn.betNumber = "0";
        tmpReturn.betJetton = long.Parse(curBet) * multiple;
        tmpReturn.betType_2 = 0;

        return tmpReturn;
    }

    /// <summary>
    /// Same deselection as ResetUIZero.
    /// </summary>
    public void ResetAnimation()
    {
        if (curBtn != null)
        {
            StopCoroutine("LoopFlash");
            curBtn.transform.Find("ImageBg").gameObject.SetActive(false);

            if (index != -1 && numBet[index] == -1)
            {
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
                curBtn.transform.Find("Texth").gameObject.SetActive(true);
            }

            if (curBet == string.Empty && curBtn.name == "ButtonBet")
            {
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
                curBtn.transform.Find("Texth").gameObject.SetActive(true);
            }

            index = -1;
            curBtn = null;
        }
    }

    /// <summary>
    /// Same as setOddsN.
    /// </summary>
    public void setRoomOdds(int pData)
    {
        oddsN = pData / 10000f;
        WriteAllCoinData.WriteNoColorMoney(txtOdds, pData);
    }

    /// <summary>
    /// Same as SetDis.
    /// </summary>
    public void ClearData0()
    {
        transform.Find("TextDis").GetComponent<Text>().enabled = false;
        transform.Find("TextSubtotal").GetComponent<Text>().enabled = false;

        transform.Find("TextDis/Texth").GetComponent<Text>().enabled = true;
        transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = true;

        transform.Find("TextDis/Texth").gameObject.SetActive(true);
        transform.Find("TextSubtotal/Texth").gameObject.SetActive(true);
    }

    /// <summary>
    /// Selects the pay button and tells the root that the bet button is active; index is left
    /// unchanged. An empty amount starts the blink.
    /// </summary>
    void ClickUiType0(Transform thisTran)
    {
        UIGame40Root.GetInstance().btnData = UIGame40Root.ButtonPosition.bet;
        ShowPointer(thisTran);
        curBtn = thisTran.gameObject;
        if (curBet != string.Empty)
        {
            thisTran.Find("TextS").gameObject.SetActive(false);
            thisTran.Find("TextNum").gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine("LoopFlash");
            thisTran.Find("TextNum").gameObject.SetActive(false);
        }
    }

    void ClickUiType(Transform thisTran)
    {
        ClickUiType0(thisTran);
    }

    /// <summary>
    /// Same entry rules as GetCurCoin, e.g. "12" followed by -1 gives "1", and a second -1 gives
    /// "".
    /// </summary>
    public void CheckMoney(int pData)
    {
        if (pData == -1)
        {
            if (curBet != string.Empty)
            {
                curBet = curBet.Substring(0, curBet.Length - 1);
            }
        }
        else if (curBet == string.Empty && pData != 0 && curBet.Length < UIGame40Root.GetInstance().betCount)
        {
            curBet += pData;
        }
        else if (curBet != string.Empty && curBet.Length < UIGame40Root.GetInstance().betCount)
        {
            curBet += pData;
        }

        if (curBtn != null)
        {
            StopCoroutine("LoopFlash");
            if (curBet != string.Empty)
            {
                SetDiscAndSub(curDisNum, int.Parse(curBet));
                curBtn.transform.Find("TextNum").GetComponent<Text>().text = curBet;
                curBtn.transform.Find("TextS").gameObject.SetActive(false);
                curBtn.transform.Find("TextNum").gameObject.SetActive(true);
            }
            else
            {
                curBtn.transform.Find("TextNum").gameObject.SetActive(false);
                StartCoroutine("LoopFlash");
                SetDiscAndSub(0, 0);
            }
        }
    }

    /// <summary>
    /// Returns the amount times multiple as an int, or 0 when no amount has been typed.
    /// </summary>
    public int getBet()
    {
        if (curBet == string.Empty)
        {
            return 0;
        }
        else
        {
            return int.Parse(curBet) * multiple;
        }
    }

    public int getBetTotal()
    {
        return getBet();
    }

    public long getDisc()
    {
        return (long)discN;
    }

    /// <summary>
    /// Runs from Start and resets the row the same way ClearData does.
    /// </summary>
    public void initData()
    {
        payBet.transform.Find("ImageBg").gameObject.SetActive(false);
        payBet.transform.Find("TextS").gameObject.SetActive(false);
        payBet.transform.Find("TextNum").gameObject.SetActive(false);
        payBet.transform.Find("Texth").gameObject.SetActive(true);

        SetDis();
        openFlash = false;
        curBtn = null;
        index = -1;

        for (int i = 0; i < numBet.Length; i++)
        {
            numBet[i] = -1;
        }

        curBet = string.Empty;

        curLuckNum = 0;

        targetLuckNum = 9;

        discN = 0;
        subtoN = 0;
    }

    public long getSub()
    {
        return (long)subtoN;
    }


    /// <summary>
    /// Blinks once, then hands over to the LoopFlash chain, which StopCoroutine("LoopFlash") can
    /// stop.
    /// </summary>
    IEnumerator Game13LoopFlash()
    {
        curBtn.transform.Find("TextS").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        curBtn.transform.Find("TextS").gameObject.SetActive(false);
        yield return new WaitForSeconds(0.7f);
        StartCoroutine("LoopFlash");
    }
    
    

    /// <summary>
    /// Computes the same discount and subtotal as SetDiscAndSub and toggles the labels the same
    /// way.
    /// </summary>
    void SetData0(float pDataDis, int pSub)
    {
        float tmpOriNum = pSub * multiple;

        if (oddsN >= 0)
        {
            txtDiscount.text = StringUtils.FormatBalanceStr((long)(tmpOriNum * (pDataDis / 10000f)));
            txtSubtotal.text = StringUtils.FormatBalanceStr((long)(tmpOriNum - (tmpOriNum * (pDataDis / 10000f))));
            discN = (tmpOriNum * (pDataDis / 10000f));
            subtoN = tmpOriNum - (tmpOriNum * (pDataDis / 10000f));
        }
        else
        {
            txtDiscount.text = StringUtils.FormatBalanceStr((long)(((tmpOriNum * (oddsN * -1f) + tmpOriNum) * (pDataDis / 10000f))));
            txtSubtotal.text = StringUtils.FormatBalanceStr((long)(tmpOriNum * (oddsN * -1f) + tmpOriNum - ((tmpOriNum * (oddsN * -1f) + tmpOriNum) * (pDataDis / 10000f))));
            Debug.Log("当前的ODDS: " + oddsN + " 当前的discount：" + curDisNum);

            discN = ((tmpOriNum * (oddsN * -1f) + tmpOriNum) * (pDataDis / 10000f));
            subtoN = tmpOriNum * (oddsN * -1f) + tmpOriNum - ((tmpOriNum * (oddsN * -1f) + tmpOriNum) * (pDataDis / 10000f));
        }

        if (numType == 0 || pSub == 0)
        {
            transform.Find("TextDis").GetComponent<Text>().enabled = false;
            transform.Find("TextSubtotal").GetComponent<Text>().enabled = false;

            transform.Find("TextDis/Texth").GetComponent<Text>().enabled = true;
            transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = true;
        }
        else
        {
            transform.Find("TextDis").GetComponent<Text>().enabled = true;
            transform.Find("TextSubtotal").GetComponent<Text>().enabled = true;

            transform.Find("TextDis/Texth").GetComponent<Text>().enabled = false;
            transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = false;
        }
    }
    
}
