using UnityEngine;
using UnityEngine.UI;

namespace Game17New
{
    // The player of the new five-dragon room: name, head, coins and the bet of the round.
    internal sealed class UIGame17NewPlayerInfo : MonoBehaviour
    {
        [SerializeField] private Text m_NameText;
        [SerializeField] private Image m_HeadImg;
        [SerializeField] private Text m_CoinText;
        [SerializeField] private Text m_BetText;
        [SerializeField] private GameObject m_PlayingRoot;
        [SerializeField] private GameObject m_RefreshingGo;

        internal long Coin;
        internal long Bet;

        internal void SetPlayer(string icon, long jetton, string name)
        {
            m_NameText.text = name;
            int head;
            // A non-numeric icon leaves the head sprite from the previous player in place.
            if (int.TryParse(icon, out head))
            {
                m_HeadImg.sprite = UIManager.GetImageSpriteByAtlas(head);
            }
            SetCoin(jetton);
        }

        // The coins, also the account's.
        internal void SetCoin(long jetton)
        {
            Coin = jetton;
            m_CoinText.text = jetton.ToString();
            // Only when the local player is the one playing does the seat's coin also become the
            // account-wide coin. A watcher's seat never writes it.
            if (UIGame17NewRoot.bgtc() != null && UIGame17NewRoot.bgtc().IsMyPlayNow())
            {
                LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(jetton);
            }
        }

        // The balance is being refreshed.
        internal void SetRefreshing(bool refreshing)
        {
            m_RefreshingGo.SetActive(refreshing);
        }

        internal void SetBet(long bet)
        {
            Bet = bet;
            m_BetText.text = bet.ToString();
        }

        // The player has coins enough for the bet.
        internal bool HasCoin(long bet)
        {
            // Equal counts as enough: Coin 100 covers a bet of 100.
            return Coin >= bet;
        }

        // The seat is empty.
        internal void ClearSeat()
        {
            // Only the name and bet texts are blanked. Coin, Bet, the coin text and the head keep
            // their last values.
            m_NameText.text = string.Empty;
            m_BetText.text = string.Empty;
        }

        // The player is the one who plays (else a watcher).
        internal void SetPlaying(bool playing)
        {
            m_PlayingRoot.SetActive(playing);
        }
    }
}
