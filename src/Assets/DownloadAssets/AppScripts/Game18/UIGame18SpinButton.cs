/*
 * Turns presses on the spin button into two actions for UIGame18Root. A release before
 * m_LongPressTime seconds calls TriggerSpin. Holding that long makes Update ask the root for the
 * other press mode and mark the press so its release does nothing. SetStatus relabels both texts
 * and toggles the images from the button state and the stored press mode, and SetSpinStatus and
 * CanActiveIt go through it. Init should run first, since until then presses reach no root.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Game18
{
    // The spin button: a click spins or stops, a long press switches auto spin on and off.
    internal sealed class UIGame18SpinButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        // The button's state.
        internal enum ButtonStatus
        {
            None,
            Defalut,
            StopScroll,
            StopSettlement,
            CanNotClick,
        }

        // A short or a long press.
        internal enum PressStatus
        {
            SortStatus,
            LongStatus,
        }

        [SerializeField] private Image m_ButtonClickImage;
        [SerializeField] private Image m_ButtonMaskImage;
        [SerializeField] private Text m_TopDesText;
        [SerializeField] private Text m_BotDesText;
        [SerializeField] private float m_LongPressTime = 1f;

        private UIGame18Root _root;
        private ButtonStatus _status = ButtonStatus.None;
        private PressStatus _clickStatus = PressStatus.SortStatus;
        /// <summary>
        /// -1 means no press is being timed; Time.time is never negative, so a real press start
        /// can't equal it.
        /// </summary>
        private float _pressStart = -1;
        /// <summary>
        /// Set once a press has counted as long, so its release does not also spin.
        /// </summary>
        private bool _longDone;

        internal void Init(UIGame18Root root)
        {
            _root = root;
            _clickStatus = PressStatus.SortStatus;
            SetStatus(ButtonStatus.Defalut);
        }

        internal ButtonStatus GetBtnStatus()
        {
            return _status;
        }

        internal PressStatus GetPressStatus()
        {
            return _clickStatus;
        }

        // Back from the free games: the button can be clicked again.
        internal void CanActiveIt()
        {
            if (_status == ButtonStatus.CanNotClick)
            {
                SetStatus(ButtonStatus.Defalut);
            }
        }

        internal void SetStatus(ButtonStatus status)
        {
            _status = status;
            LocManager loc = LMMonoSingleton<LocManager>.GetInstance();
            // Only the two stop states show stop labels and the click image; None and Defalut show
            // the spin labels, and CanNotClick adds the mask.
            bool stop = status == ButtonStatus.StopScroll || status == ButtonStatus.StopSettlement;
            if (m_TopDesText != null)
            {
                m_TopDesText.text = loc.GetText(stop ? LocKey.KEY_EVROLIA_BUTTON_STOP : LocKey.KEY_EVROLIA_BUTTON_SPIN);
            }
            if (m_BotDesText != null)
            {
                // Four keys: the press mode picks the short or long wording, and the stop flag
                // picks stop or spin.
                m_BotDesText.text = loc.GetText(_clickStatus == PressStatus.SortStatus
                    ? (stop ? LocKey.KEY_EVROLIA_BUTTON_STOP_SORT : LocKey.KEY_EVROLIA_BUTTON_SPIN_SORT)
                    : (stop ? LocKey.KEY_EVROLIA_BUTTON_STOP_LONG : LocKey.KEY_EVROLIA_BUTTON_SPIN_LONG));
            }
            if (m_ButtonClickImage != null)
            {
                m_ButtonClickImage.enabled = stop;
            }
            if (m_ButtonMaskImage != null)
            {
                m_ButtonMaskImage.enabled = status == ButtonStatus.CanNotClick;
            }
        }

        internal void SetSpinStatus(PressStatus clickStatus)
        {
            _clickStatus = clickStatus;
            // Re-applies the current state only to refresh the bottom label for the new press
            // mode.
            SetStatus(_status);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _pressStart = Time.time;
            _longDone = false;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _pressStart = -1;
            // A long press already acted in Update, so its release is ignored.
            if (!_longDone && _root != null)
            {
                _root.TriggerSpin();
            }
        }

        private void Update()
        {
            // E.g. with m_LongPressTime 1, a press at 3.0 is caught by the first frame at or after
            // 4.0; releasing at 3.6 instead clears _pressStart first and spins.
            if (_pressStart != -1 && !_longDone && Time.time - _pressStart >= m_LongPressTime)
            {
                _longDone = true;
                _pressStart = -1;
                if (_root != null)
                {
                    // Requests the opposite of the current mode but leaves _clickStatus as it is;
                    // it changes only through SetSpinStatus or Init.
                    _root.OnSpinButtonStatusChange(_clickStatus == PressStatus.SortStatus ? PressStatus.LongStatus : PressStatus.SortStatus);
                }
            }
        }
    }
}
