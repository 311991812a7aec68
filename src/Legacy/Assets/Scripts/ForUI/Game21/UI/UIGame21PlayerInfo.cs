/*
 * Shows one Game21 seat's name, avatar, balance, bet and round win, and keeps the last balance and
 * win passed in so other code can read them back through Jetton and ScoreWin. Every serialized
 * reference is null-checked before use, so a prefab that lacks one of these parts still works.
 * SetLoadMode and SetPlayerInfo switch the same loading root on and off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game21
{
    // The player's name, head, balance, bet and the round's win.
    internal sealed class UIGame21PlayerInfo : MonoBehaviour
    {
        [SerializeField] private Text m_NameText;
        [SerializeField] private Image m_HeadImage;
        [SerializeField] private Text m_JettonText;
        [SerializeField] private Text m_BetText;
        [SerializeField] private Text m_ScoreWinText;
        [SerializeField] private GameObject m_ScoreWinRoot;
        [SerializeField] private GameObject m_MyFlag;
        [SerializeField] private GameObject m_LoadingRoot;

        /// <summary>
        /// _jetton and _scoreWin are written even when their Text is missing, so Jetton and
        /// ScoreWin report the last value passed in, not what is on screen.
        /// </summary>
        private long _jetton;
        private long _scoreWin;

        internal long Jetton
        {
            get { return _jetton; }
        }

        internal long ScoreWin
        {
            get { return _scoreWin; }
        }

        internal void SetPlayerInfo(string icon, long jetton, string name)
        {
            if (m_NameText != null)
            {
                m_NameText.text = name;
            }
            // icon is parsed as a decimal index into the shared avatar array. A non-number, a
            // negative value or an out-of-range value (for example "12" with 10 sprites) leaves
            // the previous sprite in place.
            int head;
            Sprite[] heads = UIManager.getAvatarSprite();
            if (m_HeadImage != null && heads != null && int.TryParse(icon, out head) && head >= 0 && head < heads.Length)
            {
                m_HeadImage.sprite = heads[head];
            }
            if (m_LoadingRoot != null)
            {
                m_LoadingRoot.SetActive(false);
            }
            // Goes through SetJetton so the cached balance and its text change together.
            SetJetton(jetton);
        }

        internal void SetJetton(long jetton)
        {
            _jetton = jetton;
            if (m_JettonText != null)
            {
                m_JettonText.text = StringUtils.FormatBalanceStr(jetton);
            }
        }

        /// <summary>
        /// Unlike the balance and the win, the bet is not cached, so only its text changes.
        /// </summary>
        internal void SetBetValue(long bet)
        {
            if (m_BetText != null)
            {
                m_BetText.text = StringUtils.FormatBalanceStr(bet);
            }
        }

        internal void SetScoreWin(long win)
        {
            _scoreWin = win;
            if (m_ScoreWinText != null)
            {
                m_ScoreWinText.text = StringUtils.FormatBalanceStr(win);
            }
        }

        /// <summary>
        /// Changes visibility only; _scoreWin and its text keep their values.
        /// </summary>
        internal void SetScoreWinSwitchVisible(bool visible)
        {
            if (m_ScoreWinRoot != null)
            {
                m_ScoreWinRoot.SetActive(visible);
            }
        }

        internal void SetInfoPlayByMyself(bool isMine)
        {
            if (m_MyFlag != null)
            {
                m_MyFlag.SetActive(isMine);
            }
        }

        // The player's info loads: shown as loading until SetPlayerInfo.
        internal void SetLoadMode()
        {
            if (m_LoadingRoot != null)
            {
                m_LoadingRoot.SetActive(true);
            }
        }
    }
}
