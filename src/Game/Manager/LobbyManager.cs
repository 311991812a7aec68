using UnityEngine;

/// <summary>
/// The lobby's state: the games, rooms and the room the player enters. Each area adds the members its pages call.
/// </summary>
public partial class LobbyManager : LMMonoSingleton<LobbyManager>
{
    public void Init()
    {
    }
}
