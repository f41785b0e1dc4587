using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs in a new scene built by the host, with PlayerPrefs in a file of its own.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    protected readonly List<string> log = new List<string>();
    protected GameplayController gc;

    protected SceneTest()
    {
        Engine.Log = log.Add;
        Start();
    }

    /// <summary>
    /// Starts the game again on the same saved PlayerPrefs, as a new run of the program would.
    /// </summary>
    protected void Start()
    {
        log.Clear();
        gc = Scene.Build(prefs);
        Engine.Run(0.1f);
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    protected static GameObject Find(string path)
    {
        return Program.Find(path);
    }

    protected static bool On(string path)
    {
        return Find(path).activeInHierarchy;
    }

    /// <summary>
    /// Today's count of a daily goal.
    /// </summary>
    protected static int Daily(DAILYGOAL goal)
    {
        return GameData.Instance.AddDailyGoal(goal, 0);
    }

    protected static string Label(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    public void Dispose()
    {
        Billing.Store.SetPaid(false);
        File.Delete(prefs);
    }
}
