using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Today's missions come from the entry of scriptableObjectMission for today's day of the week.
/// A mission's progress is how far its counter has grown since the day began; each completed
/// mission pays its gold and score once.
/// </summary>
public class DailyBonusManager : MonoBehaviour
{
    public static DailyBonusManager instance;

    public ScriptableObjectMission scriptableObjectMission;

    public GameObject dailyBonusPanel;
    // One row for each of today's missions.
    public Text[] missionTxt;
    public Text[] progressTxt;
    public GameObject missionIconHome;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        CheckNewDay();
    }

    public void OnStart()
    {
        CheckNewDay();
        List<MissionConvertlanguage> missions = GetMissionsToday();
        int[] paid = PlayerPrefsX.GetIntArray("DailyMissionPaid");
        dailyBonusPanel.SetActive(true);
        for (int i = 0; i < missions.Count; i++)
        {
            MissionConvertlanguage mission = missions[i];
            int progress = Mathf.Min(GetProgress(mission), mission.countMission);
            missionTxt[i].text = mission.mission[GameController.instance.language];
            progressTxt[i].text = progress + "/" + mission.countMission;
            if (progress == mission.countMission && paid[i] == 0)
            {
                paid[i] = 1;
                UIManager.instance.RunEffectGold(mission.gold, true);
                StartCoroutine(UIManager.instance.AddCoinToPlayer(mission.score));
            }
        }
        PlayerPrefsX.SetIntArray("DailyMissionPaid", paid);
        if (Array.IndexOf(paid, 0) < 0)
        {
            PlayerPrefs.SetInt("IsRewarded", 1);
        }
        UpdateMissionIconOnHome();
    }

    public void PressedCloseDailyBonusPanel()
    {
        dailyBonusPanel.SetActive(false);
    }

    /// <summary>
    /// The home icon shows while a completed mission is not paid yet.
    /// </summary>
    public void UpdateMissionIconOnHome()
    {
        CheckNewDay();
        List<MissionConvertlanguage> missions = GetMissionsToday();
        int[] paid = PlayerPrefsX.GetIntArray("DailyMissionPaid");
        bool isUnpaid = false;
        for (int i = 0; i < missions.Count; i++)
        {
            if (paid[i] == 0 && GetProgress(missions[i]) >= missions[i].countMission)
            {
                isUnpaid = true;
            }
        }
        missionIconHome.SetActive(isUnpaid);
    }

    /// <summary>
    /// On the first call of a calendar day, "Day" (the days played) goes up by one, the counters
    /// of today's missions are remembered as the day's start, and no mission is paid yet.
    /// </summary>
    void CheckNewDay()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString("DateDailyMission") == today)
        {
            return;
        }
        PlayerPrefs.SetString("DateDailyMission", today);
        PlayerPrefs.SetInt("Day", PlayerPrefs.GetInt("Day") + 1);
        List<MissionConvertlanguage> missions = GetMissionsToday();
        foreach (MissionConvertlanguage mission in missions)
        {
            PlayerPrefs.SetInt("DayStart" + mission.dailyMission, PlayerPrefs.GetInt(mission.dailyMission.ToString()));
        }
        PlayerPrefsX.SetIntArray("DailyMissionPaid", new int[missions.Count]);
    }

    List<MissionConvertlanguage> GetMissionsToday()
    {
        Day today = (Day)DateTime.Now.DayOfWeek;
        return scriptableObjectMission.dataMissions.Find(dataMission => dataMission.day == today).mission;
    }

    int GetProgress(MissionConvertlanguage mission)
    {
        return PlayerPrefs.GetInt(mission.dailyMission.ToString()) - PlayerPrefs.GetInt("DayStart" + mission.dailyMission);
    }
}
