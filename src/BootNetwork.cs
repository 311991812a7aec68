using System;
using System.Collections;
using UnityEngine;

// Boot's network pieces: server.dat holds the game server's address as one line "ip:port".
public partial class Boot
{
    IEnumerator RequestServerDat(string url)
    {
        string serverUrl = Environment.GetEnvironmentVariable("PROGRAM_SERVER_URL");
        if (!string.IsNullOrEmpty(serverUrl))
        {
            url = serverUrl;
        }
        WWW serverDat = new WWW(url);
        yield return serverDat;
        if (serverDat.error != null)
        {
            Debug.LogError("server.dat " + url + " : " + serverDat.error);
            yield break;
        }
        if (Network.bfp != string.Empty)
        {
            yield break;
        }
        string[] address = serverDat.text.Trim().Split(':');
        Connect(address[0], int.Parse(address[1]));
    }
}
