// A game's own tables (texts, sounds ...), loaded once, asked by LocManager for the game's texts and sound names.
internal abstract class LocManagerBase
{
    internal abstract GameDefine.EnumGameId GetGameName();

    internal abstract string GetSoundName(int a);

    internal abstract string GetText(int a, GameDataCenter.Language b);

    internal abstract void Init();
}

// The reel of the five-dragon table DragonNewReelProbability.
internal enum x
{
}

// The symbol of the five-dragon table DragonNewSymbols.
internal enum z
{
}
