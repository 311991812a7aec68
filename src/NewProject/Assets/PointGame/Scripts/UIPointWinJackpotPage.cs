/*
 * Shows a jackpot win. OnShowJackpotPage stores a target amount, a start time and an end time.
 * Update then calls UpdataMoneyDisplay every frame to count the shown number up from zero to the
 * target, zero-padded to the target's digit count. A coroutine removes the topmost page after the
 * full given duration. Tapping the close mask during the count, or within 0.2 seconds after it
 * ends, jumps to the final amount and hides the animation object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
    public class UIPointWinJackpotPage : MonoBehaviour
    {
        [SerializeField]private Text                 mContentText;                           // 内容文字
        [SerializeField]private GameObject           mAnimatorGameObject;                    // 动画GameObject
        [SerializeField]private Button               mCloseMask;                             // 关闭页面
        [SerializeField]private ParticleSystem       mPiaodaiPS;                             // 飘带
        /// <summary>
        /// Both window times come from Time.realtimeSinceStartup, so the count ignores
        /// Time.timeScale.
        /// </summary>
        private float                                mShowNumberEndTime;                  // 奖励数字显示动画结束时间
        private float                                mShowNumberStartTime;                // 奖励数字显示动画开始时间
        private int                                  mShowMoney;                          // 显示的数字动效
        private int                                  mClosetTouchTime;

        ////////////////////////////////////////////////////////////////////////////////
        void OnDestroy()
        {
            mContentText                            = null;
            mAnimatorGameObject                     = null;

            mPiaodaiPS                              = null;
        }
        ////////////////////////////////////////////////////////////////////////////////
        void OnDisable()
        {

        }
        //////////////////////////////////////////////////////////////////////////////
        void OnCloseMask()
        {
            // 如果页面第一次被关闭（点击关闭按钮时刻数字并未完全替换）
            if (mClosetTouchTime == 0 && Time.realtimeSinceStartup < mShowNumberEndTime + 0.2f)
            {

                // Moving the end one second into the past makes the >= check in UpdataMoneyDisplay
                // show the full amount, both on this call and on every later Update.
                mShowNumberEndTime = Time.realtimeSinceStartup - 1;
                // 并且结束此计数
                UpdataMoneyDisplay();
                // 结束动效
                mAnimatorGameObject.SetActive(false);                                      // 使得动效播放完毕
                return;
            }
        }
        //////////////////////////////////////////////////////////////////////////////
        IEnumerator GetWinCoin(float time)
        {
            // WaitForSeconds runs on scaled time, unlike the realtime count, so changing
            // Time.timeScale shifts when the page closes relative to when the count ends.
            yield return new WaitForSeconds(time);
            UIManager.RemovePageByName(UIManager.GetCurTopPageName());
        }
        //////////////////////////////////////////////////////////////////////////////
        public void OnShowJackpotPage(int showMoney, float endTime)
        {
            // Counting ends two seconds before the page closes. For example, with endTime 5 called
            // at realtime 10, the count runs from 10 to 13 and the coroutine closes the page at
            // 15. If endTime is 2 or less, the end falls at or before the start, and the full
            // amount shows at once.
            mShowNumberEndTime                      = endTime - 2 + Time.realtimeSinceStartup;

            mShowNumberStartTime                    = Time.realtimeSinceStartup;
            
            mShowMoney                              = showMoney;

            // Called right away so the text is reset before the first Update. At this moment the
            // elapsed fraction is 0, so a padded zero shows.
            UpdataMoneyDisplay();
            if( mPiaodaiPS != null)
            {
                mPiaodaiPS.Play();
            }
            StartCoroutine(GetWinCoin(endTime));
       }
        //////////////////////////////////////////////////////////////////////////////
        private void UpdataMoneyDisplay()
        {
            // 更新金币数字
            int showMoney                           = (int)Mathf.Lerp(0f, mShowMoney, (float)(Time.realtimeSinceStartup - mShowNumberStartTime) / (float)(mShowNumberEndTime - mShowNumberStartTime));
            // Once time is up, this check gives the exact target, even when start and end coincide
            // and the fraction above is not a finite number.
            if (Time.realtimeSinceStartup >= mShowNumberEndTime)
            {
                showMoney                           = mShowMoney;
            }
            // Example: with a target of 5000, a tenth of the way through gives 500, which is
            // padded to "0500" so the width stays at four digits.
            int moneyLength                         = mShowMoney.ToString().Length;
            mContentText.text                       = showMoney.ToString().PadLeft(moneyLength, '0');
        }

        //////////////////////////////////////////////////////////////////////////////
        // Update is called once per frame
        void Update()
        {
            // This also runs before OnShowJackpotPage is called. With all fields still zero, the
            // >= check yields 0 and the text reads "0".
            UpdataMoneyDisplay();
        }        
        ////////////////////////////////////////////////////////////////////////////////
        void OnEnable()
        {

        }
        //////////////////////////////////////////////////////////////////////////////
        void Start()
        {
            // 为关闭按钮绑定事件
            mCloseMask.onClick.AddListener(OnCloseMask);
        }
    }
}
