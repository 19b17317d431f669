using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads scenes through the example's scene code and runs its typed commands.
/// </summary>
public static class Play
{
    public static void Load(string scene, int seed = 1)
    {
        Time.timeScale = 1;
        FlipManager.flipped = false;
        // A new play session: PlayerAttack reads the held staff's attack speed in Start, before
        // PlayerInteraction clears it.
        Scenes.HeldStaff.attackSpeed = 0;
        UnityEngine.Random.InitState(seed);
        Scenes.Load(scene);
        Run("step 3");
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command);
    }

    /// <summary>
    /// Enters the Level as a player does, through the tavern portal, so the Tavern's objects are
    /// gone before it.
    /// </summary>
    public static void LoadLevelFromTavern()
    {
        Load("Tavern");
        Run("value Movement 0 1", "step 100");
    }

    /// <summary>
    /// Runs commands and returns what the scripts' exceptions wrote to the error output.
    /// </summary>
    public static string Errors(params string[] commands)
    {
        TextWriter error = System.Console.Error;
        StringWriter written = new();
        System.Console.SetError(written);
        try
        {
            Run(commands);
        }
        finally
        {
            System.Console.SetError(error);
        }
        return written.ToString();
    }

    public static GameObject Player => GameObject.Find("Player");

    public static GameObject[] All(string name) =>
        Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(o => o.name == name).ToArray();

    /// <summary>
    /// Puts the player at a place and lets one step pass, so triggers there and at the old place
    /// are sent.
    /// </summary>
    public static void Teleport(Vector3 position)
    {
        Player.transform.position = position;
        Run("step 1");
    }
}
