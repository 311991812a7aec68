/*
 * Action bar for the local player's turn. ShowTurn stores the bet notice and shows only the
 * buttons that notice allows. Each button plays the click sound, sends the bet sub-command with
 * its state and an amount read from the stored notice, then hides the bar. ShowTurn must run
 * before any click, because call and all-in read mNotice.
 */
using DominoProto;
using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
	/// <summary>
	/// 轮到自己时的操作条：弃牌、看牌、跟注、全下（sub 1）
	/// </summary>
	public class UIPointTurnBar : MonoBehaviour
	{
		[SerializeField]
		private Button mFoldButton;

		[SerializeField]
		private Button mCheckButton;

		[SerializeField]
		private Button mCallButton;

		[SerializeField]
		private Button mAllinButton;

		[SerializeField]
		private Text mCallText;

		/// <summary>
		/// The last notice from ShowTurn; null until the first one.
		/// </summary>
		private SC_SUBS_NOTICE_BET mNotice;

		private void Awake()
		{
			// Fold and check always send an amount of 0.
			mFoldButton.onClick.AddListener(() => SendBet(enBetState.enTPBetState_FOLD, 0));
			mCheckButton.onClick.AddListener(() => SendBet(enBetState.enTPBetState_CHECK, 0));
			mCallButton.onClick.AddListener(() => SendBet(enBetState.enTPBetState_CALL, mNotice.callValue));
			mAllinButton.onClick.AddListener(() => SendBet(enBetState.enTPBetState_ALLIN, mNotice.iAllInVal));
		}

		public void ShowTurn(SC_SUBS_NOTICE_BET notice, long betJetton, long jetton)
		{
			mNotice = notice;
			gameObject.SetActive(true);
			mCheckButton.gameObject.SetActive(notice.bShowCheck);
			// Call appears only for a positive amount below the player's chips. For example,
			// callValue 500 with jetton 500 hides it and leaves all-in.
			mCallButton.gameObject.SetActive(notice.callValue > 0 && notice.callValue < jetton);
			mAllinButton.gameObject.SetActive(notice.iAllInVal > 0);
			mCallText.text = StringUtils.FormatBalanceStr(notice.callValue);
		}

		public void HideTurn()
		{
			gameObject.SetActive(false);
		}

		private void SendBet(enBetState state, long jetton)
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
			string json = JsonUtility.ToJson(new CS_SUBS_BET { betState = (int)state, betJetton = jetton });
			UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, RootForPointGame.GetInstance().mGameID, (int)SUB_CMD.CS_SUBS_BET, json);
			HideTurn();
		}
	}
}
