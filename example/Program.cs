using System;
using UnityEngine;

/// <summary>
/// The console host: plays the engine player's part. It registers the scenes, loads the first one and
/// reads one command a line until `quit`, the end of input or Application.Quit.
/// </summary>
public static class Program {

    public static int Main(string[] args) {
        int scene = 0;
        string prefs = "prefs.txt";
        for (int i = 0; i + 1 < args.Length; i += 2) {
            if (args[i] == "--scene") {
                scene = int.Parse(args[i + 1]);
            } else if (args[i] == "--prefs") {
                prefs = args[i + 1];
            }
        }
        EngineHost.SetPrefsFile(prefs);
        Scenes.Register();
        EngineHost.LoadScene(scene);
        // The player shows the scene's first frame before any touch can reach it.
        EngineHost.Step(1f / 60f);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null && Commands.Execute(line, Console.Out)) {
        }
        EngineHost.Shutdown();
        return 0;
    }
}
