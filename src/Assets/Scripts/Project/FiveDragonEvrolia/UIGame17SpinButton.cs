/*
 * Turns pointer presses on the spin button into either a short click or a long press, and redraws
 * the button's texts and images to match its state. OnPointerDown stamps the press time. Update
 * measures the hold each frame and fires the long press once it reaches
 * Game17Constant.m_flLongPressBuffer. OnPointerUp sends a short click only when no long press
 * fired. Both kinds of press go to the UIGame17Root handed to Init, and before Init the null
 * checks keep presses from reaching any root.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Evrolia
{
    /// <summary>
    /// game17主面板spin按钮
    /// </summary>
    internal sealed class UIGame17SpinButton : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
    {
        /// <summary>
        /// spin 按钮组件状态
        /// </summary>
        internal enum EnButtonStatus
        {
            /// <summary>
            /// Also the button state's value before Init, since it is the first member;
            /// ChangeClickStat sets it briefly to force a redraw.
            /// </summary>
            None, //空状态
            Defalut, //默认点击状态SPIN
            StopScroll, // 旋转中STOP
            StopSettlement, // 开局窗口出来点击成为结算显示（棋盘ShowLine状态），STOP
            CanNotClick, //开局窗口不可点击PlayCount
        }

        /// <summary>
        /// 按钮点击状态
        /// </summary>
        internal enum EnClickStatus
        {
            SortStatus, //短按（增加手动旋转次数）
            LongStatus //长按（自动旋转）
        }

        // spin按钮上的描述
        private string _spinTopDes   = "SPIN";
        private string _stopTopDes   = "STOP";
        private string _spinBotSortDes   = "HOLD TO START AUTO SPIN";
        private string _spinBotLongDes   = "HOLD TO CANCEL AUTO SPIN";
        private string _stopBotSortDes   = "HOLD TO START AUTO SPIN";
        private string _stopBotLongDes   = "HOLD TO CANCEL AUTO SPIN";


        /// <summary>
        /// Shown only in the two STOP states.
        /// </summary>
        [SerializeField] private Image m_ButtonClickImage;  //触发按钮

        /// <summary>
        /// Shown only in the CanNotClick state.
        /// </summary>
        [SerializeField] private Image m_ButtonMaskImage; //遮罩图片

        [SerializeField] private Text m_TopDesText;  //按钮上面的文字

        [SerializeField] private Text m_BotDesText;  //按钮下面的文字

        private UIGame17Root m_game17Root; //根UI

        /// <summary>
        /// Starts as None, so the first SetButtonStatusShow call from Init is not skipped by its
        /// equality check.
        /// </summary>
        private EnButtonStatus m_enButtonStatus; //按钮点击状态

        private EnClickStatus m_enClickStatus; //按钮点击状态


        // 按下开始时间
        private float m_ClickStartTime = -1;

        // 按下持续时间
        private float m_ClickDuringTime = -1;

        /// <summary>
        /// 当前按钮组件状态
        /// </summary>
        internal EnButtonStatus ButtonStatus
        {
            get { return m_enButtonStatus; }
        }

        /// <summary>
        /// 当前按钮点击状态
        /// </summary>
        internal EnClickStatus ClickStatus
        {
            get { return m_enClickStatus; }
        }

        /// <summary>
        /// 默认的组件状态
        /// </summary>
        /// <param name="data"></param>
        internal void Init(UIGame17Root data)
        {
            m_game17Root = data;
            // Localized text replaces the English defaults; the Show methods pick the bottom text
            // by click status.
            _spinTopDes   =  LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_BUTTON_SPIN);
            _spinBotSortDes   =  LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_BUTTON_SPIN_SORT);
            _spinBotLongDes   =  LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_BUTTON_SPIN_LONG);
            _stopTopDes   =  LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_BUTTON_STOP);
            _stopBotSortDes   =  LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_BUTTON_STOP_SORT);
            _stopBotLongDes   =  LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_BUTTON_STOP_LONG);

            // Start in manual mode, so the bottom text shows the short-press hint.
            m_enClickStatus = EnClickStatus.SortStatus;
            SetButtonStatusShow(EnButtonStatus.Defalut);

        }

        /// <summary>
        /// 按下按钮的时候触发
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown (PointerEventData eventData)
        {
           
            // A press while CanNotClick leaves the start time at -1, so Update never turns it into
            // a long press.
            if (m_enButtonStatus != EnButtonStatus.CanNotClick)
            {
                m_ClickStartTime = Time.time; //记录开始时间
            }
            else {
                Debug.Log("on point down  but can't do");
            }
            
        }
   
        /// <summary>
        /// 抬起按钮的时候触发
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp (PointerEventData eventData)
        {
            // Stops Update from timing this press any further.
            m_ClickStartTime = -1;
            // When Update fires a long press it clamps the duration to exactly the buffer. This
            // test uses that to tell a release after a long press apart, so the release does not
            // also count as a click.
            if (m_ClickDuringTime >= Game17Constant.m_flLongPressBuffer)
            {

                m_ClickDuringTime = -1;
                return;

            }
            OnButtonClick();

        }

        new private void Update()
        {
            // -1 means no press is being timed.
            if(m_ClickStartTime!=-1)
            {

                // For example, with a buffer of 1 second, a press started at time 5.0 reaches 1.0
                // at time 6.0 and fires here. A release at 5.4 leaves a duration of 0.4 and counts
                // as a click instead.
                m_ClickDuringTime = Time.time - m_ClickStartTime;
                if (m_ClickDuringTime >= Game17Constant.m_flLongPressBuffer)
                {
                    // Clearing the start time makes the long press fire once per hold, and the
                    // clamped duration is what OnPointerUp checks on release.
                    m_ClickStartTime = -1;
                    m_ClickDuringTime = Game17Constant.m_flLongPressBuffer;
                    OnButtonLongClick();
                }

            }

        } 
        
        /// <summary>
        /// button的点击
        /// </summary>
        private void OnButtonClick()
        {
            // A short press is ignored while auto spin is on and the button shows SPIN; in the
            // STOP states it still reaches the root.
            if (m_enClickStatus == EnClickStatus.LongStatus &&
                m_enButtonStatus == EnButtonStatus.Defalut)
            return;
             LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_CLICK_SPIN));
            if (m_game17Root != null)
            {
                m_game17Root.DoButtonLogic();
            }
          
        }
        /// <summary>
        /// button的长按
        /// </summary>
        private void OnButtonLongClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_CLICK_SPIN));
            // Each long press toggles between manual and auto mode; the bottom text is not redrawn
            // here.
            if (m_enClickStatus == EnClickStatus.SortStatus)
            {
                m_enClickStatus = EnClickStatus.LongStatus;
            }
            else
            {
                m_enClickStatus = EnClickStatus.SortStatus;
            }

            if (m_game17Root != null)
            {
                m_game17Root.DoButtonLongLogic(m_enClickStatus);
            }
        }

        /// <summary>
        /// 不可点击状态恢复为默认状态
        /// </summary>
        internal void ResetCanNotClick()
        {
            // Only leaves CanNotClick and leaves other states untouched. The SPIN look is drawn
            // directly instead of going through SetButtonStatusShow.
            if (m_enButtonStatus == EnButtonStatus.CanNotClick)
            {
                ButtonDefaultShow();
                m_enButtonStatus = EnButtonStatus.Defalut;
            }
        }

        /// <summary>
        /// 设置点击状态
        /// </summary>
        /// <param name="state"></param>
        internal void ChangeClickStat(EnClickStatus state)
        {
            if (m_enClickStatus == state)
                return;
            m_enClickStatus = state;
          
            // Resetting to None defeats the equality check in SetButtonStatusShow, so the same
            // state is redrawn with the bottom text for the new click status.
            EnButtonStatus curStatus = m_enButtonStatus;
            m_enButtonStatus = EnButtonStatus.None;
            SetButtonStatusShow(curStatus);
            }


        /// <summary>
        /// 设置组件按钮状态
        /// </summary>
        /// <param name="state"></param>
        internal void SetButtonStatusShow(EnButtonStatus state)
        {
            // Skips the redraw when the state is unchanged; callers needing a redraw for the same
            // state go through ChangeClickStat.
            if (m_enButtonStatus == state)
                return;
            m_enButtonStatus = state;

            switch (m_enButtonStatus)
            {
                // Both STOP states share one look.
                case EnButtonStatus.StopScroll:
                case EnButtonStatus.StopSettlement:

                    ButtonStopShow();
                   
                    break;

                case EnButtonStatus.CanNotClick:

                    ButtonCanNotClickShow();
                    break;

                case EnButtonStatus.Defalut:
                // None and any other value fall back to the SPIN look.
                default:

                    ButtonDefaultShow();
                    break;
            }

        }


        /// <summary>
        /// SPIN状态下按钮显示
        /// </summary>
        private void ButtonDefaultShow()
        {
            if (m_TopDesText != null)
            {
                m_TopDesText.text = _spinTopDes;
                
            }
            if (m_BotDesText != null)
            {
                // The bottom hint depends on the click status: the short-press text in manual
                // mode, the long-press text in auto mode.
                m_BotDesText.text = m_enClickStatus == EnClickStatus.SortStatus ? _spinBotSortDes : _spinBotLongDes;
                
            }
         
             
            
            if (m_ButtonClickImage != null)
            {
                // In the SPIN look both overlay images are hidden.
                m_ButtonClickImage.enabled = false;
             
                
            }
            if (m_ButtonMaskImage!=null)
            {
                m_ButtonMaskImage.enabled = false;
                
            }
           


        }

        /// <summary>
        /// 不可点击状态下按钮显示
        /// </summary>
        private void ButtonCanNotClickShow()
        {
            if (m_TopDesText != null)
            {
                m_TopDesText.text = _spinTopDes;
            }
            if (m_BotDesText != null)
            {
                // Same text as the SPIN look; only the mask differs.
                m_BotDesText.text = m_enClickStatus == EnClickStatus.SortStatus ? _spinBotSortDes : _spinBotLongDes;
            }

            if (m_ButtonClickImage != null)
            {
                m_ButtonClickImage.enabled = false;
            }
            if (m_ButtonMaskImage != null)
            {
                // Only this state shows the mask.
                m_ButtonMaskImage.enabled = true;
            }
        }

        /// <summary>
        /// STOP状态下按钮显示
        /// </summary>
        private void ButtonStopShow()
        {
            if (m_TopDesText != null)
            {
                m_TopDesText.text = _stopTopDes;
               
                
            }
            if (m_BotDesText != null)
            {
                // Same click-status choice as the SPIN look, but using the STOP texts.
                m_BotDesText.text = m_enClickStatus == EnClickStatus.SortStatus ? _stopBotSortDes : _stopBotLongDes;
              
            }
           
            if (m_ButtonClickImage != null)
            {
                // Only the STOP looks show the click image.
                m_ButtonClickImage.enabled = true;
            }
            if (m_ButtonMaskImage != null)
            {
                m_ButtonMaskImage.enabled = false;

            }
        }
    }
}
