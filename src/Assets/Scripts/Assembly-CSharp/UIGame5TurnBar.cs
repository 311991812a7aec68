/*
 * Shows the bet buttons on the local player's turn and sends the chosen bet to the server as a
 * JSON game message. ShowTurn stores the turn notice that each button's amount is read from, and
 * every send hides the bar again.
 */
using DominoProto;
using UnityEngine;
using UnityEngine.UI;

// Game 5's turn bar, shown on the player's own turn: fold, check, call, raise and all-in send the bet (subcmd 1).
public class UIGame5TurnBar : MonoBehaviour
{
    [SerializeField]
    private Button mFoldButton;
    [SerializeField]
    private Button mCheckButton;
    [SerializeField]
    private Button mCallButton;
    [SerializeField]
    private Button mRaiseButton;
    [SerializeField]
    private Button mAllinButton;
    [SerializeField]
    private Text mNoticeText;

    private SC_SUBS_NOTICE_BET mNotice;
    private long mSmallBlind;

    private void Awake()
    {
        mFoldButton.onClick.AddListener(delegate { SendBet(enBetState.enTPBetState_FOLD, 0L); });
        mCheckButton.onClick.AddListener(delegate { SendBet(enBetState.enTPBetState_CHECK, 0L); });
        // Sends the notice's call value, or 0 if no notice has been shown yet.
        mCallButton.onClick.AddListener(delegate { SendBet(enBetState.enTPBetState_CALL, mNotice != null ? mNotice.callValue : 0L); });
        // Raising doubles a positive call value, for example 500 becomes 1000. With nothing to
        // call, it uses the small blind passed to ShowTurn.
        mRaiseButton.onClick.AddListener(delegate { SendBet(enBetState.enTPBetState_RAISE, mNotice != null && mNotice.callValue > 0 ? mNotice.callValue * 2 : mSmallBlind); });
        mAllinButton.onClick.AddListener(delegate { SendBet(enBetState.enTPBetState_ALLIN, mNotice != null ? mNotice.iAllInVal : 0L); });
    }

    public void ShowTurn(SC_SUBS_NOTICE_BET notice, string noticeText, long smallBlind)
    {
        mNotice = notice;
        mSmallBlind = smallBlind;
        mNoticeText.text = noticeText;
        mCheckButton.gameObject.SetActive(notice.bShowCheck);
        // Check and call never show together: call appears only when check is not offered and
        // there is something to call.
        mCallButton.gameObject.SetActive(!notice.bShowCheck && notice.callValue > 0);
        mRaiseButton.gameObject.SetActive(notice.bShowBet);
        mAllinButton.gameObject.SetActive(notice.iAllInVal > 0);
        gameObject.SetActive(true);
    }

    private void SendBet(enBetState betState, long jetton)
    {
        CS_SUBS_BET bet = new CS_SUBS_BET();
        bet.betState = (int)betState;
        bet.betJetton = jetton;
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, UIGame5Root.GAME_ID, (int)SUB_CMD.CS_SUBS_BET, JsonUtility.ToJson(bet));
        // The bar hides as soon as the bet is sent, without waiting for the server's answer.
        FadeOutImmediately();
    }

    public void Reset()
    {
        mNotice = null;
        FadeOutImmediately();
    }

    public void FadeOutImmediately()
    {
        gameObject.SetActive(false);
    }
}
