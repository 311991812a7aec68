/// <summary>
/// Shows a jackpot win as a number that counts up from zero, and plays the end-of-hand result
/// sequence in timed steps. The page counts in real time, redraws every frame, and closes itself
/// after the given duration after first setting the stored player's chips to the final amount. The
/// control class starts with Play and a result message. Update then moves one step per timer tick,
/// raising its handler delegates for the card reveal, each pot, the end, a local jackpot win and
/// the final chip totals. Stop ends a running sequence early and applies the final totals at once.
/// </summary>
public class UIGame4WinJackpotPage : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text mContentText;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject mAnimatorGameObject;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Button mCloseMask;
    private float mShowNumberEndTime;
    private float mShowNumberStartTime;
    private int mShowMoney;
    private int mClosetTouchTime;
    private long mFinalJetton;
    private UIGame4Player mMyselfPlayer;
    /// <summary>
    /// Setting chips before removing the page keeps the player's total right even when the mask is
    /// never tapped.
    /// </summary>
    private System.Collections.IEnumerator CloseAfter(float delay){
        yield return new UnityEngine.WaitForSeconds(delay);
        if (mMyselfPlayer != null)
        {
            mMyselfPlayer.SetChips(mFinalJetton);
        }
        UIManager.RemovePageByName(UIManager.S_WINJACKPOT_FINALGAME4);
    }
    public void Show(int money,float duration,long finalJetton,UIGame4Player myselfPlayer){
        mMyselfPlayer = myselfPlayer;
        mFinalJetton = finalJetton;
        // The count-up ends two seconds before the page closes, so the full amount stays on
        // screen. With duration 5 and real time 100, counting runs from 100 to 103 and the close
        // waits 5 seconds.
        mShowNumberEndTime = duration - 2f + UnityEngine.Time.realtimeSinceStartup;
        mShowNumberStartTime = UnityEngine.Time.realtimeSinceStartup;
        mShowMoney = money;
        RefreshContent();
        StartCoroutine(CloseAfter(duration));
    }
    private void OnEnable(){
    }
    private void OnCloseMaskClick()
    {
        // A tap while counting, or up to 0.2 s after counting ends, skips to the full amount
        // instead of closing.
        if (mClosetTouchTime == 0 && UnityEngine.Time.realtimeSinceStartup < mShowNumberEndTime + 0.2f)
        {
            // Moving the end time one second into the past makes RefreshContent show the full
            // amount. It also sends the next tap to the close branch, since now is no longer
            // before end plus 0.2 s.
            mShowNumberEndTime = UnityEngine.Time.realtimeSinceStartup - 1f;
            RefreshContent();
            mAnimatorGameObject.SetActive(false);
        }
        else
        {
            // Does the same as CloseAfter, so an early close still applies the final chips.
            if (mMyselfPlayer != null)
            {
                mMyselfPlayer.SetChips(mFinalJetton);
            }
            UIManager.RemovePageByName(UIManager.S_WINJACKPOT_FINALGAME4);
        }
    }
    private void OnDestroy(){
        mContentText = null;
        mAnimatorGameObject = null;
    }
    private void Start()
    {
        mCloseMask.onClick.AddListener(OnCloseMaskClick);
    }
    private void RefreshContent()
    {
        // Mathf.Lerp clamps its fraction to 0..1, so the value never goes above mShowMoney.
        // Halfway through a count to 12345 this gives 6172.
        int shownMoney = (int)UnityEngine.Mathf.Lerp(0f, mShowMoney, (UnityEngine.Time.realtimeSinceStartup - mShowNumberStartTime) / (mShowNumberEndTime - mShowNumberStartTime));
        // Forces the exact amount once time is up, since truncating the interpolated float can
        // fall short.
        if (UnityEngine.Time.realtimeSinceStartup >= mShowNumberEndTime)
        {
            shownMoney = mShowMoney;
        }
        // Pads with zeros to the final width so the number keeps a fixed length while counting;
        // 6172 of 12345 shows as 06172.
        int digitCount = mShowMoney.ToString().Length;
        mContentText.text = shownMoney.ToString().PadLeft(digitCount, '0');
    }
    private void Update()
    {
        // Uses realtimeSinceStartup, so the count ignores Time.timeScale.
        RefreshContent();
    }
    private void OnDisable()
    {
    }
}
/// <summary>
/// Callers set the handler fields before Play. Update only advances while mIsPlaying is set.
/// </summary>
public class UIGameResultControl : UnityEngine.MonoBehaviour
{
    private TexaspokerProto.SC_SUBS_COMP_CARDS_RES mResult;
    private UIGame4Root mRoot;
    public UIGameResultControl.ShowPlayerCardHandler OnShowPlayerCard;
    public UIGameResultControl.ShowPotHandler OnShowPot;
    public UIGameResultControl.EndHandler OnEnd;
    public UIGameResultControl.ShowJackPotWinHandler OnShowJackPotWin;
    public UIGameResultControl.SetFinalJettonHandler OnSetFinalJetton;
    private float mNextStepTime = -1f;
    private bool mIsPlaying = false;
    /// <summary>
    /// Steps 1 through N show GameResult[0..N-1]; step N+1 ends the sequence.
    /// </summary>
    private int mStep = 0;
    /// <summary>
    /// Finds the local chair among jackpot winners, then its AllPlayerCmpRes entry for totalJetton.
    /// It returns true only when OnShowJackPotWin was raised, and stops at the first match in each
    /// list.
    /// </summary>
    private bool ProcessJackPotWin()
    {
        UnityEngine.Debug.LogError("processJactPotWin:" + (mResult.AllJackpotWinRes != null ? mResult.AllJackpotWinRes.Length : 0));
        if (mResult.AllJackpotWinRes != null)
        {
            int myCharId = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
            for (int i = 0; i < mResult.AllJackpotWinRes.Length; i++)
            {
                if (myCharId == mResult.AllJackpotWinRes[i].CharId)
                {
                    for (int j = 0; j < mResult.AllPlayerCmpRes.Length; j++)
                    {
                        if (mResult.AllPlayerCmpRes[j].CharId == myCharId)
                        {
                            if (OnShowJackPotWin != null)
                            {
                                OnShowJackPotWin(mResult.AllJackpotWinRes[i], mResult.AllPlayerCmpRes[j].totalJetton);
                                return true;
                            }
                            break;
                        }
                    }
                    break;
                }
            }
        }
        return false;
    }
    public void Play(TexaspokerProto.SC_SUBS_COMP_CARDS_RES result,UIGame4Root root=null){
        mResult = result;
        mRoot = root;
        bool skipPlayerCard = false;
        // A first pot with winNoticeType 0 skips the card reveal and waits 1.5 s, not 4 s, before
        // the first pot.
        if (result.GameResult.Length > 0 && result.GameResult[0].winNoticeType == 0)
        {
            skipPlayerCard = true;
        }
        mStep = 0;
        if (skipPlayerCard)
        {
            mStep = 0;
            mNextStepTime = UnityEngine.Time.time + 1.5f;
        }
        else
        {
            if (OnShowPlayerCard != null)
            {
                OnShowPlayerCard(mResult);
            }
            mNextStepTime = UnityEngine.Time.time + 4f;
        }
        mIsPlaying = true;
    }
    public void Stop(){
        // Only a sequence still running applies totals here. A sequence that already finished
        // raised OnSetFinalJetton from Update.
        if (mIsPlaying && OnSetFinalJetton != null)
        {
            OnSetFinalJetton(mResult.AllPlayerCmpRes, true);
        }
        mIsPlaying = false;
    }
    private void Update()
    {
        if (mIsPlaying && mNextStepTime < UnityEngine.Time.time)
        {
            mStep++;
            mNextStepTime = UnityEngine.Time.time + 4f;
            // With three pots and no skip, pots show at Play plus 4, 8 and 12 s, the last one
            // flagged isLast, and the end step runs at 16 s.
            if (mStep - 1 < mResult.GameResult.Length)
            {
                if (OnShowPot != null)
                {
                    if (mStep - 1 == 0)
                    {
                        UnityEngine.Debug.LogError("playWin:Texas_game_win");
                        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect("Texas_game_win");
                    }
                    OnShowPot(mResult.GameResult[mStep - 1], mStep - 1 == mResult.GameResult.Length - 1);
                }
            }
            else
            {
                // The end callback, jackpot check and final totals run only when OnEnd is set. The
                // sequence stops either way.
                if (OnEnd != null)
                {
                    OnEnd();
                    bool isShowJackPot = ProcessJackPotWin();
                    UnityEngine.Debug.LogError("isShowJackPot:" + isShowJackPot);
                    if (OnSetFinalJetton != null)
                    {
                        // applyNow is false when a jackpot win was shown and true otherwise.
                        OnSetFinalJetton(mResult.AllPlayerCmpRes, !isShowJackPot);
                    }
                }
                mIsPlaying = false;
            }
        }
    }
    public delegate void ShowPlayerCardHandler(TexaspokerProto.SC_SUBS_COMP_CARDS_RES result);
    public delegate void ShowPotHandler(TexaspokerProto.PotCmpRes pot, bool isLast);
    public delegate void ShowJackPotWinHandler(TexaspokerProto.JackpotRes jackpot, long totalJetton);
    public delegate void SetFinalJettonHandler(TexaspokerProto.CmpPlayer[] players, bool applyNow);
    public delegate void EndHandler();
}
