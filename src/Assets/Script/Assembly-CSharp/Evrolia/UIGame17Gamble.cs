/*
 * Drives a card gamble screen laid out twice, horizontally and vertically, and writes most texts,
 * sprites and animator calls to both sets of inspector references when they are assigned. Suit and
 * color buttons send the player's pick to UIGame17Root.idm(). The internal methods are the entry
 * points for showing history, revealing cards and updating amounts. Cards are revealed from slot 4
 * downward through _curShowIndex, which OnEnable and UpdateCardAni reset to 4 and
 * PlayGambleCardAni moves down. An idle deadline in _fLastPlayerDoTime triggers collect
 * automatically when it passes. Running count-up tweens are tracked in _tweenerLst so that
 * StopAllTween can cancel them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game17New;
using DG.Tweening;


namespace Evrolia
{
    /// <summary>
    /// Unity calls OnEnable, OnDisable and Update on this component, and the serialized fields
    /// below are assigned in the inspector.
    /// </summary>
    internal sealed class UIGame17Gamble : MonoBehaviour
    {


        /// <summary>
        /// Horizontal layout references. Most methods skip any that are null. m_CardImg and
        /// m_CardAni are indexed by the same slot number in UpdateCardAni and PlayGambleCardAni
        /// without a null check, so those two methods expect both arrays to be assigned.
        /// </summary>
        [Header("Horizontal")]

        [Space(10f)]
        [SerializeField]
        private GameObject m_GambleWinRoot;
        [SerializeField]
        private GameObject m_OnlyPlayerHaveRoot;

        [SerializeField]
        private Button m_GambleRedButton;
        [SerializeField]
        private Button m_GambleBlackButton;
        [SerializeField]
        private Button m_GambleHongButton;
        [SerializeField]
        private Button m_GambleFangButton;
        [SerializeField]
        private Button m_GambleMeiButton;
        [SerializeField]
        private Button m_GambleHeiButton;
        [SerializeField]
        private Button m_GambleLeaveButton;
        [SerializeField]
        private Text m_GambleAmountText;
        [SerializeField]
        private Text m_GambleSuitToWinText;
        [SerializeField]
        private Text m_GambleColorToWinText;
        [SerializeField]
        private Text m_GambleLeaveWinText;
        /// <summary>
        /// Past-result slots. UpdateHistoryGamble fills them newest-first, so element 0 shows the
        /// last entry of the array it is given.
        /// </summary>
        [SerializeField]
        private Image[] m_HistoryImg;
        /// <summary>
        /// Card face per slot. Reveals go into slot 4 first and then move down toward slot 0.
        /// </summary>
        [SerializeField]
        private Image[] m_CardImg;
        [SerializeField]
        private Animator[] m_CardAni;

        /// <summary>
        /// Vertical counterparts. When assigned, they receive the same sprite, text and animator
        /// calls at the same indices as the horizontal ones, so their card arrays must be at least
        /// as long as m_CardImg.
        /// </summary>
        [Header("Vertical")]

        [Space(10f)]
        [SerializeField]
        private GameObject m_GambleWinRootV;
        [SerializeField]
        private GameObject m_OnlyPlayerHaveRootV;

        [SerializeField]
        private Button m_GambleRedButtonV;
        [SerializeField]
        private Button m_GambleBlackButtonV;
        [SerializeField]
        private Button m_GambleHongButtonV;
        [SerializeField]
        private Button m_GambleFangButtonV;
        [SerializeField]
        private Button m_GambleMeiButtonV;
        [SerializeField]
        private Button m_GambleHeiButtonV;
        [SerializeField]
        private Button m_GambleLeaveButtonV;
        [SerializeField]
        private Text m_GambleAmountTextV;
        [SerializeField]
        private Text m_GambleSuitToWinTextV;
        [SerializeField]
        private Text m_GambleColorToWinTextV;
        [SerializeField]
        private Text m_GambleLeaveWinTextV;
        [SerializeField]
        private Image[] m_HistoryImgV;
        [SerializeField]
        private Image[] m_CardImgV;
        [SerializeField]
        private Animator[] m_CardAniV;

        [Header("Resource")]

        [Space(10f)]
        [SerializeField]
        private Sprite[] m_HistorySpt;
        /// <summary>
        /// Card faces ordered so that the sprite index equals place * 4 + run, as computed in
        /// FindCarImgBySvr.
        /// </summary>
        [SerializeField]
        private Sprite[] m_CardSpt;

        /// <summary>
        /// Slot that the next revealed card goes into. It starts at 4 and counts down; when it
        /// falls outside the m_CardImg range, PlayGambleCardAni does nothing.
        /// </summary>
        private int _curShowIndex;


        /// <summary>
        /// Resets the screen each time it becomes active: every card animator gets BackDefalut set
        /// to true, the reveal slot goes back to 4, the idle deadline is armed, button handlers are
        /// attached and the win panel is hidden. Handlers are added here and removed in OnDisable,
        /// so repeated enable/disable cycles do not stack duplicate listeners.
        /// </summary>
        void OnEnable()
        {
            if (m_CardAni != null)
            {
                for (int t = 0; t < m_CardAni.Length; t++)
                {
                    m_CardAni[t].SetBool("BackDefalut", true);
                }
            }
            if(m_CardAniV != null)
            {
                for (int t = 0; t < m_CardAniV.Length; t++)
                {
                    m_CardAniV[t].SetBool("BackDefalut", true);
                }
            }

            _curShowIndex = 4;
            // Arms automatic collect. Because realtimeSinceStartup is used, a changed
            // Time.timeScale does not stretch the wait.
            _fLastPlayerDoTime = Time.realtimeSinceStartup + Game17Constant.WAIT_FOR_OPERATION_TIME;

            if (m_GambleRedButton != null)
            {
                m_GambleRedButton.onClick.AddListener(OnSuitSeclRedClick);
            }
            if (m_GambleRedButtonV != null)
            {
                m_GambleRedButtonV.onClick.AddListener(OnSuitSeclRedButtonVClick);
            }
            if (m_GambleBlackButton != null)
            {
                m_GambleBlackButton.onClick.AddListener(OnSuitSeclBlackClick);
            }
            if (m_GambleBlackButtonV != null)
            {
                m_GambleBlackButtonV.onClick.AddListener(OnSuitSeclBlackButtonVClick);
            }
            if (m_GambleHeiButton != null)
            {
                m_GambleHeiButton.onClick.AddListener(OnSuitSeclHeiTaoClick);
            }
            if (m_GambleHeiButtonV != null)
            {
                m_GambleHeiButtonV.onClick.AddListener(OnSuitSeclHeiTaoButtonVClick);
            }
            if (m_GambleHongButton != null)
            {
                m_GambleHongButton.onClick.AddListener(OnSuitSeclHongXinClick);
            }
            if (m_GambleHongButtonV != null)
            {
                m_GambleHongButtonV.onClick.AddListener(OnSuitSeclHongXinButtonVClick);
            }
            if (m_GambleMeiButton != null)
            {
                m_GambleMeiButton.onClick.AddListener(OnSuitSeclMeiHuaClick);
            }
            if (m_GambleMeiButtonV != null)
            {
                m_GambleMeiButtonV.onClick.AddListener(OnSuitSeclMeiHuaButtonVClick);
            }
            if (m_GambleFangButton != null)
            {
                m_GambleFangButton.onClick.AddListener(OnSuitSeclFangKuaiClick);
            }
            if (m_GambleFangButtonV != null)
            {
                m_GambleFangButtonV.onClick.AddListener(OnSuitSeclFangKuaiButtonVClick);
            }
            // Both leave buttons share a single handler, so the two layouts behave the same.
            if (m_GambleLeaveButton != null)
            {
                m_GambleLeaveButton.onClick.AddListener(OnLeaveButtonClick);
            }
            if (m_GambleLeaveButtonV != null)
            {
                m_GambleLeaveButtonV.onClick.AddListener(OnLeaveButtonClick);
            }

            HideGambleWin();
        }
        /// <summary>
        /// Sets the deadline to the -1 sentinel so Update stops firing, then drops the listeners
        /// added in OnEnable. RemoveAllListeners clears only listeners added from code, not ones
        /// wired up in the inspector.
        /// </summary>
        void OnDisable()
        {
            _fLastPlayerDoTime = -1;

            if (m_GambleRedButton != null)
            {
                m_GambleRedButton.onClick.RemoveAllListeners();
            }
            if (m_GambleRedButtonV != null)
            {
                m_GambleRedButtonV.onClick.RemoveAllListeners();
            }
            if (m_GambleBlackButton != null)
            {
                m_GambleBlackButton.onClick.RemoveAllListeners();
            }
            if (m_GambleBlackButtonV != null)
            {
                m_GambleBlackButtonV.onClick.RemoveAllListeners();
            }
            if (m_GambleHeiButton != null)
            {
                m_GambleHeiButton.onClick.RemoveAllListeners();
            }
            if (m_GambleHeiButtonV != null)
            {
                m_GambleHeiButtonV.onClick.RemoveAllListeners();
            }
            if (m_GambleHongButton != null)
            {
                m_GambleHongButton.onClick.RemoveAllListeners();
            }
            if (m_GambleHongButtonV != null)
            {
                m_GambleHongButtonV.onClick.RemoveAllListeners();
            }
            if (m_GambleMeiButton != null)
            {
                m_GambleMeiButton.onClick.RemoveAllListeners();
            }
            if (m_GambleMeiButtonV != null)
            {
                m_GambleMeiButtonV.onClick.RemoveAllListeners();
            }
            if (m_GambleFangButton != null)
            {
                m_GambleFangButton.onClick.RemoveAllListeners();
            }
            if (m_GambleFangButtonV != null)
            {
                m_GambleFangButtonV.onClick.RemoveAllListeners();
            }
            if (m_GambleLeaveButton != null)
            {
                m_GambleLeaveButton.onClick.RemoveAllListeners();
            }
            if (m_GambleLeaveButtonV != null)
            {
                m_GambleLeaveButtonV.onClick.RemoveAllListeners();
            }
        }

        /// <summary>
        /// Real-time deadline for automatic collect, or -1 when disarmed.
        /// </summary>
        private float _fLastPlayerDoTime = -1;
        void Update()
        {
            // Example: with a deadline of 110, the first frame after time 110 calls collect and
            // moves the deadline to 130. Collect then repeats every 20 seconds until
            // PlayGambleCardAni rearms it or OnDisable disarms it.
            if (_fLastPlayerDoTime != -1 && _fLastPlayerDoTime < Time.realtimeSinceStartup)
            {
                UIGame17Root.idm().OnCollectClick();
                _fLastPlayerDoTime = Time.realtimeSinceStartup + 20f;
            }
        }

        /// <summary>
        /// Works as a two-step toggle: a press while statistics are hidden opens them, and a press
        /// while they are showing collects. That state is queried from UIGame17Root, not kept here.
        /// </summary>
        private void OnLeaveButtonClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_CLICK));
            if (UIGame17Root.idm().IsStatisticsShow())
            {
                UIGame17Root.idm().OnCollectClick();
            }
            else
            {
                UIGame17Root.idm().OnStatisticsShow();
            }
        }

        /// <summary>
        /// Each suit or color handler, horizontal or vertical, only maps its button to an eCard
        /// value and goes through OnResultToSerClick.
        /// </summary>
        private void OnSuitSeclMeiHuaClick()
        {
            OnResultToSerClick(eCard.enCardSelect_MEIHUA);
        }

        private void OnSuitSeclFangKuaiClick()
        {
            OnResultToSerClick(eCard.enCardSelect_FANGKUAI);
        }
        private void OnSuitSeclHeiTaoClick()
        {
            OnResultToSerClick(eCard.enCardSelect_HEITAO);
        }

        private void OnSuitSeclHongXinClick()
        {
            OnResultToSerClick(eCard.enCardSelect_HONGXIN);
        }

        private void OnSuitSeclBlackClick()
        {
            OnResultToSerClick(eCard.enCardSelect_BLACK);
        }

        private void OnSuitSeclRedClick()
        {
            OnResultToSerClick(eCard.enCardSelect_RED);
        }

        /// <summary>
        /// Plays the click sound, then reports the choice. Turning the resulting card is done
        /// separately by PlayGambleCardAni.
        /// </summary>
        private void OnResultToSerClick(eCard _eCard)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_CLICK));
            UIGame17Root.idm().OnGamblePlayerChooseResult(_eCard);
        }

        private void OnSuitSeclMeiHuaButtonVClick()
        {
            OnResultToSerClick(eCard.enCardSelect_MEIHUA);
        }

        private void OnSuitSeclFangKuaiButtonVClick()
        {
            OnResultToSerClick(eCard.enCardSelect_FANGKUAI);
        }
        private void OnSuitSeclHeiTaoButtonVClick()
        {
            OnResultToSerClick(eCard.enCardSelect_HEITAO);
        }

        private void OnSuitSeclHongXinButtonVClick()
        {
            OnResultToSerClick(eCard.enCardSelect_HONGXIN);
        }

        private void OnSuitSeclBlackButtonVClick()
        {
            OnResultToSerClick(eCard.enCardSelect_BLACK);
        }



        private void OnSuitSeclRedButtonVClick()
        {
            OnResultToSerClick(eCard.enCardSelect_RED);
        }

        /// <summary>
        /// Shows the win panel in both layouts together. OnEnable hides it again through
        /// HideGambleWin.
        /// </summary>
        internal void ShowGambleWin()
        {
            if (m_GambleWinRoot != null)
            {
                m_GambleWinRoot.SetActive(true);
            }
            if (m_GambleWinRootV != null)
            {
                m_GambleWinRootV.SetActive(true);
            }
        }

        internal void HideGambleWin()
        {
            if (m_GambleWinRoot != null)
            {
                m_GambleWinRoot.SetActive(false);
            }
            if (m_GambleWinRootV != null)
            {
                m_GambleWinRootV.SetActive(false);
            }
        }

        /// <summary>
        /// Sets both layouts' root to the same visibility.
        /// </summary>
        internal void ShowOnlyPlayerHaveRoot(bool _bShow)
        {
            if (m_OnlyPlayerHaveRoot != null)
            {
                m_OnlyPlayerHaveRoot.SetActive(_bShow);
            }
            if (m_OnlyPlayerHaveRootV != null)
            {
                m_OnlyPlayerHaveRootV.SetActive(_bShow);
            }
        }

        /// <summary>
        /// Shows past results newest-first. A null array hides every slot in both layouts.
        /// Otherwise a reversed copy is written into the slots, and slots beyond its length are
        /// hidden. If m_HistoryImg is unassigned, the method returns at once and the vertical slots
        /// are not touched either.
        /// </summary>
        internal void UpdateHistoryGamble(int[] _Slot)
        {
            if (m_HistoryImg == null)
            {
                return;
            }
            if (_Slot == null)
            {
                for (int t = 0; t < m_HistoryImg.Length; t++)
                {
                    m_HistoryImg[t].gameObject.SetActive(false);
                }
                if (m_HistoryImgV != null)
                {
                    for (int t = 0; t < m_HistoryImgV.Length; t++)
                    {
                        m_HistoryImgV[t].gameObject.SetActive(false);
                    }
                }
                return;
            }
            // Cloned so that the reversal below leaves the caller's array untouched.
            int[] _cur_result_arr = _Slot.Clone() as int[];

            // In-place reversal. With length 4 it swaps positions (0,3) and (1,2), then at i=2 j
            // is 1 and the loop stops. With length 5 the middle element stays at position 2.
            for (int i = 0; i < _cur_result_arr.Length; ++i)
            {
                int j = _cur_result_arr.Length - 1 - i;
                if (j <= i)
                {
                    break;
                }
                int tmp = _cur_result_arr[i];
                _cur_result_arr[i] = _cur_result_arr[j];
                _cur_result_arr[j] = tmp;
            }

            // Only as many entries as there are slots are shown. Example: {0,1,2} becomes {2,1,0};
            // with two slots, sprites 2 and 1 are shown and 0 is dropped.
            int _iMin = Mathf.Min(_cur_result_arr.Length, m_HistoryImg.Length);
            for (int i = 0; i < _iMin; i++)
            {
                m_HistoryImg[i].sprite = m_HistorySpt[_cur_result_arr[i]];
                m_HistoryImg[i].gameObject.SetActive(true);
            }
            for (int i = _iMin; i < m_HistoryImg.Length; i++)
            {
                m_HistoryImg[i].gameObject.SetActive(false);
            }
            // The vertical slots get the same reversed data, clipped to their own length.
            if (m_HistoryImgV != null)
            {
                _iMin = Mathf.Min(_cur_result_arr.Length, m_HistoryImgV.Length);
                for (int i = 0; i < _iMin; i++)
                {
                    m_HistoryImgV[i].sprite = m_HistorySpt[_cur_result_arr[i]];
                    m_HistoryImgV[i].gameObject.SetActive(true);
                }
                for (int i = _iMin; i < m_HistoryImgV.Length; i++)
                {
                    m_HistoryImgV[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The Set* methods write the formatted value at once with no animation. The matching
        /// Update* methods further down animate toward the value instead.
        /// </summary>
        internal void SetHaveAmount(long _HaveAmount)
        {
            if (m_GambleAmountText != null)
            {
                m_GambleAmountText.text = StringUtils.FormatBalanceStr(_HaveAmount);
            }
            if (m_GambleAmountTextV != null)
            {
                m_GambleAmountTextV.text = StringUtils.FormatBalanceStr(_HaveAmount);
            }
        }

        internal void SetGambleSuitToWin(long _WinAmount)
        {
            if (m_GambleSuitToWinText != null)
            {
                m_GambleSuitToWinText.text = StringUtils.FormatBalanceStr(_WinAmount);
            }
            if (m_GambleSuitToWinTextV != null)
            {
                m_GambleSuitToWinTextV.text = StringUtils.FormatBalanceStr(_WinAmount);
            }
        }

        internal void SetGambleColorToWin(long _WinAmount)
        {
            if (m_GambleColorToWinText != null)
            {
                m_GambleColorToWinText.text = StringUtils.FormatBalanceStr(_WinAmount);
            }
            if (m_GambleColorToWinTextV != null)
            {
                m_GambleColorToWinTextV.text = StringUtils.FormatBalanceStr(_WinAmount);
            }
        }

        internal void SetGambleLeaveWin(long _CurWinAmount)
        {
            if (m_GambleLeaveWinText != null)
            {
                m_GambleLeaveWinText.text = StringUtils.FormatBalanceStr(_CurWinAmount);
            }
            if (m_GambleLeaveWinTextV != null)
            {
                m_GambleLeaveWinTextV.text = StringUtils.FormatBalanceStr(_CurWinAmount);
            }
        }

        /// <summary>
        /// Redraws known cards in one pass, starting again at slot 4 and moving down one slot per
        /// value. Animators are played at normalized time 1, which jumps to the end of the turn so
        /// each face shows without the flip. The loop stops at the end of CardValue or after slot
        /// 0, whichever comes first. Example: three values fill slots 4, 3 and 2 and leave
        /// _curShowIndex at 1 for the next gamble card.
        /// </summary>
        internal void UpdateCardAni(int[] CardValue)
        {
            if (CardValue == null)
            {
                return;
            }
            _curShowIndex = 4;
            // The bound is checked against m_CardImg only, so m_CardAni and the vertical arrays
            // are indexed on the assumption that they are at least as long.
            for (int i = 0; i < CardValue.Length && 0 <= _curShowIndex && _curShowIndex < m_CardImg.Length; i++)
            {
                m_CardImg[_curShowIndex].sprite = FindCarImgBySvr(CardValue[i]);
                if (m_CardImgV != null)
                {
                    // The vertical card reuses the sprite just looked up instead of searching the
                    // table a second time.
                    m_CardImgV[_curShowIndex].sprite = m_CardImg[_curShowIndex].sprite;
                }
                // BackDefalut was set to true in OnEnable. It is cleared for each slot that is
                // revealed.
                m_CardAni[_curShowIndex].SetBool("BackDefalut", false);
                m_CardAni[_curShowIndex].Play(_aniName, 0, 1);
                if (m_CardAniV != null)
                {
                    m_CardAniV[_curShowIndex].SetBool("BackDefalut", false);
                    m_CardAniV[_curShowIndex].Play(_aniName, 0, 1);
                }
                _curShowIndex--;
            }
        }

        /// <summary>
        /// Animator state name, played on layer 0 by both reveal paths.
        /// </summary>
        private string _aniName = "DragonsTurnCard";
        /// <summary>
        /// Turns one new card into the current slot with the full flip from normalized time 0, then
        /// moves the slot down, rearms the idle deadline and plays the turn sound. When no slot is
        /// left it returns before any of that, so the deadline is not rearmed. Example: after
        /// UpdateCardAni filled slots 4 and 3, this call fills slot 2.
        /// </summary>
        internal void PlayGambleCardAni(eCard seclResult, int nTurnCard)
        {
            if (_curShowIndex < 0 || _curShowIndex >= m_CardImg.Length)
            {
                return;
            }
            m_CardImg[_curShowIndex].sprite = FindCarImgBySvr(nTurnCard);
            if (m_CardImgV != null)
            {
                m_CardImgV[_curShowIndex].sprite = m_CardImg[_curShowIndex].sprite;
            }
            m_CardAni[_curShowIndex].SetBool("BackDefalut", false);
            m_CardAni[_curShowIndex].Play(_aniName, 0, 0);
            if (m_CardAniV != null)
            {
                m_CardAniV[_curShowIndex].SetBool("BackDefalut", false);
                m_CardAniV[_curShowIndex].Play(_aniName, 0, 0);
            }
            // Moving the slot down here makes the next call reveal into the slot to the left of
            // this one.
            _curShowIndex--;
            _fLastPlayerDoTime = Time.realtimeSinceStartup + Game17Constant.WAIT_FOR_OPERATION_TIME;
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_GAMBLE_TURN));
        }


        /// <summary>
        /// Lookup table for server card values. A value's position in this array, not the value
        /// itself, decides the sprite. The table holds four runs of 13 entries.
        /// </summary>
        private int[] _carValue = new int[]
            {
            33,34,35,36,37,38,39,40,41,42,43,44,45,
            1,2,3,4,5,6,7,8,9,10,11,12,13,
            17,18,19,20,21,22,23,24,25,26,27,28,29,
            49,50,51,52,53,54,55,56,57,58,59,60,61,
            };

        /// <summary>
        /// 翻牌展示
        /// </summary>
        private Sprite FindCarImgBySvr(int _SvrValue)
        {
            // Linear search for the value's position. A value missing from the table leaves the
            // position at 0, so it shows the same sprite as the first entry.
            int iIndex = 0;
            for (int j = 0; j < _carValue.Length; j++)
            {
                if (_carValue[j] == _SvrValue)
                {
                    iIndex = j;
                    break;
                }
            }
            // Position / 13 gives the run (0 to 3) and position % 13 the place within it. The
            // sprite index interleaves them as place * 4 + run. Example: 17 is at position 26,
            // which gives run 2, place 0 and sprite 2; 45 is at position 12, which gives run 0,
            // place 12 and sprite 48.
            int iHuaSe = iIndex / 13; //偏移0~3
            int iNum = iIndex % 13;
            int index = iNum * 4 + iHuaSe;
            // If m_CardSpt is shorter than the computed index, the clamp shows the last sprite
            // instead of throwing.
            index = Mathf.Clamp(index, 0, m_CardSpt.Length - 1);
            return m_CardSpt[index];
        }

        /// <summary>
        /// Tweens started by the Update* effects. Each removes itself from this list when it
        /// completes, and StopAllTween kills whatever is still listed.
        /// </summary>
        private List<Tweener> _tweenerLst = new List<Tweener>();
        /// <summary>
        /// Kill is called without completing, so the OnComplete callbacks do not run. The texts
        /// keep whatever value the count had reached, and the final formatted amount is never
        /// written.
        /// </summary>
        internal void StopAllTween()
        {
            for (int t = 0; t < _tweenerLst.Count; t++)
            {
                if (_tweenerLst[t] != null)
                {
                    _tweenerLst[t].Kill();
                }
            }
            _tweenerLst.Clear();
        }

        /// <summary>
        /// The Update* wrappers only forward to the animated effect methods below.
        /// </summary>
        internal void UpdateHaveAmount(long _HaveAmount)
        {
            UpdateHaveAmountEffect(_HaveAmount);
        }

        internal void UpdateGambleSuitToWin(long _WinAmount)
        {
            UpdateGambleSuitToWinEffect(_WinAmount);
        }

        internal void UpdateGambleColorToWin(long _WinAmount)
        {
            UpdateGambleColorToWinEffect(_WinAmount);
        }

        /// <summary>
        /// ClientUtility converts the double to a long before the count-up starts.
        /// </summary>
        internal void UpdateGambleLeaveWin(double _CurWinAmount)
        {
            long curwin = ClientUtility.DoubleToLongWithDecimal(_CurWinAmount);
            UpdateGambleCurWinAmountEffect(curwin);
        }

        /// <summary>
        /// Counts the leave-win text up from 0, not from the value currently shown. It then writes
        /// the exact formatted amount and plays a 1.5 scale pulse. When the pulse ends, both tweens
        /// are dropped from the list and the scale is reset to 1.
        /// </summary>
        private void UpdateGambleCurWinAmountEffect(long _CurWinAmount)
        {
            if (m_GambleLeaveWinText != null)
            {
                Tweener _tweener = null;
                Tweener _scaleTweener = null;
                // The scale pulse is started inside this completion callback, so it begins only
                // after the count reaches the target.
                _tweener = ClientUtility.UpdateTextToValue(m_GambleLeaveWinText, 0L, _CurWinAmount).OnComplete(delegate
                {
                    m_GambleLeaveWinText.text = StringUtils.FormatBalanceStr(_CurWinAmount);
                    _scaleTweener = ClientUtility.PlayTextScaleEffect(m_GambleLeaveWinText, 1.5f).OnComplete(delegate
                    {
                        if (_tweenerLst.Contains(_tweener))
                        {
                            _tweenerLst.Remove(_tweener);
                        }
                        if (_tweenerLst.Contains(_scaleTweener))
                        {
                            _tweenerLst.Remove(_scaleTweener);
                        }
                        m_GambleLeaveWinText.transform.localScale = Vector3.one;
                    });
                });
                _tweenerLst.Add(_tweener);
                // _scaleTweener is assigned only inside the first completion callback, so the
                // value added here is still null. The null check in StopAllTween skips such
                // entries.
                _tweenerLst.Add(_scaleTweener);
            }
            // Same sequence for the vertical text. It has its own locals, so each callback
            // captures its own pair of tweens.
            if (m_GambleLeaveWinTextV != null)
            {
                Tweener _tweener = null;
                Tweener _scaleTweener = null;
                _tweener = ClientUtility.UpdateTextToValue(m_GambleLeaveWinTextV, 0L, _CurWinAmount).OnComplete(delegate
                {
                    m_GambleLeaveWinTextV.text = StringUtils.FormatBalanceStr(_CurWinAmount);
                    _scaleTweener = ClientUtility.PlayTextScaleEffect(m_GambleLeaveWinTextV, 1.5f).OnComplete(delegate
                    {
                        if (_tweenerLst.Contains(_tweener))
                        {
                            _tweenerLst.Remove(_tweener);
                        }
                        if (_tweenerLst.Contains(_scaleTweener))
                        {
                            _tweenerLst.Remove(_scaleTweener);
                        }
                        m_GambleLeaveWinTextV.transform.localScale = Vector3.one;
                    });
                });
                _tweenerLst.Add(_tweener);
                _tweenerLst.Add(_scaleTweener);
            }
        }

        /// <summary>
        /// Counts the balance text from the number it currently shows to the new amount after a
        /// FLY_SHOW_TIME delay. The start value is read back by stripping commas and parsing, and a
        /// text that fails to parse starts from 0. Example: shown text "1,250" and new amount 2000
        /// counts from 1250 to 2000.
        /// </summary>
        private void UpdateHaveAmountEffect(long _HaveAmount)
        {
            // The implicit Unity bool conversion is false both for null and for a destroyed
            // component.
            if (m_GambleAmountText)
            {
                Tweener _tweener = null;
                long LongAmountText = 0;
                long.TryParse(m_GambleAmountText.text.Replace(",", string.Empty), out LongAmountText);
                _tweener = ClientUtility.UpdateTextToValueAndAddEffect(m_GambleAmountText, LongAmountText, _HaveAmount, false).OnComplete(delegate
                {
                    if (_tweenerLst.Contains(_tweener))
                    {
                        _tweenerLst.Remove(_tweener);
                    }
                    _tweener = null;
                    // After the count, the text is set to the exact formatted amount, whatever the
                    // tween's last frame showed.
                    m_GambleAmountText.text = StringUtils.FormatBalanceStr(_HaveAmount);
                }).SetDelay(Game17Constant.FLY_SHOW_TIME);
                _tweenerLst.Add(_tweener);
            }
            // The vertical text parses its own current value, so the two layouts may count from
            // different starting numbers.
            if (m_GambleAmountTextV)
            {
                Tweener _tweener = null;
                long LongAmountText = 0;
                long.TryParse(m_GambleAmountTextV.text.Replace(",", string.Empty), out LongAmountText);
                _tweener = ClientUtility.UpdateTextToValueAndAddEffect(m_GambleAmountTextV, LongAmountText, _HaveAmount, false).OnComplete(delegate
                {
                    if (_tweenerLst.Contains(_tweener))
                    {
                        _tweenerLst.Remove(_tweener);
                    }
                    _tweener = null;
                    m_GambleAmountTextV.text = StringUtils.FormatBalanceStr(_HaveAmount);
                }).SetDelay(Game17Constant.FLY_SHOW_TIME);
                _tweenerLst.Add(_tweener);
            }
        }

        /// <summary>
        /// Same pattern as UpdateHaveAmountEffect, applied to the suit win text: delayed count-up
        /// from the parsed current value, then the exact final text.
        /// </summary>
        private void UpdateGambleSuitToWinEffect(long _WinAmount)
        {
            if (m_GambleSuitToWinText)
            {
                Tweener _tweener = null;
                long LongAmountText = 0;
                long.TryParse(m_GambleSuitToWinText.text.Replace(",", string.Empty), out LongAmountText);
                _tweener = ClientUtility.UpdateTextToValueAndAddEffect(m_GambleSuitToWinText, LongAmountText, _WinAmount, false).OnComplete(delegate
                {
                    if (_tweenerLst.Contains(_tweener))
                    {
                        _tweenerLst.Remove(_tweener);
                    }
                    _tweener = null;
                    m_GambleSuitToWinText.text = StringUtils.FormatBalanceStr(_WinAmount);
                }).SetDelay(Game17Constant.FLY_SHOW_TIME);
                _tweenerLst.Add(_tweener);
            }
            // The vertical suit text gets an independent tween, tracked and removed on its own.
            if (m_GambleSuitToWinTextV)
            {
                Tweener _tweener = null;
                long LongAmountText = 0;
                long.TryParse(m_GambleSuitToWinTextV.text.Replace(",", string.Empty), out LongAmountText);
                _tweener = ClientUtility.UpdateTextToValueAndAddEffect(m_GambleSuitToWinTextV, LongAmountText, _WinAmount, false).OnComplete(delegate
                {
                    if (_tweenerLst.Contains(_tweener))
                    {
                        _tweenerLst.Remove(_tweener);
                    }
                    _tweener = null;
                    m_GambleSuitToWinTextV.text = StringUtils.FormatBalanceStr(_WinAmount);
                }).SetDelay(Game17Constant.FLY_SHOW_TIME);
                _tweenerLst.Add(_tweener);
            }
        }

        /// <summary>
        /// Same pattern again for the color win text in both layouts. Each tween is listed so that
        /// StopAllTween can cancel it.
        /// </summary>
        private void UpdateGambleColorToWinEffect(long _WinAmount)
        {
            if (m_GambleColorToWinText)
            {
                Tweener _tweener = null;
                long LongAmountText = 0;
                long.TryParse(m_GambleColorToWinText.text.Replace(",", string.Empty), out LongAmountText);
                _tweener = ClientUtility.UpdateTextToValueAndAddEffect(m_GambleColorToWinText, LongAmountText, _WinAmount, false).OnComplete(delegate
                {
                    if (_tweenerLst.Contains(_tweener))
                    {
                        _tweenerLst.Remove(_tweener);
                    }
                    _tweener = null;
                    m_GambleColorToWinText.text = StringUtils.FormatBalanceStr(_WinAmount);
                }).SetDelay(Game17Constant.FLY_SHOW_TIME);
                _tweenerLst.Add(_tweener);
            }
            // As above, an unparsable current text makes the vertical count start from 0.
            if (m_GambleColorToWinTextV)
            {
                Tweener _tweener = null;
                long LongAmountText = 0;
                long.TryParse(m_GambleColorToWinTextV.text.Replace(",", string.Empty), out LongAmountText);
                _tweener = ClientUtility.UpdateTextToValueAndAddEffect(m_GambleColorToWinTextV, LongAmountText, _WinAmount, false).OnComplete(delegate
                {
                    if (_tweenerLst.Contains(_tweener))
                    {
                        _tweenerLst.Remove(_tweener);
                    }
                    _tweener = null;
                    m_GambleColorToWinTextV.text = StringUtils.FormatBalanceStr(_WinAmount);
                }).SetDelay(Game17Constant.FLY_SHOW_TIME);
                _tweenerLst.Add(_tweener);
            }
        }
    }
}
