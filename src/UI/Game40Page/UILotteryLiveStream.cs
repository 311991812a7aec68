/*
 * Only records the stream url and the play state. IsPlaying is true after OpenLive with play set,
 * and only while Unity has not paused the application, which OnApplicationPause tracks.
 */
using UnityEngine;

/// <summary>
/// 开奖直播：记住直播地址和播放状态（视频本身由播放器放，这里不解码）
/// </summary>
public class UILotteryLiveStream : MonoBehaviour
{
    private string liveUrl = string.Empty;
    private bool playing;
    private bool paused;

    public void MyStart()
    {
        playing = false;
        paused = false;
    }

    //打开 url 的直播，play 为真时开始播放
    public void OpenLive(string url, bool play)
    {
        liveUrl = url;
        playing = play;
        paused = false;
    }

    public void OnApplicationPause(bool pause)
    {
        paused = pause;
    }

    public bool IsPlaying()
    {
        return playing && !paused;
    }

    public string GetLiveUrl()
    {
        return liveUrl;
    }
}
