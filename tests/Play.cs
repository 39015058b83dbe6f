using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game is one world per process, as in Unity: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the start, as a user types commands, and keeps what it printed.
static class Play
{
    /// <summary>
    /// Made anew by each Lobby call, so Log holds only the current test's output.
    /// </summary>
    static StringWriter log;

    public static string Log => log.ToString();

    public static void Lobby(params string[] commands)
    {
        log = new StringWriter();
        Console.SetOut(log);
        Editor.Boot();
        Run(commands);
    }

    // The owner starts the game and hosts it.
    public static void Game(params string[] commands)
    {
        Lobby("wait 0.1", "start", "wait 0.1", "host", "wait 0.1");
        Run(commands);
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Editor.Run(command);
    }

    /// <summary>
    /// GameObject.Find gives null for an unknown name, so this throws rather than returning null.
    /// </summary>
    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Slots count from 1: Slot(9) is SlotItems[8].
    /// </summary>
    public static InventoryItem Slot(int number) => InventoryManager.instance.SlotItems[number - 1];
}
