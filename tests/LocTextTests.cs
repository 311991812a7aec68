using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocTextTests : SceneTest
{
    [Fact]
    public void LocalizedTextFollowsTheSavedLanguage()
    {
        LMMonoSingleton<LocManager>.GetInstance().Init();
        var go = new GameObject("title");
        var text = go.AddComponent<Text>();
        var title = go.AddComponent<UGUILocText>();
        title.locType = LocKey.KEY_NOTICE_TITLE;
        Frames(1);
        Assert.Equal("Notice", text.text);
        PlayerPrefs.SetString(LocalStore.KEY_LANGUAGE, "IN");
        title.LocText();
        Assert.Equal("Pemberitahuan", text.text);
        // a row without that language falls back to English
        title.locType = LocKey.KEY_LOGINPAGE_CONNECT_ERROR;
        title.LocText();
        Assert.Equal("Unable to connect to the server. Please check your network.", text.text);
    }
}
