using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Runs the game's frames on the engine stand-in until it is won or lost, or for the simulated
/// seconds given on the command line (default 120).
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 30f;

    public static void Main(string[] args)
    {
        var seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 120f;
        bool won = false, lost = false;
        Application.logMessageReceived += (message, type) =>
        {
            won |= message == "Win";
            lost |= message == "Game Over";
        };
        Engine.sceneBuilder = GameScene.Build;
        Engine.LoadScene(0);
        string shown = null;
        for (float time = 0; time < seconds && !won && !lost; time += FrameTime)
        {
            var scene = GameScene.Current;
            Engine.Step(FrameTime);
            if (scene.percentageText.text != shown)
            {
                shown = scene.percentageText.text;
                Console.WriteLine("Kills: " + shown);
            }
        }
        Console.WriteLine(won ? "The game was won." : lost ? "The game was lost; scene 0 was built again." : "Time is up.");
    }
}
