using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the start's scene with saved data in a folder of the test's own, and drives it with
/// the start's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
    protected GameController Gc;

    protected GameTest()
    {
        Gc = Scene.Build(SaveDir);
    }

    public void Dispose()
    {
        if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
    }

    protected Player Hero { get { return Gc.Player; } }

    protected GameData Data { get { return GameData.Instance; } }

    /// <summary>Runs start commands, one a line.</summary>
    protected void Do(string commands)
    {
        foreach (string line in commands.Split('\n'))
        {
            Program.Run(Gc, line.Trim().Split(' '));
        }
    }

    /// <summary>A new run of the program on the same saved data.</summary>
    protected void Restart()
    {
        Gc = Scene.Build(SaveDir);
    }

    protected void PlayClassic()
    {
        Do("click GameController ButtonStartClassic\nclick GameBoard ButtonPlay");
    }

    /// <summary>Puts the hero at (x, y), still.</summary>
    protected void Put(float x, float y)
    {
        Hero.transform.position = new Vector3(x, y);
        Hero._rigd.velocity = Vector2.zero;
    }

    /// <summary>The active pieces of a kind.</summary>
    protected List<T> Active<T>() where T : Component
    {
        return Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<T>() != null).Select(o => o.GetComponent<T>()).ToList();
    }

    protected string Board()
    {
        return Program.Status(Gc);
    }
}
