/*
 * Drives a four-page rules panel. Start wires each arrow button and the close button to a handler,
 * and OnDestroy removes the same listeners. Each arrow handler plays the click sound and calls
 * SetPageStatus with exactly one flag set, so one of the four page objects is shown. When a second
 * UIPointRulesPage is assigned, each handler also sets a page status on it. The close button
 * removes the page UIManager reports as topmost.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
    ////////////////////////////////////////////////////////////////////////////////////
    public class UIPointRulesPage : MonoBehaviour
    {   
        /// <summary>
        /// All buttons and page objects below are set in the inspector and must be assigned. Start
        /// and OnDestroy use every button with no null check, and SetPageStatus does the same with
        /// the four page objects.
        /// </summary>
        [SerializeField]private Button                 mPage1RightBtn; 
        [SerializeField]private Button                 mPage2LeftBtn;
        [SerializeField]private Button                 mPage2RightBtn;
        [SerializeField]private Button                 mPage3LeftBtn;
        [SerializeField]private Button                 mPage3RightBtn;
        [SerializeField]private Button                 mPage4LeftBtn;
        [SerializeField]private Button                 mCloseButton;
        [SerializeField]private GameObject             mPg1;
        [SerializeField]private GameObject             mPg2;
        [SerializeField]private GameObject             mPg3;
        [SerializeField]private GameObject             mPg4;
        /// <summary>
        /// This one may be left unassigned, which is why every handler checks it for null before
        /// calling SetPageStatus on it.
        /// </summary>
        [SerializeField]private UIPointRulesPage     mAnotherRulePageForVertical;// 横向规则附带的竖项规则

        private void OnDestroy()
        {
            // Removes exactly the delegates added in Start. The method groups must match the ones
            // used there, or the listener stays on the button's event.
            mPage1RightBtn.onClick.RemoveListener(OnPage1RightBtnClick);
            mPage2LeftBtn.onClick.RemoveListener(OnPage2LeftBtnClick);
            mPage2RightBtn.onClick.RemoveListener(OnPage2RightBtnClick);
            mPage3LeftBtn.onClick.RemoveListener(OnPage3LeftBtn);
            mPage3RightBtn.onClick.RemoveListener(OnPage3RightBtnClick);
            mPage4LeftBtn.onClick.RemoveListener(OnPage4LeftBtnClick);
            mCloseButton.onClick.RemoveListener(OnCloseBtnClick);
        }
        //////////////////////////////////////////////////////////////////////////////////
        private void OnPage1RightBtnClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            // The four flags map in order to mPg1 through mPg4, so going right from page 1 shows
            // only page 2.
            SetPageStatus(false, true, false, false);
            if (mAnotherRulePageForVertical != null)
            {
                mAnotherRulePageForVertical.SetPageStatus(false, true, false, false);
            }
        }
        //////////////////////////////////////////////////////////////////////////////////
        private void OnPage2LeftBtnClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            // Going left from page 2 shows only page 1.
            SetPageStatus(true, false, false, false);
            if (mAnotherRulePageForVertical != null)
            {
                mAnotherRulePageForVertical.SetPageStatus(false, true, false, false);
            }
        }
        //////////////////////////////////////////////////////////////////////////////////
        private void OnPage2RightBtnClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            // Going right from page 2 shows only page 3.
            SetPageStatus(false, false, true, false);
            if (mAnotherRulePageForVertical != null)
            {
                mAnotherRulePageForVertical.SetPageStatus(false, true, false, false);
            }
        }
        //////////////////////////////////////////////////////////////////////////////////
        private void OnPage3LeftBtn()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            // Going left from page 3 shows only page 2.
            SetPageStatus(false, true, false, false);
            if (mAnotherRulePageForVertical != null)
            {
                mAnotherRulePageForVertical.SetPageStatus(false, true, false, false);
            }
        }
        //////////////////////////////////////////////////////////////////////////////////
        private void OnPage3RightBtnClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            // Going right from page 3 shows only page 4, the last page, which has no right button.
            SetPageStatus(false, false, false, true);
            if (mAnotherRulePageForVertical != null)
            {
                mAnotherRulePageForVertical.SetPageStatus(false, true, false, false);
            }
        }
        //////////////////////////////////////////////////////////////////////////////////
        private void OnPage4LeftBtnClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            // Going left from page 4 shows only page 3.
            SetPageStatus(false, false, true, false);
            if (mAnotherRulePageForVertical != null)
            {
                mAnotherRulePageForVertical.SetPageStatus(false, true, false, false);
            }
        }
        //////////////////////////////////////////////////////////////////////////////////
        private void Start()
        {
            // Pairs each button with its handler. Any change here must be mirrored in the removals
            // in OnDestroy.
            mPage1RightBtn.onClick.AddListener(OnPage1RightBtnClick);
            mPage2LeftBtn.onClick.AddListener(OnPage2LeftBtnClick);
            mPage2RightBtn.onClick.AddListener(OnPage2RightBtnClick);
            mPage3LeftBtn.onClick.AddListener(OnPage3LeftBtn);
            mPage3RightBtn.onClick.AddListener(OnPage3RightBtnClick);
            mPage4LeftBtn.onClick.AddListener(OnPage4LeftBtnClick);
            mCloseButton.onClick.AddListener(OnCloseBtnClick);
        }
        //////////////////////////////////////////////////////////////////////////////
        internal void SetPageStatus(bool page1, bool page2, bool page3, bool page4)
        {
            // Each flag is applied on its own, so passing more than one true shows several pages
            // at once. Every caller in this class passes exactly one true.
            mPg1.SetActive(page1);
            mPg2.SetActive(page2);
            mPg3.SetActive(page3);
            mPg4.SetActive(page4);
        }
        //////////////////////////////////////////////////////////////////////////////
        void OnCloseBtnClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            // Removes whichever page UIManager reports as topmost, so this rules page must be on
            // top when its close button is pressed.
            UIManager.RemovePageByName(UIManager.GetCurTopPageName());
        }
    }
}
