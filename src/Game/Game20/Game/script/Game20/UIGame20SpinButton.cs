/*
 * Tracks the spin button's state and turns pointer presses into two actions on the root. A release
 * before m_LongPressTime seconds calls CanDoStart; holding that long lets Update call
 * DoToggleChange once, with the opposite press mode. Init must run first to set the root and show
 * the Defalut state. SetSpinButtonStatus is the one place that refreshes the labels and images,
 * and SetSpinButtonMouseStatus goes through it so the bottom label follows the press mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Game20
{
    // The spin button: a click spins, stops or skips; a long press switches auto spin on and off.
    internal sealed class UIGame20SpinButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        internal enum SpinButtonStatus
        {
            None,
            Defalut,
            StopScroll,
            StopSettlement,
            CanNotClick,
        }

        internal enum SpinButtonMouseStatus
        {
            SortStatus,
            LongStatus,
        }

        [SerializeField] private Image m_ButtonClickImage;
        [SerializeField] private Image m_ButtonMaskImage;
        [SerializeField] private Text m_TopDesText;
        [SerializeField] private Text m_BotDesText;
        [SerializeField] private float m_LongPressTime = 1f;

        private UIGame20Root _root;
        private SpinButtonStatus _status = SpinButtonStatus.None;
        private SpinButtonMouseStatus _pressStatus = SpinButtonMouseStatus.SortStatus;
        /// <summary>
        /// Time.time when the pointer went down, or -1 while no press is being timed; Update and
        /// OnPointerUp both test against -1.
        /// </summary>
        private float _pressStart = -1;
        /// <summary>
        /// Set once a press reaches the long-press time, so the pointer up that ends it does not
        /// also count as a click.
        /// </summary>
        private bool _longDone;

        internal void Init(UIGame20Root root)
        {
            _root = root;
            _pressStatus = SpinButtonMouseStatus.SortStatus;
            SetSpinButtonStatus(SpinButtonStatus.Defalut);
        }

        internal SpinButtonStatus GetSpinButtonStatus()
        {
            return _status;
        }

        internal SpinButtonMouseStatus GetSpinButtonMouseStatus()
        {
            return _pressStatus;
        }

        // A button that could not be clicked can be again.
        internal void ResetSpinButton()
        {
            // Only CanNotClick is lifted; a button in a stop state keeps that state.
            if (_status == SpinButtonStatus.CanNotClick)
            {
                SetSpinButtonStatus(SpinButtonStatus.Defalut);
            }
        }

        internal void SetSpinButtonStatus(SpinButtonStatus status)
        {
            _status = status;
            LocManager loc = LMMonoSingleton<LocManager>.GetInstance();
            // StopScroll and StopSettlement share the stop look, while None, Defalut and
            // CanNotClick show the spin texts.
            bool stop = status == SpinButtonStatus.StopScroll || status == SpinButtonStatus.StopSettlement;
            if (m_TopDesText != null)
            {
                m_TopDesText.text = loc.GetText(stop ? LocKey.KEY_EVROLIA_BUTTON_STOP : LocKey.KEY_EVROLIA_BUTTON_SPIN);
            }
            if (m_BotDesText != null)
            {
                // The bottom label depends on both states: SortStatus with StopScroll picks
                // KEY_EVROLIA_BUTTON_STOP_SORT, and LongStatus with Defalut picks
                // KEY_EVROLIA_BUTTON_SPIN_LONG.
                m_BotDesText.text = loc.GetText(_pressStatus == SpinButtonMouseStatus.SortStatus
                    ? (stop ? LocKey.KEY_EVROLIA_BUTTON_STOP_SORT : LocKey.KEY_EVROLIA_BUTTON_SPIN_SORT)
                    : (stop ? LocKey.KEY_EVROLIA_BUTTON_STOP_LONG : LocKey.KEY_EVROLIA_BUTTON_SPIN_LONG));
            }
            if (m_ButtonClickImage != null)
            {
                m_ButtonClickImage.enabled = stop;
            }
            if (m_ButtonMaskImage != null)
            {
                // Any status other than CanNotClick hides the mask.
                m_ButtonMaskImage.enabled = status == SpinButtonStatus.CanNotClick;
            }
        }

        internal void SetSpinButtonMouseStatus(SpinButtonMouseStatus status)
        {
            _pressStatus = status;
            // Re-applies the current status so the bottom label takes the key for the new press
            // mode.
            SetSpinButtonStatus(_status);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Clearing _longDone lets this press become a long press again.
            _pressStart = Time.time;
            _longDone = false;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _pressStart = -1;
            // After a long press _longDone is still true, so the release does nothing; only a
            // release before the long-press time asks the root to start.
            if (!_longDone && _root != null)
            {
                _root.CanDoStart();
            }
        }

        private void Update()
        {
            // Checked each frame. With m_LongPressTime 1 and a press at Time.time 5.0, the first
            // frame at or after 6.0 fires, and it fires once, because _longDone and _pressStart =
            // -1 both block later frames.
            if (_pressStart != -1 && !_longDone && Time.time - _pressStart >= m_LongPressTime)
            {
                _longDone = true;
                _pressStart = -1;
                if (_root != null)
                {
                    // The root gets the opposite of the current press mode; this button's own mode
                    // changes only when SetSpinButtonMouseStatus is called.
                    _root.DoToggleChange(_pressStatus == SpinButtonMouseStatus.SortStatus ? SpinButtonMouseStatus.LongStatus : SpinButtonMouseStatus.SortStatus);
                }
            }
        }
    }
}
