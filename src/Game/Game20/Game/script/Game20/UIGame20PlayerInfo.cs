/*
 * Keeps the server balance and a held-back amount, and the text always shows balance minus held.
 * For example, a balance of 1000 with 200 held shows 800 until DO_ShowMeTimeNow(true),
 * ShowUserInfo or CloseMyPlayer clears the held part. Each setter stores its value and then
 * redraws through Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game20
{
    // The player's name, head and balance; the spin's win is held back until the reels have shown it.
    internal sealed class UIGame20PlayerInfo : MonoBehaviour
    {
        [SerializeField] private Text m_NameText;
        [SerializeField] private Image m_HeadImage;
        [SerializeField] private Text m_BalanceText;
        [SerializeField] private GameObject m_PlayerRoot;
        [SerializeField] private GameObject m_MyFlag;

        private long _balance;
        private long _held;

        internal long Balance
        {
            get { return _balance; }
        }

        internal long ShownBalance
        {
            get { return _balance - _held; }
        }

        internal void ShowUserInfo(string icon, long jetton, string name)
        {
            if (m_NameText != null)
            {
                m_NameText.text = name;
            }
            int head;
            Sprite[] heads = UIManager.getAvatarSprite();
            // The icon string is an index into the avatar sprites. If it is not numeric, or is out
            // of range, the current sprite is left unchanged.
            if (m_HeadImage != null && heads != null && int.TryParse(icon, out head) && head >= 0 && head < heads.Length)
            {
                m_HeadImage.sprite = heads[head];
            }
            // The held amount is cleared before the balance is drawn, so a new player's text shows
            // the full jetton.
            _held = 0;
            DoHaveMyPlayer(true);
            ShowBalance(jetton);
        }

        // The server's balance.
        internal void ShowBalance(long balance)
        {
            _balance = balance;
            Refresh();
        }

        // The amount held back until the reels stop.
        internal void SetWonValue(long held)
        {
            _held = held;
            Refresh();
        }

        // The spin's cost leaves the balance.
        internal void SubBalanceValue(long cost)
        {
            // The cost is taken off locally; the next ShowBalance replaces the whole value.
            _balance -= cost;
            Refresh();
        }

        internal bool HaveBalance(long cost)
        {
            // Compares the full balance, including any held amount. With a balance of 1000, 200
            // held and a cost of 900, it returns true even though 800 is shown.
            return _balance >= cost;
        }

        // The held amount shows now (true) or stays back.
        internal void DO_ShowMeTimeNow(bool now)
        {
            // False keeps the held amount and only redraws.
            if (now)
            {
                _held = 0;
            }
            Refresh();
        }

        internal void DoHaveMyPlayer(bool have)
        {
            if (m_PlayerRoot != null)
            {
                m_PlayerRoot.SetActive(have);
            }
        }

        internal void CloseMyPlayer()
        {
            _balance = 0;
            _held = 0;
            DoHaveMyPlayer(false);
        }

        internal void SetIsMyPlayer(bool isMine)
        {
            if (m_MyFlag != null)
            {
                m_MyFlag.SetActive(isMine);
            }
        }

        private void Refresh()
        {
            if (m_BalanceText != null)
            {
                m_BalanceText.text = StringUtils.FormatBalanceStr(ShownBalance);
            }
        }
    }
}
