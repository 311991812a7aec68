using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;

/// The game-server stand-in as a process on this machine, on one port for the whole test run (the program keeps the
/// first address it is given); PROGRAM_SERVER_URL points the program at it. Each test has it fresh (Restart): what a test's
/// player left in the stand-in (a machine in free games, a seat) is not the next test's.
public sealed class GameServerProcess : IDisposable
{
    /// <summary>
    /// Each test process gets its own port between 18090 and 23080, in steps of 10. A process id of
    /// 12345 gives 18090 + 345 * 10 = 21540.
    /// </summary>
    public static readonly int Port = 18090 + Environment.ProcessId % 500 * 10;
    static GameServerProcess running;
    Process process;

    public GameServerProcess()
    {
        // The program reads this address when it starts, so it must be set before the first start.
        Environment.SetEnvironmentVariable("PROGRAM_SERVER_URL", $"http://127.0.0.1:{Port}/server.dat");
        running = this;
        Start();
    }

    public static void Restart()
    {
        running.Stop();
        running.Start();
    }

    public void Start()
    {
        // Four levels up from the test's bin folder is the folder that holds stubs.
        string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
        string dll = Path.Combine(root, "stubs/GameServer/bin/Debug/net10.0/GameServer.dll");
        process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" {Port}")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        });
        process.OutputDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        using var http = new HttpClient();
        for (int i = 0; i < 100; i++)
        {
            try { http.GetStringAsync($"http://127.0.0.1:{Port}/server.dat").Wait(); return; }
            catch (AggregateException) { Thread.Sleep(100); }
        }
        throw new InvalidOperationException("the game-server stand-in did not start");
    }

    public void Stop()
    {
        // Kill(true) ends the whole process tree.
        if (!process.HasExited) process.Kill(true);
        // Waiting here means the old process is gone before the next Start.
        process.WaitForExit();
        process.Dispose();
    }

    public void Dispose() => Stop();
}
