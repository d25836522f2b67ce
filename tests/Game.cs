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

    /// <summary>
    /// From the main menu to a running match: "AI" with a difficulty button, or two players.
    /// </summary>
    public void StartMatch(string difficulty, int goals)
    {
        Launch();
        Type("press Button_Play", difficulty == null ? "press Button_Mode_Player_vs_Player" : "press Button_Mode_Player_vs_AI");
        if (difficulty != null)
        {
            Type("press Button_" + difficulty + "_AI");
        }

        Type("press Button_SetGoals_Start " + goals);
    }

    public static Rigidbody2D Puck { get { return Gamefield.Instance.puckScript.cachedRigidbody2D; } }

    public static BasePlayer Paddle(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<BasePlayer>().First(p => p.name == name + "(Clone)");
    }

    /// <summary>
    /// Sends the puck into the goal mouth of that side and lets the goal animations run.
    /// </summary>
    public void Score(PlayerSide goal)
    {
        float y = goal == PlayerSide.Top ? 1 : -1;
        Puck.position = new Vector2(0, 4.2f * y);
        Puck.velocity = new Vector2(0, 3 * y);
        Type("wait 2.5");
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
