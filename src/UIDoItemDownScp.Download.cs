using UnityEngine;

/// <summary>
/// The download of a slot game's resources: they load from Resources (GameRes), so a confirmed download is done at once.
/// </summary>
internal sealed partial class UIDoItemDownScp
{
    private bool check_is_downloading()
    {
        // True only while the status says StartDownload and the game is not yet in the success
        // list.
        return _enCurItemStatus == DownStatus.StartDownload && !check_is_had_download();
    }

    // the answer of the download prompt: OK fetches the game (already present) and goes on
    private void try_download(MessageBoxResult result)
    {
        // The box closes on any answer.
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        if (result != MessageBoxResult.OK)
        {
            // After a cancel, the dropped callback cannot run on a later OK.
            _tryDownloadCallback = null;
            return;
        }
        _bIsDownloadInitiator = true;
        // Progress shows 100% under StartDownload; ShowImages then sets the final status from the
        // success list.
        updateDownloadProgress(1f);
        ShowImages();
        if (_tryDownloadCallback != null)
        {
            // The callback is cleared before it runs, so it may call TryDownload again without its
            // new callback being wiped.
            System.Action callback = _tryDownloadCallback;
            _tryDownloadCallback = null;
            callback();
        }
    }

    // the item shows whether its game is there to play
    internal void ShowImages()
    {
        changeDownloadStatus(check_is_had_download() ? DownStatus.HavenDownload : DownStatus.NeedDownload);
    }
}
