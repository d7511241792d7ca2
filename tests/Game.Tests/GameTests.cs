using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What every suite of jobs shares: the lines one game prints, a data folder of its own, and the
/// start's commands with what the last frame drew.</summary>
[Collection("Host")]
public abstract class GameTests : IDisposable
{
    protected readonly List<string> printed = new List<string>();
    protected readonly string data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    /// <summary>No game ends with an exception printed, as Unity's console would show it; the data folder goes.</summary>
    public virtual void Dispose()
    {
        if (Directory.Exists(data))
            Directory.Delete(data, true);
        Assert.DoesNotContain(printed, line => line.Contains("Exception:"));
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    protected static bool Shows(string kind, string name)
    {
        return Host.Shown().Any(line => line.StartsWith(kind + " \"" + name + "\""));
    }

    protected string Saved(string key)
    {
        return File.ReadAllLines(Path.Combine(data, "PlayerPrefs.txt")).First(line => line.StartsWith(key + "\t")).Split('\t')[2];
    }

    protected string LastScene()
    {
        return printed.Last(line => line.StartsWith("scene "));
    }

    protected static Character Fighter(PlayerID id)
    {
        return GameManager.Instance().GetPlayer(id);
    }
}
