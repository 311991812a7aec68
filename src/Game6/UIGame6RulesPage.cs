/*
 * Shows a rules panel of three pages, with buttons that step forward and back between them and a
 * button that closes it. Start subscribes each button to a handler. Each page-turn handler calls
 * SetPgAct, which plays the click sound and sets which page objects are active. Close plays the
 * same sound and removes the page through UIManager, and OnDestroy unsubscribes the same handlers
 * that Start added.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
// UIGame6RulesPage

namespace Game6
{
    public class UIGame6RulesPage : MonoBehaviour
    {
        [SerializeField] private Button mPage1RightBtn;
        [SerializeField] private Button mPage2LeftBtn;
        [SerializeField] private Button mPage2RightBtn;
        [SerializeField] private Button mPage3LeftBtn;
        [SerializeField] private Button mCloseButton;

        [SerializeField] private GameObject mPg1;
        [SerializeField] private GameObject mPg2;
        [SerializeField] private GameObject mPg3;

        private void P3ToP4()
        {
            SetPgAct(false, false, false, true);
        }

        private void P3ToP2()
        {
            SetPgAct(false, true, false, false);
        }

        private void Start()
        {
            //玩法介绍 下一页 上一页
            mPage1RightBtn.onClick.AddListener(P1ToP2);
            mPage2LeftBtn.onClick.AddListener(P2ToP1);
            mPage2RightBtn.onClick.AddListener(P2ToP3);
            mPage3LeftBtn.onClick.AddListener(P3ToP2);
            // The close button is wired here with the page buttons so that OnDestroy can remove
            // the same delegate later.
            mCloseButton.onClick.AddListener(Close);
        }

        private void P2ToP3()
        {
            SetPgAct(false, false, true, false);
        }

        private void Close()
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CLICK));
            UIManager.RemovePageByName(UIGame6Config.S_GAME6_RULERPAGE);
        }

        private void P1ToP2()
        {
            SetPgAct(false, true, false, false);
        }

        /// <summary>
        /// The first three flags set mPg1, mPg2 and mPg3 active, in that order. For example, P1ToP2
        /// passes false, true, false, false, which leaves only mPg2 visible. The sound plays before
        /// any toggling, so every page turn gives the click.
        /// </summary>
        private void SetPgAct(bool showPg1, bool showPg2, bool showPg3, bool showPg4)
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CLICK));
            mPg1.SetActive(showPg1);
            mPg2.SetActive(showPg2);
            mPg3.SetActive(showPg3);
        }

        private void P4ToP3()
        {
            SetPgAct(false, false, true, false);
        }

        private void P2ToP1()
        {
            SetPgAct(true, false, false, false);
        }

        private void OnDestroy()
        {
            // Method-group delegates compare equal by target and method, so each RemoveListener
            // matches the delegate that Start added.
            mPage1RightBtn.onClick.RemoveListener(P1ToP2);
            mPage2LeftBtn.onClick.RemoveListener(P2ToP1);
            mPage2RightBtn.onClick.RemoveListener(P2ToP3);
            mPage3LeftBtn.onClick.RemoveListener(P3ToP2);
            mCloseButton.onClick.RemoveListener(Close);
        }
    }
}
