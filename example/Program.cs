using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the game as Unity would: loads the saved PlayerPrefs, builds the scene, then reads one
/// command a line from standard input (see Commands), saving PlayerPrefs after each, until the
/// input ends.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string prefs = "playerprefs.json";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
            else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out int seed)) { UnityEngine.Random.InitState(seed); i++; }
            else
            {
                Console.Error.WriteLine("usage: dotnet run --project example [-- --prefs FILE] [--seed N] < commands");
                return 2;
            }
        }
        PlayerPrefs.Load(prefs);
        SceneBuilder.Build();
        PlayerPrefs.Save(prefs);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Commands.Run(line);
            PlayerPrefs.Save(prefs);
        }
        return 0;
    }
}
