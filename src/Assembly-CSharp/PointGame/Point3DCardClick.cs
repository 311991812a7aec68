/*
 * Detects double clicks on a card. While enabled, a click either starts a timing window or, if it
 * comes within 0.2 seconds of the previous click, fires onDoubleClick and clears the window.
 * OnCardClick runs the same logic when called directly. The enable and disable methods all clear
 * any pending click.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PointGame
{
    internal sealed class Point3DCardClick : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
    {
        private void InvokeDoubleClick()
        {
            if (this.onDoubleClick != null)
            {
                this.onDoubleClick();
            }
        }

        internal void Enable()
        {
            this.isEnabled = true;
            // Clearing here stops a click left over from before disabling from pairing with a new
            // one.
            this.lastClickTime = -1f;
        }

        public void OnCardClick(PointerEventData eventData)
        {
            if (this.isEnabled)
            {
                // -1 means no first click is pending; Time.time is never negative, so it cannot
                // clash with a real time.
                if (this.lastClickTime == -1f)
                {
                    this.lastClickTime = Time.time;
                }
                else if (Time.time - this.lastClickTime <= this.doubleClickInterval)
                {
                    this.InvokeDoubleClick();
                    this.lastClickTime = -1f;
                }
                else
                {
                    this.lastClickTime = Time.time;
                }
            }
        }

        internal void Disable()
        {
            this.isEnabled = false;
            this.lastClickTime = -1f;
        }

        internal void EnableClick()
        {
            this.isEnabled = true;
            this.lastClickTime = -1f;
        }

        internal void DisableClick()
        {
            this.isEnabled = false;
            this.lastClickTime = -1f;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (this.isEnabled)
            {
                if (this.lastClickTime == -1f)
                {
                    this.lastClickTime = Time.time;
                }
                else if (Time.time - this.lastClickTime <= this.doubleClickInterval)
                {
                    // Example: clicks at 1.00 and 1.15 s differ by 0.15, which is within 0.2, so
                    // this fires. The reset that follows makes a third click start a new pair.
                    this.InvokeDoubleClick();
                    this.lastClickTime = -1f;
                }
                else
                {
                    // Example: clicks at 1.0 and 1.5 s are too far apart, so this click becomes
                    // the first of a new pair.
                    this.lastClickTime = Time.time;
                }
            }
        }

        private void RaiseDoubleClick()
        {
            if (this.onDoubleClick != null)
            {
                this.onDoubleClick();
            }
        }

        internal Action onDoubleClick;

        private bool isEnabled;

        /// <summary>
        /// Measured in seconds, and the limit is inclusive.
        /// </summary>
        private float doubleClickInterval = 0.2f;

        private float lastClickTime = -1f;
    }
}
