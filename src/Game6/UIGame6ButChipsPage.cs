/*
 * A Unity dialog for choosing an amount to move in or out with fixed step buttons, then passing it
 * to UIGame6Root on confirm. OpenBuyChipPage must run first: it sets the ratio, the per-step unit,
 * the starting balance and the direction, and resets the counters. Each plus or minus button goes
 * through HandleAddChipsEvent. That method moves value between the chosen amount (mCurChips) and
 * the remaining balance (mAllChips) and refreshes both labels. Listeners are attached in Start and
 * detached in OnDestroy, which also nulls the serialized references.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game6
{
    public class UIGame6ButChipsPage : UIGame6DialogBase
    {
        [SerializeField]
        private Button mCloseButton;

        [SerializeField]
        private Button mMaskButton;

        [SerializeField]
        private Button mConfirmButton;

        [SerializeField]
        private Button mAddOneButton;

        [SerializeField]
        private Button mAddTenButton;

        [SerializeField]
        private Button mReduceOneButton;

        [SerializeField]
        private Button mReduceTenButton;

        [SerializeField]
        private Text mCashText;

        [SerializeField]
        private Text mBuyCountText;

        [SerializeField]
        private Text mRatioText;

        [SerializeField]
        private Text mTitleText;

        /// <summary>
        /// Picks which arithmetic HandleAddChipsEvent uses: CoinIn takes its own branch, while
        /// CoinOut and Default share the other one.
        /// </summary>
        private ENCurType enCurType;

        /// <summary>
        /// Chosen amount shown in mBuyCountText; confirm divides it by oneCashCoin.
        /// </summary>
        private int mCurChips;

        private int mCurMultipe;

        private int bili;

        private int oneCashCoin;

        private int beishu;

        /// <summary>
        /// Running balance after the current choice; AllValue keeps the opening balance so an
        /// underflowing reduction can restore it.
        /// </summary>
        private long mAllChips;

        private long AllValue;

        private string countText = string.Empty;

        public UIGame6ButChipsPage()
        {
        }

        /// <summary>
        /// type 1 selects CoinIn, 2 selects CoinOut, and any other value selects Default. Default
        /// then gets the CoinIn title and label, because only CoinOut takes the first branch.
        /// </summary>
        public void OpenBuyChipPage(int ratio, int cashPerChip, long totalCash, int type)
        {
            this.bili = ratio;
            this.oneCashCoin = cashPerChip;
            if (type == 1)
            {
                this.enCurType = ENCurType.CoinIn;
            }
            else if (type == 2)
            {
                this.enCurType = ENCurType.CoinOut;
            }
            else
            {
                this.enCurType = ENCurType.Default;
            }
            if (this.enCurType == ENCurType.CoinOut)
            {
                this.mTitleText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_BUYCHIPS_TITLE_COINOUT);
                this.countText = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_BUYCHIPS_COIN);
            }
            else
            {
                this.mTitleText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_BUYCHIPS_TITLE_COININ);
                this.countText = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_BUYCHIPS_CASH);
            }
            // countText must already be set here, because SetCashText prefixes it to the formatted
            // balance.
            this.SetCashText(totalCash);
            this.mBuyCountText.text = string.Empty + 0;
            this.mRatioText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_BUYCHIPS_COIN) + " = " + ratio + ": 1";
            this.mCurChips = 0;
            this.mAllChips = totalCash;
            this.AllValue = totalCash;
            // ratio is stored as the multiplier that HandleAddChipsEvent applies to every step.
            this.mCurMultipe = ratio;
        }

        private void AddButtonListener()
        {
            this.mCloseButton.onClick.AddListener(new UnityAction(this.HandleCloseEvent));
            this.mMaskButton.onClick.AddListener(new UnityAction(this.HandleCloseEvent));
            this.mConfirmButton.onClick.AddListener(new UnityAction(this.HandleConfirmEvent));
            this.mAddOneButton.onClick.AddListener(new UnityAction(this.OnAddOneClick));
            this.mAddTenButton.onClick.AddListener(new UnityAction(this.OnAddTenClick));
            this.mReduceOneButton.onClick.AddListener(new UnityAction(this.OnReduceOneClick));
            this.mReduceTenButton.onClick.AddListener(new UnityAction(this.OnReduceTenClick));
        }

        /// <summary>
        /// Each new UnityAction targets the same instance and method as the one added in
        /// AddButtonListener, so it matches that delegate for removal.
        /// </summary>
        private void RemoveButtonListener()
        {
            this.mCloseButton.onClick.RemoveListener(new UnityAction(this.HandleCloseEvent));
            this.mCloseButton = null;
            this.mMaskButton.onClick.RemoveListener(new UnityAction(this.HandleCloseEvent));
            this.mMaskButton = null;
            this.mAddOneButton.onClick.RemoveListener(new UnityAction(this.OnAddOneClick));
            this.mAddOneButton = null;
            this.mAddTenButton.onClick.RemoveListener(new UnityAction(this.OnAddTenClick));
            this.mAddTenButton = null;
            this.mReduceOneButton.onClick.RemoveListener(new UnityAction(this.OnReduceOneClick));
            this.mReduceOneButton = null;
            this.mReduceTenButton.onClick.RemoveListener(new UnityAction(this.OnReduceTenClick));
            this.mReduceTenButton = null;
            this.mConfirmButton.onClick.RemoveListener(new UnityAction(this.HandleConfirmEvent));
            this.mConfirmButton = null;
        }

        private void OnAddOneClick()
        {
            this.HandleAddChipsEvent(1, true);
        }

        private void OnAddTenClick()
        {
            this.HandleAddChipsEvent(10, true);
        }

        private void OnReduceOneClick()
        {
            this.HandleAddChipsEvent(1, false);
        }

        private void OnReduceTenClick()
        {
            this.HandleAddChipsEvent(10, false);
        }

        private void DestoryText()
        {
            this.mCashText = null;
            this.mBuyCountText = null;
            this.mRatioText = null;
            this.mTitleText = null;
        }

        private void SetCashText(long value)
        {
            this.mCashText.text = this.countText + StringUtils.FormatBalanceStr(value);
        }

        private void Start()
        {
            base.Start();
            this.AddButtonListener();
        }

        /// <summary>
        /// Listeners are removed before the text fields are nulled. RemoveButtonListener itself
        /// nulls each button right after detaching it.
        /// </summary>
        private void OnDestroy()
        {
            base.OnDestroy();
            this.RemoveButtonListener();
            this.DestoryText();
        }

        private void HandleCloseEvent()
        {
            UIManager.RemovePageByName(UIGame6Config.S_GAME6_CHIPSPAGE);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CLOSE));
        }

        private void HandleConfirmEvent()
        {
            // With nothing chosen, confirm does nothing and the dialog stays open.
            if (this.mCurChips == 0)
            {
                return;
            }
            if (this.enCurType == ENCurType.CoinOut)
            {
                // The amount is sent in step units. For example, 100 chosen with oneCashCoin 5
                // sends 20. The dialog then closes through the same path as the close button.
                UIGame6Root.GetInstance().ClickCallOut(this.mCurChips / this.oneCashCoin);
            }
            else
            {
                UIGame6Root.GetInstance().ClickCallIn(this.mCurChips / this.oneCashCoin);
            }
            this.HandleCloseEvent();
        }

        /// <summary>
        /// step 1 or 10 becomes a signed delta of that many oneCashCoin units; any other step gives
        /// 0. The change is applied only if the chosen amount stays at or above zero.
        /// </summary>
        private void HandleAddChipsEvent(int step, bool isAdd)
        {
            int delta = 0;
            switch (step)
            {
                case 1:
                    delta = ((!isAdd) ? (-1 * this.oneCashCoin) : this.oneCashCoin);
                    break;
                case 10:
                    delta = ((!isAdd) ? (-10 * this.oneCashCoin) : (10 * this.oneCashCoin));
                    break;
                default:
                    delta = 0 * this.oneCashCoin;
                    break;
            }
            // A reduction that would push the amount below zero resets the choice to 0 and
            // restores AllValue. For example, 5 chosen, oneCashCoin 5, reduce ten gives -45, so it
            // resets.
            if (this.mCurChips + delta > -1)
            {
                if (this.enCurType == ENCurType.CoinIn)
                {
                    // CoinIn costs delta times ratio from the balance. For example, ratio 10, unit
                    // 5, balance 1000: adding ten takes delta 50, so 500 is left and 50 is chosen.
                    if (this.mAllChips - delta * (long)this.mCurMultipe > -1L)
                    {
                        this.mCurChips += delta;
                        this.mAllChips -= delta * (long)this.mCurMultipe;
                    }
                    else
                    {
                        // If the full step is too costly, only as many whole units as the balance
                        // covers are added. The long division already truncates before FloorToInt.
                        // For example, balance 120, unit 5, ratio 10 gives 120/50 = 2 units: 10 is
                        // added and 100 deducted, leaving 20.
                        int count = Mathf.FloorToInt((float)(this.mAllChips / ((long)this.oneCashCoin * this.mCurMultipe)));
                        if (count > 0)
                        {
                            int cost = count * this.oneCashCoin;
                            this.mCurChips += cost;
                            this.mAllChips -= (long)cost * this.mCurMultipe;
                        }
                    }
                }
                else if (this.mAllChips % delta * (long)this.mCurMultipe != 1L)
                {
                    this.mCurChips += delta * this.mCurMultipe;
                    this.mAllChips -= delta * (long)this.mCurMultipe;
                }
                else
                {
                    // The fallback adds one to the amount for each whole ratio the balance holds,
                    // and deducts count times ratio. For example, balance 35 with ratio 10 adds 3
                    // and deducts 30.
                    int count = Mathf.FloorToInt((float)(this.mAllChips / (long)this.mCurMultipe));
                    if (count > 0)
                    {
                        int cost = count * this.mCurMultipe;
                        this.mCurChips += count;
                        this.mAllChips -= (long)cost;
                    }
                }
            }
            else
            {
                this.mAllChips = this.AllValue;
                this.mCurChips = 0;
            }
            // Both labels are refreshed on every click, including clicks that change nothing.
            this.mBuyCountText.text = string.Empty + this.mCurChips;
            this.SetCashText(this.mAllChips);
        }

        private enum ENCurType
        {
            Default = 0,
            CoinIn = 1,
            CoinOut = 2
        }
    }
}
