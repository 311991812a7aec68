using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The slot hall's state: which lobby page the player is on, the game whose room page to reopen, and the games
/// whose resources are present (they all load from Resources: GameRes).
/// </summary>
public partial class GameManager
{
    private string mCurrGameId = string.Empty;

    public EnumFunction GetLoadingPage()
    {
        return mLoadingPage;
    }

    public string GetCurrGameId()
    {
        return mCurrGameId;
    }

    public void SetCurrGameId(string gameId)
    {
        mCurrGameId = gameId;
    }

    // the slot games ready to play, by id
    internal List<string> GetDownSuccessList()
    {
        List<string> result = new List<string>();
        foreach (GameDefine.EnumGameId id in System.Enum.GetValues(typeof(GameDefine.EnumGameId)))
        {
            result.Add(((int)id).ToString());
        }
        return result;
    }

    // a game lobby's page that a page opened on top of it hides (SDPage: game 30's room page, UIRoomFivePage)
    public enum PageStep
    {
        SDPage,
    }

    public static void SetPageVisible(PageStep step, bool visible)
    {
        GameObject root = GameObject.Find("DyUIRoot");
        Transform page = root != null ? root.transform.Find(UIManager.S_FIVE_JOKER_ROOM_PAGE_VERTICAL) : null;
        if (page != null)
        {
            page.gameObject.SetActive(visible);
        }
    }
}
