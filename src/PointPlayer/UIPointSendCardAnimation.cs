/*
 * Shows or hides the card-dealing object, and places the fourth card's landing point in its
 * parent's local space. Reset is just a hide.
 */
using UnityEngine;

namespace PointGame
{
	/// <summary>
	/// 起牌动画
	/// </summary>
	public class UIPointSendCardAnimation : MonoBehaviour
	{
		[SerializeField]
		private Transform mFourthCard;

		public void ShowSendCard()
		{
			gameObject.SetActive(true);
		}

		public void HideSendCard()
		{
			gameObject.SetActive(false);
		}

		public void ResetSendCard()
		{
			HideSendCard();
		}

		/// <summary>
		/// 第四张牌的落点
		/// </summary>
		public void SetFourCardEndPoint(Vector3 localPos)
		{
			mFourthCard.localPosition = localPos;
		}
	}
}
