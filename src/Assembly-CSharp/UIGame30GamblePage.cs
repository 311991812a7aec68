/*
 * Runs one gamble round after another. The root opens the page and calls SetDealerCard with the
 * dealer's card and stake; Gamble or Collect sends sub 13 or 14 and locks both buttons. The sub 13
 * reply shows the player's card. On a win that card becomes the next dealer card with the new
 * stake, which unlocks the buttons; on a loss the buttons stay locked and the root closes the
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏 30（Joker poker）的 Gamble 页（FiveJokerGamble）：庄家的牌和押上的奖金；Gamble 翻玩家的牌（sub 13），
/// 大过庄家奖金翻倍、相同不变、小则输掉（根节点关页结束本局），赢了这张牌做下一轮的庄家牌；Collect 带着奖金离开（sub 14）
/// </summary>
public class UIGame30GamblePage : MonoBehaviour
{
    [SerializeField] private Image dealerCard;
    [SerializeField] private Image playerCard;
    [SerializeField] private Text stakeText;
    [SerializeField] private Button gambleBtn;
    [SerializeField] private Button collectBtn;

    /// <summary>
    /// The amount at stake, set only by SetDealerCard and sent as iBet with each request.
    /// </summary>
    private long stake;

    private void OnEnable()
    {
        gambleBtn.onClick.AddListener(OnGambleClick);
        collectBtn.onClick.AddListener(OnCollectClick);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, OnGameMessage);
    }

    private void OnDisable()
    {
        gambleBtn.onClick.RemoveListener(OnGambleClick);
        collectBtn.onClick.RemoveListener(OnCollectClick);
        // Checked first so that disabling during teardown does not go through GetInstance when no
        // notifier exists.
        if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, OnGameMessage);
        }
    }

    //sub 12：庄家的牌和押上的奖金
    public void SetDealerCard(int card, long amount)
    {
        dealerCard.sprite = UIGame30Root.GetInstance().GetCardSprite(card);
        // Hides the last player card so a new round starts with only the dealer's card.
        playerCard.gameObject.SetActive(false);
        stake = amount;
        stakeText.text = StringUtils.FormatBalanceStr(stake);
        gambleBtn.interactable = true;
        collectBtn.interactable = true;
    }

    //sub 13：玩家的牌；赢了它做下一轮的庄家牌
    private void OnGameMessage(int e, object args)
    {
        CommonProtocol message = (CommonProtocol)args;
        // Every game message comes through this event; only sub 13 with a body is handled here.
        if (message.messageId != 13 || message.scGambleResult == null)
        {
            return;
        }
        playerCard.gameObject.SetActive(true);
        playerCard.sprite = UIGame30Root.GetInstance().GetCardSprite(message.scGambleResult.playerCard);
        if (message.scGambleResult.isWin)
        {
            SetDealerCard(message.scGambleResult.playerCard, message.scGambleResult.gambleAmount);
            // SetDealerCard has just hidden the player card, so it is shown again to leave the
            // winning card visible beside the new dealer card.
            playerCard.gameObject.SetActive(true);
        }
    }

    private void OnGambleClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_CLICK);
        // Both buttons stay locked until SetDealerCard runs again, so no second request goes out
        // before the reply.
        gambleBtn.interactable = false;
        collectBtn.interactable = false;
        Send(13);
    }

    private void OnCollectClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_CLICK);
        gambleBtn.interactable = false;
        collectBtn.interactable = false;
        Send(14);
    }

    private void Send(int subcmd)
    {
        JokerPokerProto.CS_SUBS_GAME_START req = new JokerPokerProto.CS_SUBS_GAME_START();
        // Both requests reuse the deal request's shape, with the stake carried in iBet.
        req.iBet = (int)stake;
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "30", subcmd, JsonUtility.ToJson(req));
    }
}
