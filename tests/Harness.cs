using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ByteDance.Union;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine and SDK, builds scene 0 as the example does, with the
/// test's own inspector values set before Awake, and reads the game's log.
/// </summary>
public abstract class Harness : IDisposable
{
    protected const float Frame = 1f / 30f;
    protected readonly List<string> logs = new List<string>();
    protected GameScene scene;

    protected Harness()
    {
        Engine.Reset();
        LightGameSDK.Reset();
        foreach (var p in new[] { "Did", "Iid", "SsID", "UserUniqueID", "OpenId" }) typeof(MelravanSdkUtils).GetProperty(p).SetValue(null, null);
        typeof(MelravanSdkUtils).GetProperty("IsSdkInitFinished").SetValue(null, false);
        UnityEngine.Random.InitState(7);
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string message, LogType type)
    {
        Assert.Equal(LogType.Log, type);
        logs.Add(message);
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Engine.Reset();
    }

    /// <summary>Builds scene 0, with edit applied before Awake, and runs its first frame.</summary>
    protected GameScene Load(Action<GameScene> edit = null)
    {
        Engine.sceneBuilder = index =>
        {
            GameScene.Build(index);
            edit?.Invoke(GameScene.Current);
        };
        Engine.LoadScene(0);
        scene = GameScene.Current;
        Engine.Step(Frame);
        return scene;
    }

    /// <summary>The scene without the spawner and its placed enemy, and with the given values.</summary>
    protected GameScene Quiet(Action<GameParameter> values = null)
    {
        return Load(s =>
        {
            s.spawner.gameObject.SetActive(false);
            values?.Invoke(s.parameter);
        });
    }

    protected static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 1e-4f; t += Frame) Engine.Step(Frame);
    }

    protected T Place<T>(GameObject prefab, Vector3 position) where T : Component
    {
        return UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity, scene.gameManager.enemyPool).GetComponent<T>();
    }

    protected int Count(string log) => logs.Count(l => l == log);

    protected static T[] Find<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.name == name).ToArray();

    /// <summary>How many coroutines the engine holds for a behaviour.</summary>
    protected static int Coroutines(MonoBehaviour owner)
    {
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        var held = (IEnumerable<Coroutine>)typeof(Engine).GetField("coroutines", flags).GetValue(null);
        var ownerField = typeof(Coroutine).GetField("owner", flags);
        return held.Count(c => ReferenceEquals(ownerField.GetValue(c), owner));
    }

    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"expected {expected}, got {actual}");
}
