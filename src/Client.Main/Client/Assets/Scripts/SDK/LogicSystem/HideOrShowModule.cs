/// <summary>
/// Which of the twin slot modules the slot hall shows: the old five-dragon hall (17) is hidden for the new
/// five-dragon room (1017); the cash cove shows its own hall (18).
/// </summary>
internal static class HideOrShowModule
{
    internal static bool HideFiveDragon = true;

    internal static bool HideCashCove = false;

    internal static readonly string FiveDragonName = GameDefine.EnumGameId.SlotMachine.ToString();

    internal static readonly string NostrumGemsName = GameDefine.EnumGameId.NostrumGems.ToString();
}
