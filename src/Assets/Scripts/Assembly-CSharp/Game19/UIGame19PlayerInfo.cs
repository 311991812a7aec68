/*
 * Keeps the balance as two numbers: _money, the balance itself, and _pending, an amount subtracted
 * only for display. The label therefore shows _money minus _pending. SetCostCoin sets the held
 * amount and ChangeCoin(true) releases it, and each setter redraws the label through ShowMoney.
 * SetPlayerInfo fills in the name and head, clears any held amount and shows the player root.
 * ResetPlayerShow zeroes both numbers and hides the root.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game19
{
    // The player's name, head and balance; the spin's cost shows at once, its win once the reels stop.
    internal sealed class UIGame19PlayerInfo : MonoBehaviour
    {
        [SerializeField] private Text m_NameText;
        [SerializeField] private Image m_HeadImage;
        [SerializeField] private Text m_MoneyText;
        [SerializeField] private GameObject m_PlayerRoot;
        [SerializeField] private GameObject m_MyFlag;

        private long _money;
        private long _pending;

        internal long Money
        {
            get { return _money; }
        }

        internal long ShownMoney
        {
            // Example: with _money 1000 and 300 held, the label shows 700 until the hold is
            // cleared.
            get { return _money - _pending; }
        }

        internal void SetPlayerInfo(string icon, long jetton, string name)
        {
            if (m_NameText != null)
            {
                m_NameText.text = name;
            }
            int head;
            Sprite[] heads = UIManager.getAvatarSprite();
            // The icon string must parse as an index inside the avatar sprite array; otherwise the
            // previous sprite stays.
            if (m_HeadImage != null && heads != null && int.TryParse(icon, out head) && head >= 0 && head < heads.Length)
            {
                m_HeadImage.sprite = heads[head];
            }
            // Cleared before SetHMoney, so the new balance is drawn without an earlier hold.
            _pending = 0;
            SetHMoney(jetton);
            SetPlayerShow(true);
        }

        // The server's balance.
        internal void SetHMoney(long money)
        {
            _money = money;
            ShowMoney();
        }

        // The amount held back until the reels stop.
        internal void SetCostCoin(long amount)
        {
            _pending = amount;
            ShowMoney();
        }

        // The cost leaves the balance shown.
        internal void CostCoin(long cost)
        {
            // This changes the balance itself, unlike SetCostCoin. No lower bound is checked here;
            // TryCost is a separate check.
            _money -= cost;
            ShowMoney();
        }

        internal bool TryCost(long cost)
        {
            // Only compares and leaves the balance unchanged, so CostCoin must follow to deduct.
            return _money >= cost;
        }

        // The held amount is shown (true) or kept back.
        internal void ChangeCoin(bool show)
        {
            // With false the hold stays and the label is only redrawn.
            if (show)
            {
                _pending = 0;
            }
            ShowMoney();
        }

        internal void SetPlayerShow(bool show)
        {
            if (m_PlayerRoot != null)
            {
                m_PlayerRoot.SetActive(show);
            }
        }

        internal void ResetPlayerShow()
        {
            _money = 0;
            _pending = 0;
            SetPlayerShow(false);
        }

        internal void SetMyPlayerFlag(bool isMine)
        {
            if (m_MyFlag != null)
            {
                m_MyFlag.SetActive(isMine);
            }
        }

        private void ShowMoney()
        {
            if (m_MoneyText != null)
            {
                m_MoneyText.text = StringUtils.FormatBalanceStr(ShownMoney);
            }
        }
    }
}
