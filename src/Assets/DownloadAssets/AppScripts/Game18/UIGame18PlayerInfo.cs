using UnityEngine;
using UnityEngine.UI;

namespace Game18
{
    // The player's name, head and balance. A win is held back (pending) until the reels have shown it.
    internal sealed class UIGame18PlayerInfo : MonoBehaviour
    {
        [SerializeField] private Text m_NameText;
        [SerializeField] private Image m_HeadImage;
        [SerializeField] private Text m_BalanceText;
        [SerializeField] private GameObject m_PlayerRoot;
        [SerializeField] private GameObject m_OfflineRoot;
        [SerializeField] private GameObject m_MyFlag;

        private long _jetton;
        private long _pendingWin;
        private long _cost;

        internal long Jetton
        {
            get { return _jetton; }
        }

        // The balance shown: the server's balance without the win still rolling.
        internal long ShownBalance
        {
            // For example, with a jetton of 1000 and a pending win of 200, the balance shows 800
            // until the win is released.
            get { return _jetton - _pendingWin; }
        }

        internal void SetMyPlayerFlag(bool isMine)
        {
            if (m_MyFlag != null)
            {
                m_MyFlag.SetActive(isMine);
            }
        }

        // No player in the seat.
        internal void HidePlayer()
        {
            if (m_PlayerRoot != null)
            {
                m_PlayerRoot.SetActive(false);
            }
        }

        internal void SetPlayerInfo(string icon, long jetton, string name)
        {
            if (m_NameText != null)
            {
                m_NameText.text = name;
            }
            int head;
            Sprite[] heads = UIManager.getAvatarSprite();
            if (m_HeadImage != null && heads != null && int.TryParse(icon, out head) && head >= 0 && head < heads.Length)
            {
                m_HeadImage.sprite = heads[head];
            }
            // The pending win is cleared so that a newly set player's balance shows in full.
            _pendingWin = 0;
            SetJetton(jetton);
            SetPlayerSit(false);
        }

        // The server's balance.
        internal void SetJetton(long jetton)
        {
            _jetton = jetton;
            ShowBalance();
        }

        // The rolling win is added to the balance shown.
        internal void ChangeCoin(bool show)
        {
            // When show is false, the balance is only redrawn and the pending win is kept.
            if (show)
            {
                _pendingWin = 0;
            }
            ShowBalance();
        }

        // The player sits (offline or not).
        internal void SetPlayerSit(bool offline)
        {
            if (m_PlayerRoot != null)
            {
                m_PlayerRoot.SetActive(true);
            }
            if (m_OfflineRoot != null)
            {
                m_OfflineRoot.SetActive(offline);
            }
        }

        // A win shown at once.
        internal void ShowWinNow(long win)
        {
            // The pending win is reduced by the win and floored at 0. For example, a pending win
            // of 300 and a win of 500 leave 0.
            _pendingWin -= win;
            if (_pendingWin < 0)
            {
                _pendingWin = 0;
            }
            ShowBalance();
        }

        // The cost of the spin.
        internal void SetCost(long cost)
        {
            _cost = cost;
        }

        // The win held back until the reels stop.
        internal void SetPendingWin(long win)
        {
            // This replaces the pending amount rather than adding to it.
            _pendingWin = win;
            ShowBalance();
        }

        // Whether the balance pays the cost.
        internal bool TryCost(long cost)
        {
            // This checks the argument against Jetton, not ShownBalance, and deducts nothing.
            return _jetton >= cost;
        }

        private void ShowBalance()
        {
            if (m_BalanceText != null)
            {
                m_BalanceText.text = StringUtils.FormatBalanceStr(ShownBalance);
            }
        }
    }
}
