// Test support: every test starts from a fresh process state (the game, the stand-ins and the host keep
// their state in statics), with its own data folder, then builds the host's scene and plays it as a
// player does: frames of 1/60 s, touches and clicks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    // An address where nothing answers, so no contest unless a test starts the server.
    protected const string NoContest = "http://127.0.0.1:9/";

    protected readonly string DataPath;
    protected SceneObjects Scene;

    protected GameTest()
    {
        Statics.Restore();
        DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Application.persistentDataPath = DataPath;
        UnityEngine.Random.InitState(1);
    }

    public virtual void Dispose()
    {
        ContestServer.Stop();
        Scene?.Unload();
        Directory.Delete(DataPath, true);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>Builds the scene and runs the launch until input opens (3 s).</summary>
    protected SceneObjects Launch(string contestUrl = NoContest, float seconds = 3f)
    {
        Scene = Host.Scene.Build(contestUrl);
        Wait(seconds);
        return Scene;
    }

    protected static void Wait(float seconds)
    {
        for (int i = 0, n = (int)Math.Round(seconds * 60f); i < n; i++)
            EngineLoop.Step(1f / 60f);
    }

    protected static void Press(float x = 360, float y = 300)
    {
        Input.SetTouch(true, new Vector2(x, y));
        EngineLoop.Step(1f / 60f);
    }

    protected static void Release()
    {
        Input.SetTouch(false, Input.mousePosition);
        EngineLoop.Step(1f / 60f);
    }

    /// <summary>Saved progress of a returning player: the plays, the tutorial seen, the best score.</summary>
    protected static void Returning(int plays, int best = 0)
    {
        PlayerPrefs.SetInt("TimesPlayedValue", plays);
        PlayerPrefs.SetInt("bTutorialHasBeenShown", 1);
        PlayerPrefs.SetInt("BestScoreValue", best);
    }

    /// <summary>A tap starts a round; the ball, left alone, runs until it dies.</summary>
    protected static void TapAndDie()
    {
        Press();
        Release();
        for (int i = 0; i < 3600 && GameCore.bGameStarted; i++)
            EngineLoop.Step(1f / 60f);
        Assert.False(GameCore.bGameStarted);
    }

    protected void Click(string name) => Assert.Null(Scene.Click(name));

    /// <summary>The text of the active object of that name ("Parent/Name" narrows it).</summary>
    protected string TextOf(string name) => Scene.Find(name)?.GetComponent<Text>()?.text;

    protected bool Shown(string name) => Scene.Find(name) != null;

    protected GameCore Active => Scene.ActiveBall.GetComponent<GameCore>();

    /// <summary>Reads a static field of GameCore (most of the game's state is private).</summary>
    protected static T Core<T>(string field) => (T)Field(field).GetValue(null);

    protected static void SetCore(string field, object value) => Field(field).SetValue(null, value);

    static FieldInfo Field(string name) =>
        typeof(GameCore).GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        ?? throw new ArgumentException("GameCore has no static " + name);

    /// <summary>Calls a method of a behaviour by name, whatever its access (as Unity's messages do).</summary>
    protected static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Invoke(target, args);
}

/// <summary>
/// The static fields of the game's, the stand-ins' and the host's types as they were before the first
/// test; Restore puts them back (collections as fresh copies of what they held).
/// </summary>
static class Statics
{
    static readonly List<(FieldInfo field, object value)> saved = Save();

    static List<(FieldInfo, object)> Save()
    {
        var types = new[] { typeof(GameCore), typeof(GameObject), typeof(Scene) }
            .SelectMany(t => t.Assembly.GetTypes())
            .Where(t => !t.ContainsGenericParameters)
            .Concat(new[] { typeof(SA_Singleton<SA_ScreenShotMaker>), typeof(ISN_Singleton<IOSSocialManager>) });
        var list = new List<(FieldInfo, object)>();
        foreach (Type type in types)
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!field.IsLiteral)
                    list.Add((field, Copy(field.GetValue(null))));
        return list;
    }

    public static void Restore()
    {
        foreach (var (field, value) in saved)
            if (!field.IsInitOnly)
                field.SetValue(null, Copy(value));
            else if (IsCollection(value))
                Fill(field.GetValue(null), value);
    }

    static bool IsCollection(object value) =>
        value is IEnumerable && value is not string && value is not Array && value.GetType().GetMethod("Clear", Type.EmptyTypes) != null;

    static object Copy(object value) =>
        value is Array array ? array.Clone()
        : IsCollection(value) && value.GetType().GetConstructor(Type.EmptyTypes) != null ? Fill(Activator.CreateInstance(value.GetType()), value)
        : value;

    // Empties target, then adds what source holds.
    static object Fill(object target, object source)
    {
        target.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(target, null);
        if (source is IDictionary dictionary)
            foreach (DictionaryEntry entry in dictionary)
                ((IDictionary)target).Add(entry.Key, entry.Value);
        else
        {
            MethodInfo add = target.GetType().GetMethods().First(m => m.Name == "Add" && m.GetParameters().Length == 1);
            foreach (object item in (IEnumerable)source)
                add.Invoke(target, new[] { item });
        }
        return target;
    }
}
