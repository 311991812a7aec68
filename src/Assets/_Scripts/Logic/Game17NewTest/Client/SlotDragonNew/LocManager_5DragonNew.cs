/*
 * Holds the FiveDragonNew data tables: Init loads five tables through GameRes and keeps each item
 * list, and the getters read those lists by index or id. Before Init runs, the lists are empty, so
 * lookups return their fallbacks ("xx", null or an empty string) and counts are zero. Symbol, reel
 * and sound lookups use the enum or int value directly as a row index, so the table row order must
 * match those values.
 */
using System.Collections.Generic;

using FenbeNex;
using System;

internal class LocManager_5DragonNew : LocManagerBase
{
    public int GetSymbolCount()
    {
        // Returns the number of loaded symbol rows, which is 0 before Init.
        return _symbolItems.Count;
    }

    internal override GameDefine.EnumGameId GetGameName()
    {
        return GameDefine.EnumGameId.FiveDragonNew;
    }

    private List<Language_FIVEDRAGONNEWItem> _languageItems = new List<Language_FIVEDRAGONNEWItem>();

    private List<Sound_FiveDragonNewItem> _soundItems = new List<Sound_FiveDragonNewItem>();

    private List<Dragon_SymbolNewItem> _symbolItems = new List<Dragon_SymbolNewItem>();

    private List<Dragon_SymbolPoolNewItem> _symbolPoolItems = new List<Dragon_SymbolPoolNewItem>();

    private List<Dragon_ReelProbabilityNewItem> _reelProbabilityItems = new List<Dragon_ReelProbabilityNewItem>();

    public string[] GetSymbolShorthands()
    {
        // The array follows table row order, so index i holds the shorthand of the symbol whose
        // enum value is i.
        string[] array = new string[_symbolItems.Count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = _symbolItems[i].mShorthand;
        }
        return array;
    }

    public Dragon_SymbolPoolNewItem[] GetSymbolPool()
    {
        // ToArray returns a new array, so resizing or reordering it leaves the stored list
        // untouched, although the item objects are shared.
        return _symbolPoolItems.ToArray();
    }

    internal override string GetSoundName(int sound)
    {
        // Indexes at or above the row count return the literal "xx" instead of a sound name.
        if (sound < _soundItems.Count)
        {
            return _soundItems[sound].mSoundName;
        }
        return "xx";
    }

    public Dragon_ReelProbabilityNewItem GetReelProbability(DragonReel reel)
    {
        // The reel enum value is the row index, so a reel value of 2 returns the third row, and
        // values past the end return null.
        if ((int)reel < _reelProbabilityItems.Count)
        {
            return _reelProbabilityItems[(int)reel];
        }
        return null;
    }

    internal override string GetText(int id, GameDataCenter.Language language)
    {
        // A linear search on mID, where the first matching row wins if IDs repeat.
        int num = _languageItems.FindIndex(delegate (Language_FIVEDRAGONNEWItem c)
        {
            return c.mID == id;
        });
        if (num != -1)
        {
            // Only English, Thai and the IN column are mapped. Any other language, like an unknown
            // id, falls through to an empty string.
            switch (language)
            {
                case GameDataCenter.Language.enLanguage_EN:
                    return _languageItems[num].enValue;

                case GameDataCenter.Language.enLanguage_TH:
                    return _languageItems[num].thValue;

                case GameDataCenter.Language.enLanguage_IN:
                    return _languageItems[num].inValue;
            }
        }
        return string.Empty;
    }

    internal override void Init()
    {
        // Each GetItems call comes straight after the LoadTable for the same item type and
        // replaces the list field.
        LMMonoSingleton<GameRes>.GetInstance().LoadTable<Language_FIVEDRAGONNEW, Language_FIVEDRAGONNEWItem>("Language_fivedragonnew", false, false);
        _languageItems = LMMonoSingleton<GameRes>.GetInstance().GetItems<Language_FIVEDRAGONNEWItem>();
        LMMonoSingleton<GameRes>.GetInstance().LoadTable<Sound_FiveDragonNew, Sound_FiveDragonNewItem>("5DragonNewSound", false, false);
        _soundItems = LMMonoSingleton<GameRes>.GetInstance().GetItems<Sound_FiveDragonNewItem>();
        LMMonoSingleton<GameRes>.GetInstance().LoadTable<Dragon_SymbolNew, Dragon_SymbolNewItem>("DragonNewSymbols", false, false);
        _symbolItems = LMMonoSingleton<GameRes>.GetInstance().GetItems<Dragon_SymbolNewItem>();
        LMMonoSingleton<GameRes>.GetInstance().LoadTable<Dragon_SymbolPoolNew, Dragon_SymbolPoolNewItem>("DragonNewSymbolPool", false, false);
        _symbolPoolItems = LMMonoSingleton<GameRes>.GetInstance().GetItems<Dragon_SymbolPoolNewItem>();
        LMMonoSingleton<GameRes>.GetInstance().LoadTable<Dragon_ReelProbabilityNew, Dragon_ReelProbabilityNewItem>("DragonNewReelProbability", false, false);
        _reelProbabilityItems = LMMonoSingleton<GameRes>.GetInstance().GetItems<Dragon_ReelProbabilityNewItem>();
    }

    public string[] GetSymbolInfo(DragonSymbol symbol)
    {
        int type = (int)symbol;
        // The returned positions are fixed: 0 shorthand, 1 icon sprite, 2 jackpot icon, 3 to 7 the
        // five dragon colours, and 8 symbols. Callers read them by index.
        if (type < _symbolItems.Count)
        {
            return new string[]
            {
            _symbolItems[(int)symbol].mShorthand,
            _symbolItems[(int)symbol].mIconSprite,
            _symbolItems[(int)symbol].mIconJackpot,
            _symbolItems[(int)symbol].mDragonWhite,
            _symbolItems[(int)symbol].mDragonRed,
            _symbolItems[(int)symbol].mDragonBlack,
            _symbolItems[(int)symbol].mDragonBlue,
            _symbolItems[(int)symbol].mDragonYellow,
            _symbolItems[(int)symbol].mSymbols
            };
        }
        return null;
    }
}
