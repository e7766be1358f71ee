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

    protected static GameObject Find(string name) {
        return EngineHost.AllObjects.FirstOrDefault(g => g.name == name);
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
