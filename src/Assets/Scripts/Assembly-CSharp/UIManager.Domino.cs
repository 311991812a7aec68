using System.Collections.Generic;
using UnityEngine;

public partial class UIManager
{
    // The kinds of page a table closes at once (= LayerManager.UIType).
    public enum UIType
    {
        UT_Win,
        UT_Tips,
        UT_Other,
        UT_Scoket,
    }

    /// <summary>
    /// Closes every open page of that kind: the tables' windows (game pages under Prefabs/Game5 and the take-coin
    /// page), the tips and message boxes, the waiting pages while a request is out (= LayerManager.CloseAllWindowForType).
    /// </summary>
    public static void CloseAllWindowForType(UIType type)
    {
        List<string> paths = new List<string>();
        switch (type)
        {
            case UIType.UT_Win:
                paths.Add(S_WINJACKPOT_GAME5);
                paths.Add(S_HISTORYPAGE_GAME5);
                paths.Add(S_FIVEDRAGONS_CHAT);
                paths.Add(S_FIVEDRAGONS_BACK);
                paths.Add(S_TAKE_COIN);
                break;
            case UIType.UT_Tips:
                paths.Add(S_BIRDS_PARTY_RULE);
                paths.Add(S_MESSAGEBOX);
                break;
            case UIType.UT_Other:
                paths.Add(S_PROFILEPAGE_GAME5);
                paths.Add(S_FIVEDRAGONS_RULE_ROOM);
                break;
            case UIType.UT_Scoket:
                paths.Add(S_NETTIPSPAGE_DUOMINO);
                paths.Add(S_WAITTIPSPAGE_DUOMINO);
                break;
        }
        for (int i = 0; i < paths.Count; i++)
        {
            if (CheckPageExistByName(paths[i]))
            {
                RemovePageByName(paths[i]);
            }
        }
    }
}
