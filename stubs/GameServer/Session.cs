// Stands in for the game server's connection: one WebSocket client, its text frames in and out, and the
// player it logged in as.
using System.Net.WebSockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer;

public class Session
{
    static int nextNumber;
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    readonly WebSocket socket;
    readonly object sendLock = new object();
    public readonly int Number = Interlocked.Increment(ref nextNumber);
    public Player Player;

    public Session(WebSocket socket) { this.socket = socket; }

    public override string ToString() => Player == null ? $"#{Number}" : $"#{Number} {Player.Account}";

    public async Task Run(CancellationToken stop)
    {
        lock (Server.Sync) Server.Sessions.Add(this);
        Server.Log($"   {this} connected");
        var buffer = new byte[64 * 1024];
        var text = new MemoryStream();
        try
        {
            while (socket.State == WebSocketState.Open)
            {
                var result = await socket.ReceiveAsync(buffer, stop);
                if (result.MessageType == WebSocketMessageType.Close) break;
                text.Write(buffer, 0, result.Count);
                if (!result.EndOfMessage) continue;
                string message = Encoding.UTF8.GetString(text.ToArray());
                text.SetLength(0);
                Server.Dispatch(this, message);
            }
            if (socket.State == WebSocketState.CloseReceived)
                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
        }
        catch (Exception e) when (e is WebSocketException || e is OperationCanceledException) { }
        lock (Server.Sync) Server.Sessions.Remove(this);
        Server.Log($"   {this} disconnected");
    }

    // Sends one message (an object serialized as it is named) as a text frame.
    public void Send(object message)
    {
        string json = JsonSerializer.Serialize(message, options);
        Server.Log($"-> {this} {json}");
        lock (sendLock)
        {
            if (socket.State != WebSocketState.Open) return;
            try { socket.SendAsync(Encoding.UTF8.GetBytes(json), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult(); }
            catch (WebSocketException) { }
        }
    }
}
