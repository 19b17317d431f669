using System;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part. It builds the scenes, starting in MainMenu, and runs frames from
/// typed commands until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Load("MainMenu");

        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
