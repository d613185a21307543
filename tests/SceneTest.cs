/*
 * Base for xUnit scene tests: each constructor clears the server folder, resets the engine,
 * deletes PlayerPrefs, marks its instance current and loads the main scene. Engine text and log
 * events go to whichever instance is current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the main scene as the host does, with cleared PlayerPrefs, and records Text changes.
/// </summary>
public abstract class SceneTest
{
    /// <summary>
    /// Including the process id keeps the prefs file and server folder apart from other test
    /// processes.
    /// </summary>
    protected static readonly string Temp = Path.Combine(Path.GetTempPath(), "sword-tests-" + Environment.ProcessId);
    protected readonly List<string> texts = new List<string>();
    protected readonly List<string> logs = new List<string>();
    protected GameManager gm;

    static SceneTest()
    {
        Directory.CreateDirectory(Temp);
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Temp, "playerprefs.json"));
        // The null check drops events raised before any test instance exists.
        Engine.TextChanged += (name, text) => current?.texts.Add(name + ": " + text);
        Engine.Log += line => current?.logs.Add(line);
        MainScene.Register();
    }

    static SceneTest current;

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_DIR", null);
        // Deleting this first stops a server folder from an earlier test reaching the next one.
        if (Directory.Exists(Path.Combine(Temp, "server"))) Directory.Delete(Path.Combine(Temp, "server"), true);
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        current = this;
        Load();
    }

    /// <summary>Loads (or reloads) the main scene and runs its first frame.</summary>
    protected void Load()
    {
        SceneManager.LoadScene("Main");
        Engine.Step(0.02f);
        gm = GameManager.instance;
    }

    /// <summary>Calls a handler as a button does, then runs a frame.</summary>
    protected void Tap(Action handler)
    {
        handler();
        Engine.Step(0.02f);
        gm = GameManager.instance;
    }

    protected void Run(float seconds, float dt = 0.05f)
    {
        // With seconds 0.1 and dt 0.05, steps run at t=0 and t=0.05: two frames.
        for (float t = 0; t < seconds; t += dt) Engine.Step(dt);
    }

    protected static T Find<T>(string objName = null) where T : Component
    {
        // The true argument includes inactive objects; the first match is returned.
        foreach (T c in UnityEngine.Object.FindObjectsOfType(typeof(T), true))
            if (objName == null || c.gameObject.name == objName) return c;
        return null;
    }
}
