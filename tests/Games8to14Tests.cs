using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Games 8 to 14 from the lobby: the Bandar games' quick seat, peeking cards, the rules, roulette 12, Sic Bo and Big Two.
public class Games8to14Tests : ProgramTest
{
    static LobbyManager Lobby => LMMonoSingleton<LobbyManager>.GetInstance();

    /// From the lobby into a room of the game; the program goes to the game's state.
    static void EnterRoom(string gameId, string roomId)
    {
        StartProgram();
        LogIn();
        Lobby.EnterGame(gameId, roomId, -1);
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
    }

    /// The host's part where Unity loads the game's scene: the game's root from its prefab.
    static T PutRoot<T>(string path) where T : Component =>
        Object.Instantiate(Resources.Load<GameObject>(path)).GetComponent<T>();

    [Fact]
    public void Game12TapASpotBetsTheChipInHandWhichTheChipSpriteFollowsAndTheTableTilts()
    {
        EnterRoom("12", "1221");
        var root = PutRoot<Game12.UIGame12Root>("Game12/UIGame12Root");
        string answer = null;
        bool open = false;
        Network.byx("12", 1, m => answer = m.msg);
        Network.byx("12", 7, m => open = true);
        Frames(1);
        var chips = root.GetComponentInChildren<Game12.UIGame12TableChips>();
        var item = root.GetComponentInChildren<Game12.UIGame12TableChipsItem>();
        Assert.Equal(new long[] { 100, 500, 1000, 5000, 10000 }, root.euw());
        // the server opens bets half a second after the enter
        Assert.True(Until(() => open, 30f));
        Button seventeen = item.transform.Find("mSpotButtons16").GetComponent<Button>();
        seventeen.onClick.Invoke();
        Assert.True(Until(() => answer != null, 5f));
        Assert.Contains("\"betStart\\\":17", answer);
        Transform chip = seventeen.transform.Find("Chip");
        Assert.True(chip.gameObject.activeSelf);
        Assert.Equal("100", chip.Find("Text").GetComponent<Text>().text);
        var sprites = (Sprite[])typeof(Game12.UIGame12TableChips).GetField("mChipsSprite", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(chips);
        Assert.Same(sprites[0], chip.GetComponent<Image>().sprite);
        seventeen.onClick.Invoke();
        seventeen.onClick.Invoke();
        seventeen.onClick.Invoke();
        seventeen.onClick.Invoke();
        Assert.Equal("500", chip.Find("Text").GetComponent<Text>().text);
        Assert.Same(sprites[1], chip.GetComponent<Image>().sprite);

        chips.ezl(true, true);
        EngineLoop.Run(0.6f);
        Assert.Equal(35f, item.faj().localEulerAngles.x, 2);
        Assert.Equal(new Vector3(0.85f, 0.85f, 1f), item.faj().localScale);
        Assert.Equal(325f, chip.localEulerAngles.x, 2);
        chips.ezl(false, false);
        Assert.Equal(Vector3.one, item.faj().localScale);
        Assert.Equal(Quaternion.identity, chip.localRotation);
    }
}
