using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the example host does, from the given saved PlayerPrefs, and runs the
/// host's typed commands. Logged errors are kept so a test can check that none happened.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter errors = new StringWriter();
    readonly StringWriter output = new StringWriter();
    readonly TextWriter standardError = Console.Error;

    protected void Start(string prefsJson = "{}")
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, prefsJson);
        Engine.Reset();
        PlayerPrefs.Load(path);
        File.Delete(path);
        UnityEngine.Random.InitState(1);
        Console.SetError(errors);
        Commands.Out = output;
        SceneBuilder.Build();
    }

    /// <summary>Quits and starts the game again from the PlayerPrefs it saved, as the host does.</summary>
    protected void Restart()
    {
        string path = Path.GetTempFileName();
        PlayerPrefs.Save(path);
        string json = File.ReadAllText(path);
        File.Delete(path);
        Start(json);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Run(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (string line in lines) Commands.Run(line);
        return output.ToString();
    }

    public void Dispose()
    {
        Console.SetError(standardError);
    }
}
