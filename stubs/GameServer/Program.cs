// Stands in for the casino's game server (not rebuilt): serves server.dat over HTTP and the client's
// WebSocket on 127.0.0.1 at the same port, and answers each JSON request {"cmd":N,...,"body":{...}}
// from the request and a small in-memory state per player. Outcomes the real server decides are drawn at random.
// Start: dotnet run --project stubs/GameServer [port]   (or env GAMESERVER_PORT; default 8090). Ctrl-C stops it.
using System.Net.WebSockets;
using GameServer;

int port = 8090;
if (args.Length > 0 && int.TryParse(args[0], out int argPort)) port = argPort;
else if (int.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_PORT"), out int envPort)) port = envPort;
Server.Port = port;

// Each area adds its handlers in its own file; add its Register() call here.
StartArea.Register();
AccountArea.Register();
LobbyArea.Register();
BankArea.Register();
Game4Area.Register();
Game5Area.Register();
Game6Area.Register();
Game7Area.Register();
Games8to14Area.Register();
Game17Area.Register();
Game30Area.Register();
SlotsArea.Register();
Game40Area.Register();

var builder = WebApplication.CreateSlimBuilder();
builder.Logging.ClearProviders();
builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
var app = builder.Build();
app.UseWebSockets();

// server.dat: one line "ip:port", the address of the WebSocket.
app.MapGet("/server.dat", () => { Server.Log("HTTP GET /server.dat"); return Results.Text($"127.0.0.1:{port}"); });
// The image the URL ad (cmd 83) points at.
app.MapGet("/ad.png", () => Results.File(Server.AdPng, "image/png"));
// The logo the login page shows.
app.MapGet("/ServerList/logo.png", () => Results.File(Server.AdPng, "image/png"));
app.Map("/", async (HttpContext context) =>
{
    if (!context.WebSockets.IsWebSocketRequest) { context.Response.StatusCode = 400; return; }
    using WebSocket socket = await context.WebSockets.AcceptWebSocketAsync();
    using var stop = CancellationTokenSource.CreateLinkedTokenSource(context.RequestAborted, app.Lifetime.ApplicationStopping);
    await new Session(socket).Run(stop.Token);
});

Server.Log($"game-server stand-in on http://127.0.0.1:{port} (server.dat) and ws://127.0.0.1:{port}");
app.Lifetime.ApplicationStopping.Register(() => Server.Log("stopping"));
app.Run();
