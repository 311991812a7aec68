using System;
using System.Collections.Generic;
using UnityEngine;

// The games' own tables (game 17New: LocManager_5DragonNew): their texts by id and their sound clip names.
public partial class LocManager
{
    private readonly Dictionary<Type, LocManagerBase> _gameLocs = new Dictionary<Type, LocManagerBase>();

    private T GetGameLoc<T>() where T : LocManagerBase, new()
    {
        LocManagerBase loc;
        if (!_gameLocs.TryGetValue(typeof(T), out loc))
        {
            loc = new T();
            loc.Init();
            _gameLocs[typeof(T)] = loc;
        }
        return (T)loc;
    }

    // The text of this id in the game's table, in the saved language.
    internal string GetGameText<T>(int id) where T : LocManagerBase, new()
    {
        GameDataCenter.Language language = GameDataCenter.Language.enLanguage_EN;
        switch (PlayerPrefs.GetString(LocalStore.KEY_LANGUAGE, "EN"))
        {
            case "TH": language = GameDataCenter.Language.enLanguage_TH; break;
            case "IN": language = GameDataCenter.Language.enLanguage_IN; break;
        }
        string text = GetGameLoc<T>().GetText(id, language);
        return string.IsNullOrEmpty(text) ? GetGameLoc<T>().GetText(id, GameDataCenter.Language.enLanguage_EN) : text;
    }

    // The clip name of a five-dragon sound (table 5DragonNewSound).
    internal string GetAudioPath(eAudioName sound)
    {
        return GetGameLoc<LocManager_5DragonNew>().GetSoundName((int)sound);
    }
}

// The five-dragon sounds (game 17 and 17New): each the row of table 5DragonNewSound.
public enum eAudioName
{
    FIVEDRAGON_BG_DRAGON = 0,
    FIVEDRAGON_CLICK = 1,
    FIVEDRAGON_CLICK_SPIN = 2,
    FIVEDRAGON_CREDIT_CHANGE = 3,
    FIVEDRAGON_GAMBLE_TURN = 4,
    FIVEDRAGON_WIN_REDBAG_FREEGAME = 5,
}
