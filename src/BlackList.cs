/*
 * Holds a start level and an end level as a serializable pair.
 */
using UnityEngine;

[System.Serializable]
public class BlackList
{
    public int startLv;
    public int endLv;
}
