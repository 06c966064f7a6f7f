/*
 * Asset type holding weeks of missions, each week a list of entries that pair a DailyMission value
 * with a count, score, gold and strings.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ScriptableObjectWeekMission : ScriptableObject
{
    public List<WeekMission> weekMissions;
}

[System.Serializable]
public class WeekMission
{
    public List<ContentWeekMission> contentWeekMissions;
}

[System.Serializable]
public class ContentWeekMission
{
    public DailyMission dailyMission;
    public int countMission;
    public int score;
    public int gold;
    public List<string> mission;
}
