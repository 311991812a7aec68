using System.Collections.Generic;

/// The Texas hand history that LobbyManager passes to UIHistoryPage: each hand a TexaspokerProto.GameHistory as JSON, oldest first.
public class HistoryInfo
{
    public List<string> DataList = new List<string>();
}
