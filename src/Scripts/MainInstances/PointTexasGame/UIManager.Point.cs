// The Point game's pages.
public partial class UIManager
{
    /// <summary>
    /// Prefab paths that also serve as page names; UIPointBackPage and UIPointChatPage remove
    /// themselves by S_POINT_BACK and S_POINT_CHAT.
    /// </summary>
    public static string S_POINT_BACK = "Prefabs/PointGame/PointBackPage";
    public static string S_POINT_CHAT = "Prefabs/PointGame/PointChatPage";
    public static string S_POINT_JACKPOT = "Prefabs/PointGame/PointJackpotPage";
    public static string S_POINT_WINJACKPOT = "Prefabs/PointGame/PointWinJackpotPage";
    public static string S_POINT_PROFILE = "Prefabs/PointGame/PointProfilePage";
}
