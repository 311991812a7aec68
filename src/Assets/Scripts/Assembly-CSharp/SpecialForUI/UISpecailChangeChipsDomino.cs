/*
 * Shows or hides two groups of GameObjects based on a chip setting stored in PlayerPrefs.
 * _isChange is true when the value saved under DefConst.CHIP_OPEN_CLOSE equals
 * DefConst.CHIP_ORIGIN; in that case objects in m_ShowLst are activated and objects in m_HideLst
 * are deactivated, and otherwise the reverse. Start and Refresh first recompute _isChange and then
 * call ChangeImgStatus to apply it. When the change is on, ChangeImgStatus also asks the linked
 * domino room page to refresh its mall button. The steps are virtual so subclasses can add their
 * own visuals on top.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SpecialForUI
{
    public class UISpecailChangeChipsDomino : MonoBehaviour
    {
        /// <summary>
        /// Type_Chips is the only case JudageIsChange handles. Any other value makes it return
        /// false.
        /// </summary>
        public enum ChangeType
        {
            Type_Chips = 0,
        }

        public UIRoomDuominoPage dominoRoomPage;

        [SerializeField]
        ChangeType m_ChangeType = ChangeType.Type_Chips;

        /// <summary>
        /// Holds the cached result of JudageIsChange. The show and hide actions read it, so it has
        /// to be set before ChangeImgStatus runs.
        /// </summary>
        protected bool _isChange = false;
        protected virtual bool JudageIsChange()
        {
            bool _rtnStatue = false;
            if (m_ChangeType == ChangeType.Type_Chips)
            {
                _rtnStatue = CheckIsChangeForChips();
            }

            return _rtnStatue;
        }

        protected virtual bool CheckIsChangeForChips()
        {
            // A device with no saved key counts as changed, because the default passed in is the
            // same CHIP_ORIGIN value it is compared against.
            var opt = PlayerPrefs.GetInt(DefConst.CHIP_OPEN_CLOSE, DefConst.CHIP_ORIGIN);
            return opt == DefConst.CHIP_ORIGIN;
        }

        [SerializeField]
        List<GameObject> m_ShowLst = new List<GameObject>();

        [SerializeField]
        List<GameObject> m_HideLst = new List<GameObject>();

        protected virtual void Start()
        {
            // The order matters: the flag is computed first, because ChangeImgStatus only reads
            // it.
            _isChange = JudageIsChange();
            ChangeImgStatus();
        }

        protected virtual void Refresh()
        {
            _isChange = JudageIsChange();
            ChangeImgStatus();
        }

        void ShowChangeAction(GameObject _go)
        {
            _go.SetActive(_isChange);
        }

        void ApplyShow(GameObject _go)
        {
            _go.SetActive(_isChange);
        }

        protected virtual void ChangeImgStatus()
        {
            m_ShowLst.ForEach(ShowChangeAction);
            m_HideLst.ForEach(HideChangeAction);

            // Passes the literal "5" to RefreshMallBtn. The call is skipped when no page is
            // linked, so the component still works outside the domino room.
            if (_isChange && dominoRoomPage != null)
            {
                dominoRoomPage.RefreshMallBtn("5");
            }
        }

        protected virtual void RefreshImgStatus()
        {
            m_ShowLst.ForEach(ShowChangeAction);
            m_HideLst.ForEach(HideChangeAction);

            if (_isChange && dominoRoomPage != null)
            {
                dominoRoomPage.RefreshMallBtn("5");
            }
        }

        protected virtual bool JudageIsRevert()
        {
            bool _rtnStatue = false;
            if (m_ChangeType == ChangeType.Type_Chips)
            {
                _rtnStatue = CheckIsChangeForChips();
            }

            return _rtnStatue;
        }

        protected virtual bool CheckIsRevertForChips()
        {
            var opt = PlayerPrefs.GetInt(DefConst.CHIP_OPEN_CLOSE, DefConst.CHIP_ORIGIN);
            return opt == DefConst.CHIP_ORIGIN;
        }

        /// <summary>
        /// The hide list gets the inverse of the show list, so at any time only one of the two
        /// groups is active.
        /// </summary>
        void HideChangeAction(GameObject _go)
        {
            _go.SetActive(!_isChange);
        }

        void ApplyHide(GameObject _go)
        {
            _go.SetActive(!_isChange);
        }
    }
}
