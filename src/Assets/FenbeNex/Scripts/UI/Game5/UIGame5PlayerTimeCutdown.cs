/*
 * Runs a countdown display that empties a ring and shows whole seconds left. Show fixes the end
 * time from Time.time, Update redraws each frame through Refresh, and the view hides itself once
 * that end time passes; an mEndTime below zero means idle, so Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game5
{
    // The turn countdown round a player's head: the ring empties and the seconds count down.
    public class UIGame5PlayerTimeCutdown : MonoBehaviour
    {
        [SerializeField]
        private Image mProgressImage;
        [SerializeField]
        private Text mTimeText;

        private float mTotalTime;
        private float mEndTime = -1f;

        public void Show(int totalTime, int remainTime)
        {
            // A total of zero or less becomes 1, so the fill division is never by zero.
            mTotalTime = totalTime > 0 ? totalTime : 1;
            mEndTime = Time.time + remainTime;
            gameObject.SetActive(true);
            Refresh();
        }

        public void Hide()
        {
            mEndTime = -1f;
            gameObject.SetActive(false);
        }

        private void Refresh()
        {
            float remain = mEndTime < 0 ? 0f : Mathf.Max(0f, mEndTime - Time.time);
            mProgressImage.fillAmount = remain / mTotalTime;
            // Seconds round up, so 9.2 left shows 10, and the text reads 0 only at the very end.
            mTimeText.text = Mathf.CeilToInt(remain).ToString();
        }

        private void Update()
        {
            if (mEndTime < 0)
            {
                return;
            }
            Refresh();
            if (Time.time >= mEndTime)
            {
                Hide();
            }
        }
    }
}
