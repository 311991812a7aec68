// Does the host's (Unity's) part and no more: the scene objects the code finds by name, the Boot object, the
// address setting, and the frames. The program then goes through its states on its own.
using System;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROGRAM_SERVER_URL")))
        {
            Environment.SetEnvironmentVariable("PROGRAM_SERVER_URL", "http://127.0.0.1:8090/server.dat");
        }
        float seconds = args.Length > 0 ? float.Parse(args[0]) : 30f;

        var singletonRoot = new GameObject("MonoSingletonRoot");
        for (int i = 0; i < 3; i++)
        {
            singletonRoot.AddComponent<AudioSource>();
        }
        var camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        // kept when a game's scene loads, as the program's own Boot keeps itself
        foreach (var sceneObject in new[] { singletonRoot, new GameObject("DyUIRoot"), camera })
        {
            UnityEngine.Object.DontDestroyOnLoad(sceneObject);
        }
        new GameObject("Boot").AddComponent<Boot>();

        float end = Time.time + seconds;
        while (Time.time < end)
        {
            EngineLoop.Step();
            Thread.Sleep((int)(EngineLoop.FrameTime * 1000));
        }
    }
}
