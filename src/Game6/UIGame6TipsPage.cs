/*
 * Shows a short-lived tip: OpenTipsPage sets the text, widens the background image to fit it and
 * tweens its vertical scale. Update removes the page through UIManager once mCloseCD seconds have
 * passed since Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using DG.Tweening;

// ui提醒页面
namespace Game6
{
    public class UIGame6TipsPage : UIGame6DialogBase
    {
        [SerializeField] private Text mContentText;
        [SerializeField] private Image mContentImage;
        private float mStartPlayTime;
        private float mCloseCD = 2.0f; // 提示页面自动关闭的cd
        private int mInitialLength = 140; // 初始长度

        void Start()
        {
            base.Start();
            mStartPlayTime = Time.time;
        }

        private void OnDestroy()
        {
            base.OnDestroy();
            mContentText = null;
            mContentImage = null;
        }

        void Update()
        {
            // Elapsed time is counted from Start, so with mCloseCD at 2.0 the removal comes on the
            // first frame after 2 seconds.
            if (Time.time - mStartPlayTime > mCloseCD)
            {
                UIManager.RemovePageByName(UIGame6Config.S_GAME6_TIPSPAGE);
            }
        }

        public void OpenTipsPage(string content)
        {
            mContentText.text = content;
            // The width is the text's preferred width plus mInitialLength, so 200-pixel text gives
            // a 340-wide image; the height is kept.
            mContentImage.rectTransform.sizeDelta = new Vector2(mContentText.preferredWidth + mInitialLength, mContentImage.rectTransform.sizeDelta.y);
            mContentImage.rectTransform.DOScaleY(1f, 0.25f).SetEase(Ease.OutQuad);
        }
    }
}
