/*
 * Runs a panel where the player buys one of three jackpot tiers for a game. A caller first passes
 * the three amounts to SetBuyJackpotMoney, which stores them, writes the button labels and hides
 * any tier whose amount is zero or less. While the panel is enabled, it listens for server replies
 * to sub-command 6 of game "5" and for button clicks. A click compares the account's coin balance
 * with the tier price and either shows a tip or sends a JSON purchase request. The server reply
 * chooses a localized tip and moves the check mark, on this panel and on an optional linked panel,
 * to the amount the server returns.
 */
namespace PointGame
{
    using UnityEngine;
    using System;
    using UnityEngine.UI;
    using ClientProto;
    using DG.Tweening;
    using DominoProto;

    public class UIGamePointBuyJackpot : MonoBehaviour
    {
        #region Unity View Manager
        /// <summary>
        /// Optional second panel whose check marks are set to the same amount after a successful
        /// purchase; when it is null, only this panel updates.
        /// </summary>
        [SerializeField] private UIGamePointBuyJackpot mSyncAnotherBuyScript;
        [SerializeField] private Button m500Button;
        [SerializeField] private Button m1000Button;
        [SerializeField] private Button m2000Button;
        [SerializeField]  private Image m500CheckImg;
        [SerializeField] private Image m1000CheckImg;
        [SerializeField] private Image m2000CheckImg;
        [SerializeField] private Text m500Text;
        [SerializeField] private Text m1000Text;
        [SerializeField] private Text m2000Text;
        #endregion

        /// <summary>
        /// Used both to register the reply handler and to send the request, so the two always share
        /// the same sub-command id.
        /// </summary>
        private const int SUB_CMD_BUY_JACKPOT = 6;

        private Color mUnChooseColor = new Color(1, 1, 1, 1); 
        /// <summary>
        /// Channels are written as 0–255 values and divided by 255f to give Unity's 0–1 range, for
        /// example 214/255f ≈ 0.84.
        /// </summary>
        private Color mChooseColor = new Color(255/255f, 214/255f, 25/255f, 255/255f);
        /// <summary>
        /// Tier prices, all 0 until SetBuyJackpotMoneyText runs, so SetSelectedItem cannot match a
        /// positive value before then.
        /// </summary>
        private int mBuyJackpotMoney1;
        private int mBuyJackpotMoney2;
        private int mBuyJackpotMoney3;

        #region Network      
        /// <summary>
        /// Reply handler: the sub-message arrives as a JSON string inside the game message body,
        /// and JsonUtility reads it.
        /// </summary>
        private void OnSCResultBuyJackpotMsg(SocketPackage ssMsg)
        {
            if (ssMsg == null)
                return;

            var msgInfo = ssMsg.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();
            string tips = String.Empty;
            DominoProto.SC_SUBS_BUY_JACKPOT buyJackpot = JsonUtility.FromJson<DominoProto.SC_SUBS_BUY_JACKPOT>(msgInfo.body.privatedata);

            if(buyJackpot.result)
            {
                // A successful reply with jackpotVal 0 shows a tip without an amount, and
                // SetSelectedItem(0) then clears all three check marks.
                if(buyJackpot.jackpotVal == 0)
                {
                    tips = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_BUY_JACKPOT_TIPS_4);
                }
                else
                {
                    tips = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_BUY_JACKPOT_TIPS_1), buyJackpot.jackpotVal); //购买成功
                }
                SetSelectedItem(buyJackpot.jackpotVal);
                if(mSyncAnotherBuyScript != null)
                    mSyncAnotherBuyScript.SetSelectedItem(buyJackpot.jackpotVal);
            }
            else
            {
                // On failure, the check marks are left as they were and only the tip is shown.
                tips = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_BUY_JACKPOT_TIPS_2), buyJackpot.jackpotVal); //购买失败
            }
            ShowTips(tips); 
        }

        #endregion

        #region Unity API

        private void Start ()
        {

        }

        void OnDisable()
        {
            // Undoes each registration made in OnEnable, so every enable/disable cycle attaches
            // exactly one handler and one listener per button.
            Network.UnregisterGameMsgReceiver("5", SUB_CMD_BUY_JACKPOT, OnSCResultBuyJackpotMsg);

            m500Button.onClick.RemoveListener(OnClickBuy1Btn);
            m1000Button.onClick.RemoveListener(OnClickBuy2Btn);
            m2000Button.onClick.RemoveListener(OnClickBuy3Btn);
        }

        private void ShowTips(string tips)
        {
            GameManager.Show_Msg(tips, GameManager.ENUM_SHOW_TYPE.enType_Tip, string.Empty);
        }

        //设置选中的items
        public void SetSelectedItem(int itemValue)
        {
            // Checks run in order: a value of 0 or less clears all marks, otherwise the first tier
            // whose price matches is marked. If two tiers share a price, the earlier one wins. A
            // value that matches no tier leaves the marks unchanged.
            if(itemValue <= 0)
            {
                m500CheckImg.gameObject.SetActive(false);
                m1000CheckImg.gameObject.SetActive(false);
                m2000CheckImg.gameObject.SetActive(false);
            }
            else if(itemValue == mBuyJackpotMoney1)
            {
                m500CheckImg.gameObject.SetActive(true);
                m1000CheckImg.gameObject.SetActive(false);
                m2000CheckImg.gameObject.SetActive(false);
            }
            else if(itemValue == mBuyJackpotMoney2)
            {
                m500CheckImg.gameObject.SetActive(false);
                m1000CheckImg.gameObject.SetActive(true);
                m2000CheckImg.gameObject.SetActive(false);
            }
            else if(itemValue == mBuyJackpotMoney3)
            {
                m500CheckImg.gameObject.SetActive(false);
                m1000CheckImg.gameObject.SetActive(false);
                m2000CheckImg.gameObject.SetActive(true);
            }
        }


        #endregion

        private void CS_SendBuy1Msg(int buySum)
        {
            // The request carries only the tier price as jackpotVal; the reply handler uses the
            // price the server sends back.
            string json = JsonUtility.ToJson(new DominoProto.CS_SUBS_BUY_JACKPOT{jackpotVal = buySum});
            // The game id comes from RootForPointGame's singleton instance at the moment of
            // sending.
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, RootForPointGame.GetInstance().mGameID, SUB_CMD_BUY_JACKPOT, json);
        }

        private void OnClickBuy1Btn()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            var myInfo = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();

            if(myInfo != null)
            {
                long myMoney = myInfo.coin;
                // The request is blocked only when the balance is below the price and this tier is
                // not already marked. For example, with 300 coins and a price of 500, an unmarked
                // tier shows tip 0, while a marked tier still sends the request.
                if(myMoney < mBuyJackpotMoney1 && !m500CheckImg.gameObject.activeSelf)
                {
                    ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_BUY_JACKPOT_TIPS_0));      
                }
                else
                {
                    CS_SendBuy1Msg(mBuyJackpotMoney1);
                }
            }            
        }

        private void OnClickBuy2Btn()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            var myInfo = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();

            if(myInfo != null)
            {
                long myMoney = myInfo.coin;
                // Same balance-and-mark rule as the first tier, using the second price and its
                // check mark.
                if(myMoney < mBuyJackpotMoney2 && !m1000CheckImg.gameObject.activeSelf)
                {
                    ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_BUY_JACKPOT_TIPS_0));      
                }
                else
                {
                    CS_SendBuy1Msg(mBuyJackpotMoney2);  
                }
            }             
        }

        private void OnClickBuy3Btn()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            var myInfo = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();

            if(myInfo != null)
            {
                long myMoney = myInfo.coin;
                // Same balance-and-mark rule as the first tier, using the third price and its
                // check mark.
                if(myMoney < mBuyJackpotMoney3 && !m2000CheckImg.gameObject.activeSelf)
                {
                    ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_BUY_JACKPOT_TIPS_0));      
                }
                else
                {
                    CS_SendBuy1Msg(mBuyJackpotMoney3);
                }
            }             
        }

        void OnDestroy()
        {
            // Drops the references to buttons and labels; the check-mark images are kept.
            m500Button = null;
            m1000Button = null;
            m2000Button = null;
            m500Text = null;
            m1000Text = null;
            m2000Text = null;
        }

        /// <summary>
        /// Resets the view only: it hides all marks and gives the labels the unselected color.
        /// Stored prices and button visibility are left unchanged.
        /// </summary>
        public void Init()
        {
            m500CheckImg.gameObject.SetActive(false);
            m1000CheckImg.gameObject.SetActive(false);
            m2000CheckImg.gameObject.SetActive(false);
            m500Text.color = mUnChooseColor;
            m1000Text.color = mUnChooseColor;
            m2000Text.color = mUnChooseColor;
        }

        public void InitItems()
        {
            Init();
        }

        /// <summary>
        /// Registers the reply handler and the button listeners. These stay active only while the
        /// panel is enabled, which pairs with OnDisable.
        /// </summary>
        void OnEnable()
        {
            Network.RegisterGameMsgReceiver("5", SUB_CMD_BUY_JACKPOT, OnSCResultBuyJackpotMsg);

            m500Button.onClick.AddListener(OnClickBuy1Btn);
            m1000Button.onClick.AddListener(OnClickBuy2Btn);
            m2000Button.onClick.AddListener(OnClickBuy3Btn);
        }

        public void SetButtonImg(int itemValue)
        {
            // Follows the same order and rules as SetSelectedItem: a value of 0 or less clears,
            // the first price match is marked, and no match leaves the marks as they are.
            if(itemValue <= 0)
            {
                m500CheckImg.gameObject.SetActive(false);
                m1000CheckImg.gameObject.SetActive(false);
                m2000CheckImg.gameObject.SetActive(false);
            }
            else if(itemValue == mBuyJackpotMoney1)
            {
                m500CheckImg.gameObject.SetActive(true);
                m1000CheckImg.gameObject.SetActive(false);
                m2000CheckImg.gameObject.SetActive(false);
            }
            else if(itemValue == mBuyJackpotMoney2)
            {
                m500CheckImg.gameObject.SetActive(false);
                m1000CheckImg.gameObject.SetActive(true);
                m2000CheckImg.gameObject.SetActive(false);
            }
            else if(itemValue == mBuyJackpotMoney3)
            {
                m500CheckImg.gameObject.SetActive(false);
                m1000CheckImg.gameObject.SetActive(false);
                m2000CheckImg.gameObject.SetActive(true);
            }
        }

        public void SetBuyJackpotMoneyText(int buyJackpotMoney, int buyJackpotMoney2, int buyJackpotMoney3)
        {
            mBuyJackpotMoney1 = buyJackpotMoney;
            mBuyJackpotMoney2 = buyJackpotMoney2;
            mBuyJackpotMoney3 = buyJackpotMoney3;
            m500Text.text = StringUtils.FormatBalanceStr(buyJackpotMoney);
            m1000Text.text = StringUtils.FormatBalanceStr(buyJackpotMoney2);
            m2000Text.text = StringUtils.FormatBalanceStr(buyJackpotMoney3);

            // Tiers priced at 0 or below are hidden. Nothing in this class sets a button active
            // again, so a later call with a positive price does not show it.
            if(buyJackpotMoney <= 0)
            {
                m500Button.gameObject.SetActive(false);
            }

            if(buyJackpotMoney2 <= 0)
            {
                m1000Button.gameObject.SetActive(false);
            }
            if(buyJackpotMoney3 <= 0)
            {
                m2000Button.gameObject.SetActive(false);
            }
        }

        public void SetBuyJackpotMoney(int buyJackpotMoney, int buyJackpotMoney2, int buyJackpotMoney3)
        {
            // Passes the three prices straight to SetBuyJackpotMoneyText.
            SetBuyJackpotMoneyText(buyJackpotMoney, buyJackpotMoney2, buyJackpotMoney3);
        }

    }
}
