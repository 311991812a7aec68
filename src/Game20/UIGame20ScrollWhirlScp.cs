/*
 * Drives three slot reels through a spin and its payout display, keeping a per-reel status array
 * and reporting the combined status, sounds and final win through delegate fields the owner
 * assigns. A spin starts with SetStartRollTime, which marks every reel Scrolling and hands a
 * server-time offset to the UIGame20ScrollReal component; that component reports each reel's phase
 * back through OnScrollRealStatusChange. Stop requests halt chosen reels and arm a timer that
 * sends UIGame20Root's hold-reel notification for the next reel still spinning. When three reels
 * have ended and result symbols were supplied, OnAllScrollStopped either settles at once or runs
 * the PlayWinShow coroutine, which counts up the win, blinks the winning cells and then calls
 * FinishSettlement to return every reel to Init. FullyStopWin and ResetScrollView tear down
 * tweens, coroutines and visuals, and MyStart must run before any of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game20
{
    /// <summary>
    /// Expects MyStart to have run first: it creates the per-reel tween lists, the win-show tween
    /// list that FullyStopWin and PlayWinShow use directly, and the start positions, and it
    /// subscribes to the reel component's status events. Every per-reel array here is sized for
    /// exactly three reels.
    /// </summary>
    internal sealed class UIGame20ScrollWhirlScp : MonoBehaviour
    {
        /// <summary>
        /// The numeric order matters: GetScrollStatus reports the largest value among the three
        /// reels, so a later phase on any one reel outranks earlier phases on the others.
        /// </summary>
        internal enum ScrollStatus
        {
            Init = 0,
            Scrolling = 1,
            ScrollEnd = 2,
            Settlement = 3,
        }

        /// <summary>
        /// Receives the combined status from GetScrollStatus when a spin starts, when all reels
        /// stop with a result, and when settlement finishes.
        /// </summary>
        internal delegate void ScrollStatusChangeHandler(UIGame20ScrollWhirlScp.ScrollStatus status);

        /// <summary>
        /// FinishSettlement passes the stored total win as both arguments.
        /// </summary>
        internal delegate void ScrollWinHandler(long curWin, long totalWin);

        internal delegate bool ScrollAniHandler(int index, UIGame20FrameAnimation.FrameAniData aniType);

        /// <summary>
        /// SetStartRollTime passes true for the looping spin-start sound; every other call here
        /// passes false.
        /// </summary>
        internal delegate void ScrollSoundHandler(EnumSoundType sound, bool loop = false);

        [Header("Config")]
        [SerializeField] private float m_ItemScale = 1f;
        [SerializeField] private float m_ItemScaleV = 1f;
        /// <summary>
        /// The two ends of each blink: win cells flash to m_ItemFlickHideCol and return to this
        /// colour, while the win-type images do the reverse, flashing to this colour and settling
        /// back to the hide colour.
        /// </summary>
        [SerializeField] private Color m_ItemFLickShowCol = Color.white;
        [SerializeField] private Color m_ItemFlickHideCol = new Color(1f, 1f, 1f, 0f);

        internal UIGame20ScrollWhirlScp.ScrollStatusChangeHandler onScrollStatusChangeEvent;
        internal UIGame20ScrollWhirlScp.ScrollWinHandler onScrollWinEvent;
        internal UIGame20ScrollWhirlScp.ScrollAniHandler onPlayScrollAniEvent;
        internal UIGame20ScrollWhirlScp.ScrollSoundHandler onPlaySound;
        internal UIGame20ScrollWhirlScp.ScrollSoundHandler onStopSound;
        internal Action onStopFrameAniEvent;
        /// <summary>
        /// Invoked only by PlayWinShow for the gold win type; onBigWinAniStop is invoked on every
        /// teardown whether or not the big-win animation was started.
        /// </summary>
        internal Action onBigWinAniPlay;
        internal Action onBigWinAniStop;

        [Header("Resource")]
        [SerializeField] private Sprite[] m_BothScrollIcon;
        [Header("Scroll")]
        [SerializeField] private ScrollRect[] m_Scroll;
        [SerializeField] private ScrollRect[] m_ScrollV;
        [Header("New Scroll Listener")]
        [SerializeField] private UIGame20SpecialAniForScroll m_NewAniForScroll;
        /// <summary>
        /// Supplies the reel motion: it receives the roll start, stop requests and result symbols
        /// from this class, raises onStatusChange back into OnScrollRealStatusChange, and returns
        /// the win cells that get rescaled and blinked.
        /// </summary>
        [SerializeField] private UIGame20ScrollReal m_NewAniForScroll2;
        [Header("Win Ani")]
        [SerializeField] private GameObject m_WinRoot;
        [SerializeField] private Game18.UIGame18ImageNumberText m_WinText;
        [SerializeField] private Button m_WinSkipButton;
        [SerializeField] private GameObject m_WinRootV;
        [SerializeField] private Game18.UIGame18ImageNumberText m_WinTextV;
        [SerializeField] private Button m_WinSkipButtonV;
        [Tooltip("Index must be same with enWinSuperDragonDeluxeType")]
        [SerializeField] private Image[] m_WinTypeFlickImg;
        [SerializeField] private Image[] m_WinTypeFlickImgV;
        private Dictionary<int, string[]> _scrollSymbolDic;
        private System.Random _rdmNum;
        /// <summary>
        /// Result symbols for the current spin; OnAllScrollStopped does nothing while this is null,
        /// so SetScrollItems must be called before the last reel ends.
        /// </summary>
        private int[][] _curWinSymbol;
        /// <summary>
        /// Only its null-or-empty state is read here: null or empty means no win show and an
        /// immediate settlement.
        /// </summary>
        private int[] _curWinPayLineInfo;
        private long _lCurTotalWin;
        /// <summary>
        /// Compared with the gold win type and used as an index into the win-type images.
        /// </summary>
        private int _iCurWinType;
        /// <summary>
        /// Per-reel status for reels 0 to 2; GetScrollStatus reduces it to one value.
        /// </summary>
        private UIGame20ScrollWhirlScp.ScrollStatus[] _enCurWhirlStatus = new UIGame20ScrollWhirlScp.ScrollStatus[3];
        /// <summary>
        /// v1, v2 and v3 mirror the vertical positions of the three reels, refreshed each frame in
        /// Update; being public fields, they show in the inspector.
        /// </summary>
        public float v1;
        public float v2;
        public float v3;
        public float roll1 = 1.005f;
        public float raise0;
        public float raise1;
        public float roll0;
        public float down0 = 0.005f;
        public float down1 = 0.005f;
        public float downAxisY = -120f;
        public float timeRaise;
        public float timeDown;
        public float[] timeRoll = new float[] { 9f, 9f, 9f };
        public float timeRebound = 1.3f;
        public float timeClip = 0.5f;
        public int quanshu = 1;
        public float _eachWhirlTime = 12f;
        /// <summary>
        /// Both arrays are replaced in MyStart; the start values are a copy of the end values, and
        /// ResetScrollView and ResetScrollPosition move reels back to them.
        /// </summary>
        public float[] _scrollEndValue;
        public float[] _scrollStartValue;
        public float _eachDelayTime = 0.4f;
        private List<Tweener> _curTweenerList;
        private List<Tweener>[] _tweenerForScrollLst;
        /// <summary>
        /// Handle of the running PlayWinShow, kept so FullyStopWin and OnAllScrollStopped can stop
        /// it before anything else touches the win display.
        /// </summary>
        private Coroutine _doThingsForWinCor;
        /// <summary>
        /// How many reels count as stopped in the current spin; SetStartRollTime zeroes it, each
        /// ScrollEnd event adds one, and reaching 3 triggers OnAllScrollStopped.
        /// </summary>
        public int _curStopScrollCount;
        /// <summary>
        /// Timer started after each stop request; the next request stops it and starts a fresh one.
        /// </summary>
        private Coroutine _autoStopCor;
        /// <summary>
        /// Blink timing: a 0.02 s fade, a 0.16 s delay and a 0.02 s fade back make one blink 0.2 s
        /// long, which fits inside the 0.5 s wait between the 5 rounds PlayWinShow runs.
        /// </summary>
        private float _cubeFlickerTime = 0.02f;
        private float _cubeFlickerTimeDelay = 0.16f;
        private float _cubeFlickerWaiteTime = 0.5f;
        private int _cubeFlickerTimes = 5;
        private int[][] _reelSymbolData = new int[][] {
                     new int[]{ 7, 13, 23, 3 },
                     new int[]{ 6, 14, 22, 4 },
                     new int[]{ 8, 15, 20, 2 },
                 };
        public int _reelMaxFakeCount = 15;
        public Ease _reallEase = Ease.InCubic;
        /// <summary>
        /// Seconds AutoStopRemainingScroll waits before releasing the next spinning reel.
        /// </summary>
        private float _eachScrollStopClipTime = 3f;
        private string _whrilingStatusText = "Playing 243 ways with a bet multiplier of {0}...";
        private string _whrilingOverText = "Game Over";
        private string _whrilingLuckText = "Good Luck";
        private string _whrilingSymbolThreeText = "Symbol_Win Pays {0} x {1} x {2}";
        private string _whrilingSymbolTwoText = "Symbol_Win Pays {0} x {1}";
        private string _whrilingSpinText = "Free Spin Pays {0}";
        private string _whrilingStartText = "PRESS BUTTON TO START THE BONUS!";
        private int _iWindCount;
        /// <summary>
        /// Kill delegates are created once and cached in static fields so repeated stops reuse the
        /// same lambda; each kills with complete set to false, leaving the target wherever the
        /// tween had reached.
        /// </summary>
        private static Action<Tweener> _killScrollTweenAction;
        private static Action<Tweener> _killCurTweenAction;
        private static Action<Tweener> _killStopTweenAction;

        internal void kzk()
        {
        }

        /// <summary>
        /// Waits _eachScrollStopClipTime (3 s), then sends the hold-reel notification with false
        /// for only the lowest-indexed reel still Scrolling; if none is, nothing is sent. It does
        /// not start itself again: a fresh run comes only from the next call to StopGetJettonAni or
        /// bjfm.
        /// </summary>
        private IEnumerator AutoStopRemainingScroll()
        {
            yield return new WaitForSeconds(this._eachScrollStopClipTime);
            for (int i = 0; i < 3; i++)
            {
                if (this._enCurWhirlStatus[i] == UIGame20ScrollWhirlScp.ScrollStatus.Scrolling)
                {
                    UIGame20Root.S()._SendGameHoldReelNtf(i, false);
                    // One reel per run.
                    break;
                }
            }
            this._autoStopCor = null;
            yield break;
        }

        /// <summary>
        /// Kills tweens and coroutines before moving reels and hiding the win panels; in the other
        /// order a still-running PlayWinShow could show the panels again after they were hidden.
        /// </summary>
        internal void ResetScroll()
        {
            this.FullyStopWin();
            this.ResetScrollView();
        }

        internal void bjgp()
        {
        }

        /// <summary>
        /// elapsed is the server-time gap between now and the given start, in whatever unit
        /// GetLastServerTimestamp uses, handed to StartRoll so the reel component can account for
        /// time already passed; for example now 1500 and start 1200 give 300.
        /// </summary>
        internal void SetStartRollTime(long startTime)
        {
            long now = ((UIGame20Root.S().GetLastServerTimestamp()));
            float elapsed = now - startTime;
            if (this.onPlaySound != null)
            {
                this.onPlaySound(EnumSoundType.SDDELUXE_WHIRL_START, true);
            }
            this.lal();
            this._iWindCount = 0;
            this.m_NewAniForScroll2.StartRoll(elapsed);
            // Every reel goes to Scrolling before the event fires, so listeners receive Scrolling.
            for (int i = 0; i < this._enCurWhirlStatus.Length; i++)
            {
                this._enCurWhirlStatus[i] = UIGame20ScrollWhirlScp.ScrollStatus.Scrolling;
            }
            // The count restarts at zero; ScrollEnd events bring it back up to 3.
            this._curStopScrollCount = 0;
            if (this.onScrollStatusChangeEvent != null)
            {
                this.onScrollStatusChangeEvent((this.GetScrollStatus()));
            }
        }

        /// <summary>
        /// Tears down what a spin or win show left running: the five whirl and win sounds, every
        /// per-reel tween, the auto-stop timer, the win coroutine, and the win-show tweens, which
        /// are also removed from their list. It then tells the owner to stop the big-win animation
        /// and kills any DOTween tween whose id equals this GameObject's name. Reel statuses and
        /// positions are left alone; ResetScrollView handles the view.
        /// </summary>
        internal void FullyStopWin()
        {
            if (this.onStopSound != null)
            {
                this.onStopSound(EnumSoundType.SDDELUXE_WHIRL_START, false);
                this.onStopSound(EnumSoundType.SDDELUXE_WHIRL_END, false);
                this.onStopSound(EnumSoundType.SDDELUXE_WIN_WILD, false);
                this.onStopSound(EnumSoundType.SDDELUXE_WIN_LINE, false);
                this.onStopSound(EnumSoundType.SDDELUXE_WIN_COIN_FLY, false);
            }
            // This guard covers calls made before MyStart, but _curTweenerList below has no such
            // guard, so MyStart must have run.
            if (this._tweenerForScrollLst != null)
            {
                for (int i = 0; i < this._tweenerForScrollLst.Length; i++)
                {
                    List<Tweener> scrollTweeners = this._tweenerForScrollLst[i];
                    if (_killScrollTweenAction == null)
                    {
                        _killScrollTweenAction = (tween =>
                        {
                            TweenExtensions.Kill(tween, false);
                        });
                    }
                    scrollTweeners.ForEach(_killScrollTweenAction);
                }
            }
            if (this._autoStopCor != null)
            {
                this.StopCoroutine(this._autoStopCor);
            }
            if (this._doThingsForWinCor != null)
            {
                this.StopCoroutine(this._doThingsForWinCor);
            }
            if (_killCurTweenAction == null)
            {
                _killCurTweenAction = (tween =>
                {
                    TweenExtensions.Kill((tween), false);
                });
            }
            this._curTweenerList.ForEach(_killCurTweenAction);
            this._curTweenerList.Clear();
            if (this.onBigWinAniStop != null)
            {
                this.onBigWinAniStop();
            }
            // Kills by id: only tweens whose id equals this GameObject's name are affected.
            DOTween.Kill(this.gameObject.name, false);
        }

        /// <summary>
        /// Reads m_Scroll[0] to m_Scroll[2] each frame; with fewer than three entries this throws
        /// every frame.
        /// </summary>
        private void Update()
        {
            this.v1 = this.m_Scroll[0].verticalNormalizedPosition;
            this.v2 = this.m_Scroll[1].verticalNormalizedPosition;
            this.v3 = this.m_Scroll[2].verticalNormalizedPosition;
        }

        internal void lam()
        {
        }

        /// <summary>
        /// Bound to both skip buttons in MyStart. After the teardown, FinishSettlement still
        /// reports the full stored total through onScrollWinEvent, so skipping shortens the
        /// animation but not the reported win.
        /// </summary>
        private void SkipWinShow()
        {
            this.ResetScroll();
            this.FinishSettlement();
        }

        /// <summary>
        /// Sets y only and forces x to 0; for a ScrollRect, a normalized y of 0 is the bottom of
        /// the content and 1 the top.
        /// </summary>
        internal void SetScrollPosition(int scrollIndex, float position)
        {
            this.m_Scroll[scrollIndex].normalizedPosition = ((new Vector2(0f, position)));
        }

        /// <summary>
        /// Same assignment as SetScrollPosition.
        /// </summary>
        internal void bjfg(int scrollIndex, float position)
        {
            this.m_Scroll[scrollIndex].normalizedPosition = ((new Vector2(0f, position)));
        }

        /// <summary>
        /// Removes the handler added in MyStart and the skip-button listeners; only the status and
        /// win delegates are cleared, and the sound and animation delegates keep their targets.
        /// </summary>
        private void OnDestroy()
        {
            if ((this.m_NewAniForScroll2 != null))
            {
                this.m_NewAniForScroll2.onStatusChange -= (new Action<int, UIGame20ScrollReal.ReelStatus>(this.OnScrollRealStatusChange));
            }
            if ((this.m_WinSkipButton != null))
            {
                this.m_WinSkipButton.onClick.RemoveAllListeners();
            }
            if ((this.m_WinSkipButtonV != null))
            {
                this.m_WinSkipButtonV.onClick.RemoveAllListeners();
            }
            this.onScrollStatusChangeEvent = null;
            this.onScrollWinEvent = null;
        }

        /// <summary>
        /// Used by MyStart, after _scrollStartValue has been filled.
        /// </summary>
        private void ResetScrollPosition(int scrollIndex)
        {
            this.m_Scroll[scrollIndex].verticalNormalizedPosition = ((this._scrollStartValue[scrollIndex]));
        }

        /// <summary>
        /// Same as SkipWinShow.
        /// </summary>
        internal void ReadyToStopRuningCoroutineForBigWinAni()
        {
            this.SkipWinShow();
        }

        /// <summary>
        /// Same as SkipWinShow.
        /// </summary>
        internal void bjfo()
        {
            this.SkipWinShow();
        }

        /// <summary>
        /// Stops the listed reels. For each index still Scrolling, it kills that reel's tweens and
        /// asks the reel component to stop it, but the status stays Scrolling until the component
        /// reports ScrollEnd. Indices already stopped are counted, then the count is rebuilt from
        /// all three statuses. Null returns at once, an empty argument list still restarts the
        /// auto-stop timer, and each index must be 0 to 2.
        /// </summary>
        internal void StopGetJettonAni(params int[] scrollIndex)
        {
            if (scrollIndex == null)
            {
                return;
            }
            if (this._autoStopCor != null)
            {
                this.StopCoroutine(this._autoStopCor);
            }
            this._curStopScrollCount = 0;
            int index = -1;
            for (int i = 0; i < scrollIndex.Length; i++)
            {
                index = scrollIndex[i];
                // A reel told to stop keeps Scrolling here; OnScrollRealStatusChange later sets
                // ScrollEnd and adds to the count.
                if (this._enCurWhirlStatus[index] == UIGame20ScrollWhirlScp.ScrollStatus.Scrolling)
                {
                    List<Tweener> scrollTweeners = this._tweenerForScrollLst[index];
                    if (_killStopTweenAction == null)
                    {
                        _killStopTweenAction = (tween =>
                        {
                            TweenExtensions.Kill(tween, false);
                        });
                    }
                    scrollTweeners.ForEach((_killStopTweenAction));
                    this.m_NewAniForScroll2.StopReel(index);
                }
                else
                {
                    this._curStopScrollCount++;
                }
            }
            // the reels that stopped meanwhile out of the list count too; all stopped: the settlement
            this._curStopScrollCount = Array.FindAll(this._enCurWhirlStatus, status => status != UIGame20ScrollWhirlScp.ScrollStatus.Scrolling).Length;
            // Requires exactly ScrollEnd on all three, so a reel in Init or Settlement fails the
            // test even though the count above treats it as stopped. Example: with statuses
            // {ScrollEnd, ScrollEnd, Scrolling} and reel 2 just asked to stop, the count is 2 and
            // settlement waits for reel 2's ScrollEnd event to make it 3.
            if (Array.TrueForAll(this._enCurWhirlStatus, status => status == UIGame20ScrollWhirlScp.ScrollStatus.ScrollEnd))
            {
                this.OnAllScrollStopped();
            }
            // Started after the check, so once every reel has ended the timer finds no Scrolling
            // reel and sends nothing.
            this._autoStopCor = (this.StartCoroutine((this.AutoStopRemainingScroll())));
        }

        /// <summary>
        /// Returns the view to its idle look: every reel in both view sets goes back to its start
        /// position, both win panels are hidden, win cells get their configured scale back, and the
        /// win-type images get the hide colour. Statuses and tweens are not touched, so
        /// FullyStopWin normally runs first.
        /// </summary>
        private void ResetScrollView()
        {
            for (int i = 0; i < this.m_Scroll.Length; i++)
            {
                if (this.m_Scroll[i] != null)
                {
                    this.m_Scroll[i].verticalNormalizedPosition = ((this._scrollStartValue[i]));
                }
            }
            // The V views index _scrollStartValue by the same reel number, so m_ScrollV must not
            // have more entries than there are start values, which is three.
            for (int i = 0; i < this.m_ScrollV.Length; i++)
            {
                if (this.m_ScrollV[i] != null)
                {
                    this.m_ScrollV[i].verticalNormalizedPosition = ((this._scrollStartValue[i]));
                }
            }
            this.lam();
            if (this.m_WinRoot != null)
            {
                this.m_WinRoot.gameObject.SetActive(false);
            }
            if (this.m_WinRootV != null)
            {
                this.m_WinRootV.gameObject.SetActive(false);
            }
            // Only groups 0 and 1 are read, and a null group is skipped.
            GameObject[][] winItems = this.m_NewAniForScroll2.GetWinCells();
            if (winItems != null)
            {
                if (winItems[0] != null)
                {
                    for (int i = 0; i < winItems[0].Length; i++)
                    {
                        winItems[0][i].transform.localScale = (Vector3.one * this.m_ItemScale);
                    }
                }
                if (winItems[1] != null)
                {
                    for (int i = 0; i < winItems[1].Length; i++)
                    {
                        winItems[1][i].transform.localScale = (Vector3.one * this.m_ItemScaleV);
                    }
                }
            }
            if (this.m_WinTypeFlickImg != null)
            {
                // Starts at 1, so the image at index 0 keeps its colour.
                for (int i = 1; i < this.m_WinTypeFlickImg.Length; i++)
                {
                    this.m_WinTypeFlickImg[i].color = ((this.m_ItemFlickHideCol));
                }
            }
            if (this.m_WinTypeFlickImgV != null)
            {
                for (int i = 1; i < this.m_WinTypeFlickImgV.Length; i++)
                {
                    this.m_WinTypeFlickImgV[i].color = ((this.m_ItemFlickHideCol));
                }
            }
        }

        internal void lal()
        {
        }

        /// <summary>
        /// Returns the same combined status as GetScrollStatus.
        /// </summary>
        internal UIGame20ScrollWhirlScp.ScrollStatus bjfb()
        {
            return ((UIGame20ScrollWhirlScp.ScrollStatus)(((Mathf.Max(new int[]
            {
                     (int)((this._enCurWhirlStatus[0])),
                     (int)((this._enCurWhirlStatus[1])),
                     (int)((this._enCurWhirlStatus[2]))
            })))));
        }

        /// <summary>
        /// Combines the three reels by taking the highest enum value. Example: {ScrollEnd,
        /// Scrolling, Scrolling} gives ScrollEnd (2), and any reel in Settlement (3) outranks the
        /// rest. Reads exactly indices 0 to 2.
        /// </summary>
        internal UIGame20ScrollWhirlScp.ScrollStatus GetScrollStatus()
        {
            return ((UIGame20ScrollWhirlScp.ScrollStatus)(((Mathf.Max(new int[]
            {
                     (int)((this._enCurWhirlStatus[0])),
                     (int)((this._enCurWhirlStatus[1])),
                     (int)((this._enCurWhirlStatus[2]))
            })))));
        }

        /// <summary>
        /// Stops the listed reels like StopGetJettonAni, except that the count covers only listed
        /// indices that were not Scrolling and is not rebuilt from all three reels. It also never
        /// checks whether every reel has ended, so settlement waits for ScrollEnd events.
        /// </summary>
        internal void bjfm(int[] scrollIndex)
        {
            if (scrollIndex == null)
            {
                return;
            }
            if (this._autoStopCor != null)
            {
                this.StopCoroutine(this._autoStopCor);
            }
            this._curStopScrollCount = 0;
            int index = -1;
            for (int i = 0; i < scrollIndex.Length; i++)
            {
                index = scrollIndex[i];
                if (this._enCurWhirlStatus[index] == UIGame20ScrollWhirlScp.ScrollStatus.Scrolling)
                {
                    List<Tweener> scrollTweeners = this._tweenerForScrollLst[index];
                    if (_killStopTweenAction == null)
                    {
                        _killStopTweenAction = (tween =>
                        {
                            TweenExtensions.Kill(tween, false);
                        });
                    }
                    scrollTweeners.ForEach((_killStopTweenAction));
                    this.m_NewAniForScroll2.StopReel(index);
                }
                else
                {
                    this._curStopScrollCount++;
                }
            }
            this._autoStopCor = (this.StartCoroutine((this.AutoStopRemainingScroll())));
        }

        /// <summary>
        /// Same teardown and reset as ResetScroll.
        /// </summary>
        internal void bjfl()
        {
            this.FullyStopWin();
            this.ResetScrollView();
        }

        /// <summary>
        /// Forwards to SetStartRollTime.
        /// </summary>
        internal void bjfh(long startTime)
        {
            this.SetStartRollTime(startTime);
        }

        /// <summary>
        /// Forwards to SetScrollItems.
        /// </summary>
        internal void bjfi(int[][] winSymbol)
        {
            this.SetScrollItems(winSymbol);
        }

        internal void lan(long pay, int extraMultiple, int multiple)
        {
            multiple = Mathf.Clamp(multiple, 0, 10);
            string text = string.Empty;
            long total = 0L;
            if (extraMultiple <= 0)
            {
                text = string.Format(this._whrilingSymbolTwoText, ((((pay)).ToString())), ((((multiple)).ToString())));
                total = pay * multiple;
            }
            else
            {
                text = string.Format(this._whrilingSymbolThreeText, ((((pay)).ToString())), ((((extraMultiple)).ToString())), ((((multiple)).ToString())));
                total = pay * multiple * extraMultiple;
            }
        }

        internal string bjgk(string source)
        {
            string result = string.Empty;
            return result;
        }

        internal string lah(string source)
        {
            string result = string.Empty;
            return result;
        }

        /// <summary>
        /// Runs the same teardown as FullyStopWin, without resetting the view.
        /// </summary>
        internal void bjfk()
        {
            if (this.onStopSound != null)
            {
                this.onStopSound(EnumSoundType.SDDELUXE_WHIRL_START, false);
                this.onStopSound(EnumSoundType.SDDELUXE_WHIRL_END, false);
                this.onStopSound(EnumSoundType.SDDELUXE_WIN_WILD, false);
                this.onStopSound(EnumSoundType.SDDELUXE_WIN_LINE, false);
                this.onStopSound(EnumSoundType.SDDELUXE_WIN_COIN_FLY, false);
            }
            if (this._tweenerForScrollLst != null)
            {
                for (int i = 0; i < this._tweenerForScrollLst.Length; i++)
                {
                    List<Tweener> scrollTweeners = this._tweenerForScrollLst[i];
                    if (_killScrollTweenAction == null)
                    {
                        _killScrollTweenAction = (tween =>
                        {
                            TweenExtensions.Kill(tween, false);
                        });
                    }
                    scrollTweeners.ForEach(_killScrollTweenAction);
                }
            }
            if (this._autoStopCor != null)
            {
                this.StopCoroutine(this._autoStopCor);
            }
            if (this._doThingsForWinCor != null)
            {
                this.StopCoroutine(this._doThingsForWinCor);
            }
            if (_killCurTweenAction == null)
            {
                _killCurTweenAction = (tween =>
                {
                    TweenExtensions.Kill((tween), false);
                });
            }
            this._curTweenerList.ForEach(_killCurTweenAction);
            this._curTweenerList.Clear();
            if (this.onBigWinAniStop != null)
            {
                this.onBigWinAniStop();
            }
            DOTween.Kill(this.gameObject.name, false);
        }

        internal void bjgo()
        {
        }

        /// <summary>
        /// Stores the payout for the current spin. It must be set before the last reel stops,
        /// because OnAllScrollStopped reads the pay lines to choose between settling at once and
        /// running PlayWinShow, and PlayWinShow reads the total and the win type.
        /// </summary>
        internal void SetWinAllData(int[] payLineInfo, long totalWin, int winType)
        {
            this._curWinPayLineInfo = payLineInfo;
            this._lCurTotalWin = totalWin;
            this._iCurWinType = winType;
        }

        /// <summary>
        /// Timeline: a 0.5 s pause, a sound (plus the big-win animation for the gold type), another
        /// 0.5 s, then the win panels open and the text counts up over WIN_COUNT_UP_TIME while five
        /// blink rounds run 0.5 s apart. It waits out any count-up time the blinks did not cover,
        /// settles, and keeps the panels open for one more WIN_COUNT_UP_TIME before zeroing and
        /// hiding them. The count-up and blink tweens go into _curTweenerList so FullyStopWin can
        /// kill them.
        /// </summary>
        private IEnumerator PlayWinShow()
        {
            yield return new WaitForSeconds(0.5f);
            if (this._iCurWinType == (int)SuperDragonDeluxeProto.EnWinSuperDragonDeluxeType.enWinSuperDragonDeluxeType_GOLD)
            {
                if (this.onBigWinAniPlay != null)
                {
                    this.onBigWinAniPlay();
                }
                if (this.onPlaySound != null)
                {
                    this.onPlaySound(EnumSoundType.SDDELUXE_WIN_WILD, false);
                }
            }
            else
            {
                if (this.onPlaySound != null)
                {
                    this.onPlaySound(EnumSoundType.SDDELUXE_WIN_LINE, false);
                }
            }
            yield return new WaitForSeconds(0.5f);
            if (this.m_WinRoot != null)
            {
                this.m_WinRoot.SetActive(true);
            }
            if (this.m_WinRootV != null)
            {
                this.m_WinRootV.SetActive(true);
            }
            if (this.m_WinText != null)
            {
                this.m_WinText.text = ("0");
            }
            if (this.m_WinTextV != null)
            {
                this.m_WinTextV.text = ("0");
            }
            // Tracks count-up time still owed after the blinks. Example: with WIN_COUNT_UP_TIME at
            // 3 s, five rounds subtract 2.5 s and leave 0.5 s to wait; if m_WinText is missing it
            // starts at 0, goes negative, and no extra wait happens.
            float remainTime = 0f;

            if (this.m_WinText != null)
            {
                // The stored total is divided by the room rate and passed through
                // DealScoreToThousandth before display; the count-up always starts from 0.
                long winShow = JaltaRoToolBase.DealScoreToThousandth(this._lCurTotalWin / UIGame20Root.S().GetRoomRate());
                this._curTweenerList.Add((JaltaRoToolBase.UpdateTextToValue(this.m_WinText, 0L, (winShow), JaltaRoToolBase.WIN_COUNT_UP_TIME)));
                // Sits inside the m_WinText check, so the V text counts up only when m_WinText
                // exists too.
                if (this.m_WinTextV != null)
                {
                    this._curTweenerList.Add((JaltaRoToolBase.UpdateTextToValue(this.m_WinTextV, 0L, (winShow), JaltaRoToolBase.WIN_COUNT_UP_TIME)));
                }
                remainTime = (remainTime + JaltaRoToolBase.WIN_COUNT_UP_TIME);
            }
            GameObject[][] winItems = this.m_NewAniForScroll2.GetWinCells();
            // Each round starts a blink on every win cell and on the matching win-type image, then
            // waits _cubeFlickerWaiteTime; each blink lasts 0.2 s, so it ends before the next
            // round starts.
            for (int flickerIndex = 0; flickerIndex < this._cubeFlickerTimes; flickerIndex++)
            {
                if (winItems != null)
                {
                    if (winItems[0] != null)
                    {
                        for (int i = 0; i < winItems[0].Length; i++)
                        {
                            this._curTweenerList.Add(this.FlickerObject(winItems[0][i], this.m_ItemFlickHideCol, this.m_ItemFLickShowCol));
                        }
                    }
                    if (winItems[1] != null)
                    {
                        for (int i = 0; i < winItems[1].Length; i++)
                        {
                            this._curTweenerList.Add(this.FlickerObject(winItems[1][i], this.m_ItemFlickHideCol, this.m_ItemFLickShowCol));
                        }
                    }
                    // The length check keeps _iCurWinType inside the array.
                    if ((((this.m_WinTypeFlickImg != null) && ((this.m_WinTypeFlickImg.Length > this._iCurWinType)))))
                    {
                        this._curTweenerList.Add(this.FlickerImage(this.m_WinTypeFlickImg[((this._iCurWinType))], this.m_ItemFLickShowCol, this.m_ItemFlickHideCol));
                    }
                    if ((((this.m_WinTypeFlickImgV != null) && ((this.m_WinTypeFlickImgV.Length > this._iCurWinType)))))
                    {
                        this._curTweenerList.Add(this.FlickerImage(this.m_WinTypeFlickImgV[((this._iCurWinType))], this.m_ItemFLickShowCol, this.m_ItemFlickHideCol));
                    }
                }

                remainTime = remainTime - this._cubeFlickerWaiteTime;
                yield return new WaitForSeconds(this._cubeFlickerWaiteTime);
            }
            if (remainTime > 0f)
            {
                yield return new WaitForSeconds(remainTime);
            }
            // Settlement happens while the panels are still shown: statuses go back to Init and
            // the win is reported here, before the final wait.
            this.FinishSettlement();
            yield return new WaitForSeconds(JaltaRoToolBase.WIN_COUNT_UP_TIME);
            if (this.m_WinText != null)
            {
                this.m_WinText.text = ("0");
            }
            if (this.m_WinTextV != null)
            {
                this.m_WinTextV.text = ("0");
            }
            if (this.m_WinRoot != null)
            {
                this.m_WinRoot.SetActive(false);
            }
            if (this.m_WinRootV != null)
            {
                this.m_WinRootV.SetActive(false);
            }
            yield break;
        }

        /// <summary>
        /// Must run once before the component is used: it sets up statuses, tween lists, the random
        /// source and start positions, starts the reel component, and wires its status event and
        /// the skip buttons.
        /// </summary>
        internal void MyStart()
        {
            for (int i = 0; i < this._enCurWhirlStatus.Length; i++)
            {
                this._enCurWhirlStatus[i] = UIGame20ScrollWhirlScp.ScrollStatus.Init;
            }
            this._tweenerForScrollLst = new List<Tweener>[] {
                        new List<Tweener>(),
                        new List<Tweener>(),
                        new List<Tweener>()
            };
            // The seed is the first four bytes of a new GUID read as an int.
            int seed = ((BitConverter.ToInt32(Guid.NewGuid().ToByteArray(), 0)));
            this._rdmNum = new System.Random(((seed)));
            this._scrollStartValue = new float[3];
            this._scrollEndValue = new float[]
            {
                        1f,
                        1f,
                        1f
            };
            this._scrollSymbolDic = new Dictionary<int, string[]>();
            this._curTweenerList = new List<Tweener>();
            int[][] symbols = new int[][]
            {
                    new int[3],
                    new int[3],
                    new int[3]
            };
            // Next(1, 5) excludes 5, so each placeholder symbol is 1 to 4.
            for (int reel = 0; reel < 3; reel++)
            {
                for (int row = 0; row < 3; row++)
                {
                    symbols[reel][row] = ((this._rdmNum.Next(1, 5)));
                }
            }
            if ((this.m_NewAniForScroll2 != null))
            {
                this.m_NewAniForScroll2.MyStart();
                this.m_NewAniForScroll2.onStatusChange += (new Action<int, UIGame20ScrollReal.ReelStatus>(this.OnScrollRealStatusChange));
            }
            // Since no placeholder symbol is 0, InitScrollEndValue sets every end value to 0, and
            // the start values copied next are all 0 as well.
            this.InitScrollEndValue(symbols);
            // Clone keeps the start values separate, so later changes to _scrollEndValue don't
            // move the reset position.
            this._scrollStartValue = ((this._scrollEndValue.Clone() as float[]));
            this.ResetScrollPosition(0);
            this.ResetScrollPosition(1);
            this.ResetScrollPosition(2);
            if (this.m_WinRoot != null)
            {
                this.m_WinRoot.gameObject.SetActive(false);
            }
            if (this.m_WinRootV != null)
            {
                this.m_WinRootV.gameObject.SetActive(false);
            }
            if ((this.m_WinSkipButton != null))
            {
                this.m_WinSkipButton.onClick.AddListener((new UnityAction(this.SkipWinShow)));
            }
            if ((this.m_WinSkipButtonV != null))
            {
                this.m_WinSkipButtonV.onClick.AddListener((new UnityAction(this.SkipWinShow)));
            }
        }

        /// <summary>
        /// Same as MyStart.
        /// </summary>
        internal void bjfc()
        {
            this.MyStart();
        }

        /// <summary>
        /// Ends a spin: stops the whirl sounds, puts every reel back to Init, notifies listeners
        /// with Init, then reports the stored total as both the current and the total win.
        /// onStopSound is called here without a null check, so it must be assigned before a spin
        /// settles.
        /// </summary>
        private void FinishSettlement()
        {
            this.onStopSound(EnumSoundType.SDDELUXE_WHIRL_START, false);
            this.onStopSound(EnumSoundType.SDDELUXE_WHIRL_END, false);
            this.lam();
            for (int i = 0; i < this._enCurWhirlStatus.Length; i++)
            {
                this._enCurWhirlStatus[i] = UIGame20ScrollWhirlScp.ScrollStatus.Init;
            }
            if (this.onScrollStatusChangeEvent != null)
            {
                this.onScrollStatusChangeEvent((this.GetScrollStatus()));
            }
            if (this.onScrollWinEvent != null)
            {
                this.onScrollWinEvent((this._lCurTotalWin), (this._lCurTotalWin));
            }
        }

        /// <summary>
        /// For each reel, a middle symbol of 0 copies the top symbol into the middle and gives an
        /// end position of 0.15 / (_reelMaxFakeCount + 6); with the default 15 that is 0.15 / 21,
        /// about 0.0071. Any other middle symbol gives 0. The array passed in is changed in place.
        /// </summary>
        private void InitScrollEndValue(int[][] symbols)
        {
            for (int i = 0; i < this._scrollEndValue.Length; i++)
            {
                if (symbols[i][1] == 0)
                {
                    symbols[i][1] = symbols[i][0];
                    this._scrollEndValue[i] = 1f / (this._reelMaxFakeCount + 6) * 0.15f;
                }
                else
                {
                    this._scrollEndValue[i] = 0f;
                }
            }
        }

        /// <summary>
        /// Handles the reel component's per-reel phases; only StartSlowdown and ScrollEnd act.
        /// </summary>
        private void OnScrollRealStatusChange(int scrollIndex, UIGame20ScrollReal.ReelStatus status)
        {
            switch (status)
            {
                case UIGame20ScrollReal.ReelStatus.Default:
                    {
                        break;
                    }
                case UIGame20ScrollReal.ReelStatus.StartAccelerate:
                    {
                        break;
                    }
                case UIGame20ScrollReal.ReelStatus.FullSpeed:
                    {
                        break;
                    }
                case UIGame20ScrollReal.ReelStatus.StartSlowdown:
                    {
                        if (this.onPlaySound != null)
                        {
                            this.onPlaySound(EnumSoundType.SDDELUXE_WHIRL_END, false);
                        }
                        // The count holds reels that have already ended, so a count of 2 means the
                        // last reel is slowing; only then is the looping start sound stopped.
                        if ((this._curStopScrollCount >= 2 && this.onStopSound != null))
                        {
                            this.onStopSound(EnumSoundType.SDDELUXE_WHIRL_START, false);
                        }
                        break;
                    }
                case UIGame20ScrollReal.ReelStatus.ScrollEnd:
                    {
                        // scrollIndex must be 0 to 2; once three ScrollEnd events have arrived in
                        // this spin, settlement begins.
                        this._enCurWhirlStatus[((scrollIndex))] = UIGame20ScrollWhirlScp.ScrollStatus.ScrollEnd;
                        this._curStopScrollCount++;
                        if ((this._curStopScrollCount >= 3))
                        {
                            this.OnAllScrollStopped();
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Does nothing until result symbols have been set through SetScrollItems, and the statuses
        /// then stay at ScrollEnd. Otherwise every reel goes to Settlement, listeners are told, and
        /// the stored pay lines pick the path: null or empty settles at once, anything else
        /// restarts PlayWinShow.
        /// </summary>
        private void OnAllScrollStopped()
        {
            if (this._curWinSymbol != null)
            {
                for (int i = 0; i < this._enCurWhirlStatus.Length; i++)
                {
                    this._enCurWhirlStatus[i] = UIGame20ScrollWhirlScp.ScrollStatus.Settlement;
                }
                if (this.onScrollStatusChangeEvent != null)
                {
                    this.onScrollStatusChangeEvent((this.GetScrollStatus()));
                }
                if (this._curWinPayLineInfo == null || ((this._curWinPayLineInfo.Length == 0)))
                {
                    this.FinishSettlement();
                }
                else
                {
                    if (this._doThingsForWinCor != null)
                    {
                        this.StopCoroutine(this._doThingsForWinCor);
                    }
                    this._doThingsForWinCor = (this.StartCoroutine((this.PlayWinShow())));
                }
            }
        }

        internal void bjfn()
        {
        }

        /// <summary>
        /// Needs an Image on target; without one FlickerImage returns null.
        /// </summary>
        private Tweener FlickerObject(GameObject target, Color flashColor, Color restoreColor)
        {
            Image image = target.GetComponent<Image>();
            return this.FlickerImage(image, flashColor, restoreColor);
        }

        /// <summary>
        /// Stores the same three values as SetWinAllData.
        /// </summary>
        internal void bjfj(int[] payLineInfo, long totalWin, int winType)
        {
            this._curWinPayLineInfo = payLineInfo;
            this._lCurTotalWin = totalWin;
            this._iCurWinType = winType;
        }

        /// <summary>
        /// Builds one blink: a fade to flashColor over _cubeFlickerTime, then, in its completion
        /// callback, a second tween back to restoreColor after _cubeFlickerTimeDelay, and a final
        /// direct assignment so the colour ends exactly on restoreColor. Only the first tween is
        /// returned; killing it before it completes with complete set to false skips the callback,
        /// so the colour stays wherever the fade had reached.
        /// </summary>
        private Tweener FlickerImage(Image image, Color flashColor, Color restoreColor)
        {
            Tweener tweener = null;
            if ((image != null))
            {
                tweener = ((image.DOColor(flashColor, this._cubeFlickerTime)).OnComplete<Tweener>(delegate
                {
                    (image.DOColor(restoreColor, this._cubeFlickerTime)).SetDelay(this._cubeFlickerTimeDelay).OnComplete<Tweener>(delegate
                    {
                        image.color = restoreColor;
                    });
                }));
            }
            return tweener;
        }

        /// <summary>
        /// Stores the result symbols and passes them to the reel component; a non-null array here
        /// is what lets OnAllScrollStopped go ahead.
        /// </summary>
        internal void SetScrollItems(int[][] winSymbol)
        {
            this._curWinSymbol = winSymbol;
            if ((this.m_NewAniForScroll2 != null))
            {
                this.m_NewAniForScroll2.SetSymbols(this._curWinSymbol);
            }
        }

        internal void bjgq(long pay, int extraMultiple, int multiple)
        {
            multiple = Mathf.Clamp(multiple, 0, 10);
            string text = string.Empty;
            long total = 0L;
            if (extraMultiple <= 0)
            {
                text = string.Format(this._whrilingSymbolTwoText, ((((pay)).ToString())), ((((multiple)).ToString())));
                total = pay * multiple;
            }
            else
            {
                text = string.Format(this._whrilingSymbolThreeText, ((((pay)).ToString())), ((((extraMultiple)).ToString())), ((((multiple)).ToString())));
                total = pay * multiple * extraMultiple;
            }
        }
    }
}
