using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocTextTests : ProgramTest
{
    /// The language chosen in an earlier run: the register page's box has its title in it and, its text lacking that
    /// language, the text in English.
    [Fact]
    public void TextsFollowTheSavedLanguageAndFallBackToEnglish()
    {
        // Saved before the program starts, as the language of an earlier run would be.
        PlayerPrefs.SetString(LocalStore.KEY_LANGUAGE, "IN");
        StartProgram();
        // Up to 30 seconds are allowed for startup to reach the login page.
        Assert.True(Until(() => UILoginPage.GetInstance() != null, 30f));
        Transform login = UILoginPage.GetInstance().transform;
        login.Find("mRegisterButton").GetComponent<Button>().onClick.Invoke();
        login.Find("mRegisterPage/mCreateButton").GetComponent<Button>().onClick.Invoke();
        Transform box = UIManager.GetCurTopPage().transform;
        Assert.Equal("Pemberitahuan", box.Find("mTitleText").GetComponent<Text>().text);
        // The title follows the saved language; the content has no text in it and falls back to
        // English.
        Assert.Equal("Please enter an account name.", box.Find("mContentText").GetComponent<Text>().text);
    }
}
