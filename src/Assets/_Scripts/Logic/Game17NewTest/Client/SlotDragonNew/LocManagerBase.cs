// A game's own tables (texts, sounds ...), loaded once, asked by LocManager for the game's texts and sound names.
internal abstract class LocManagerBase
{
    internal abstract GameDefine.EnumGameId GetGameName();

    internal abstract string GetSoundName(int sound);

    internal abstract string GetText(int id, GameDataCenter.Language language);

    internal abstract void Init();
}

// The reel of the five-dragon table DragonNewReelProbability.
internal enum DragonReel
{
}

// The symbol of the five-dragon table DragonNewSymbols.
internal enum DragonSymbol
{
}
