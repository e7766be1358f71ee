using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the engine, the game's statics and the prefs start empty, and the example's scenes
/// are registered as the host registers them.
/// </summary>
[Collection("game")]
public abstract class GameTest : IDisposable {

    protected GameTest() {
        EngineHost.Reset();
        typeof(GameController).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        ApplicationController.instance = null;
        CustomInput.Reset();
        Scenes.Register();
    }

    public void Dispose() {
        EngineHost.Reset();
    }

    /// <summary>Loads a scene as the host's --scene option does and lets its first frame run.</summary>
    protected void Load(int scene) {
        EngineHost.LoadScene(scene);
        EngineHost.Step(1f / 60f);
    }

    /// <summary>One host command, as typed at the console.</summary>
    protected string Do(string command) {
        var output = new System.IO.StringWriter();
        Commands.Execute(command, output);
        return output.ToString();
    }

    /// <summary>A short tap on a HUD button.</summary>
    protected void Tap(string button) {
        Do("press " + button);
        Do("run 0.05");
        Do("release " + button);
    }

    /// <summary>The object NAME as the host's `show` finds it.</summary>
    protected static GameObject Find(string name) {
        return Commands.Lookup(name);
    }

    protected static bool Shown(string name) {
        return GameObject.Find(name) != null;
    }

    protected static GameObject Put(string name, float x, float y) {
        GameObject go = Find(name);
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>A label's or a text mesh's text.</summary>
    protected static string Text(string name) {
        GameObject go = Find(name);
        return go.GetComponent<UILabel>() != null ? go.GetComponent<UILabel>().text : go.GetComponent<TextMesh>().text;
    }

    /// <summary>Keeps the frames going until done (or the seconds went by).</summary>
    protected static void RunUntil(Func<bool> done, float seconds = 10f) {
        for (int frame = 0; frame < seconds * 60 && !done(); frame++) {
            EngineHost.Step(1f / 60f);
        }
    }

    /// <summary>The best score on a leaderboard of the social platform, -1 for none.</summary>
    protected static long Best(string board) {
        long best = -1;
        Social.LoadScores(board, scores => best = scores.Length > 0 ? scores[0].value : -1);
        return best;
    }

    /// <summary>The completed achievements on the social platform.</summary>
    protected static List<string> Completed() {
        var ids = new List<string>();
        Social.LoadAchievements(all => ids.AddRange(all.Where(a => a.completed).Select(a => a.id)));
        return ids;
    }

    /// <summary>What an action printed on the console.</summary>
    protected static string Show(Action action) {
        TextWriter console = Console.Out;
        var output = new System.IO.StringWriter();
        Console.SetOut(output);
        try {
            action();
        } finally {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static void NoErrors() {
        Assert.Empty(EngineHost.Errors);
    }
}
