/*
 * Shows the jackpot win page with two tweens. One counts the text up to the win over half of
 * showTime, and an empty float tween of the full showTime then removes the page. With showTime 4,
 * the count ends at 2s and the page closes at 4s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game5
{
    // The jackpot win page (game 5): the amount counts up from 0, then the page closes.
    public class UIGame5WinJackpotPage : MonoBehaviour
    {
        [SerializeField]
        private Text mWinText;

        public void ShowJackpotWinPage(long winJetton, float showTime)
        {
            gameObject.SetActive(true);
            long shown = 0L;
            mWinText.text = "0";
            DOTween.To(() => shown, delegate(long x)
            {
                shown = x;
                mWinText.text = StringUtils.FormatBalanceStr(x);
            }, winJetton, showTime * 0.5f);
            DOTween.To(delegate(float t0) { }, 0f, 1f, showTime).OnComplete(delegate
            {
                UIManager.RemovePageByName(UIManager.S_WINJACKPOT_GAME5);
            });
        }
    }
}
