/*
 * Scrolls broadcast banner messages across a horizontal and a vertical text strip, taking them
 * from the lobby's shared info queue. Update polls CheckQueue every tenth frame, and a message is
 * dequeued only while nothing is playing. A message must carry the current game id as a prefix or
 * start with '0', then passes the per-game filter and tag checks, each of which may rewrite it,
 * before reaching Play. Play starts one DOTween per strip, and a finished tween clears bPlaying
 * and tries the next message, hiding its strip if none starts.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBroadcastForVertical : MonoBehaviour
{
    // Horizontal
    [SerializeField]
    GameObject m_ShowRootH;
    [SerializeField]
    Text m_ValueTextH;

    // Vertical
    [SerializeField]
    GameObject m_ShowRootV;
    [SerializeField]
    Text m_ValueTextV;

    /// <summary>
    /// Set just before Play and cleared only in a tween's OnComplete, so while it is true
    /// CheckQueue leaves the queue untouched.
    /// </summary>
    private bool bPlaying = false;
    private Tweener _showHTw;
    private Tweener _showVTw;

    /// <summary>
    /// "-1" means not yet assigned, and CheckGameId then uses the active scene name. Its length
    /// decides how many leading characters of each message are read as the game id.
    /// </summary>
    public string mCurGameId = "-1";

    private void CheckGameId()
    {
        if (mCurGameId == "-1")
        {
            mCurGameId = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        }
    }
    void OnDestroy()
    {
        m_ValueTextH = null;
        m_ValueTextV = null;
    }

    /// <summary>
    /// Returns true only when a message was dequeued and started. A message that fails any check
    /// has already been dequeued and is dropped. Example: with id "7", content "724Hello" matches
    /// on "7" and leaves "24Hello" for the later checks.
    /// </summary>
    bool CheckQueue()
    {
        if (LobbyManager.GetInstance().GetInfoQueues().Count > 0)
        {
            if ((bPlaying == true)) return false;

            string content = LobbyManager.GetInstance().GetInfoQueues().Dequeue();
            if (string.IsNullOrEmpty(content)) return false;

            // firstly, check banner gameid
            string subid = content.Substring(0, mCurGameId.Length);
            // A leading '0' lets the message through for any game, but the id-length prefix is
            // still removed below.
            if ((content[0] != '0') && (subid != mCurGameId))
            {
                content = null;
                return false;
            }

            // remove gameid
            content = content.Remove(0, mCurGameId.Length);

            // second, check filter
            if (!checkFilter(ref content)) return false;

            // third, check tag
            if (!checkTags(ref content)) return false;

            bPlaying = true;
            Play(content);

            return true;
        }

        return false;
    }

    /// <summary>
    /// for game-7, the tags may indicate the banner belongs to which room.(36/50/24/GLOBAL)
    /// </summary>
    /// <param name="content"></param>
    /// <returns></returns>
    bool checkTags(ref string content)
    {
        bool bValid = true;

        // Only game "7" reads a two-character tag. "24", "36" and "50" must match the current
        // table type, "00" passes for every table, and any other tag rejects the message. A
        // passing tag is stripped, so "24Hello" becomes "Hello".
        if (mCurGameId.Equals("7"))// treasure-box
        {
            if (content.StartsWith("24"))
            {
                if (Game7.UIGame7Root.Instance.CurTableType != Game7.enTableType.T24)
                {
                    content = null;
                    bValid = false;
                }
            }
            else if (content.StartsWith("36"))
            {
                if (Game7.UIGame7Root.Instance.CurTableType != Game7.enTableType.T36)
                {
                    content = null;
                    bValid = false;
                }
            }
            else if (content.StartsWith("50"))
            {
                if (Game7.UIGame7Root.Instance.CurTableType != Game7.enTableType.T50)
                {
                    content = null;
                    bValid = false;
                }
            }
            else if (content.StartsWith("00"))// Common
            {
                bValid = true;
            }
            else
            {
                content = null;
                bValid = false;
            }

            // remove flag
            if (content != null) content = content.Remove(0, 2);
        }

        return bValid;
    }

    /// <summary>
    /// filt char or keyword. Result is bValid value
    /// </summary>
    /// <param name="content"></param>
    /// <returns></returns>
    bool checkFilter(ref string content)
    {
        bool bValid = true;

        // Text before the first backtick goes to SetCB when the game-17 root exists, and the text
        // after it becomes the banner. Anything after a second backtick is dropped. This check
        // never rejects, because bValid stays true.
        if (mCurGameId.Equals("17"))// care-bear
        {
            string[] strGames = content.Split('`');
            if (strGames.Length > 1)
            {
                if (Evrolia.UIGame17Root.idm() != null)
                {
                    Evrolia.UIGame17Root.idm().SetCB(strGames[0]);
                }
                content = strGames[1];
            }
            else
            {
                content = strGames[0];
            }
        }

        return bValid;
    }
    void Start()
    {
        CheckGameId();
    }

    public void Play(string str)
    {
        // Step 0. Forward the action to game 6.
        string[] e = str.Split('^');
        // Only e[0] is shown. For game "6", the part after the first '^' is passed on as the name
        // to highlight, so "Win^Lion" shows "Win" and highlights "Lion".
        if (mCurGameId.CompareTo("6") == 0 && e.Length >= 2 && UIGame6Root.GetInstance() != null) UIGame6Root.GetInstance().SetHightLightFactName(e[1]);

        // Step 1. Kill Tweener if necessary.
        if (_showHTw != null) _showHTw.Kill();
        // Old tweens are killed first so that two tweens never move the same text at once.
        if (_showVTw != null) _showVTw.Kill();

        // Step 2. Move
        _showHTw = DoIt(m_ValueTextH, m_ShowRootH, e[0]);
        _showVTw = DoIt(m_ValueTextV, m_ShowRootV, e[0]);
    }
    /// <summary>
    /// Returns null and skips the strip if it lacks a text or root. Example: a parent 600 wide and
    /// text 300 wide give startX 650 and endX -350, so the text travels 1000 units at 60 per
    /// second, about 16.7 s per loop.
    /// </summary>
    private Tweener DoIt(Text aInfoValue, GameObject rRoot, string aInfotContent)
    {
        if (aInfoValue == null || rRoot == null)
            return null;

        rRoot.SetActive(true);
        aInfoValue.text = aInfotContent;

        float parentWidth = ((RectTransform)aInfoValue.transform.parent).GetComponent<RectTransform>().rect.width;
        float delt = 100;
        float wholeWidth = aInfoValue.preferredWidth + parentWidth + delt;

        int v = 60;
        float startX = parentWidth + delt / 2;
        float endX = -(aInfoValue.preferredWidth + delt / 2);
        float time = wholeWidth / v;
        Vector3 tmpPos = aInfoValue.rectTransform.anchoredPosition;
        tmpPos.x = startX;
        aInfoValue.rectTransform.anchoredPosition = tmpPos;

        // Runs three linear loops before OnComplete. The callback hides this strip only when no
        // next message starts.
        return aInfoValue.rectTransform.DOAnchorPosX(endX, time, false).SetEase(Ease.Linear).SetLoops(3).OnComplete(delegate ()
        {
            bPlaying = false;
            if (!CheckQueue()) rRoot.SetActive(false);
        });
    }

    public void CheckBroadcast(string str)
    {
    }

    private void Update()
    {
        // Polling every tenth frame keeps queue checks cheap while a message waits.
        if (Time.frameCount % 10 == 0) CheckQueue();
    }
}
