/*
 * Drives the control bar of a slot-style game screen in two mirrored layouts, suffixed H and V.
 * Init or MyStart hides the menus, wires every button to a private handler and builds the
 * auto-play count panels. Most handlers play a click sound and forward to the controller returned
 * by UIGame17NewRoot.bgtc(), or to the onAutoClickCheck, onTurboClick and onAutoSelectClick
 * delegates set by the owner. The owner pushes game state back through SetSpinState or
 * UpdateSpinState, the bet-list builders and the visibility setters. Menu and spin-icon tweens are
 * kept in small arrays so that a new animation can kill the one still running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game17New
{
    /// <summary>
    /// Each H field has a V twin for the other layout, and most setters write both so the two
    /// layouts stay in step. The bet menu and the bet-menu button exist only on the H side.
    /// </summary>
    internal sealed class UIGame17NewButton : MonoBehaviour
    {
        #region Button

        /// <summary>
        /// Optional in the inspector: every use of this button checks it for null first.
        /// </summary>
        [SerializeField] private Button m_RefreshButton;

        #region Menu Buttons

        /// <summary>
        /// ShowMenu and OnMenuClick use the active state of the H mask as the open flag for both
        /// menus. The roots are only scaled on close, so they stay active while collapsed.
        /// </summary>
        [Header("Menu - H")]
        [SerializeField] private GameObject m_MenuRootGoH;
        [SerializeField] private GameObject m_MenuBtnMaskGoH;
        [SerializeField] private Button m_MenuBtnH;
        [SerializeField] private Button m_LeaveButtonH;
        [SerializeField] private Button m_MusicButtonH;
        [SerializeField] private Button m_BankButtonH;
        [SerializeField] private Button m_RuleBtnH;

        [Header("Menu - V")]
        [SerializeField] private GameObject m_MenuRootGoV;
        [SerializeField] private GameObject m_MenuBtnMaskGoV;
        [SerializeField] private Button m_MenuBtnV;
        [SerializeField] private Button m_LeaveButtonV;
        [SerializeField] private Button m_MusicButtonV;
        [SerializeField] private Button m_BankButtonV;
        [SerializeField] private Button m_RuleBtnV;

        #endregion

        #region Gamble button

        [Header("Gamble")]
        [SerializeField] private Button m_GambleButtonH;
        [SerializeField] private Button m_GambleButtonV;

        #endregion

        #region Bet button

        /// <summary>
        /// Bet menu buttons are created at runtime from m_BetMenuButtonPrefabH under m_BetMenuRootH
        /// by InitBetList or SetBetList.
        /// </summary>
        [Header("Bet - H")]
        [SerializeField] private Button m_BetAddButtonH;
        [SerializeField] private Button m_BetCutButtonH;
        [SerializeField] private Button m_BetMenuButtonH;
        [SerializeField] private GameObject m_BetMenuRootH;
        [SerializeField] private GameObject m_BetMenuButtonPrefabH;

        [Header("Bet - V")]
        [SerializeField] private Button m_BetAddButtonV;
        [SerializeField] private Button m_BetCutButtonV;

        /// <summary>
        /// Sized by the first non-empty bet list and never resized. Slot i belongs to bets[i], and
        /// that index is what a click passes to ChangeBet.
        /// </summary>
        private Button[] _BetMenuButtonsH;
        private Button[] _BetMenuButtonsV;

        #endregion

        #region Auto button

        /// <summary>
        /// The item prefab is cloned once for each entry of _spinCnt under the select root, which
        /// acts as a popup that ToggleAutoSelect opens and closes.
        /// </summary>
        [Header("Auto - H")]
        [SerializeField] private Button m_AutoButtonH;
        [SerializeField] private Text m_AutoTimesTxtH;
        [SerializeField] private GameObject m_AutoSelectRootGoH;
        [SerializeField] private GameObject m_AutoSelectItemPrefabH;

        [Header("Auto - V")]
        [SerializeField] private Button m_AutoButtonV;
        [SerializeField] private Text m_AutoTimesTxtV;
        [SerializeField] private GameObject m_AutoSelectRootGoV;
        [SerializeField] private GameObject m_AutoSelectItemPrefabV;

        #endregion

        #region Turbo

        [Header("Trubo")]
        [SerializeField] private Button m_TurboH;
        [SerializeField] private Button m_TurboV;

        #endregion

        #region Spin button

        [Header("Spin")]
        [SerializeField] private Button m_SpinButtonH;
        [SerializeField] private Button m_SpinButtonV;

        #endregion

        #region Free Button
        [Header("Free")]
        [SerializeField] private Button m_FreeGameButtonH;
        [SerializeField] private Button m_FreeGameButtonV;
        #endregion

        #region Special Skip Button
        [Header("Special")]
        [SerializeField] private Button m_SpecialForSkipAniButtonH;
        [SerializeField] private Button m_SpecialForSkipAniButtonV;
        #endregion
        #endregion

        /// <summary>
        /// OnAutoClick calls this when it is set. A false result opens or closes the count panel,
        /// and a true result stops auto play. When it is unset, a click on the auto button only
        /// plays the sound.
        /// </summary>
        internal Func<bool> onAutoClickCheck;
        /// <summary>
        /// Invoked only after the controller's CanTurbo check passes.
        /// </summary>
        internal Action onTurboClick;
        /// <summary>
        /// Receives the count of the auto item that was clicked, taken from _spinCnt.
        /// </summary>
        internal Action<int> onAutoSelectClick;
        
        /// <summary>
        /// Slot 0 holds the H menu tween and slot 1 the V menu tween. Each OnComplete callback
        /// resets its slot to null, so a non-null slot means a tween is still running.
        /// </summary>
        private readonly Tweener[] _menuTw = new Tweener[2];
        private readonly Vector3 _menuShow = new Vector3(1f, 1f, 1f);
        /// <summary>
        /// Only Y is zeroed, so the menu folds flat vertically and keeps its width.
        /// </summary>
        private readonly Vector3 _menuHide = new Vector3(1f, 0f, 1f);

        /// <summary>
        /// The order here is the order of the items in the auto panel: item i shows and reports
        /// entry i.
        /// </summary>
        private int[] _spinCnt = new int[] { 999, 500, 200, 100, 50 };
        private string _spinInfinity = "∞";

        /// <summary>
        /// Created items are kept and reused. FillAutoSelectItems grows each list to
        /// _spinCnt.Length and never shrinks it.
        /// </summary>
        private List<GameObject> _autoSelectItemCacheH = new List<GameObject>();
        private List<GameObject> _autoSelectItemCacheV = new List<GameObject>();

        /// <summary>
        /// UpdateSpinButton indexes these lists by a state code from 0 to 4, so each list needs at
        /// least five entries. Each entry needs children named icon_spin and icon_stop.
        /// </summary>
        [SerializeField] private List<GameObject> m_SpinImgGoLstH = new List<GameObject>();
        [SerializeField] private List<GameObject> m_SpinImgGoLstV = new List<GameObject>();

        /// <summary>
        /// Rotation tweens on the stop icon, slot 0 for H and slot 1 for V. UpdateSpinButton
        /// finishes and clears them on every call.
        /// </summary>
        private readonly Tweener[] _spinTurnTW = new Tweener[2];


        /// <summary>
        /// Must run before the buttons react, because until then no listener is attached.
        /// UnityEvent.AddListener does not skip duplicates, so each further run of this method or
        /// of MyStart adds another call of every handler per click.
        /// </summary>
        internal void Init()
        {
            m_MenuRootGoH.SetActive(false);
            m_MenuRootGoV.SetActive(false);
            m_MenuBtnMaskGoH.SetActive(false);
            m_MenuBtnMaskGoV.SetActive(false);

            m_MenuBtnH.onClick.AddListener(OnMenuClick);
            m_MenuBtnV.onClick.AddListener(OnMenuClick);

            m_LeaveButtonH.onClick.AddListener(OnLeaveClick);
            m_LeaveButtonV.onClick.AddListener(OnLeaveClick);

            // When background music is not playing, the muted icon is shown from the start.
            SetMuteIcon(!LMMonoSingleton<SoundManager>.GetInstance().IsPlayingBgm());
            m_MusicButtonH.onClick.AddListener(OnMusicClick);
            m_MusicButtonV.onClick.AddListener(OnMusicClick);

            RefreshBankButton();

            m_BankButtonH.onClick.AddListener(OnBankClick);
            m_BankButtonV.onClick.AddListener(OnBankClick);

            m_RuleBtnH.onClick.AddListener(OnRuleClick);
            m_RuleBtnV.onClick.AddListener(OnRuleClick);

            m_GambleButtonH.onClick.AddListener(OnGambleClick);
            m_GambleButtonV.onClick.AddListener(OnGambleClick);

            // These lambdas have no name to pass to RemoveListener, which is why OnDestroy clears
            // these buttons with RemoveAllListeners.
            m_BetAddButtonH.onClick.AddListener(() => ChangeBet(1));
            m_BetAddButtonV.onClick.AddListener(() => ChangeBet(1));
            m_BetCutButtonH.onClick.AddListener(() => ChangeBet(-1));
            m_BetCutButtonV.onClick.AddListener(() => ChangeBet(-1));
            m_BetMenuButtonH.onClick.AddListener(OnBetMenuClick);

            // Also leaves both auto panels hidden, because FillAutoSelectItems deactivates the
            // roots.
            InitAutoSelect();

            m_AutoButtonH.onClick.AddListener(OnAutoClick);
            m_AutoButtonV.onClick.AddListener(OnAutoClick);

            m_TurboH.onClick.AddListener(OnTurboButtonClick);
            m_TurboV.onClick.AddListener(OnTurboButtonClick);
            
            m_SpinButtonH.onClick.AddListener(OnSpinClick);
            m_SpinButtonV.onClick.AddListener(OnSpinClick);

            m_FreeGameButtonH.onClick.AddListener(OnFreeGameClick);
            m_FreeGameButtonV.onClick.AddListener(OnFreeGameClick);

            m_SpecialForSkipAniButtonH.onClick.AddListener(OnSpecialSkipClick);
            m_SpecialForSkipAniButtonV.onClick.AddListener(OnSpecialSkipClick);

            if (m_RefreshButton != null)
            {
                m_RefreshButton.onClick.AddListener(OnRefreshClick);
            }

        }

        /// <summary>
        /// Runs the same steps in the same order as Init.
        /// </summary>
        internal void MyStart()
        {
            m_MenuRootGoH.SetActive(false);
            m_MenuRootGoV.SetActive(false);
            m_MenuBtnMaskGoH.SetActive(false);
            m_MenuBtnMaskGoV.SetActive(false);

            m_MenuBtnH.onClick.AddListener(OnMenuClick);
            m_MenuBtnV.onClick.AddListener(OnMenuClick);

            m_LeaveButtonH.onClick.AddListener(OnLeaveClick);
            m_LeaveButtonV.onClick.AddListener(OnLeaveClick);

            SetMuteIcon(!LMMonoSingleton<SoundManager>.GetInstance().IsPlayingBgm());
            m_MusicButtonH.onClick.AddListener(OnMusicClick);
            m_MusicButtonV.onClick.AddListener(OnMusicClick);

            RefreshBankButton();

            m_BankButtonH.onClick.AddListener(OnBankClick);
            m_BankButtonV.onClick.AddListener(OnBankClick);

            m_RuleBtnH.onClick.AddListener(OnRuleClick);
            m_RuleBtnV.onClick.AddListener(OnRuleClick);

            m_GambleButtonH.onClick.AddListener(OnGambleClick);
            m_GambleButtonV.onClick.AddListener(OnGambleClick);

            m_BetAddButtonH.onClick.AddListener(() => ChangeBet(1));
            m_BetAddButtonV.onClick.AddListener(() => ChangeBet(1));
            m_BetCutButtonH.onClick.AddListener(() => ChangeBet(-1));
            m_BetCutButtonV.onClick.AddListener(() => ChangeBet(-1));
            m_BetMenuButtonH.onClick.AddListener(OnBetMenuClick);

            InitAutoSelect();

            m_AutoButtonH.onClick.AddListener(OnAutoClick);
            m_AutoButtonV.onClick.AddListener(OnAutoClick);

            m_TurboH.onClick.AddListener(OnTurboButtonClick);
            m_TurboV.onClick.AddListener(OnTurboButtonClick);

            m_SpinButtonH.onClick.AddListener(OnSpinClick);
            m_SpinButtonV.onClick.AddListener(OnSpinClick);

            m_FreeGameButtonH.onClick.AddListener(OnFreeGameClick);
            m_FreeGameButtonV.onClick.AddListener(OnFreeGameClick);

            m_SpecialForSkipAniButtonH.onClick.AddListener(OnSpecialSkipClick);
            m_SpecialForSkipAniButtonV.onClick.AddListener(OnSpecialSkipClick);

            if (m_RefreshButton != null)
            {
                m_RefreshButton.onClick.AddListener(OnRefreshClick);
            }

        }

        /// <summary>
        /// The index was captured when the button was created, so it is a position in the bets
        /// array given at that time.
        /// </summary>
        private void OnBetItemClick(int index)
        {
            UIGame17NewRoot.bgtc().ChangeBet(index);
        }

        /// <summary>
        /// If the controller refuses turbo, the click is dropped with no sound and no callback.
        /// </summary>
        private void OnTurboButtonClick()
        {
            if (!UIGame17NewRoot.bgtc().CanTurbo())
            {
                return;
            }

            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
            if (onTurboClick != null)
            {
                onTurboClick();
            }
        }

        /// <summary>
        /// Builds or relabels the bet menu buttons. A null or empty list, or a missing prefab or
        /// root, leaves everything unchanged.
        /// </summary>
        internal void InitBetList(int[] bets)
        {
            if (bets == null || bets.Length == 0)
            {
                return;
            }

            if (m_BetMenuButtonPrefabH == null || m_BetMenuRootH == null)
            {
                return;
            }

            // Both arrays are allocated only when still null, so every later list is indexed into
            // an array sized by the first list.
            if (_BetMenuButtonsH == null)
            {
                _BetMenuButtonsH = new Button[bets.Length];
            }

            if (_BetMenuButtonsV == null)
            {
                _BetMenuButtonsV = new Button[bets.Length];
            }

            // Walks from the last bet to the first and asks for sibling index bets.Length - i. On
            // an empty root with three bets, the clones end up ordered bets[2], bets[1], bets[0],
            // because each requested index is clamped to the last position.
            for (var i = bets.Length - 1; i >= 0; --i)
            {
                // Bet values are divided by 10 and truncated for display, so 25 shows "2" and 1000
                // shows "100".
                var name = FormatBet(bets[i] / 10f);
                if (_BetMenuButtonsH[i] != null)
                {
                    // A reused button gets only new text. Its GameObject name, which ToggleBetMenu
                    // matches against, and its captured click index stay as they were at creation.
                    _BetMenuButtonsH[i].GetComponentInChildren<Text>().text = name;
                    _BetMenuButtonsH[i].gameObject.SetActive(true);
                }
                else
                {
                    // If creation fails, null is stored here, so the next call takes this branch
                    // again and retries that slot.
                    _BetMenuButtonsH[i] = CreateBetMenuButton(m_BetMenuButtonPrefabH, m_BetMenuRootH, bets.Length - i, i,
                        name);
                }
            }

            // Hides the buttons past the current list length, which is only needed when this list
            // is shorter than the array.
            for (var i = bets.Length; i < _BetMenuButtonsH.Length; ++i)
            {
                _BetMenuButtonsH[i].gameObject.SetActive(false);
                if (_BetMenuButtonsV[i] != null)
                {
                    _BetMenuButtonsV[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Ignored unless the controller reports that it is this player's turn.
        /// </summary>
        private void OnSpecialSkipClick()
        {
            if (UIGame17NewRoot.bgtc().IsMyPlayNow())
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
                UIGame17NewRoot.bgtc().SkipScrollStep();
            }
        }

        /// <summary>
        /// Closes when the menu is open or forceClose is set. Otherwise it opens only if the
        /// controller allows a spin, then turns on the img_on child of the button whose object name
        /// equals the formatted total bet. For example, a total bet of 50 marks the button named
        /// "50". Opening needs _BetMenuButtonsH to be filled by InitBetList or SetBetList first.
        /// </summary>
        private void ToggleBetMenu(bool forceClose = false)
        {
            if (m_BetMenuRootH.activeSelf || forceClose)
            {
                m_BetMenuRootH.SetActive(false);
            }
            else
            {
                if (!UIGame17NewRoot.bgtc().CanStartSpin())
                {
                    return;
                }

                m_BetMenuRootH.SetActive(true);
                string current = FormatBet(UIGame17NewRoot.bgtc().GetTotalBet());
                for (var i = 0; i < _BetMenuButtonsH.Length; ++i)
                {
                    _BetMenuButtonsH[i].transform.Find("img_on")
                        .gameObject.SetActive(_BetMenuButtonsH[i].gameObject.name == current);
                }
            }
        }

        /// <summary>
        /// Forced close, so this works even when the menu is already shut or a spin is running.
        /// </summary>
        internal void CloseBetMenu()
        {
            ToggleBetMenu(true);
        }

        /// <summary>
        /// Only acts during this player's turn.
        /// </summary>
        private void OnFreeGameClick()
        {
            if (UIGame17NewRoot.bgtc().IsMyPlayNow())
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
                UIGame17NewRoot.bgtc().SendFreeGameStart();
            }
        }

        /// <summary>
        /// Does the same as SetMuteIcon. A muted value of true shows ic_off and hides ic_on. A
        /// missing child makes Find return null, and the resulting exception is caught and logged.
        /// </summary>
        internal void SetMuteImage(bool muted)
        {
            try
            {
                m_MusicButtonH.transform.Find("ic_on").gameObject.SetActive(!muted);
                m_MusicButtonH.transform.Find("ic_off").gameObject.SetActive(muted);
                m_MusicButtonV.transform.Find("ic_on").gameObject.SetActive(!muted);
                m_MusicButtonV.transform.Find("ic_off").gameObject.SetActive(muted);
            }
            catch (Exception ex)
            {
                Debug.LogError("change mute button image error ." + ex.Message);
            }
        }

        /// <summary>
        /// The V layout has no bet-menu button, so only add and cut are set on that side.
        /// </summary>
        private void SetBetButtonsInteractable(bool interactable)
        {
            m_BetMenuButtonH.interactable = interactable;
            m_BetCutButtonH.interactable = interactable;
            m_BetCutButtonV.interactable = interactable;
            m_BetAddButtonH.interactable = interactable;
            m_BetAddButtonV.interactable = interactable;
        }

        /// <summary>
        /// The cast truncates toward zero, so 2.9 becomes "2" and -1.5 becomes "-1".
        /// </summary>
        private string FormatBet(float bet)
        {
            return ((int)bet).ToString();
        }

        private void SetTurboInteractable(bool interactable)
        {
            m_TurboH.interactable = interactable;
            m_TurboV.interactable = interactable;
        }

        /// <summary>
        /// Pushes one spin state to the spin, auto and turbo controls. It does the same as
        /// UpdateSpinState.
        /// </summary>
        internal void SetSpinState(bool canSpin, bool isSpinning, bool isTurbo, bool isAuto, int autoTimes, bool rotateStop)
        {
            UpdateSpinButton(canSpin, isSpinning, isTurbo, isAuto, autoTimes, rotateStop);
            UpdateAutoButton(isAuto, autoTimes);
            // Auto stays clickable during a spin only in auto mode, so the player can stop auto
            // play. For example, isAuto false with isSpinning true disables it.
            SetAutoInteractable(isAuto || !isSpinning);
            SetTurboColor(isTurbo);
            // Turbo cannot be switched while the reels spin.
            SetTurboInteractable(!isSpinning);
        }

        /// <summary>
        /// The H panel's active state decides for both panels. Opening shows both panels, and
        /// closing hides both.
        /// </summary>
        internal void ToggleAutoSelect(bool forceClose = false)
        {
            if (m_AutoSelectRootGoH.activeSelf || forceClose)
            {
                m_AutoSelectRootGoH.SetActive(false);
                m_AutoSelectRootGoV.SetActive(false);
            }
            else
            {
                m_AutoSelectRootGoH.SetActive(true);
                m_AutoSelectRootGoV.SetActive(true);
            }
        }

        internal void SetBetMenuButtonVisible(bool visible)
        {
            m_BetMenuButtonH.gameObject.SetActive(visible);
        }

        /// <summary>
        /// Same steps as InitBetList: builds, relabels and hides bet buttons from the list.
        /// </summary>
        internal void SetBetList(int[] bets)
        {
            if (bets == null || bets.Length == 0)
            {
                return;
            }

            if (m_BetMenuButtonPrefabH == null || m_BetMenuRootH == null)
            {
                return;
            }

            if (_BetMenuButtonsH == null)
            {
                _BetMenuButtonsH = new Button[bets.Length];
            }

            if (_BetMenuButtonsV == null)
            {
                _BetMenuButtonsV = new Button[bets.Length];
            }

            for (var i = bets.Length - 1; i >= 0; --i)
            {
                var name = FormatBet(bets[i] / 10f);
                if (_BetMenuButtonsH[i] != null)
                {
                    _BetMenuButtonsH[i].GetComponentInChildren<Text>().text = name;
                    _BetMenuButtonsH[i].gameObject.SetActive(true);
                }
                else
                {
                    _BetMenuButtonsH[i] = CreateBetMenuButton(m_BetMenuButtonPrefabH, m_BetMenuRootH, bets.Length - i, i,
                        name);
                }
            }

            for (var i = bets.Length; i < _BetMenuButtonsH.Length; ++i)
            {
                _BetMenuButtonsH[i].gameObject.SetActive(false);
                if (_BetMenuButtonsV[i] != null)
                {
                    _BetMenuButtonsV[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// When called without a count, as OnAutoClick does after stopping, the text becomes "-1",
        /// but it is hidden because isAuto is false.
        /// </summary>
        private void UpdateAutoButton(bool isAuto, int autoTimes = -1)
        {
            try
            {
                m_AutoButtonH.transform.Find("img_auto_on").gameObject.SetActive(isAuto);
                m_AutoButtonV.transform.Find("img_auto_on").gameObject.SetActive(isAuto);

                m_AutoTimesTxtH.gameObject.SetActive(isAuto);
                m_AutoTimesTxtH.text = autoTimes.ToString();

                m_AutoTimesTxtV.gameObject.SetActive(isAuto);
                m_AutoTimesTxtV.text = autoTimes.ToString();
            }
            catch (Exception ex)
            {
                Debug.LogError("set auto button error! " + ex.Message);
            }
        }

        internal void ShowBetMenuButton(bool show)
        {
            m_BetMenuButtonH.gameObject.SetActive(show);
        }

        /// <summary>
        /// Collapses the menu before handing control to the controller's back handling.
        /// </summary>
        private void OnLeaveClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
            ShowMenu(false);
            UIGame17NewRoot.bgtc().OnBackButton();
        }

        private void SetAutoInteractable(bool interactable)
        {
            m_AutoButtonH.interactable = interactable;
            m_AutoButtonV.interactable = interactable;
        }

        private void OnBetMenuClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
            ToggleBetMenu(false);
        }

        /// <summary>
        /// Handlers with names are removed one by one. Buttons wired with lambdas, or only reached
        /// here, are cleared with RemoveAllListeners.
        /// </summary>
        private void OnDestroy()
        {
            m_MenuBtnH.onClick.RemoveListener(OnMenuClick);
            m_MenuBtnV.onClick.RemoveListener(OnMenuClick);

            m_LeaveButtonH.onClick.RemoveListener(OnLeaveClick);
            m_LeaveButtonV.onClick.RemoveListener(OnLeaveClick);

            m_MusicButtonH.onClick.RemoveListener(OnMusicClick);
            m_MusicButtonV.onClick.RemoveListener(OnMusicClick);

            m_BankButtonH.onClick.RemoveListener(OnBankClick);
            m_BankButtonV.onClick.RemoveListener(OnBankClick);

            m_RuleBtnH.onClick.RemoveListener(OnRuleClick);
            m_RuleBtnV.onClick.RemoveListener(OnRuleClick);

            m_GambleButtonH.onClick.RemoveListener(OnGambleClick);
            m_GambleButtonV.onClick.RemoveListener(OnGambleClick);

            m_BetAddButtonH.onClick.RemoveAllListeners();
            m_BetAddButtonV.onClick.RemoveAllListeners();
            m_BetCutButtonH.onClick.RemoveAllListeners();
            m_BetCutButtonV.onClick.RemoveAllListeners();
            m_BetMenuButtonH.onClick.RemoveAllListeners();
            m_TurboH.onClick.RemoveAllListeners();
            m_TurboV.onClick.RemoveAllListeners();
            m_SpinButtonH.onClick.RemoveAllListeners();
            m_SpinButtonV.onClick.RemoveAllListeners();
            m_SpecialForSkipAniButtonH.onClick.RemoveAllListeners();
            m_SpecialForSkipAniButtonV.onClick.RemoveAllListeners();
            m_FreeGameButtonH.onClick.RemoveAllListeners();
            m_FreeGameButtonV.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// The button shows only if the caller asks for it and the controller reports gamble open.
        /// If bgtc() returns null, the caller's value is used as given.
        /// </summary>
        internal void SetGambleVisible(bool visible)
        {
            if (UIGame17NewRoot.bgtc() != null && !UIGame17NewRoot.bgtc().IsGambleOpen())
            {
                visible = false;
            }

            m_GambleButtonH.gameObject.SetActive(visible);
            m_GambleButtonV.gameObject.SetActive(visible);
        }

        internal void LockBetButtons()
        {
            SetBetButtonsInteractable(false);
        }

        /// <summary>
        /// Also shows or hides the optional refresh button, so balance refresh follows the bank
        /// buttons.
        /// </summary>
        internal void ShowBankButtons(bool show)
        {
            m_BankButtonH.gameObject.SetActive(show);
            m_BankButtonV.gameObject.SetActive(show);
            if (m_RefreshButton != null)
            {
                m_RefreshButton.gameObject.SetActive(show);
            }
        }

        /// <summary>
        /// Decides from the current music state rather than from a stored flag, so the icon follows
        /// the sound manager even if music was changed elsewhere.
        /// </summary>
        private void OnMusicClick()
        {
            if (LMMonoSingleton<SoundManager>.GetInstance().IsPlayingBgm())
            {
                LMMonoSingleton<SoundManager>.GetInstance().PauseBgm();
                SetMuteIcon(true);
            }
            else
            {
                LMMonoSingleton<SoundManager>.GetInstance().ResumeBgm();
                SetMuteIcon(false);
            }
        }

        /// <summary>
        /// Step is +1 from the add buttons and -1 from the cut buttons. Both layouts send the same
        /// step.
        /// </summary>
        private void ChangeBet(int step)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
            UIGame17NewRoot.bgtc().ChangeBetStep(step);
        }

        /// <summary>
        /// Always hides the root first. When the cache already matches _spinCnt in size, it returns
        /// at once, so listeners are added only on the call that creates items. For example, an
        /// empty cache and five counts create five clones, labelled 999, 500, 200, 100 and 50. A
        /// null prefab with a short cache returns before any labelling.
        /// </summary>
        private void FillAutoSelectItems(GameObject prefab, GameObject root, List<GameObject> cache)
        {
            if (root == null)
            {
                return;
            }

            root.SetActive(false);
            if (_spinCnt.Length == cache.Count)
            {
                return;
            }

            if (_spinCnt.Length > cache.Count)
            {
                if (prefab == null)
                {
                    return;
                }

                int num = _spinCnt.Length - cache.Count;
                GameObject gameObject = null;
                for (var i = 0; i < num; ++i)
                {
                    gameObject = Instantiate(prefab, root.transform);
                    gameObject.transform.localScale = Vector3.one;
                    // Keeps new items after the existing children, so they follow the cache order.
                    gameObject.transform.SetAsLastSibling();
                    cache.Add(gameObject);
                }
            }

            for (var i = 0; i < _spinCnt.Length; ++i)
            {
                // Declared inside the loop body, so each delegate captures its own value.
                // Capturing i would give every item the loop's final value.
                var count = _spinCnt[i];
                // A count of -1 is shown as the infinity sign, and any other count as its number.
                cache[i].transform.GetComponentInChildren<Text>().text = count == -1 ? _spinInfinity : count.ToString();
                cache[i].transform.GetComponent<Button>().onClick.AddListener(delegate { OnAutoSelectItemClick(count); });
                cache[i].SetActive(true);
            }
        }

        /// <summary>
        /// Same effect as ShowBankButtons.
        /// </summary>
        internal void SetBankVisible(bool visible)
        {
            m_BankButtonH.gameObject.SetActive(visible);
            m_BankButtonV.gameObject.SetActive(visible);
            if (m_RefreshButton != null)
            {
                m_RefreshButton.gameObject.SetActive(visible);
            }
        }

        internal void UnlockBetButtons()
        {
            SetBetButtonsInteractable(true);
        }

        private void OnMenuClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
            // Toggles from the mask state: an active mask closes the menu, and an inactive one
            // opens it.
            ShowMenu(!m_MenuBtnMaskGoH.activeSelf);
        }

        /// <summary>
        /// Returns early when the menu is already in the requested state. Any running tween is
        /// killed before a new 0.1 second scale tween starts, so two tweens never fight over the
        /// same scale. Closing turns the masks off at once and leaves the roots active at zero
        /// height.
        /// </summary>
        private void ShowMenu(bool show)
        {
            if (show)
            {
                if (m_MenuBtnMaskGoH.activeSelf)
                {
                    return;
                }

                m_MenuBtnMaskGoH.SetActive(true);
                m_MenuBtnMaskGoV.SetActive(true);
                m_MenuRootGoH.SetActive(true);
                m_MenuRootGoV.SetActive(true);
                if (_menuTw[0] != null)
                {
                    _menuTw[0].Kill();
                }

                var rt = m_MenuRootGoH.transform as RectTransform;
                _menuTw[0] = Game17NewUIUtil.ScaleMenu(rt, _menuHide, _menuShow, 0.1f).OnComplete(() => { _menuTw[0] = null; });
                if (_menuTw[1] != null)
                {
                    _menuTw[1].Kill();
                }

                var rt2 = m_MenuRootGoV.transform as RectTransform;
                _menuTw[1] = Game17NewUIUtil.ScaleMenu(rt2, _menuHide, _menuShow, 0.1f).OnComplete(() => { _menuTw[1] = null; });
            }
            else
            {
                if (!m_MenuBtnMaskGoH.activeSelf)
                {
                    return;
                }

                m_MenuBtnMaskGoH.SetActive(false);
                m_MenuBtnMaskGoV.SetActive(false);
                if (_menuTw[0] != null)
                {
                    _menuTw[0].Kill();
                }

                var rt = m_MenuRootGoH.transform as RectTransform;
                _menuTw[0] = Game17NewUIUtil.ScaleMenu(rt, _menuShow, _menuHide, 0.1f).OnComplete(() => { _menuTw[0] = null; });
                if (_menuTw[1] != null)
                {
                    _menuTw[1].Kill();
                }

                var rt2 = m_MenuRootGoV.transform as RectTransform;
                _menuTw[1] = Game17NewUIUtil.ScaleMenu(rt2, _menuShow, _menuHide, 0.1f).OnComplete(() => { _menuTw[1] = null; });
            }
        }

        /// <summary>
        /// Same gate as SetGambleVisible: the controller's IsGambleOpen can only turn the button
        /// off.
        /// </summary>
        internal void ShowGambleButtons(bool show)
        {
            if (UIGame17NewRoot.bgtc() != null && !UIGame17NewRoot.bgtc().IsGambleOpen())
            {
                show = false;
            }

            m_GambleButtonH.gameObject.SetActive(show);
            m_GambleButtonV.gameObject.SetActive(show);
        }

        /// <summary>
        /// Closes both panels before reporting the count, so the callback can reopen them if
        /// needed.
        /// </summary>
        private void OnAutoSelectItemClick(int count)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
            m_AutoSelectRootGoH.SetActive(false);
            m_AutoSelectRootGoV.SetActive(false);
            if (onAutoSelectClick != null)
            {
                onAutoSelectClick(count);
            }
        }

        private void SetTurboColor(bool isTurbo)
        {
            // Normal mode uses a grey tint at half alpha, and turbo mode uses full white.
            Color color = !isTurbo ? new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5f) : Color.white;
            m_TurboH.GetComponent<Image>().color = color;
            m_TurboV.GetComponent<Image>().color = color;
        }

        /// <summary>
        /// Returns nothing and rethrows nothing: a missing ic_on or ic_off child is only logged.
        /// </summary>
        internal void SetMuteIcon(bool muted)
        {
            try
            {
                m_MusicButtonH.transform.Find("ic_on").gameObject.SetActive(!muted);
                m_MusicButtonH.transform.Find("ic_off").gameObject.SetActive(muted);
                m_MusicButtonV.transform.Find("ic_on").gameObject.SetActive(!muted);
                m_MusicButtonV.transform.Find("ic_off").gameObject.SetActive(muted);
            }
            catch (Exception ex)
            {
                Debug.LogError("change mute button image error ." + ex.Message);
            }
        }

        /// <summary>
        /// Same forced close as CloseBetMenu.
        /// </summary>
        internal void HideBetMenu()
        {
            ToggleBetMenu(true);
        }

        private void InitAutoSelect()
        {
            FillAutoSelectItems(m_AutoSelectItemPrefabH, m_AutoSelectRootGoH, _autoSelectItemCacheH);
            FillAutoSelectItems(m_AutoSelectItemPrefabV, m_AutoSelectRootGoV, _autoSelectItemCacheV);
        }

        /// <summary>
        /// Same five steps as SetSpinState.
        /// </summary>
        internal void UpdateSpinState(bool canSpin, bool isSpinning, bool isTurbo, bool isAuto, int autoTimes, bool rotateStop)
        {
            UpdateSpinButton(canSpin, isSpinning, isTurbo, isAuto, autoTimes, rotateStop);
            UpdateAutoButton(isAuto, autoTimes);
            SetAutoInteractable(isAuto || !isSpinning);
            SetTurboColor(isTurbo);
            SetTurboInteractable(!isSpinning);
        }

        /// <summary>
        /// Unlike the other game buttons, this plays no sound and does not check whose turn it is.
        /// It depends on UpdateSpinButton disabling the component when no spin is allowed.
        /// </summary>
        private void OnSpinClick()
        {
            UIGame17NewRoot.bgtc().SkipScrollStep();
        }

        /// <summary>
        /// During this player's turn, this requests the next round from the controller.
        /// </summary>
        private void OnGambleClick()
        {
            if (UIGame17NewRoot.bgtc().IsMyPlayNow())
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
                UIGame17NewRoot.bgtc().RequestNextRound();
            }
        }

        private void OnRuleClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
            ShowMenu(false);
            UIGame17NewRoot.bgtc().ShowRulePage();
        }

        internal void EnableBetButtons()
        {
            SetBetButtonsInteractable(true);
        }

        /// <summary>
        /// Reads the store state from LoginManager. ShowBankButtons and SetBankVisible can change
        /// these buttons later.
        /// </summary>
        private void RefreshBankButton()
        {
            m_BankButtonH.gameObject.SetActive(LMMonoSingleton<LoginManager>.GetInstance().IsOpenStore());
            m_BankButtonH.gameObject.SetActive(!LMMonoSingleton<LoginManager>.GetInstance().IsRestorePurchase);
            m_BankButtonV.gameObject.SetActive(LMMonoSingleton<LoginManager>.GetInstance().IsOpenStore());
            m_BankButtonV.gameObject.SetActive(!LMMonoSingleton<LoginManager>.GetInstance().IsRestorePurchase);
        }

        /// <summary>
        /// Finishes any rotation tweens, because Kill(true) completes them before killing. It then
        /// hides every state image and shows one chosen by a code. Turbo and auto take precedence
        /// over canSpin. Auto with turbo gives 4, turbo alone gives 2, auto alone gives 3, no spin
        /// allowed gives 0, and an idle ready state gives 1. For example, isTurbo true with isAuto
        /// false and canSpin false still picks 2.
        /// </summary>
        private void UpdateSpinButton(bool canSpin, bool isSpinning, bool isTurbo, bool isAuto, int autoTimes, bool rotateStop)
        {
            try
            {
                for (var a = 0; a < _spinTurnTW.Length; ++a)
                {
                    if (_spinTurnTW[a] != null)
                    {
                        _spinTurnTW[a].Kill(true);
                        _spinTurnTW[a] = null;
                    }
                }

                m_SpinImgGoLstH.ForEach(a => { a.SetActive(false); });
                m_SpinImgGoLstV.ForEach(a => { a.SetActive(false); });
                var type = 0;
                if (isAuto && isTurbo)
                {
                    type = 4;
                }
                else if (isTurbo)
                {
                    type = 2;
                }
                else if (isAuto)
                {
                    type = 3;
                }
                else if (!canSpin)
                {
                    type = 0;
                }
                else
                {
                    type = 1;
                }

                m_SpinImgGoLstH[type].SetActive(true);
                // The shown image displays the stop icon while spinning and the spin icon
                // otherwise.
                m_SpinImgGoLstH[type].transform.Find("icon_spin").gameObject.SetActive(!isSpinning);
                m_SpinImgGoLstH[type].transform.Find("icon_stop").gameObject.SetActive(isSpinning);
                m_SpinImgGoLstV[type].SetActive(true);
                m_SpinImgGoLstV[type].transform.Find("icon_spin").gameObject.SetActive(!isSpinning);
                m_SpinImgGoLstV[type].transform.Find("icon_stop").gameObject.SetActive(isSpinning);
                // Switching the component off, not just setting interactable to false, makes both
                // the spin and skip buttons ignore clicks while canSpin is false.
                m_SpinButtonH.enabled = canSpin;
                m_SpinButtonV.enabled = canSpin;
                m_SpecialForSkipAniButtonH.enabled = canSpin;
                m_SpecialForSkipAniButtonV.enabled = canSpin;
                // The stop icon rotates only during auto play when the caller asks for it. The
                // tweens are stored so that the next call can finish them.
                if (rotateStop && isAuto)
                {
                    _spinTurnTW[0] =
                        Game17NewUIUtil.RotateStopIcon(m_SpinImgGoLstH[type].transform.Find("icon_stop") as RectTransform, null);
                    _spinTurnTW[1] =
                        Game17NewUIUtil.RotateStopIcon(m_SpinImgGoLstV[type].transform.Find("icon_stop") as RectTransform, null);
                }
            }
            catch (Exception ex)
            {
                // A short image list or a missing child lands here. Changes already made before
                // the failure stay in place.
                Debug.LogError("set spain button error! " + ex.Message);
            }
        }

        private void OnRefreshClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
            // Asks the controller for a fresh balance. No turn check is made.
            UIGame17NewRoot.bgtc().RequestRefreshBalance();
        }

        /// <summary>
        /// Same behaviour as ToggleAutoSelect.
        /// </summary>
        internal void ToggleAutoSelectPanel(bool forceClose = false)
        {
            if (m_AutoSelectRootGoH.activeSelf || forceClose)
            {
                m_AutoSelectRootGoH.SetActive(false);
                m_AutoSelectRootGoV.SetActive(false);
            }
            else
            {
                m_AutoSelectRootGoH.SetActive(true);
                m_AutoSelectRootGoV.SetActive(true);
            }
        }

        private void OnBankClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
            ShowMenu(false);
            // Closes the menu first, then opens the bank page through Utils.
            Utils.OpenBankPage(true);
        }

        internal void DisableBetButtons()
        {
            SetBetButtonsInteractable(false);
        }

        /// <summary>
        /// Nothing happens outside this player's turn. With the check delegate set, a false result
        /// toggles the count panel, and a true result stops auto play and resets the button at
        /// once.
        /// </summary>
        private void OnAutoClick()
        {
            if (!UIGame17NewRoot.bgtc().IsMyPlayNow())
            {
                return;
            }

            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CLICK);
            if (onAutoClickCheck != null)
            {
                if (!onAutoClickCheck())
                {
                    ToggleAutoSelect(false);
                }
                else
                {
                    UIGame17NewRoot.bgtc().StopAuto();
                    // Clears the auto highlight and count right away, without waiting for the next
                    // state push.
                    UpdateAutoButton(false);
                }
            }
        }

        /// <summary>
        /// Clones the prefab, names it after the label that ToggleBetMenu matches, places it at
        /// siblingIndex and wires a click to OnBetItemClick with the captured index. On any
        /// exception the partial clone is destroyed and null is returned.
        /// </summary>
        private Button CreateBetMenuButton(GameObject prefab, GameObject root, int siblingIndex, int index, string label)
        {
            Button result = null;
            GameObject gameObject = null;
            try
            {
                gameObject = Instantiate(prefab, root.transform);
                gameObject.name = label;
                gameObject.SetActive(true);
                gameObject.transform.localScale = Vector3.one;
                gameObject.transform.SetSiblingIndex(siblingIndex);
                Button component = gameObject.GetComponent<Button>();
                component.onClick.AddListener(delegate { OnBetItemClick(index); });
                component.GetComponentInChildren<Text>().text = label;
                result = component;
            }
            catch (Exception ex)
            {
                Debug.LogError("error : " + ex.Message);
                if (gameObject != null)
                {
                    GameObject target = gameObject;
                    Destroy(target);
                }
            }

            return result;
        }
    }
}
