using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;

/// The game-server stand-in as a process on this machine; the program finds it through PROGRAM_SERVER_URL.
public sealed class GameServerProcess : IDisposable
{
    static int nextPort = 18090 + Environment.ProcessId % 500 * 10;
    readonly Process process;
    public int Port { get; }

    public GameServerProcess()
    {
        Port = Interlocked.Increment(ref nextPort);
        string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
        string dll = Path.Combine(root, "stubs/GameServer/bin/Debug/net10.0/GameServer.dll");
        process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" {Port}")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        });
        process.OutputDataReceived += (s, e) => { if (e.Data != null) Console.WriteLine("[server] " + e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        Environment.SetEnvironmentVariable("PROGRAM_SERVER_URL", $"http://127.0.0.1:{Port}/server.dat");
        using var http = new HttpClient();
        for (int i = 0; i < 100; i++)
        {
            try { http.GetStringAsync($"http://127.0.0.1:{Port}/server.dat").Wait(); return; }
            catch (AggregateException) { Thread.Sleep(100); }
        }
        throw new InvalidOperationException("the game-server stand-in did not start");
    }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill(true);
        process.Dispose();
    }
}
