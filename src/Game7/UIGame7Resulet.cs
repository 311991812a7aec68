using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
	/// <summary>
	/// The result popup: the ball drawn (in its table colour) and, for a player who bet, the win or loss.
	/// </summary>
	public class UIGame7Resulet : MonoBehaviour
	{
		public void SetResult(bool isWin, int ball, long winLose, bool hasBet)
		{
			// Without a root instance, the number is shown and coloured as on T50.
			enTableType table = UIGame7Root.Instance != null ? UIGame7Root.Instance.CurTableType : enTableType.T50;
			// On T50 the ball 50 is shown as 0 and takes the colour of 0, which is blue.
			int number = table == enTableType.T50 && ball == 50 ? 0 : ball;
			this.mBallText.text = number.ToString();
			this.mBallImage.color = UIGame7Config.GetNumberColor(table, number);
			this.mWinLoseText.gameObject.SetActive(hasBet);
			// Only gains get a "+". The text is written even when hidden, so its colour and value
			// are ready for the next bet.
			this.mWinLoseText.text = (winLose > 0 ? "+" : string.Empty) + StringUtils.FormatBalanceStr(winLose);
			this.mWinLoseText.color = isWin ? Color.green : Color.red;
		}

		/// <summary>Shows the popup; the win mark when the player's bets won.</summary>
		public void Show(bool hasWin)
		{
			base.gameObject.SetActive(true);
			this.mWinGo.SetActive(hasWin);
		}

		public void Hide()
		{
			base.gameObject.SetActive(false);
		}

		private void OnDestroy()
		{
			this.mBallText = null;
			this.mBallImage = null;
			this.mWinLoseText = null;
			this.mWinGo = null;
		}

		[SerializeField]
		private Text mBallText;

		[SerializeField]
		private Image mBallImage;

		[SerializeField]
		private Text mWinLoseText;

		[SerializeField]
		private GameObject mWinGo;
	}
}
