// Stand-in for PlayerPrefsX (a common Unity helper script for arrays in PlayerPrefs), written for this project.
using System;
using System.Globalization;
using UnityEngine;

// Keeps an int array in PlayerPrefs as one comma-separated string.
public static class PlayerPrefsX
{
    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join(",", Array.ConvertAll(values, v => v.ToString(CultureInfo.InvariantCulture))));
    }

    // A missing key gives an empty array.
    public static int[] GetIntArray(string key)
    {
        string text = PlayerPrefs.GetString(key, "");
        if (text.Length == 0) return new int[0];
        return Array.ConvertAll(text.Split(','), s => int.Parse(s, CultureInfo.InvariantCulture));
    }
}
