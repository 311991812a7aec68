/*
 * Shows the download state of one game item as a "needs download" overlay, a "downloading" overlay
 * with fill and percent, or a played particle effect once the item is present. Init resolves the
 * game id from the serialized field or from the GameObject's name. It then sets the status from
 * GameManager's success list and from check_is_downloading. changeDownloadStatus swaps the UI
 * nodes and records _enCurItemStatus. TryDownload and CheckNeedDownload let callers ask whether
 * the item must download before use, and TryDownload opens an OK/Cancel box that answers to
 * try_download.
 */
using UnityEngine;
using UnityEngine.UI;

internal sealed partial class UIDoItemDownScp : MonoBehaviour
{
    /// <summary>
    /// These values are serialized, so they must keep their numbers.
    /// </summary>
    private enum DownStatus
    {
        HavenDownload = 0,
        NeedDownload = 1,
        StartDownload = 2
    }

    //专属编号
    [SerializeField]
    private GameDefine.EnumGameId m_EnGameName = default(GameDefine.EnumGameId);

    //节点跟Root
    [SerializeField]
    private GameObject m_DownloadUIRootGo = null;

    //需要下载节点
    [SerializeField]
    private GameObject m_DownloadNeedRootGo = null;

    //下载中节点
    [SerializeField]
    private GameObject m_DownLoadingRootGo = null;

    //进度遮罩图片
    [SerializeField]
    private Image m_DownloadProgressImg = null;

    //进度文本显示
    [SerializeField]
    private Text m_DownloadProgressText = null;

    [SerializeField]
    private ParticleSystem m_ItemDefaultPS;

    /// <summary>
    /// Serialized for viewing in the inspector, but Init always resets it to NeedDownload before
    /// resolving it.
    /// </summary>
    [SerializeField]
    private DownStatus _enCurItemStatus = DownStatus.NeedDownload;

    /// <summary>
    /// Stored by TryDownload when the confirm box opens, for try_download, the box's callback.
    /// </summary>
    private System.Action _tryDownloadCallback = null;
    private bool _bIsDownloadInitiator = false;

    /// <summary>
    /// Matches the GameObject's name exactly against each entry in the success list, so names must
    /// match those entries character for character.
    /// </summary>
    private bool check_is_had_download()
    {
        var downList = GameManager.GetInstance().GetDownSuccessList();
        foreach (string downGameName in downList)
        {
            if (downGameName.Equals(this.gameObject.name))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A false result means the item is ready and the caller may go on. A true result means the
    /// caller should stop, because a prompt was opened or a download is already running. If the
    /// message box fails to open, it still returns true but stores no callback.
    /// </summary>
    internal bool TryDownload(string message, System.Action callback)
    {
        if (_enCurItemStatus == DownStatus.HavenDownload)
        {
            return false;
        }

        if (_enCurItemStatus == DownStatus.NeedDownload)
        {
            GameObject rGo = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
            if (rGo != null)
            {
                UIMessageBoxPage rPage = rGo.GetComponent<UIMessageBoxPage>();
                _tryDownloadCallback = callback;
                rPage.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, LocManager.GetInstance().GetText(LocKey.KEY_DOWNLOAD_PROMPT_TITLE), message, new MessageBoxCallback(this.try_download));
            }

            return true;
        }
        else if (_enCurItemStatus == DownStatus.StartDownload)
        {
            return true;
        }

        return false;
    }

    internal void Init()
    {
        _enCurItemStatus = DownStatus.NeedDownload;

        // Used only when the inspector left the id at its default. TryParse writes 0 on failure,
        // so only names parsing to 1 through 1018 are taken. Example: "1005" becomes 1005, while
        // "abc" or "1019" becomes 1019.
        if (m_EnGameName == default(GameDefine.EnumGameId))
        {
            int nEnumValue = 1019;
            int.TryParse(this.gameObject.name, out nEnumValue);
            if ((int)m_EnGameName < nEnumValue && nEnumValue < 1019)
            {
                m_EnGameName = (GameDefine.EnumGameId)nEnumValue;
            }
            else
            {
                m_EnGameName = (GameDefine.EnumGameId)1019;
            }
        }

        // 1019 marks an unresolved id. The code logs an error and applies the current status, then
        // returns before the download checks.
        if (m_EnGameName == (GameDefine.EnumGameId)1019)
        {
            if (m_DownloadUIRootGo != null)
            {
                m_DownloadUIRootGo.SetActive(false);
            }

            Debug.LogError("Init download item error. Item name is " + this.gameObject.name);

            this.changeDownloadStatus(_enCurItemStatus);

            return;
        }

        if (this.check_is_had_download())
        {
            _enCurItemStatus = DownStatus.HavenDownload;
        }

        // Checked after the success list, so an in-progress download takes priority if both report
        // true.
        if (this.check_is_downloading())
        {
            _enCurItemStatus = DownStatus.StartDownload;
        }

        changeDownloadStatus(_enCurItemStatus);
    }

    private void changeProgressImageStatus(float value)
    {
        // Clamps to [0,1] and rounds the percent up, so 0.421 shows 43% and 0.001 shows 1%.
        value = Mathf.Clamp01(value);

        if (m_DownloadProgressImg != null)
        {
            m_DownloadProgressImg.fillAmount = value;
        }

        if (m_DownloadProgressText != null)
        {
            m_DownloadProgressText.text = Mathf.CeilToInt(value * 100f).ToString() + "%";
        }
    }

    /// <summary>
    /// The first progress report switches to StartDownload, which resets the fill to 0. The real
    /// value is applied right after.
    /// </summary>
    private void updateDownloadProgress(float value)
    {
        if (_enCurItemStatus != DownStatus.StartDownload)
        {
            changeDownloadStatus(DownStatus.StartDownload);
        }

        changeProgressImageStatus(value);
    }

    /// <summary>
    /// The HavenDownload branch only hides the root and plays the particle effect, leaving the
    /// child overlays as they were. The status is recorded after the UI changes.
    /// </summary>
    private void changeDownloadStatus(DownStatus status)
    {
        if (status == DownStatus.HavenDownload)
        {
            if (m_DownloadUIRootGo != null)
            {
                m_DownloadUIRootGo.SetActive(false);
            }

            if (m_ItemDefaultPS != null)
            {
                m_ItemDefaultPS.gameObject.SetActive(true);
                m_ItemDefaultPS.Play();
            }
        }
        else if (status == DownStatus.NeedDownload)
        {
            if (m_DownloadUIRootGo != null)
            {
                m_DownloadUIRootGo.SetActive(true);
            }

            if (m_DownloadNeedRootGo != null)
            {
                m_DownloadNeedRootGo.SetActive(true);
            }

            if (m_DownLoadingRootGo != null)
            {
                m_DownLoadingRootGo.SetActive(false);
            }

            if (m_ItemDefaultPS != null)
            {
                m_ItemDefaultPS.gameObject.SetActive(false);
            }
        }
        else if (status == DownStatus.StartDownload)
        {
            if (m_DownloadUIRootGo != null)
            {
                m_DownloadUIRootGo.SetActive(true);
            }

            if (m_DownloadNeedRootGo != null)
            {
                m_DownloadNeedRootGo.SetActive(false);
            }

            if (m_DownLoadingRootGo != null)
            {
                m_DownLoadingRootGo.SetActive(true);
            }

            changeProgressImageStatus(0f);

            if (m_ItemDefaultPS != null)
            {
                m_ItemDefaultPS.gameObject.SetActive(false);
            }
        }

        _enCurItemStatus = status;
    }

    /// <summary>
    /// Returns true while the item is needed or still downloading.
    /// </summary>
    internal bool CheckNeedDownload()
    {
        if (_enCurItemStatus == DownStatus.HavenDownload)
        {
            return false;
        }

        if (_enCurItemStatus == DownStatus.NeedDownload)
        {
            return true;
        }
        else if (_enCurItemStatus == DownStatus.StartDownload)
        {
            return true;
        }

        return false;
    }
}
