/*
 * Extends UISpecialChangeScp by also switching one Image between a normal sprite and a changed
 * sprite, each with its own Image.Type. Start and Refresh run the base Start, then schedule
 * ChangeImgStatus a few frames later through _invokeTime. Update polls _invokeTime and runs the
 * apply step once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SpecialForUI
{
    public class UISpecialChangeBGScp : UISpecialChangeScp
    {
        [SerializeField]
        Image m_TargetImg;

        [SerializeField]
        Sprite m_NormalBGImgSpt;

        [SerializeField]
        Image.Type m_NormalBGImgSptType;

        [SerializeField]
        Sprite m_ChangeBGImgSpt;
        [SerializeField]
        Image.Type m_ChangeBGImgSptType;

        protected override void Refresh()
        {
            base.Start();
            // Example: if this runs on frame 100, _invokeTime becomes 103, and Update applies the
            // images on frame 104, the first frame where 103 < frameCount.
            _invokeTime = Time.frameCount + 3;
        }

        protected override void Start()
        {
            base.Start();
            _invokeTime = Time.frameCount + 3;
        }

        /// <summary>
        /// A value of 0 means nothing is pending. Update resets it to 0 so each schedule applies
        /// only once.
        /// </summary>
        int _invokeTime = 0;
        void Update()
        {
            if (_invokeTime != 0 && _invokeTime < Time.frameCount)
            {
                _invokeTime = 0;
                ChangeImgStatus();
            }
        }

        protected override void RefreshImgStatus()
        {
            base.ChangeImgStatus();

            // All three references are required. If any is missing, only the base status change
            // happens and the image is left untouched.
            if (m_TargetImg == null || m_NormalBGImgSpt == null || m_ChangeBGImgSpt== null) return;

            m_TargetImg.sprite = _isChange ? m_ChangeBGImgSpt : m_NormalBGImgSpt;
            // The type follows the sprite, so each sprite is drawn with the mode set for it in the
            // Inspector.
            m_TargetImg.type = _isChange ? m_ChangeBGImgSptType : m_NormalBGImgSptType;
        }

        void CheckInvoke()
        {
            if (_invokeTime != 0 && _invokeTime < Time.frameCount)
            {
                _invokeTime = 0;
                ChangeImgStatus();
            }
        }

        protected override void ChangeImgStatus()
        {
            base.ChangeImgStatus();

            if (m_TargetImg == null || m_NormalBGImgSpt == null || m_ChangeBGImgSpt== null) return;

            m_TargetImg.sprite = _isChange ? m_ChangeBGImgSpt : m_NormalBGImgSpt;
            m_TargetImg.type = _isChange ? m_ChangeBGImgSptType : m_NormalBGImgSptType;
        }
    }
}
