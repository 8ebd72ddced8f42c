using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene at game time 0, with its own data folder. The engine
/// stand-in's state is static, so tests run one at a time.
/// </summary>
public abstract class SceneTest
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        UnityEngine.Random.InitState(1);
        Social.Achievements.Clear();
    }

    /// <summary>An inactive object to wire before it is switched on, as a scene or prefab is.</summary>
    protected static GameObject Make(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent);
        return go;
    }

    protected static void Run(float seconds)
    {
        for (int frames = (int)Math.Round(seconds * 60); frames > 0; frames--) Engine.Step();
    }
}
