/*
 * Serializable mission data: a day with a list of entries, each pairing a DailyMission value with
 * a count, score, gold and strings.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DataMission
{
    public Day day;
    public List<MissionConvertlanguage> mission;
}

[System.Serializable]
public class MissionConvertlanguage
{
    public DailyMission dailyMission;
    public int countMission;
    public int score;
    public int gold;
    public List<string> mission;
}
