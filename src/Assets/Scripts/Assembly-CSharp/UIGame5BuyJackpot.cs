/*
 * Keeps the three jackpot values offered by the room and shows a button for each positive value.
 * Each button's listener reads mValues when clicked, so it sends the values set by the latest
 * InitData. The server's reply marks every button whose value equals the bought value, and a
 * bought value of 0 clears all marks.
 */
using DominoProto;
using UnityEngine;
using UnityEngine.UI;

// Game 5's jackpot purchase: three values from the room (buyjackpot1..3); a click sends it (subcmd 6); the answer
// marks the value bought and shows a tip.
public class UIGame5BuyJackpot : MonoBehaviour
{
    [SerializeField]
    private Button[] mBuyButtons;
    [SerializeField]
    private Text[] mBuyTexts;
    [SerializeField]
    private GameObject[] mCheckImages;

    private int[] mValues = new int[3];

    private void Awake()
    {
        for (int i = 0; i < mBuyButtons.Length; i++)
        {
            int index = i;
            // index is copied on each pass so each closure keeps its own button position instead
            // of the loop's final value.
            mBuyButtons[i].onClick.AddListener(delegate { Buy(mValues[index]); });
        }
    }

    public void InitData(int value1, int value2, int value3)
    {
        mValues = new int[] { value1, value2, value3 };
        for (int i = 0; i < mBuyButtons.Length && i < mValues.Length; i++)
        {
            mBuyButtons[i].gameObject.SetActive(mValues[i] > 0);
            mBuyTexts[i].text = StringUtils.FormatBalanceStr(mValues[i]);
        }
        // 0 clears every check mark until the server confirms a purchase.
        SetSelected(0);
    }

    private void Buy(int value)
    {
        CS_SUBS_BUY_JACKPOT msg = new CS_SUBS_BUY_JACKPOT();
        msg.jackpotVal = value;
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, UIGame5Root.GAME_ID, (int)SUB_CMD.CS_SUBS_BUY_JACKPOT, JsonUtility.ToJson(msg));
    }

    public void OnBuyJackpotRes(SC_SUBS_BUY_JACKPOT res)
    {
        string tips;
        if (res.result)
        {
            // A successful value of 0 gets its own tip; any other value is put into the bought
            // tip.
            tips = res.jackpotVal == 0 ? LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_BUY_JACKPOT_TIPS_4) : string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_BUY_JACKPOT_TIPS_1), res.jackpotVal);
            SetSelected(res.jackpotVal);
        }
        else
        {
            tips = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_BUY_JACKPOT_TIPS_2), res.jackpotVal);
        }
        GameManager.Show_Msg(tips, GameManager.ENUM_SHOW_TYPE.enType_Tip, string.Empty);
    }

    private void SetSelected(int value)
    {
        for (int i = 0; i < mCheckImages.Length && i < mValues.Length; i++)
        {
            // Buttons with equal values would all be marked together.
            mCheckImages[i].SetActive(value > 0 && mValues[i] == value);
        }
    }
}
