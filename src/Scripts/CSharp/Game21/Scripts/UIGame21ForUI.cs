/*
 * Drives a game screen's on-screen HUD, which exists twice: a horizontal layout and a vertical one
 * whose fields end in V. Almost every setter and animation writes the same value or effect to both
 * copies. Callers push state in through internal setters such as room, periode, bet, win, level
 * and free-game counts. They also start coroutines for the level switch, the level elimination,
 * the free trigger and the free-game win. Those coroutines put their DOTween tweens into one
 * shared list, so StopAllAnimations or ResetAnimations can kill them. Player input leaves through
 * three delegates: back, a bet chosen from the menu by index, and a ±1 bet step from the side
 * buttons. Init (or Initialize) wires the button listeners once, and OnDestroy removes them. Level
 * numbers from callers are 1-based and become list indices by subtracting one.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Game18;
using DG.Tweening;
using System.Text;

namespace Game21
{
    /// <summary>
    /// Component that holds both layouts' references. Every public entry point keeps the horizontal
    /// and vertical copies in step.
    /// </summary>
    class UIGame21ForUI : MonoBehaviour
    {
        /// <summary>
        /// References for the horizontal layout. Each one has a vertical twin below with the same
        /// name plus V.
        /// </summary>
        [Header("Horizontal")]
        [SerializeField]
        private UISpriteAnimation m_LevelEliminateAni;
        [SerializeField]
        private UISpriteAnimation m_FreeTriggerAni;


        /// <summary>
        /// Shown only in player mode, while the view-mode roots are shown only otherwise. Loops
        /// index the V arrays with these arrays' lengths, so each V array needs at least as many
        /// entries.
        /// </summary>
        [SerializeField]
        private GameObject[] m_RootForPlayerMode;
        [SerializeField]
        private GameObject[] m_RootForViewMode;
        [SerializeField]
        private GameObject m_RootForFreeTrigger;
        [SerializeField]
        private GameObject m_RootForFreeGame;
        [SerializeField]
        private GameObject m_RootForFreeGameWin;

        /// <summary>
        /// Parent of the generated bet buttons. It is opened and closed by m_BetMenuRootBtn and
        /// closed when bet controls are disabled.
        /// </summary>
        [SerializeField]
        private GameObject m_BetMenuRoot;
        /// <summary>
        /// Template cloned once per bet. DeleteBetMenuButtons skips it, so it can sit inside the
        /// menu root as an inactive template and survive a rebuild.
        /// </summary>
        [SerializeField]
        private GameObject m_BetMenuButtonPrefab;
        /// <summary>
        /// Shown only in player mode by SetPlayerMode.
        /// </summary>
        [SerializeField]
        private GameObject m_BetMenuButtonGo;

        [SerializeField]
        private Text m_PeriodeIdText;
        [SerializeField]
        private Text m_RoomIdText;
        [SerializeField]
        private Text m_WinText;
        [SerializeField]
        private Text m_LevelInfoText;
        [SerializeField]
        private Text m_BetText;
        [SerializeField]
        private UIGame18ImageNumberText m_FreeTriggerText;
        [SerializeField]
        private UIGame18ImageNumberText m_FreeMultiText;
        [SerializeField]
        private UIGame18ImageNumberText m_FreeGameCurText;
        [SerializeField]
        private UIGame18ImageNumberText m_FreeGameTotalText;
        [SerializeField]
        private UIGame18ImageNumberText m_FreeGameWinText;

        [SerializeField]
        private Button m_BackBtn;
        [SerializeField]
        private Button m_MusicBtn;
        [SerializeField]
        private Button m_RuleBtn;
        [SerializeField]
        private Button m_BetMenuRootBtn;
        [SerializeField]
        private Button m_BetReduceBtn;
        [SerializeField]
        private Button m_BetRaiseBtn;

        /// <summary>
        /// Icon that flies from the trigger position to _freemoveEndPst while growing, during the
        /// free-trigger animation.
        /// </summary>
        [SerializeField]
        private RectTransform m_FreeTriggerMoveRt;
        /// <summary>
        /// Marker placed at the trigger position that stays visible while the trigger root is
        /// shown.
        /// </summary>
        [SerializeField]
        private RectTransform m_FreeTriggerGrayRt;
        /// <summary>
        /// Scaled from zero up to one to pop in the free-game win panel.
        /// </summary>
        [SerializeField]
        private RectTransform m_FreeWinScaleRootRt;
        /// <summary>
        /// Spun in an endless loop while the state is the small game.
        /// </summary>
        [SerializeField]
        private RectTransform m_FreeMulitTextLightRt;


        [Header("Vertical")]
        [Space(10)]
        [SerializeField]
        private UISpriteAnimation m_LevelEliminateAniV;
        [SerializeField]
        private UISpriteAnimation m_FreeTriggerAniV;


        [SerializeField]
        private GameObject[] m_RootForPlayerModeV;
        [SerializeField]
        private GameObject[] m_RootForViewModeV;
        [SerializeField]
        private GameObject m_RootForFreeTriggerV;
        [SerializeField]
        private GameObject m_RootForFreeGameV;
        [SerializeField]
        private GameObject m_RootForFreeGameWinV;

        [SerializeField]
        private GameObject m_BetMenuRootV;
        [SerializeField]
        private GameObject m_BetMenuButtonPrefabV;
        [SerializeField]
        private GameObject m_BetMenuButtonGoV;

        [SerializeField]
        private Text m_PeriodeIdTextV;
        [SerializeField]
        private Text m_RoomIdTextV;
        [SerializeField]
        private Text m_WinTextV;
        [SerializeField]
        private Text m_LevelInfoTextV;
        [SerializeField]
        private Text m_BetTextV;
        [SerializeField]
        private UIGame18ImageNumberText m_FreeTriggerTextV;
        [SerializeField]
        private UIGame18ImageNumberText m_FreeMultiTextV;
        [SerializeField]
        private UIGame18ImageNumberText m_FreeGameCurTextV;
        [SerializeField]
        private UIGame18ImageNumberText m_FreeGameTotalTextV;
        [SerializeField]
        private UIGame18ImageNumberText m_FreeGameWinTextV;

        [SerializeField]
        private Button m_BackBtnV;
        [SerializeField]
        private Button m_MusicBtnV;
        [SerializeField]
        private Button m_RuleBtnV;
        [SerializeField]
        private Button m_BetMenuRootBtnV;
        [SerializeField]
        private Button m_BetReduceBtnV;
        [SerializeField]
        private Button m_BetRaiseBtnV;

        [SerializeField]
        private RectTransform m_FreeTriggerMoveRtV;
        [SerializeField]
        private RectTransform m_FreeTriggerGrayRtV;
        [SerializeField]
        private RectTransform m_FreeWinScaleRootRtV;
        [SerializeField]
        private RectTransform m_FreeMulitTextLightRtV;

        /// <summary>
        /// Background colours tweened between. The hide colour defaults to white with zero alpha,
        /// so hidden backgrounds turn fully transparent rather than changing hue.
        /// </summary>
        [Header("Resource")]
        [SerializeField]
        private Color m_BGShowCol = Color.white;
        [SerializeField]
        private Color m_BGHideCol = new Color(1, 1, 1, 0);

        /// <summary>
        /// One entry per level at index level − 1, plus the entry at
        /// GameGlobalConfig.FREE_LEVEL_IMAGE_INDEX used in the small game. Loops use this list's
        /// count for both lists, so the V list needs at least as many entries.
        /// </summary>
        [SerializeField]
        private List<ImageShowForLevel> m_ImageForLevel = new List<ImageShowForLevel>();
        [SerializeField]
        private List<ImageShowForLevel> m_ImageForLevelV = new List<ImageShowForLevel>();

        /// <summary>
        /// Generated bet buttons, indexed by position in the bets array. They start empty and are
        /// left null by DeleteBetMenuButtons.
        /// </summary>
        private Button[] _BetMenuButtons = new Button[0];
        private Button[] _BetMenuButtonsV = new Button[0];

        /// <summary>
        /// Looping light rotations: [0] is horizontal and [1] is vertical. Only SetGameState kills
        /// them.
        /// </summary>
        private Tweener[] _freeMultiLightTw = new Tweener[2];
        /// <summary>
        /// One-shot tweens started by the coroutines. The stop methods kill them, and the
        /// coroutines only clear the list once the tweens have had time to finish.
        /// </summary>
        private List<Tweener> _aniTwLst = new List<Tweener>();

        /// <summary>
        /// Scale the level light and sprite grow to during elimination.
        /// </summary>
        private Vector3 _lightMaxBig = new Vector3(1.2f, 1.2f, 1.2f);
        /// <summary>
        /// Anchored position where the moving free-trigger icon ends.
        /// </summary>
        private Vector2 _freemoveEndPst = new Vector2(3f, 52f);
        /// <summary>
        /// Scale the moving icon reaches in _freeMoveTime seconds.
        /// </summary>
        private Vector3 _freemoveEndScale = new Vector3(2.5f, 2.5f, 2.5f);
        private float _freeMoveTime = 1f;
        private float _freeWinTextJumpTime = 2f;

        /// <summary>
        /// Raised when the back button is clicked on either layout.
        /// </summary>
        internal System.Action onBackEvent;
        /// <summary>
        /// Receives the position of the chosen bet in the array given to BuildBetMenuButtons, not
        /// the bet value.
        /// </summary>
        internal System.Action<int> onBetChangeByMenuEvent;
        /// <summary>
        /// Receives −1 from a reduce button and +1 from a raise button.
        /// </summary>
        internal System.Action<int> onBetChangeBySideBtnEvent;

        /// <summary>
        /// Running win count-up tween. OnWinTextTweenKill sets it back to null.
        /// </summary>
        private Tweener _winTextTw;

        /// <summary>
        /// Resets the win text to "WIN " plus the formatted zero, syncs the music icon, hides the
        /// elimination animation and attaches every button listener. Each call adds another
        /// listener to each button, so only one of Init and Initialize should run, and only once.
        /// </summary>
        internal void Init()
        {
            // Puts the win text in the "WIN …" form that TweenWinText later parses.
            SetWinText(0);
            // 初始化 音效icon
            SetMusicIcon(!GameGlobalConfig.IsMusicOff());


            m_LevelEliminateAni.gameObject.SetActive(false);
            m_LevelEliminateAniV.gameObject.SetActive(false);

            m_BackBtn.onClick.AddListener(OnBackClick);
            m_BackBtnV.onClick.AddListener(OnBackClick);
            m_MusicBtn.onClick.AddListener(OnMusicClick);
            m_MusicBtnV.onClick.AddListener(OnMusicClick);
            m_RuleBtn.onClick.AddListener(OnRuleClick);
            m_RuleBtnV.onClick.AddListener(OnRuleClick);

            m_BetReduceBtn.onClick.AddListener(OnBetReduceClick);
            // Each layout has its own reduce and raise handler, but both pass the same step.
            m_BetReduceBtnV.onClick.AddListener(OnBetReduceClickV);
            m_BetRaiseBtn.onClick.AddListener(OnBetRaiseClick);
            m_BetRaiseBtnV.onClick.AddListener(OnBetRaiseClickV);
            m_BetMenuRootBtn.onClick.AddListener(OnBetMenuRootClick);
            m_BetMenuRootBtnV.onClick.AddListener(OnBetMenuRootClick);
        }

        /// <summary>
        /// Runs the same steps as Init. Calling both would attach every listener twice, and one
        /// click would then raise its event twice.
        /// </summary>
        internal void Initialize()
        {
            SetWinText(0);
            // 初始化 音效icon
            SetMusicIcon(!GameGlobalConfig.IsMusicOff());


            m_LevelEliminateAni.gameObject.SetActive(false);
            m_LevelEliminateAniV.gameObject.SetActive(false);

            m_BackBtn.onClick.AddListener(OnBackClick);
            m_BackBtnV.onClick.AddListener(OnBackClick);
            m_MusicBtn.onClick.AddListener(OnMusicClick);
            m_MusicBtnV.onClick.AddListener(OnMusicClick);
            m_RuleBtn.onClick.AddListener(OnRuleClick);
            m_RuleBtnV.onClick.AddListener(OnRuleClick);

            m_BetReduceBtn.onClick.AddListener(OnBetReduceClick);
            m_BetReduceBtnV.onClick.AddListener(OnBetReduceClickV);
            m_BetRaiseBtn.onClick.AddListener(OnBetRaiseClick);
            m_BetRaiseBtnV.onClick.AddListener(OnBetRaiseClickV);
            m_BetMenuRootBtn.onClick.AddListener(OnBetMenuRootClick);
            m_BetMenuRootBtnV.onClick.AddListener(OnBetMenuRootClick);
        }

        /// <summary>
        /// Does nothing when no one has subscribed.
        /// </summary>
        private void OnBackClick()
        {
            if (onBackEvent != null)
            {
                onBackEvent();
            }
        }
        /// <summary>
        /// The side and menu buttons lose all their listeners here, including any attached outside
        /// this class. The back, music and rule buttons lose only the handlers Init added.
        /// </summary>
        private void OnDestroy()
        {
            m_BackBtn.onClick.RemoveListener(OnBackClick);
            m_BackBtnV.onClick.RemoveListener(OnBackClick);
            m_MusicBtn.onClick.RemoveListener(OnMusicClick);
            m_MusicBtnV.onClick.RemoveListener(OnMusicClick);
            m_RuleBtn.onClick.RemoveListener(OnRuleClick);
            m_RuleBtnV.onClick.RemoveListener(OnRuleClick);

            _BetMenuButtons = null;
            _BetMenuButtonsV = null;
            m_BetReduceBtn.onClick.RemoveAllListeners();
            m_BetReduceBtnV.onClick.RemoveAllListeners();
            m_BetRaiseBtn.onClick.RemoveAllListeners();
            m_BetRaiseBtnV.onClick.RemoveAllListeners();
            m_BetMenuRootBtn.onClick.RemoveAllListeners();
            m_BetMenuRootBtnV.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Same steps as StopAllAnimations. Tweens are killed without completing, so objects keep
        /// whatever mid-tween position, scale or colour they had.
        /// </summary>
        internal void ResetAnimations()
        {
            _aniTwLst.ForEach(KillTweener);
            _aniTwLst.Clear();

            if (_winTextTw != null)
            {
                _winTextTw.Kill(false);
                _winTextTw = null;
            }
            m_LevelEliminateAni.Stop();
            m_LevelEliminateAniV.Stop();
            m_LevelEliminateAni.gameObject.SetActive(false);
            m_LevelEliminateAniV.gameObject.SetActive(false);
            m_RootForFreeTrigger.SetActive(false);
            m_RootForFreeTriggerV.SetActive(false);
            m_RootForFreeGameWin.SetActive(false);
            m_RootForFreeGameWinV.SetActive(false);
        }

        // 设置房间号
        internal void SetRoomIdText(string roomId)
        {
            // The vertical text copies the horizontal one. For example, "42" gives "Room: 42" on
            // both.
            m_RoomIdText.text = "Room: " + roomId; m_RoomIdTextV.text = m_RoomIdText.text;
        }

        /// <summary>
        /// Passes straight to SetGameState.
        /// </summary>
        internal void ApplyGameState(BirdsPartyProto.enGameState state, int level)
        {
            SetGameState(state, level);
        }

        /// <summary>
        /// Shows one level's parts and hides every other level with the hide colour. For example,
        /// level 3 shows index 2. A level of 0 or above the count matches no index and hides all.
        /// </summary>
        internal void SelectLevel(int level)
        {
            level--;
            for (int i = 0; i < m_ImageForLevel.Count; i++)
            {
                if (i == level)
                {
                    m_ImageForLevel[i].Show(); m_ImageForLevelV[i].Show();
                }
                else
                {
                    m_ImageForLevel[i].Hide(m_BGHideCol); m_ImageForLevelV[i].Hide(m_BGHideCol);
                }
            }

        }

        /// <summary>
        /// Same result as SetFreeGameCount.
        /// </summary>
        internal void SetFreeGameCountText(int current, int total)
        {
            m_FreeGameCurText.text = current.ToString(); m_FreeGameCurTextV.text = current.ToString();
            m_FreeGameTotalText.text = total.ToString(); m_FreeGameTotalTextV.text = total.ToString();
        }

        internal void SetFreeMultiText(int multi)
        {
            m_FreeMultiText.text = multi.ToString(); m_FreeMultiTextV.text = multi.ToString();
        }

        /// <summary>
        /// float.ToString uses the current culture, so 2.5 shows as "2.5" or "2,5" depending on it.
        /// </summary>
        internal void SetBetText(float bet)
        {
            m_BetText.text = bet.ToString(); m_BetTextV.text = m_BetText.text;
        }

        // 生成筹码按钮
        internal void BuildBetMenuButtons(int[] bets)
        {
            DeleteBetMenuButtons();
            if (bets == null || bets.Length == 0)
                return;
            if (m_BetMenuButtonPrefab == null)
                return;

            _BetMenuButtons = new Button[bets.Length];
            _BetMenuButtonsV = new Button[bets.Length];
            // Builds from the last bet to the first. The sibling index bets.Length − i gives
            // earlier bets higher slots: with 3 bets, i=2 asks for 1, i=1 for 2 and i=0 for 3.
            for (int i = bets.Length - 1; i >= 0; i--)
            {
                // Each pass has its own copy for the closure, so every button reports its own
                // position rather than the loop's final value.
                var index = i;
                GameObject goClone = GameObject.Instantiate(m_BetMenuButtonPrefab, m_BetMenuRoot.transform);
                goClone.name = index.ToString();
                goClone.SetActive(true);
                goClone.transform.localScale = Vector3.one;
                goClone.transform.SetSiblingIndex(bets.Length - index);
                var curBtn = goClone.GetComponent<Button>();
                // A clone without a Button is destroyed and its slot in _BetMenuButtons stays
                // null.
                if (curBtn == null)
                {
                    GameObject.Destroy(goClone);
                }
                else
                {
                    curBtn.onClick.AddListener(() => OnBetMenuButtonClick(index));
                    // The prefab needs a Text somewhere in its children, or setting the label
                    // throws.
                    curBtn.GetComponentInChildren<Text>().text = bets[i].ToString();
                    _BetMenuButtons[i] = curBtn;

                    // Without a vertical prefab, _BetMenuButtonsV keeps all its entries null.
                    if (m_BetMenuButtonPrefabV != null)
                    {
                        goClone = GameObject.Instantiate(m_BetMenuButtonPrefabV, m_BetMenuRootV.transform);
                        goClone.name = index.ToString();
                        goClone.SetActive(true);
                        goClone.transform.localScale = Vector3.one;
                        goClone.transform.SetSiblingIndex(bets.Length - index);
                        curBtn = goClone.GetComponent<Button>();
                        if (curBtn == null)
                        {
                            GameObject.Destroy(curBtn);
                        }
                        else
                        {
                            curBtn.onClick.AddListener(() => OnBetMenuButtonClick(index));
                            curBtn.GetComponentInChildren<Text>().text = bets[i].ToString();
                            _BetMenuButtonsV[i] = curBtn;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fades the old level's backgrounds from the show colour to the hide colour and the new
        /// level's the other way, over fBgColorChangeTime. Levels are 1-based, so a switch from 2
        /// to 3 uses indices 1 and 2.
        /// </summary>
        internal IEnumerator PlaySwitchLevel(int fromLevel, int toLevel)
        {
            _aniTwLst.AddRange(m_ImageForLevel[fromLevel - 1].TweenColor(m_BGShowCol, m_BGHideCol));
            _aniTwLst.AddRange(m_ImageForLevelV[fromLevel - 1].TweenColor(m_BGShowCol, m_BGHideCol));
            _aniTwLst.AddRange(m_ImageForLevel[toLevel - 1].TweenColor(m_BGHideCol, m_BGShowCol));
            _aniTwLst.AddRange(m_ImageForLevelV[toLevel - 1].TweenColor(m_BGHideCol, m_BGShowCol));
            // Waits the same time TweenBgColor uses, so the tweens are done when the list is
            // cleared.
            yield return new WaitForSeconds(GameGlobalConfig.fBgColorChangeTime);
            _aniTwLst.Clear();
        }

        /// <summary>
        /// Same sequence as FreeGameWinAnimation. The panel pops in over 1 s, the number counts
        /// from 0 to win over 2 s, it holds for 3 s and then hides, about 6 s in all.
        /// </summary>
        internal IEnumerator PlayFreeGameWin(long win)
        {
            // This also kills the win-text count-up and any tweens from other coroutines, but
            // those coroutines keep running.
            StopAllAnimations(); // 切换场景后 需要隐藏部分画面
            // 直接显示免费赢得提示
            m_RootForFreeGameWin.SetActive(true);
            m_RootForFreeGameWinV.SetActive(true);
            // 设置赢的钱 方式
            // 1 留空 然后逐渐开启Text
            m_FreeGameWinText.gameObject.SetActive(false);
            m_FreeGameWinTextV.gameObject.SetActive(false);
            m_FreeWinScaleRootRt.localScale = Vector3.zero;
            m_FreeWinScaleRootRtV.localScale = Vector3.zero;
            _aniTwLst.Add(m_FreeWinScaleRootRt.DOScale(Vector3.one, 1f));
            _aniTwLst.Add(m_FreeWinScaleRootRtV.DOScale(Vector3.one, 1f));

            // Matches the 1 s pop-in so the number appears once the panel is full size.
            yield return new WaitForSeconds(1f);

            m_FreeGameWinText.gameObject.SetActive(true);
            m_FreeGameWinTextV.gameObject.SetActive(true);
            m_FreeGameWinText.text = 0.ToString();
            m_FreeGameWinTextV.text = 0.ToString();
            _aniTwLst.Add(GameGlobalConfig.UpdateTextToValue(m_FreeGameWinText, 0, win, _freeWinTextJumpTime));
            _aniTwLst.Add(GameGlobalConfig.UpdateTextToValue(m_FreeGameWinTextV, 0, win, _freeWinTextJumpTime));
            yield return new WaitForSeconds(_freeWinTextJumpTime);

            // Cleared without killing because the count-up has had its full time.
            _aniTwLst.Clear();
            yield return new WaitForSeconds(3f);
            // 直接关闭免费赢得提示
            m_RootForFreeGameWin.SetActive(false);
            m_RootForFreeGameWinV.SetActive(false);
        }

        private void OnBetReduceClick()
        {
            ChangeBetBySide(-1);
        }

        private void OnBetReduceClickV()
        {
            ChangeBetBySide(-1);
        }

        private void OnBetRaiseClick()
        {
            ChangeBetBySide(1);
        }

        private void OnBetRaiseClickV()
        {
            ChangeBetBySide(1);
        }

        /// <summary>
        /// The vertical menu takes the opposite of the horizontal menu's state, so both end up open
        /// or both closed even if they had differed.
        /// </summary>
        private void OnBetMenuRootClick()
        {
            bool isActive = m_BetMenuRoot.activeSelf;
            m_BetMenuRoot.SetActive(!isActive);
            m_BetMenuRootV.SetActive(!isActive);
        }
        /// <summary>
        /// Both layouts open the same rule page after the click sound.
        /// </summary>
        private void OnRuleClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioBundleName.BIRDSPARTY_BUTTON_CLICL);
            UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE_VERTICAL, false);
        }

        /// <summary>
        /// Player mode shows the player roots and the bet menu button and enables the side bet
        /// buttons. View mode does the reverse. The menu toggle button's interactable state is left
        /// alone.
        /// </summary>
        internal void SetPlayerMode(bool isPlayer)
        {
            for (int i = 0; i < m_RootForPlayerMode.Length; i++)
            {
                m_RootForPlayerMode[i].SetActive(isPlayer);
                m_RootForPlayerModeV[i].SetActive(isPlayer);
            }
            for (int i = 0; i < m_RootForViewMode.Length; i++)
            {
                m_RootForViewMode[i].SetActive(!isPlayer);
                m_RootForViewModeV[i].SetActive(!isPlayer);
            }

            m_BetMenuButtonGo.SetActive(isPlayer);
            m_BetMenuButtonGoV.SetActive(isPlayer);
            m_BetReduceBtn.interactable = isPlayer;
            m_BetReduceBtnV.interactable = isPlayer;
            m_BetRaiseBtn.interactable = isPlayer;
            m_BetRaiseBtnV.interactable = isPlayer;
        }

        /// <summary>
        /// Passes straight to SetPlayerMode.
        /// </summary>
        internal void SetPlayMode(bool isPlayer)
        {
            SetPlayerMode(isPlayer);
        }

        /// <summary>
        /// Rebuilds the level display from scratch. It hides every level and both free roots, stops
        /// the light loops and shows the given level's parts, then colours and enables controls by
        /// state. States other than the three listed leave the level shown with the hide colour and
        /// the bet controls unchanged.
        /// </summary>
        internal void SetGameState(BirdsPartyProto.enGameState state, int level)
        {
            m_ImageForLevel.ForEach(HideLevel);
            m_ImageForLevelV.ForEach(HideLevelV);
            m_RootForFreeTrigger.SetActive(false);
            m_RootForFreeTriggerV.SetActive(false);
            m_RootForFreeGame.SetActive(false);
            m_RootForFreeGameV.SetActive(false);
            // Killing the old loops first keeps repeated calls from stacking rotations on the same
            // light.
            if (_freeMultiLightTw[0] != null)
            {
                _freeMultiLightTw[0].Kill(false);
                _freeMultiLightTw[0] = null;
            }
            if (_freeMultiLightTw[1] != null)
            {
                _freeMultiLightTw[1].Kill(false);
                _freeMultiLightTw[1] = null;
            }

            // Turns the chosen level's root back on after the blanket hide above. Its background
            // colour is still the hide colour until the switch sets it.
            ShowLevel(level);

            switch (state)
            {
                case BirdsPartyProto.enGameState.enGameState_Init:
                case BirdsPartyProto.enGameState.enGameState_In_CommonGame:
                    // Init and common play both colour the current level and enable betting.
                    m_ImageForLevel[level - 1].SetColor(m_BGShowCol);
                    m_ImageForLevelV[level - 1].SetColor(m_BGShowCol);
                    SetBetControlsInteractable(true);
                    break;
                case BirdsPartyProto.enGameState.enGameState_In_SmallGame:
                    // This constant is used directly as a 0-based list index, not as a level
                    // number.
                    m_ImageForLevel[GameGlobalConfig.FREE_LEVEL_IMAGE_INDEX].SetColor(m_BGShowCol);
                    m_ImageForLevelV[GameGlobalConfig.FREE_LEVEL_IMAGE_INDEX].SetColor(m_BGShowCol);
                    SetBetControlsInteractable(false);
                    m_RootForFreeGame.SetActive(true);
                    m_RootForFreeGameV.SetActive(true);

                    Vector3 rotateEnd = new Vector3(0f, 0f, 180);
                    // Resets the rotation so each run of the loop starts from zero.
                    m_FreeMulitTextLightRt.localRotation = Quaternion.Euler(Vector3.zero);
                    m_FreeMulitTextLightRtV.localRotation = Quaternion.Euler(Vector3.zero);
                    // Turns 0→180° in 3 s at constant speed. SetLoops(-1) repeats forever and,
                    // with DOTween's default restart loop, jumps back to 0 each time.
                    _freeMultiLightTw[0] = m_FreeMulitTextLightRt.DORotate(rotateEnd, 3f).SetEase(Ease.Linear).SetLoops(-1);
                    _freeMultiLightTw[1] = m_FreeMulitTextLightRtV.DORotate(rotateEnd, 3f).SetEase(Ease.Linear).SetLoops(-1);

                    break;
            }


        }

        /// <summary>
        /// Method group for List.ForEach, used on the horizontal list.
        /// </summary>
        private void HideLevel(ImageShowForLevel image)
        {
            image.Hide(m_BGHideCol);
        }

        /// <summary>
        /// Same as HideLevel, used on the vertical list.
        /// </summary>
        private void HideLevelV(ImageShowForLevel image)
        {
            image.Hide(m_BGHideCol);
        }

        /// <summary>
        /// Same result as SelectLevel. Show does not touch the background colour, so callers set it
        /// separately.
        /// </summary>
        internal void ShowLevel(int level)
        {
            level--;
            for (int i = 0; i < m_ImageForLevel.Count; i++)
            {
                if (i == level)
                {
                    m_ImageForLevel[i].Show(); m_ImageForLevelV[i].Show();
                }
                else
                {
                    m_ImageForLevel[i].Hide(m_BGHideCol); m_ImageForLevelV[i].Hide(m_BGHideCol);
                }
            }
        }

        /// <summary>
        /// For example, 2 and 5 give "2 / 5".
        /// </summary>
        internal void SetLevelInfo(int current, int total)
        {
            string info = string.Format("{0} / {1}", current, total);
            m_LevelInfoText.text = info;
            m_LevelInfoTextV.text = info;
        }

        internal void SetLevelInfoText(int current, int total)
        {
            SetLevelInfo(current, total);
        }

        /// <summary>
        /// Same result as SetFreeGameCountText.
        /// </summary>
        internal void SetFreeGameCount(int current, int total)
        {
            m_FreeGameCurText.text = current.ToString(); m_FreeGameCurTextV.text = current.ToString();
            m_FreeGameTotalText.text = total.ToString(); m_FreeGameTotalTextV.text = total.ToString();
        }

        internal void SetFreeMulti(int multi)
        {
            m_FreeMultiText.text = multi.ToString(); m_FreeMultiTextV.text = multi.ToString();
        }

        internal void SetBet(float bet)
        {
            m_BetText.text = bet.ToString(); m_BetTextV.text = m_BetText.text;
        }

        /// <summary>
        /// Builds one button per bet in each layout after clearing the old ones. Clicking a button
        /// raises onBetChangeByMenuEvent with its position in bets.
        /// </summary>
        internal void CreateBetMenuButtons(int[] bets)
        {
            DeleteBetMenuButtons();
            if (bets == null || bets.Length == 0)
                return;
            if (m_BetMenuButtonPrefab == null)
                return;

            _BetMenuButtons = new Button[bets.Length];
            _BetMenuButtonsV = new Button[bets.Length];
            for (int i = bets.Length - 1; i >= 0; i--)
            {
                var index = i;
                GameObject goClone = GameObject.Instantiate(m_BetMenuButtonPrefab, m_BetMenuRoot.transform);
                goClone.name = index.ToString();
                goClone.SetActive(true);
                goClone.transform.localScale = Vector3.one;
                goClone.transform.SetSiblingIndex(bets.Length - index);
                var curBtn = goClone.GetComponent<Button>();
                if (curBtn == null)
                {
                    GameObject.Destroy(goClone);
                }
                else
                {
                    curBtn.onClick.AddListener(() => OnBetMenuButtonClick(index));
                    curBtn.GetComponentInChildren<Text>().text = bets[i].ToString();
                    _BetMenuButtons[i] = curBtn;

                    if (m_BetMenuButtonPrefabV != null)
                    {
                        goClone = GameObject.Instantiate(m_BetMenuButtonPrefabV, m_BetMenuRootV.transform);
                        goClone.name = index.ToString();
                        goClone.SetActive(true);
                        goClone.transform.localScale = Vector3.one;
                        goClone.transform.SetSiblingIndex(bets.Length - index);
                        curBtn = goClone.GetComponent<Button>();
                        if (curBtn == null)
                        {
                            GameObject.Destroy(curBtn);
                        }
                        else
                        {
                            curBtn.onClick.AddListener(() => OnBetMenuButtonClick(index));
                            curBtn.GetComponentInChildren<Text>().text = bets[i].ToString();
                            _BetMenuButtonsV[i] = curBtn;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closes the menu on both layouts without changing any button's state.
        /// </summary>
        internal void HideBetMenu()
        {
            m_BetMenuRoot.gameObject.SetActive(false);
            m_BetMenuRootV.gameObject.SetActive(false);

        }

        internal void CloseBetMenu()
        {
            HideBetMenu();
        }

        /// <summary>
        /// Disabling also closes an open menu, and enabling does not reopen it.
        /// </summary>
        private void SetBetControlsInteractable(bool interactable)
        {
            m_BetMenuRootBtn.interactable = interactable;
            m_BetMenuRootBtnV.interactable = interactable;
            if (!interactable)
            {
                m_BetMenuRoot.SetActive(false);
                m_BetMenuRootV.SetActive(false);
            }
            m_BetReduceBtn.interactable = interactable;
            m_BetReduceBtnV.interactable = interactable;
            m_BetRaiseBtn.interactable = interactable;
            m_BetRaiseBtnV.interactable = interactable;
        }


        /// <summary>
        /// Collects every Button under each menu root, inactive ones included, and destroys each
        /// one that is not the template prefab. Destroy takes effect at the end of the frame, so
        /// old buttons are still children while a rebuild in the same call adds new ones.
        /// </summary>
        private void DeleteBetMenuButtons()
        {
            _BetMenuButtons = m_BetMenuRoot.GetComponentsInChildren<Button>(true);
            if (_BetMenuButtons != null)
            {
                for (int i = 0; i < _BetMenuButtons.Length; i++)
                {
                    if (_BetMenuButtons[i].gameObject != m_BetMenuButtonPrefab)
                        GameObject.Destroy(_BetMenuButtons[i].gameObject);
                }
            }
            // Leaves both arrays null until the next build fills them.
            _BetMenuButtons = null;
            _BetMenuButtonsV = m_BetMenuRootV.GetComponentsInChildren<Button>(true);
            if (_BetMenuButtonsV != null)
            {
                for (int i = 0; i < _BetMenuButtonsV.Length; i++)
                {
                    if (_BetMenuButtonsV[i].gameObject != m_BetMenuButtonPrefabV)
                        GameObject.Destroy(_BetMenuButtonsV[i].gameObject);
                }
            }
            _BetMenuButtonsV = null;
        }

        /// <summary>
        /// Same result as SetWinText.
        /// </summary>
        internal void SetWin(long win)
        {
            m_WinText.text = "WIN " + StringUtils.FormatBalanceStr(win); m_WinTextV.text = m_WinText.text;
        }

        /// <summary>
        /// Passes straight to TweenWinText.
        /// </summary>
        internal void TweenWin(long win)
        {
            TweenWinText(win);
        }

        /// <summary>
        /// Same sequence as FreeTriggerAnimation. The icon flies and grows for _freeMoveTime, then
        /// the trigger sprite animation and multiplier show for 3 s, and the root hides, about 4 s
        /// in all. position is for the horizontal layout and positionV for the vertical one.
        /// </summary>
        internal IEnumerator PlayFreeTrigger(int multi, Vector3 position, Vector3 positionV)
        {
            m_RootForFreeTrigger.SetActive(true);
            m_RootForFreeTriggerV.SetActive(true);
            // The gray marker and moving icon start at the same world position, and the marker
            // stays while the icon leaves.
            m_FreeTriggerGrayRt.position = position; m_FreeTriggerGrayRt.gameObject.SetActive(true);
            m_FreeTriggerGrayRtV.position = positionV; m_FreeTriggerGrayRtV.gameObject.SetActive(true);

            m_FreeTriggerMoveRt.position = position;
            m_FreeTriggerMoveRt.localScale = Vector3.one;
            m_FreeTriggerMoveRt.gameObject.SetActive(true);

            m_FreeTriggerMoveRtV.position = positionV;
            m_FreeTriggerMoveRtV.localScale = Vector3.one;
            m_FreeTriggerMoveRtV.gameObject.SetActive(true);

            m_FreeTriggerAni.gameObject.SetActive(false);
            m_FreeTriggerAniV.gameObject.SetActive(false);
            m_FreeTriggerText.gameObject.SetActive(false);
            m_FreeTriggerTextV.gameObject.SetActive(false);


            // The start is set in world space and the target is an anchored position, so the end
            // point depends only on _freemoveEndPst and the icon's anchors.
            _aniTwLst.Add(m_FreeTriggerMoveRt.DOAnchorPos(_freemoveEndPst, _freeMoveTime));
            _aniTwLst.Add(m_FreeTriggerMoveRt.DOScale(_freemoveEndScale, _freeMoveTime));

            _aniTwLst.Add(m_FreeTriggerMoveRtV.DOAnchorPos(_freemoveEndPst, _freeMoveTime));
            _aniTwLst.Add(m_FreeTriggerMoveRtV.DOScale(_freemoveEndScale, _freeMoveTime));
            // Waits the move time so the icon is hidden just as its tweens end.
            yield return new WaitForSeconds(_freeMoveTime);


            m_FreeTriggerMoveRt.gameObject.SetActive(false);
            m_FreeTriggerMoveRtV.gameObject.SetActive(false);
            m_FreeTriggerAni.gameObject.SetActive(true);
            m_FreeTriggerAni.PlayFromStartToEnd(true);
            m_FreeTriggerAniV.gameObject.SetActive(true);
            m_FreeTriggerAniV.PlayFromStartToEnd(true);

            m_FreeTriggerText.text = multi.ToString(); m_FreeTriggerTextV.text = m_FreeTriggerText.text;
            m_FreeTriggerText.gameObject.SetActive(true);
            m_FreeTriggerTextV.gameObject.SetActive(true);
            // Also fills the free-game multiplier text, so the free-game panel already shows the
            // value when it opens.
            m_FreeMultiText.text = m_FreeTriggerText.text;
            m_FreeMultiTextV.text = m_FreeTriggerText.text;
            yield return new WaitForSeconds(3f);

            _aniTwLst.Clear();
            m_RootForFreeTrigger.SetActive(false);
            m_RootForFreeTriggerV.SetActive(false);
        }

        /// <summary>
        /// Runs one level's elimination over duration seconds. The light turns 180° for the whole
        /// duration, and the light and sprite grow to 1.2, hold, then shrink to zero while the
        /// elimination sprite animation plays. For example, with duration 3, a scale time of 0.5
        /// and a stay time of 1, remaining is 1.5, so the animation stops 3 s after the start.
        /// </summary>
        internal IEnumerator PlayLevelEliminate(int level, float duration)
        {
            level--;
            float remaining = duration;
            // The rotation runs for the whole duration, across all the waits below.
            _aniTwLst.Add(m_ImageForLevel[level].m_LevelLightGo.transform.DOLocalRotate(new Vector3(0f, 0f, 180), duration, RotateMode.Fast));
            _aniTwLst.Add(m_ImageForLevelV[level].m_LevelLightGo.transform.DOLocalRotate(new Vector3(0f, 0f, 180), duration, RotateMode.Fast));

            _aniTwLst.Add(m_ImageForLevel[level].m_LevelLightGo.transform.DOScale(_lightMaxBig, GameGlobalConfig.fLevelLightScaleTime));
            _aniTwLst.Add(m_ImageForLevelV[level].m_LevelLightGo.transform.DOScale(_lightMaxBig, GameGlobalConfig.fLevelLightScaleTime));
            _aniTwLst.Add(m_ImageForLevel[level].m_LevelSpriteGo.transform.DOScale(_lightMaxBig, GameGlobalConfig.fLevelLightScaleTime));
            _aniTwLst.Add(m_ImageForLevelV[level].m_LevelSpriteGo.transform.DOScale(_lightMaxBig, GameGlobalConfig.fLevelLightScaleTime));
            // remaining ends as duration minus the scale and stay times. It is zero or negative
            // when duration is shorter than those two, and the last wait then ends almost at once.
            remaining -= GameGlobalConfig.fLevelLightScaleTime;
            yield return new WaitForSeconds(GameGlobalConfig.fLevelLightScaleTime);

            remaining -= GameGlobalConfig.fLevelLightStayTime;
            yield return new WaitForSeconds(GameGlobalConfig.fLevelLightStayTime);

            // The shrink has no wait of its own. It runs within the remaining wait alongside the
            // sprite animation.
            _aniTwLst.Add(m_ImageForLevel[level].m_LevelLightGo.transform.DOScale(Vector3.zero, GameGlobalConfig.fLevelLightScaleTime));
            _aniTwLst.Add(m_ImageForLevelV[level].m_LevelLightGo.transform.DOScale(Vector3.zero, GameGlobalConfig.fLevelLightScaleTime));
            _aniTwLst.Add(m_ImageForLevel[level].m_LevelSpriteGo.transform.DOScale(Vector3.zero, GameGlobalConfig.fLevelLightScaleTime));
            _aniTwLst.Add(m_ImageForLevelV[level].m_LevelSpriteGo.transform.DOScale(Vector3.zero, GameGlobalConfig.fLevelLightScaleTime));

            m_LevelEliminateAni.gameObject.SetActive(true);
            m_LevelEliminateAniV.gameObject.SetActive(true);
            m_LevelEliminateAni.PlayFromStartToEnd(true);
            m_LevelEliminateAniV.PlayFromStartToEnd(true);
            yield return new WaitForSeconds(remaining);
            m_LevelEliminateAni.Stop();
            m_LevelEliminateAniV.Stop();
            m_LevelEliminateAni.gameObject.SetActive(false);
            m_LevelEliminateAniV.gameObject.SetActive(false);
        }

        /// <summary>
        /// Passes straight to PlayLevelEliminate.
        /// </summary>
        internal IEnumerator LevelEliminateAnimation(int level, float duration)
        {
            return PlayLevelEliminate(level, duration);
        }

        /// <summary>
        /// Same steps as PlayFreeTrigger. It shows the multiplier on both the trigger text and the
        /// free-game text.
        /// </summary>
        internal IEnumerator FreeTriggerAnimation(int multi, Vector3 position, Vector3 positionV)
        {
            m_RootForFreeTrigger.SetActive(true);
            m_RootForFreeTriggerV.SetActive(true);
            m_FreeTriggerGrayRt.position = position; m_FreeTriggerGrayRt.gameObject.SetActive(true);
            m_FreeTriggerGrayRtV.position = positionV; m_FreeTriggerGrayRtV.gameObject.SetActive(true);

            m_FreeTriggerMoveRt.position = position;
            m_FreeTriggerMoveRt.localScale = Vector3.one;
            m_FreeTriggerMoveRt.gameObject.SetActive(true);

            m_FreeTriggerMoveRtV.position = positionV;
            m_FreeTriggerMoveRtV.localScale = Vector3.one;
            m_FreeTriggerMoveRtV.gameObject.SetActive(true);

            m_FreeTriggerAni.gameObject.SetActive(false);
            m_FreeTriggerAniV.gameObject.SetActive(false);
            m_FreeTriggerText.gameObject.SetActive(false);
            m_FreeTriggerTextV.gameObject.SetActive(false);


            _aniTwLst.Add(m_FreeTriggerMoveRt.DOAnchorPos(_freemoveEndPst, _freeMoveTime));
            _aniTwLst.Add(m_FreeTriggerMoveRt.DOScale(_freemoveEndScale, _freeMoveTime));

            _aniTwLst.Add(m_FreeTriggerMoveRtV.DOAnchorPos(_freemoveEndPst, _freeMoveTime));
            _aniTwLst.Add(m_FreeTriggerMoveRtV.DOScale(_freemoveEndScale, _freeMoveTime));
            yield return new WaitForSeconds(_freeMoveTime);


            m_FreeTriggerMoveRt.gameObject.SetActive(false);
            m_FreeTriggerMoveRtV.gameObject.SetActive(false);
            m_FreeTriggerAni.gameObject.SetActive(true);
            m_FreeTriggerAni.PlayFromStartToEnd(true);
            m_FreeTriggerAniV.gameObject.SetActive(true);
            m_FreeTriggerAniV.PlayFromStartToEnd(true);

            m_FreeTriggerText.text = multi.ToString(); m_FreeTriggerTextV.text = m_FreeTriggerText.text;
            m_FreeTriggerText.gameObject.SetActive(true);
            m_FreeTriggerTextV.gameObject.SetActive(true);
            m_FreeMultiText.text = m_FreeTriggerText.text;
            m_FreeMultiTextV.text = m_FreeTriggerText.text;
            yield return new WaitForSeconds(3f);

            _aniTwLst.Clear();
            m_RootForFreeTrigger.SetActive(false);
            m_RootForFreeTriggerV.SetActive(false);
        }

        /// <summary>
        /// Kills the coroutine tweens and the win count-up without completing them, and hides the
        /// elimination animation and the trigger and win panels. The small-game light loops keep
        /// running, and coroutines that are still waiting may show their panels again when they
        /// resume.
        /// </summary>
        internal void StopAllAnimations()
        {
            _aniTwLst.ForEach(KillTweener);
            _aniTwLst.Clear();
            if (_winTextTw != null)
            {
                _winTextTw.Kill(false);
                _winTextTw = null;
            }
            m_LevelEliminateAni.Stop();
            m_LevelEliminateAniV.Stop();
            m_LevelEliminateAni.gameObject.SetActive(false);
            m_LevelEliminateAniV.gameObject.SetActive(false);
            m_RootForFreeTrigger.SetActive(false);
            m_RootForFreeTriggerV.SetActive(false);
            m_RootForFreeGameWin.SetActive(false);
            m_RootForFreeGameWinV.SetActive(false);
        }

        /// <summary>
        /// Kills without completing, so the target keeps its current values.
        /// </summary>
        private static void KillTweener(Tweener tweener)
        {
            tweener.Kill(false);
        }

        /// <summary>
        /// Flips the global music setting. The icon child is shown while music is on.
        /// </summary>
        private void OnMusicClick()
        {
            if (GameGlobalConfig.IsMusicOff())
            {
                GameGlobalConfig.SetMusicOn(true);
                SetMusicIcon(true);
            }
            else
            {
                GameGlobalConfig.SetMusicOn(false);
                SetMusicIcon(false);
            }
        }

        /// <summary>
        /// Toggles each music button's second child. A button with fewer than two children throws,
        /// which is caught and logged. If the horizontal button throws, the vertical one is not
        /// updated.
        /// </summary>
        private void SetMusicIcon(bool show)
        {
            try
            {
                m_MusicBtn.transform.GetChild(1).gameObject.SetActive(show);
                m_MusicBtnV.transform.GetChild(1).gameObject.SetActive(show);
            }
            catch (System.Exception exception)
            {
                Debug.LogError("change mute button image error ." + exception.Message);
            }
        }

        /// <summary>
        /// Forwards the bet's position, and does nothing with no subscriber.
        /// </summary>
        private void OnBetMenuButtonClick(int index)
        {
            if (onBetChangeByMenuEvent != null)
            {
                onBetChangeByMenuEvent(index);
            }
        }

        private void ChangeBetBySide(int step)
        {
            if (onBetChangeBySideBtnEvent != null)
            {
                onBetChangeBySideBtnEvent(step);
            }
        }

        /// <summary>
        /// DOTween setter that rewrites both win texts on every tween step.
        /// </summary>
        private void OnWinTextTweenUpdate(long value)
        {
            SetWinText(value);
        }

        /// <summary>
        /// For example, 1024 gives "Periode: 1024" on both layouts.
        /// </summary>
        internal void SetPeriodeId(long periodeId)
        {
            m_PeriodeIdText.text = "Periode: " + periodeId.ToString(); m_PeriodeIdTextV.text = m_PeriodeIdText.text;
        }

        internal void SetPeriodeIdText(long periodeId)
        {
            SetPeriodeId(periodeId);
        }

        internal void SetRoomId(string roomId)
        {
            m_RoomIdText.text = "Room: " + roomId; m_RoomIdTextV.text = m_RoomIdText.text;
        }

        /// <summary>
        /// The "WIN " prefix is four characters long, which TweenWinText relies on when it parses
        /// this text back.
        /// </summary>
        internal void SetWinText(long win)
        {
            m_WinText.text = "WIN " + StringUtils.FormatBalanceStr(win); m_WinTextV.text = m_WinText.text;
        }

        /// <summary>
        /// Counts the win display from its current value up or down to win over fWinCountUpTime.
        /// Any running count-up is killed first, so a new call starts from the number on screen.
        /// </summary>
        internal void TweenWinText(long win)
        {
            if (_winTextTw != null)
                _winTextTw.Kill(false);
            // Reads the start value back from the screen. It drops "WIN " and commas, so "WIN
            // 1,250" parses to 1250. If the parse fails, TryParse leaves from at 0 and the count
            // starts from zero.
            StringBuilder current = new StringBuilder(m_WinText.text);
            current.Remove(0, 4);
            current.Replace(",", string.Empty);
            long from = 0;
            long.TryParse(current.ToString(), out from);
            // The getter returns the captured start value. OnKill clears _winTextTw whether the
            // tween is killed early or, under DOTween's default auto-kill, after it completes.
            _winTextTw = DOTween.To(() => from, OnWinTextTweenUpdate, win, GameGlobalConfig.fWinCountUpTime).OnKill(OnWinTextTweenKill);
        }

        private void OnWinTextTweenKill()
        {
            _winTextTw = null;
        }


        /// <summary>
        /// Parts of one level's display: its background images, a root object, a level sprite and a
        /// light. The light is reset to zero scale on Show and is grown only by PlayLevelEliminate.
        /// </summary>
        [System.Serializable]
        public class ImageShowForLevel
        {
            public List<Image> m_BgImg;
            public GameObject m_LevelRootGo;
            public GameObject m_LevelSpriteGo;
            public GameObject m_LevelLightGo;

            // 设置某组件 隐藏
            public void Hide(Color color)
            {
                // With the default hide colour this makes the backgrounds fully transparent.
                m_BgImg.ForEach((img) => img.color = color);

                if (m_LevelRootGo != null)
                {
                    m_LevelRootGo.gameObject.SetActive(false);
                }
            }

            public void SetColor(Color color)
            {
                m_BgImg.ForEach((img) => img.color = color);
            }

            /// <summary>
            /// Activates the root and sprite and resets their transforms. The light is left at zero
            /// scale and rotation, so it stays invisible until elimination grows it. Background
            /// colours are not changed.
            /// </summary>
            public void Show()
            {
                if (m_LevelRootGo != null)
                {
                    m_LevelRootGo.gameObject.SetActive(true);
                }
                if (m_LevelSpriteGo != null)
                {
                    m_LevelSpriteGo.SetActive(true);
                    m_LevelSpriteGo.transform.localScale = Vector3.one;
                }
                if (m_LevelLightGo != null)
                {
                    m_LevelLightGo.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    m_LevelLightGo.transform.localScale = Vector3.zero;
                }
            }

            /// <summary>
            /// Passes straight to SetColor.
            /// </summary>
            public void SetBgColor(Color color)
            {
                SetColor(color);
            }

            /// <summary>
            /// Passes straight to Show.
            /// </summary>
            public void ShowParts()
            {
                Show();
            }

            /// <summary>
            /// Same result as Hide.
            /// </summary>
            public void HideWithColor(Color color)
            {
                m_BgImg.ForEach((img) => img.color = color);
                if (m_LevelRootGo != null)
                {
                    m_LevelRootGo.gameObject.SetActive(false);
                }
            }

            /// <summary>
            /// Snaps each background to from, then tweens it to to over fBgColorChangeTime, so the
            /// fade starts at from whatever the current colour is. It returns one tween per image,
            /// and an empty image list gives an empty array.
            /// </summary>
            public Tweener[] TweenBgColor(Color from, Color to)
            {
                Tweener[] tweeners = new Tweener[m_BgImg.Count];
                for (int i = 0; i < m_BgImg.Count; i++)
                {
                    m_BgImg[i].color = from;
                    tweeners[i] = m_BgImg[i].DOColor(to, GameGlobalConfig.fBgColorChangeTime);
                }
                return tweeners;
            }

            /// <summary>
            /// Passes straight to TweenBgColor.
            /// </summary>
            public Tweener[] TweenColor(Color from, Color to)
            {
                return TweenBgColor(from, to);
            }
        }



        /// <summary>
        /// Same fade as PlaySwitchLevel, with both levels converted to 0-based indices first. For
        /// example, 1→2 fades index 0 out and index 1 in.
        /// </summary>
        internal IEnumerator SwitchLevelAnimation(int fromLevel, int toLevel)
        {
            fromLevel--;
            toLevel--;
            _aniTwLst.AddRange(m_ImageForLevel[fromLevel].TweenColor(m_BGShowCol, m_BGHideCol));
            _aniTwLst.AddRange(m_ImageForLevelV[fromLevel].TweenColor(m_BGShowCol, m_BGHideCol));
            _aniTwLst.AddRange(m_ImageForLevel[toLevel].TweenColor(m_BGHideCol, m_BGShowCol));
            _aniTwLst.AddRange(m_ImageForLevelV[toLevel].TweenColor(m_BGHideCol, m_BGShowCol));
            // The tweens are finished after this wait, so the list is cleared without killing
            // them.
            yield return new WaitForSeconds(GameGlobalConfig.fBgColorChangeTime);
            _aniTwLst.Clear();
        }

        /// <summary>
        /// Same 6-second sequence as PlayFreeGameWin. Stopping everything first also kills other
        /// coroutines' tweens and the win count-up.
        /// </summary>
        internal IEnumerator FreeGameWinAnimation(long win)
        {
            StopAllAnimations();
            // 直接显示免费赢得提示
            m_RootForFreeGameWin.SetActive(true);
            m_RootForFreeGameWinV.SetActive(true);
            // 设置赢的钱 方式
            // 1 留空 然后逐渐开启Text
            m_FreeGameWinText.gameObject.SetActive(false);
            m_FreeGameWinTextV.gameObject.SetActive(false);
            m_FreeWinScaleRootRt.localScale = Vector3.zero;
            m_FreeWinScaleRootRtV.localScale = Vector3.zero;
            _aniTwLst.Add(m_FreeWinScaleRootRt.DOScale(Vector3.one, 1f));
            _aniTwLst.Add(m_FreeWinScaleRootRtV.DOScale(Vector3.one, 1f));

            yield return new WaitForSeconds(1f);

            m_FreeGameWinText.gameObject.SetActive(true);
            m_FreeGameWinTextV.gameObject.SetActive(true);
            m_FreeGameWinText.text = 0.ToString();
            m_FreeGameWinTextV.text = 0.ToString();
            // The panel is full size by now. Both counters start at 0 and reach win after
            // _freeWinTextJumpTime.
            _aniTwLst.Add(GameGlobalConfig.UpdateTextToValue(m_FreeGameWinText, 0, win, _freeWinTextJumpTime));
            _aniTwLst.Add(GameGlobalConfig.UpdateTextToValue(m_FreeGameWinTextV, 0, win, _freeWinTextJumpTime));
            yield return new WaitForSeconds(_freeWinTextJumpTime);

            // The count-up has had its full time, so the list is cleared before the 3 s hold and
            // the panel closes.
            _aniTwLst.Clear();
            yield return new WaitForSeconds(3f);
            // 直接关闭免费赢得提示
            m_RootForFreeGameWin.SetActive(false);
            m_RootForFreeGameWinV.SetActive(false);
        }
    }
}
