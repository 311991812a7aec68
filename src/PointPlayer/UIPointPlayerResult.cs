/*
 * Shows a seat's win or lose badge with a line of text. Showing it activates the whole object, and
 * Hide deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
	/// <summary>
	/// 玩家比牌结果：赢/输与牌点，特殊牌型
	/// </summary>
	public class UIPointPlayerResult : MonoBehaviour
	{
		[SerializeField]
		private GameObject mWinGo;

		[SerializeField]
		private GameObject mLoseGo;

		[SerializeField]
		private Text mResultText;

		public void SetResult(bool isWin, string text)
		{
			gameObject.SetActive(true);
			mWinGo.SetActive(isWin);
			mLoseGo.SetActive(!isWin);
			mResultText.text = text;
		}

		public void SetSpecialWin(int cardType, string text)
		{
			// A card type of 1 or less keeps the text already shown and only switches to the win
			// badge. SetSpecialWin(2, "x") replaces the text with "x".
			SetResult(true, cardType > 1 ? text : mResultText.text);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
