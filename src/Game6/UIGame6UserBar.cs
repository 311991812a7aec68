/*
 * Runs the player's action bar: bet and fold buttons, card and logo shortcuts that also bet, the
 * coin buttons, the full-house button and cash refresh. Click handlers play a sound and forward to
 * UIGame6Root; when its bet or fold call returns false, a no-chips tip is shown. ShowBetFoldButton
 * is the central switch: it strips the bet, fold and card listeners, then re-adds them from the
 * flags it stores in IsShowBet and IsShowFold, dimming disabled buttons to half alpha. Other
 * methods call it directly, call it and then swap in the save handler, or schedule it through
 * WillShowBetTime, which Update polls.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game6
{

    public class UIGame6UserBar : MonoBehaviour
    {
        [SerializeField] private Button[] mCardAsBetButton;
        [SerializeField] private Button mCrditAsCoinButton;
        [SerializeField] private Button mLogoAsBetButton;
        [SerializeField] private Button mFullHouseBtn;
        [SerializeField] private Button mBetButton;
        [SerializeField] private Button mFoldButton;
        [SerializeField] private Button mConvertButton;
        [SerializeField] private Button mCoinInButton;
        [SerializeField] private Button mCoinOutButton;
        [SerializeField] private Button mCashRefreshButton;
        
        [SerializeField] private Animator mBetAni;
        [SerializeField] private Animator mFoldAni;

        [SerializeField] private GameObject mCoinBtnRoot;
        [SerializeField] private GameObject mBetFoldRoot;
        [SerializeField] private GameObject mFullCahRoot;
        
        [SerializeField] private Sprite mFULBtnSprite;
        [SerializeField] private Sprite mGrayBtnSprite;
        [SerializeField] private Text mCashText;
        
        /// <summary>
        /// Horizontal local offset that ShowCoinButton uses to slide a coin button aside, so a
        /// hidden button sits at x = -600.
        /// </summary>
        private int mOffsetCount = 600;
        /// <summary>
        /// Running slide tweens keyed by GameObject name, created on first use by
        /// DoButtonLocalMovexX; two objects with the same name would share one entry.
        /// </summary>
        Dictionary<string, Tween> mButtonFlyDic;
        Color fulTextColor = new Color(0f, 0f, 0f, 1f);
        /// <summary>
        /// Last flags passed to ShowBetFoldButton; ENAfterClick and ShowBFButton reuse them to
        /// restore the same state.
        /// </summary>
        private bool IsShowBet = true;
        private bool IsShowFold = true;
        private bool IsShowSave;
        /// <summary>
        /// Real-time timestamp of a pending bet/fold reveal; -1 means nothing is pending.
        /// </summary>
        private float WillShowBetTime = -1f;

        private delegate void OnCompleteDo();

        private event OnCompleteDo onCompletDo;


        public void HideBetButton()
        {
        }

        private void Start()
        {
            AddButtonListener();
        }

        private void DestoryGameObject()
        {
            mCoinBtnRoot = null;
            mBetFoldRoot = null;
            mFullCahRoot = null;
        }


        /// <summary>
        /// Runs from OnDestroy before DestoryGameObject; it unhooks listeners and then drops each
        /// reference.
        /// </summary>
        private void RemoveButtonListener()
        {
            mFullHouseBtn.onClick.RemoveListener(HandleFullHouseOpenEvent);
            mFullHouseBtn = null;

            mBetButton.onClick.RemoveAllListeners();
            mBetButton = null;

            mFoldButton.onClick.RemoveListener(HandleFlodEvent);
            mFoldButton = null;


            mConvertButton.onClick.RemoveListener(HandleConvertEvent);
            mConvertButton = null;


            mCoinInButton.onClick.RemoveListener(HandleConvertEvent);
            mCoinInButton = null;


            mCrditAsCoinButton.onClick.RemoveAllListeners();
            mCrditAsCoinButton = null;


            mCoinOutButton.onClick.RemoveListener(HandleCoinOutEvent);
            mCoinOutButton = null;


            // Must run before mCardAsBetButton is nulled, because it loops over that array.
            ChangeCardAsBetBtnClick(null);
            mCardAsBetButton = null;

            mLogoAsBetButton = null;

            mCashRefreshButton.onClick.RemoveAllListeners();
            mCashRefreshButton = null;
        }

        private void Update()
        {
            // Fires one second of unscaled real time after ShowBetButton or
            // ShowBetFoldButtonAfterSendCard, so Time.timeScale does not delay it. Example:
            // scheduled at 10.0 s, it runs on the first frame at or after 11.0 s. While IsShowBet
            // is false the request stays pending and fires as soon as it turns true and the second
            // has passed.
            if (-1f != WillShowBetTime && IsShowBet && Time.realtimeSinceStartup >= WillShowBetTime + 1f)
            {
                // Reset first so the reveal runs once per request.
                WillShowBetTime = -1f;
                // Re-enables both bet and fold with listeners and full alpha.
                ShowBetFoldButton(false, true, true, true);
            }
        }

        public void SetGameStart()
        {
        }

        public void RemoveAnimator()
        {
        }

        private void DestoryAnimator()
        {
            mBetAni = null;
            mFoldAni = null;
        }


        /// <summary>
        ///  关闭所有dotween动画
        /// </summary>
        void StopAllTween(bool complete = true)
        {
            if (null != mButtonFlyDic && mButtonFlyDic.Count > 0)
            {
                // Killing with complete can run a tween's OnComplete, which removes its own
                // dictionary entry, so the loop walks a copy rather than the live collection.
                List<Tween> tweens = mButtonFlyDic.Values.ToList();
                for (int i = 0; i < tweens.Count; i++)
                {
                    tweens[i].Kill(complete);
                }

                mButtonFlyDic.Clear();
            }

            // Also cancels a pending ENAfterClick so it cannot re-enable buttons after a reset.
            if (null != ShowBetBtnCor)
            {
                StopCoroutine(ShowBetBtnCor);
                ShowBetBtnCor = null;
            }
        }


        /// <summary>
        /// 点击投币按钮，打开兑换面板
        /// </summary>
        private void HandleCoinOutEvent()
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CLICK));
            UIGame6Root.GetInstance().CallCoinButton(2);
        }

  
        /// <summary>
        /// 点击兑换按钮，打开兑换面板
        /// </summary>
        private void HandleConvertEvent()
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CHIPS_REDEEM));
            UIGame6Root.GetInstance().CallCoinButton(1);
        }

        /// <summary>
        /// 点击弃牌
        /// </summary>
        private void HandleFlodEvent()
        {
            // Success is decided by UIGame6Root; only a true result plays the fold sound,
            // otherwise the no-chips tip is shown.
            if (UIGame6Root.GetInstance().ButBetReq(1))
            {
                SoundManager.GetInstance().PlayEffect(LocManager.GetInstance()
                    .GetSevenPokerClipString(SevenPokerSound.SevenPoker_GAME_FOLD));
            }
            else
            {
                UIGame6Root.GetInstance().SetTipsImageStr(
                    LocManager.GetInstance().GetText(LocKey.KEY_GAME6_INFO_NOCHIPS));
            }
        }

        /// <summary>
        /// 点击下注
        /// </summary>
        private void HandleBetEvent()
        {


            // Same pattern as fold: the sound plays only if ClickBetButton reports success.
            if (UIGame6Root.GetInstance().ClickBetButton(5))
            {
                SoundManager.GetInstance().PlayEffect(LocManager.GetInstance()
                    .GetSevenPokerClipString(SevenPokerSound.SevenPoker_GAME_BET));
            }
            else
            {
                UIGame6Root.GetInstance()
                    .SetTipsImageStr(LocManager.GetInstance()
                        .GetText(LocKey.KEY_GAME6_INFO_NOCHIPS));
            }
        }

        public void HideBFButton()
        {
            ShowBetFoldButton(false, false, false, false);
        }

        void HandleSaveEvent()
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance()
                .GetSevenPokerClipString(SevenPokerSound.SevenPoker_CLICK));
            UIGame6Root.GetInstance().BtnSave();
        }

        /// <summary>
        /// Resets the bar for a new state: a Watcher sees no bet, fold or coin controls, and every
        /// other state sees them. Running tweens are finished first so no slide is left halfway.
        /// </summary>
        public void Init(UIGame6Root.enGameState gameType, bool takeChipsOffAble = true)
        {
            StopAllTween();
            mBetButton.gameObject.SetActive(gameType != UIGame6Root.enGameState.Watcher);
            mFoldButton.gameObject.SetActive(gameType != UIGame6Root.enGameState.Watcher);
            mCoinBtnRoot.SetActive(gameType != UIGame6Root.enGameState.Watcher);
            mFullCahRoot.SetActive(gameType != UIGame6Root.enGameState.Watcher);

            // When takeChipsOffAble is false the cash text keeps whatever visibility it already
            // had.
            if (takeChipsOffAble)
            {
                mCashText.gameObject.SetActive(gameType != UIGame6Root.enGameState.Watcher);
            }

            // Restores the bet label in case ShowSaveButton replaced it.
            mBetButton.GetComponentInChildren<Text>().text =
                LocManager.GetInstance().GetText(LocKey.KEY_GAME6_BUTTON_BET);
        }

        public void ShowSaveButton()
        {
            mBetButton.GetComponentInChildren<Text>().text =
                LocManager.GetInstance().GetText(LocKey.KEY_GAME6_BUTTON_SAVE);


            // Enables the bet button and disables fold; ShowBetFoldButton wires HandleBetEvent, so
            // the following call must come after it to swap in the save handler, otherwise the
            // button labelled Save would bet.
            ShowBetFoldButton(false, false, true, false);
            ChangeBetButtonEvent(false);
        }

        private void OnDestroy()
        {
            RemoveButtonListener();
            DestoryGameObject();
        }

        /// <summary>
        /// 显示全关房
        /// </summary>
        public void ShowFulButton(bool show)
        {
            // Grey sprite and no listener leave the button visible but inert; the coin-out button
            // is shown or hidden with it.
            if (!show)
            {
                mFullHouseBtn.GetComponent<Image>().sprite = mGrayBtnSprite;
                mFullHouseBtn.onClick.RemoveListener(HandleFullHouseOpenEvent);
            }
            else
            {
                mFullHouseBtn.GetComponent<Image>().sprite = mFULBtnSprite;
                mFullHouseBtn.onClick.AddListener(HandleFullHouseOpenEvent);
            }

            mCoinOutButton.gameObject.SetActive(show);
        }

        private void HandleFullHouseOpenEvent()
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance()
                .GetSevenPokerClipString(SevenPokerSound.SevenPoker_CLICK));
            UIGame6Root.GetInstance().ShowEditFulPage();
        }

        /// <summary>
        /// Handle of the running ENAfterClick coroutine, kept so AfterClick and StopAllTween can
        /// stop it before starting or resetting.
        /// </summary>
        private Coroutine ShowBetBtnCor = null;

        public void ShowBetFoldButtonAfterSendCard()
        {
            IsShowBet = true;
            WillShowBetTime = Time.realtimeSinceStartup;
        }

        private void AfterClick()
        {
            // Only one ENAfterClick runs at a time; a new click restarts the one-second wait.
            if (null != ShowBetBtnCor)
            {
                StopCoroutine(ShowBetBtnCor);
                ShowBetBtnCor = null;
            }

            ShowBetBtnCor = StartCoroutine(ENAfterClick());
        }

        IEnumerator ENAfterClick()
        {
            // The animated path dims both buttons and attaches no listeners, so clicks do nothing
            // during the wait.
            ShowBetFoldButton(true, false, IsShowBet, IsShowFold);
            // WaitForSeconds uses scaled time, unlike the real-time delay in Update.
            yield return new WaitForSeconds(1f);
            // Passing the stored flags back in leaves them unchanged and restores listeners and
            // alpha.
            ShowBetFoldButton(false, false, IsShowBet, IsShowFold);
        }

        /// <summary>
        /// 发牌之后改变他的按钮状态
        /// </summary>
        /// <param name="showBet"></param>
        /// <param name="showFold"></param>
        public void ShowBetFoldButton(bool isAnime, bool isMove, bool showBet = true, bool showFold = true)
        {
            //设置bet按钮能不能点击
            mBetButton.onClick.RemoveAllListeners();
            //设置弃牌按钮能不能点击
            mFoldButton.onClick.RemoveAllListeners();
            
            // Cards lose their bet handler on every call and get it back only when bet is enabled
            // below.
            ChangeCardAsBetBtnClick(null);
            IsShowBet = showBet;
            IsShowFold = showFold;


            Color color;
            Color color2;
            if (isAnime)
            {

                // Alpha is set to 0.5 while the RGB of the image and label are kept.
                color = mBetButton.GetComponent<Image>().color;
                color2 = mBetButton.GetComponentInChildren<Text>().color;
                mBetButton.GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0.5f);
                mBetButton.GetComponentInChildren<Text>().color = new Color(color2.r, color2.g, color2.b, 0.5f);
                color = mFoldButton.GetComponent<Image>().color;
                color2 = mFoldButton.GetComponentInChildren<Text>().color;

                mFoldButton.GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0.5f);
                
                mFoldButton.GetComponentInChildren<Text>().color = new Color(color2.r, color2.g, color2.b, 0.5f);
            }
            else
            {
                // Listeners were all removed above, so each call adds at most one handler and
                // repeated calls do not stack.
                if (IsShowBet)
                {
                    mBetButton.onClick.AddListener(HandleBetEvent);
                    ChangeCardAsBetBtnClick(HandleBetEvent);
                }
                if (IsShowFold)
                {
                    mFoldButton.onClick.AddListener(HandleFlodEvent);
                }

                color = mBetButton.GetComponent<Image>().color;
                color2 = mBetButton.GetComponentInChildren<Text>().color;
                // Enabled buttons get alpha 1, disabled ones 0.5, on both image and label.
                mBetButton.GetComponent<Image>().color = new Color(color.r, color.g, color.b, showBet ? 1f : 0.5f);
                mBetButton.GetComponentInChildren<Text>().color = new Color(color2.r, color2.g, color2.b,
                    showBet ? 1f : 0.5f);
                color = mFoldButton.GetComponent<Image>().color;
                color2 = mFoldButton.GetComponentInChildren<Text>().color;
                mFoldButton.GetComponent<Image>().color = new Color(color.r, color.g, color.b,
                    showFold ? 1f : 0.5f);
                mFoldButton.GetComponentInChildren<Text>().color = new Color(color2.r, color2.g, color2.b,
                    showFold ? 1f : 0.5f);
            }
        }

        /// <summary>
        /// 注册按钮点击事件
        /// </summary>
        private void AddButtonListener()
        {
            // Convert, coin-in and credit buttons all open the same convert path; bet, fold, card
            // and full-house listeners are not set here but by ShowBetFoldButton,
            // ChangeBetButtonEvent and ShowFulButton.
            mConvertButton.onClick.AddListener(HandleConvertEvent);
            mCoinInButton.onClick.AddListener(HandleConvertEvent);
            mCrditAsCoinButton.onClick.AddListener(HandleConvertEvent);
            mCoinOutButton.onClick.AddListener(HandleCoinOutEvent);
            mLogoAsBetButton.onClick.AddListener(HandleBetEvent);
            // UIGame6Root.GetInstance() is evaluated once here, so the listener is bound to the
            // instance present at Start.
            mCashRefreshButton.onClick.AddListener(UIGame6Root.GetInstance().RefreshBalanceReq);
        }

        /// <summary>
        /// 牌全局：改变下注弃牌按钮
        /// </summary>
        /// <param name="show"></param>
        void ChangeBetButtonEvent(bool show)
        {
            // Clears first so the bet button holds exactly one handler, bet or save, and the cards
            // follow the same choice.
            mBetButton.onClick.RemoveAllListeners();
            if (show)
            {
                mBetButton.onClick.AddListener(HandleBetEvent);
                ChangeCardAsBetBtnClick(HandleBetEvent);
            }
            else
            {
                mBetButton.onClick.AddListener(HandleSaveEvent);
                ChangeCardAsBetBtnClick(HandleSaveEvent);
            }
        }

        /// <summary>
        /// 牌全局：发牌之后
        /// </summary>
        public void ChangeButtonOnSendCard()
        {
            // Same steps as ShowBFButton: relabel as bet, enable bet while keeping the fold state,
            // then reattach the bet handler over any save handler.
            mBetButton.GetComponentInChildren<Text>().text =
                LocManager.GetInstance().GetText(LocKey.KEY_GAME6_BUTTON_BET);
            ShowBetFoldButton(false, true, true, IsShowFold);
            ChangeBetButtonEvent(true);
        }

        public void OpenAnimator()
        {
        }


        private void DoButtonLocalMovexX(float targetOffset, bool isAnime, float delatTime, params GameObject[] targetGo)
        {
            // Creates the tween dictionary on first use.
            mButtonFlyDic = mButtonFlyDic == null ? new Dictionary<string, Tween>() : mButtonFlyDic;
            Tween tempTween = null;
            if (isAnime)
            {
                for (int i = 0; i < targetGo.Length; i++)
                {
                    // Inactive objects are skipped on the animated path, but the instant path
                    // below moves them too.
                    if (false == targetGo[i].activeSelf)
                    {
                        continue;
                    }

                    // Copy of the loop index for the OnComplete closure; capturing i would give
                    // every callback the value after the loop ends.
                    int index = i;
                    if (mButtonFlyDic.ContainsKey(targetGo[i].name))
                    {
                        // An earlier slide on the same object is stopped so two tweens never fight
                        // over its position.
                        mButtonFlyDic[targetGo[i].name].Kill();
                        mButtonFlyDic[targetGo[i].name] = null;
                    }

                    tempTween = targetGo[i].transform
                        .DOLocalMoveX(targetOffset, UIGame6Config.TWEEN_BUTTON_FLY_TIME, false).SetDelay(delatTime)
                        .OnComplete(() =>
                        {
                            mButtonFlyDic.Remove(targetGo[index].name);
                            tempTween = null;
                            // Snaps x exactly to the target on finish; the Vector3 built from x
                            // and y sets z to 0.
                            targetGo[index].transform.localPosition = new Vector3(targetOffset,
                                targetGo[index].transform.localPosition.y);
                        });
                    // Runs the tween six times faster than its configured time.
                    tempTween.timeScale = 6f;

                    if (mButtonFlyDic.ContainsKey(targetGo[index].name))
                    {
                        mButtonFlyDic[targetGo[index].name] = tempTween;
                    }
                    else
                    {
                        mButtonFlyDic.Add(targetGo[index].name, tempTween);
                    }
                }
            }
            else
            {
                for (int i = 0; i < targetGo.Length; i++)
                {
                    targetGo[i].transform.localPosition =
                        new Vector3(targetOffset, targetGo[i].transform.localPosition.y);
                }
            }
        }

        /// <summary>
        /// 显示兑换和投币按钮
        /// </summary>
        /// <param name="isAnime"></param>
        /// <param name="isMove"></param>
        /// <param name="showType"></param>
        public void ShowCoinButton(bool isAnime, bool isMove, int showType)
        {
            // Any showType other than 0 activates all three buttons first; the branches then slide
            // one side in to x 0 and the other out to -mOffsetCount. isMove decides whether the
            // slide animates.
            mConvertButton.gameObject.SetActive(showType != 0);
            mCoinInButton.gameObject.SetActive(showType != 0);
            mCoinOutButton.gameObject.SetActive(showType != 0);


            // Type 1: convert in view at x 0, coin-in and coin-out moved to x -600.
            if (showType == 1)
            {
                DoButtonLocalMovexX(0f, isMove, 0f, mConvertButton.gameObject);
                DoButtonLocalMovexX(-mOffsetCount, isMove, 0f, mCoinInButton.gameObject, mCoinOutButton.gameObject);
            }
            else if (showType == 2)
            {
                // Type 2: the reverse, convert moved to -600 and coin-in/coin-out at 0.
                DoButtonLocalMovexX(-mOffsetCount, isMove, 0f, mConvertButton.gameObject);
                DoButtonLocalMovexX(0f, isMove, 0f, mCoinInButton.gameObject, mCoinOutButton.gameObject);
            }
            else if (showType == 3)
            {
                DoButtonLocalMovexX(-mOffsetCount, isMove, 0f, mConvertButton.gameObject);
                DoButtonLocalMovexX(0f, isMove, 0f, mCoinInButton.gameObject, mCoinOutButton.gameObject);
                // Type 3 matches type 2 but then hides coin-out.
                mCoinOutButton.gameObject.SetActive(false);
            }
            else
            {
                // Type 0 or any other value: all three are already inactive and are reset to x 0
                // without animation.
                DoButtonLocalMovexX(0f, false, 0f, mConvertButton.gameObject, mCoinInButton.gameObject,
                    mCoinOutButton.gameObject);
            }
        }

        /// <summary>
        /// 显示下注和弃牌的按钮
        /// </summary>
        public void ShowBFButton()
        {
            // Identical to ChangeButtonOnSendCard; the ordering reason is the same.
            mBetButton.GetComponentInChildren<Text>().text =
                LocManager.GetInstance().GetText(LocKey.KEY_GAME6_BUTTON_BET);
            ShowBetFoldButton(false, true, true, IsShowFold);
            ChangeBetButtonEvent(true);
        }

        /// <summary>
        /// 显示下注按钮
        /// </summary>
        public void ShowBetButton()
        {
            // Defers the reveal to Update about one second later instead of enabling the buttons
            // now.
            IsShowBet = true;
            WillShowBetTime = Time.realtimeSinceStartup;
        }

        void ChangeCardAsBetBtnClick(UnityEngine.Events.UnityAction handler)
        {
            // Clears every card button; a null handler leaves them without listeners, and an empty
            // array makes both loops do nothing.
            for (int i = 0; i < mCardAsBetButton.Length; i++)
            {
                mCardAsBetButton[i].onClick.RemoveAllListeners();
            }

            if (null != handler)
            {
                for (int i = 0; i < mCardAsBetButton.Length; i++)
                {
                    mCardAsBetButton[i].onClick.AddListener(handler);
                }
            }
        }
    }
}
