/// <summary>
/// The games' resources: they load from Resources, so there is nothing to fetch before the games start.
/// </summary>
public static class GameRes
{
    public static void Init()
    {
    }
}
