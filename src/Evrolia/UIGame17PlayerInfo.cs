/*
 * Shows the seated player's name, coins and bet. It keeps the last coin value so that HasCoin can
 * check a bet against it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Evrolia
{
    // The player of the five-dragon room (game 17): name, coins and the bet of the round.
    internal sealed class UIGame17PlayerInfo : MonoBehaviour
    {
        [SerializeField] private Text m_NameText;
        [SerializeField] private Text m_CoinText;
        [SerializeField] private Text m_BetText;
        [SerializeField] private GameObject m_WinEffectGo;
        [SerializeField] private GameObject m_PlayingRoot;

        private long _coin;

        internal void SetPlayer(string name, long coin)
        {
            m_NameText.text = name;
            SetCoin(coin);
        }

        // The coins, also the account's.
        internal void SetCoin(long coin)
        {
            _coin = coin;
            m_CoinText.text = StringUtils.FormatBalanceStr(coin);
            // The account's total is updated only while the playing root is active. As a watcher
            // the coin text changes but the account does not, so SetPlaying(true) must come before
            // SetCoin for the account to follow.
            if (m_PlayingRoot.activeSelf)
            {
                LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(coin);
            }
        }

        internal void SetBet(long bet)
        {
            m_BetText.text = StringUtils.FormatBalanceStr(bet);
        }

        // The win effect on the coins.
        internal void ShowWinEffect(bool show)
        {
            m_WinEffectGo.SetActive(show);
        }

        internal void SetPlaying(bool playing)
        {
            m_PlayingRoot.SetActive(playing);
        }

        internal bool HasCoin(long bet)
        {
            // A bet equal to the coins passes, e.g. 100 coins against a bet of 100 gives true.
            return _coin >= bet;
        }
    }
}
