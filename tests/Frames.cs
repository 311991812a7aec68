using System;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene: tests run one at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    // each test run keeps its PlayerPrefs in its own folder
    static SceneTest()
    {
        // Each test process gets its own data folder for PlayerPrefs, named by its process id, so
        // test runs at the same time don't share saved settings.
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "program-tests-" + Environment.ProcessId));
    }

    /// <summary>
    /// Every test starts on a freshly reset engine loop with no saved PlayerPrefs left over from
    /// the test before it.
    /// </summary>
    protected SceneTest() { EngineLoop.Reset(); PlayerPrefs.DeleteAll(); }
    public virtual void Dispose() { EngineLoop.Reset(); }
    /// <summary>
    /// One engine step counts as one frame.
    /// </summary>
    protected static void Frames(int n) { for (int i = 0; i < n; i++) EngineLoop.Step(); }
}
