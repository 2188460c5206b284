using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' shared steps: the game started as the example starts it, and a user's commands.
/// </summary>
public static class Play
{
    public static void Start(string scene = "menu")
    {
        Game.Boot();
        Commands.Load(scene);
    }

    /// <summary>
    /// The menu with the language chosen and the map's glide done.
    /// </summary>
    public static void Menu()
    {
        Start();
        Do("click English", "wait 3");
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Run(line);
    }

    public static GameObject Find(string name)
    {
        return Array.Find(UnityEngine.Object.FindObjectsOfType<GameObject>(true), g => g.name == name);
    }

    public static T Get<T>(string name) where T : Component
    {
        return Find(name).GetComponent<T>();
    }

    public static string Text(string name)
    {
        return Get<Text>(name).text;
    }

    /// <summary>
    /// What the game logs and prints while the action runs.
    /// </summary>
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
