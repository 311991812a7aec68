using System.Collections;
using UnityEngine;

// Game 25's root: the reel icons, the reels (one UIGame25ScrollItem per reel) that spin, stop on the symbols given
// and can be skipped, and the rule page with its odds.
public class UIGame25Root : MonoBehaviour
{
    // The button click sound.
    public const string S_SOUND_BUTTON = "Btn";
    // The page path of the rule page.
    public const string S_RULE_PAGE = "UIGame25Rule";

    private static UIGame25Root _instance;

    // The icons of the reels' symbols (symbol type - 1).
    public Sprite[] m_BothScrollIcon;

    [SerializeField] private UIGame25ScrollItem[] m_ScrollItems;
    [SerializeField] private float m_ReelDelay = 0.3f;
    [SerializeField] private float m_StopCheckInterval = 0.1f;
    [SerializeField] private float m_SkipStopTime = 1.5f;
    // a reel's three last turns, that bring its symbols into place
    [SerializeField] private float m_LandTime = 0.3f;

    private int _logicSeq;
    private bool _scrolling;
    private GameObject _ruleRoot;
    private NostrumProto.GameOddsUnit[] _odds;

    public static UIGame25Root Instance()
    {
        return _instance;
    }

    // The logic sequence of the last message (the heartbeat compares it with the server's).
    public int GetLogicSeq()
    {
        return _logicSeq;
    }

    public void SetLogicSeq(int logicSeq)
    {
        _logicSeq = logicSeq;
    }

    public bool IsScrolling
    {
        get { return _scrolling; }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    // The reels spin and stop, one after the other, on the symbols given (per reel: the icon indexes of its
    // three rows); the others turn by on random icons.
    public void Spin(int[][] results)
    {
        if (m_ScrollItems == null || results == null || m_BothScrollIcon == null || m_BothScrollIcon.Length == 0)
        {
            return;
        }
        System.Random random = new System.Random();
        // Reels beyond the number of results are not started.
        for (int i = 0; i < m_ScrollItems.Length && i < results.Length; i++)
        {
            // Each reel turns past 40 random icons, each in the range 0 to icon count - 1, before
            // landing on its given rows.
            int[] range = new int[40];
            for (int j = 0; j < range.Length; j++)
            {
                range[j] = random.Next(0, m_BothScrollIcon.Length);
            }
            UIGame25ScrollItem item = m_ScrollItems[i];
            item.Onstart();
            item.Childtween(range);
            item.SetImgIndexs(results[i]);
            // Reel i stops i × m_ReelDelay later than the first, so the reels land one after
            // another.
            item.SetParam(i * m_ReelDelay);
            item.Stop(true);
        }
        _scrolling = true;
        StartCoroutine(WaitStop());
    }

    // The reels stop at once on their symbols.
    public void Skip()
    {
        if (!_scrolling || m_ScrollItems == null)
        {
            return;
        }
        foreach (UIGame25ScrollItem item in m_ScrollItems)
        {
            int turns = item.PauseTweens();
            item.InstantChildtween(false, turns + 1);
        }
        // a skipped reel stops short of its last turns: it lands within the skip's time
        StopAllCoroutines();
        StartCoroutine(WaitSkipped());
    }

    private IEnumerator WaitSkipped()
    {
        yield return new WaitForSeconds(m_SkipStopTime);
        _scrolling = false;
    }

    private IEnumerator WaitStop()
    {
        // a reel is in its last turns, then lands on its symbols (its turns counted anew)
        bool[] lastTurns = new bool[m_ScrollItems.Length];
        bool finished = false;
        while (!finished)
        {
            yield return new WaitForSeconds(m_StopCheckInterval);
            finished = true;
            for (int i = 0; i < m_ScrollItems.Length; i++)
            {
                // The flag latches: a reel counts as finished only after it has entered its last
                // turns at some check and has since left them.
                lastTurns[i] |= m_ScrollItems[i].GetLoopFinishState();
                if (!lastTurns[i] || m_ScrollItems[i].GetLoopFinishState())
                {
                    finished = false;
                }
            }
        }
        yield return new WaitForSeconds(m_LandTime);
        _scrolling = false;
    }

    public void SetOdds(NostrumProto.GameOddsUnit[] odds)
    {
        _odds = odds;
    }

    // The rule page with the odds (two pages).
    public void OpenRule()
    {
        if (_ruleRoot == null)
        {
            // A destroyed page compares equal to null in Unity, so the rule page is opened again
            // after it is closed.
            _ruleRoot = UIManager.OpenPage(S_RULE_PAGE, false);
        }
        UIGame25Rule rule = _ruleRoot != null ? _ruleRoot.GetComponent<UIGame25Rule>() : null;
        if (rule != null && _odds != null)
        {
            rule.SetOdds(_odds);
        }
    }
}
