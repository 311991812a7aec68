/*
 * Fills a countdown ring from the end time and hides it when time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
	/// <summary>
	/// 操作倒计时圈
	/// </summary>
	public class UIPointPlayerTimeCutdown : MonoBehaviour
	{
		[SerializeField]
		private Image mFillImage;

		private float mEndTime;

		private float mTotalTime;

		public void Init()
		{
			mEndTime = 0f;
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 开始倒计时：剩余 remain 秒，共 total 秒
		/// </summary>
		public void OnStartMovie(int remain, int total)
		{
			// At least 1, so Update never divides by zero. With remain 5 and total 10, the ring
			// starts half full.
			mTotalTime = Mathf.Max(1, total);
			mEndTime = Time.time + remain;
			// A remain of 0 or less keeps the ring hidden from the start.
			gameObject.SetActive(remain > 0);
		}

		private void Update()
		{
			float left = mEndTime - Time.time;
			mFillImage.fillAmount = Mathf.Clamp01(left / mTotalTime);
			if (left <= 0f)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
