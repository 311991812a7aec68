using System.Collections.Generic;

using FenbeNex;
using System;

internal class LocManager_5DragonNew : LocManagerBase
{
    public int GetSymbolCount()
    {
        return cae.Count;
    }

    internal override GameDefine.EnumGameId GetGameName()
    {
        return GameDefine.EnumGameId.FiveDragonNew;
    }

    private List<Language_FIVEDRAGONNEWItem> cac = new List<Language_FIVEDRAGONNEWItem>();

    private List<Sound_FiveDragonNewItem> cad = new List<Sound_FiveDragonNewItem>();

    private List<Dragon_SymbolNewItem> cae = new List<Dragon_SymbolNewItem>();

    private List<Dragon_SymbolPoolNewItem> caf = new List<Dragon_SymbolPoolNewItem>();

    private List<Dragon_ReelProbabilityNewItem> cag = new List<Dragon_ReelProbabilityNewItem>();

    public string[] GetSymbolShorthands()
    {
        string[] array = new string[cae.Count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = cae[i].mShorthand;
        }
        return array;
    }

    public Dragon_SymbolPoolNewItem[] GetSymbolPool()
    {
        return caf.ToArray();
    }

    internal override string GetSoundName(int a)
    {
        if (a < cad.Count)
        {
            return cad[a].mSoundName;
        }
        return "xx";
    }

    public Dragon_ReelProbabilityNewItem GetReelProbability(x a)
    {
        if ((int)a < cag.Count)
        {
            return cag[(int)a];
        }
        return null;
    }

    internal override string GetText(int a, t b)
    {
        int num = cac.FindIndex(delegate (Language_FIVEDRAGONNEWItem c)
        {
            return c.mID == a;
        });
        if (num != -1)
        {
            switch (b)
            {
                case t.KEY_EN:
                    return cac[num].enValue;

                case t.KEY_TH:
                    return cac[num].thValue;

                case t.KEY_IN:
                    return cac[num].inValue;
            }
        }
        return string.Empty;
    }

    internal override void Init()
    {
        LMMonoSingleton<GameRes>.GetInstance().tg<Language_FIVEDRAGONNEW, Language_FIVEDRAGONNEWItem>("Language_fivedragonnew", false, false);
        cac = LMMonoSingleton<GameRes>.GetInstance().th<Language_FIVEDRAGONNEWItem>();
        LMMonoSingleton<GameRes>.GetInstance().tg<Sound_FiveDragonNew, Sound_FiveDragonNewItem>("5DragonNewSound", false, false);
        cad = LMMonoSingleton<GameRes>.GetInstance().th<Sound_FiveDragonNewItem>();
        LMMonoSingleton<GameRes>.GetInstance().tg<Dragon_SymbolNew, Dragon_SymbolNewItem>("DragonNewSymbols", false, false);
        cae = LMMonoSingleton<GameRes>.GetInstance().th<Dragon_SymbolNewItem>();
        LMMonoSingleton<GameRes>.GetInstance().tg<Dragon_SymbolPoolNew, Dragon_SymbolPoolNewItem>("DragonNewSymbolPool", false, false);
        caf = LMMonoSingleton<GameRes>.GetInstance().th<Dragon_SymbolPoolNewItem>();
        LMMonoSingleton<GameRes>.GetInstance().tg<Dragon_ReelProbabilityNew, Dragon_ReelProbabilityNewItem>("DragonNewReelProbability", false, false);
        cag = LMMonoSingleton<GameRes>.GetInstance().th<Dragon_ReelProbabilityNewItem>();
    }

    public string[] GetSymbolInfo(z a)
    {
        int type = (int)a;
        if (type < cae.Count)
        {
            return new string[]
            {
            cae[(int)a].mShorthand,
            cae[(int)a].mIconSprite,
            cae[(int)a].mIconJackpot,
            cae[(int)a].mDragonWhite,
            cae[(int)a].mDragonRed,
            cae[(int)a].mDragonBlack,
            cae[(int)a].mDragonBlue,
            cae[(int)a].mDragonYellow,
            cae[(int)a].mSymbols
            };
        }
        return null;
    }
}
