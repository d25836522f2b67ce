using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on PlayerPrefs of its own, and types commands into it.
/// </summary>
public class Game : IDisposable
{
    private static readonly string prefs = Path.Combine(Path.GetTempPath(), "tests-playerprefs-" + Environment.ProcessId + ".txt");

    public Game()
    {
        PlayerPrefs.path = prefs;
        PlayerPrefs.DeleteAll();
        Host.Reset();
        UnityEngine.Random.InitState(1);
    }

    /// <summary>
    /// A launch: the loading scene, then the game scene up and running.
    /// </summary>
    public void Launch()
    {
        Host.Reset();
        Scenes.Start();
        for (int i = 0; i < 600 && !GameplayManager.Instance; i++)
        {
            Host.Frame();
        }

        Host.Frame();
    }

    public void Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            Shell.Execute(line);
        }
    }

    public int Count(string line)
    {
        return Host.Log.Count(l => l == line);
    }

    public void Dispose()
    {
        Assert.Empty(Host.Errors);
        Host.Reset();
        PlayerPrefs.DeleteAll();
    }
}
