// The page paths of the slot games 18 to 21 that mn.cs lacks.
public partial class UIManager
{
    internal static readonly string S_BIRDS_PARTY_RULE_VERTICAL = "UIGame21RulePage";
}
