/*
 * Checks the take-photo panel, the daily missions panel that opens after a campaign battle, and
 * the rate prompt. Most tests start from Lost, a level-50 save whose JSON is left open so callers
 * can append fields and the closing brace. Its battles end in defeat within the 40 s that Battle
 * waits, so each Battle call is one whole game. Counted sets every DailyMission counter and its
 * DayStart value, so progress and payment follow from two numbers, and Today reads the mission
 * list for the current weekday.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Take photo panel, daily bonus after the first battle, rate prompt after the fifth.</summary>
public class DailyAndRateTests : GameTest
{
    // At level 50 after the tutorial the enemy kills the player well within 40 seconds.
    const string Lost = "{\"Level\": 50, \"IsPlayTutorial\": 1";
    /// <summary>
    /// The names of the DailyMission values serve as pref keys, and Counted writes each one as "X"
    /// and "DayStartX".
    /// </summary>
    static readonly string[] Counters = Enum.GetNames(typeof(DailyMission));

    /// <summary>
    /// Casting DayOfWeek to Day relies on Day using the same numbering.
    /// </summary>
    static List<MissionConvertlanguage> Today() => DailyBonusManager.instance.scriptableObjectMission.dataMissions
        .Find(d => d.day == (Day)DateTime.Now.DayOfWeek).mission;

    /// <summary>Prefs of a run at level 50 where every counter stood at start today and is now at value.</summary>
    static string Counted(string date, int start, int value) => Lost + ", \"Day\": 3, \"DateDailyMission\": \"" + date
        + "\", \"DailyMissionPaid\": \"0,0,0\"" + string.Concat(Counters.Select(c => $", \"{c}\": {value}, \"DayStart{c}\": {start}")) + "}";

    /// <summary>
    /// Today's date in the saved format. Passing it to Counted keeps the save on the current
    /// mission day.
    /// </summary>
    static string Date => DateTime.Now.ToString("yyyy-MM-dd");

    /// <summary>
    /// The first battle is entered from the main panel and later ones from the lose panel's
    /// Restart. 40 s is enough time for a loss at level 50.
    /// </summary>
    string Battle(bool first) => Run(first ? "tap UIManager.PressedModeCampainBtnMainPanel" : "tap UIManager.PressedRestartLoseGameModeCampain", "wait 40", "screen");

    [Fact]
    public void TakePhotoShowsLevelBestOutfitAndBow()
    {
        Start("{\"Level\": 7, \"BestScore\": 40, \"CurBow\": 1, \"BowUnlocked\": \"0,1\", \"CurOutfit\": 2}");
        string screen = Run("tap UIManager.PressedTakePhotoBtnMainPanel", "screen");
        Assert.Contains("Canvas/TakePhotoPanel/levelTakePhotoPanel: Level 7", screen);
        Assert.Contains("Canvas/TakePhotoPanel/bestScoreTakePhotoPanel: 40", screen);
        // Preview children are clones named by ID: BowUI1 for CurBow 1 and OutfitUI2 for CurOutfit
        // 2.
        Assert.Equal("BowUI1(Clone)", UIManager.instance.bowTakePhotoPanel.GetChild(0).name);
        Assert.Equal("OutfitUI2(Clone)", UIManager.instance.oufitTakePhotoPanel.GetChild(0).name);
        Assert.DoesNotContain("TakePhotoPanel", Run("tap UIManager.PressedBackBtnTakePhotoPanel", "screen"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void TakePhotoAgainShowsOnlyTheNewlyEquippedBow()
    {
        Start("{\"CurBow\": 1, \"BowUnlocked\": \"0,1\"}");
        Run("tap UIManager.PressedTakePhotoBtnMainPanel", "tap UIManager.PressedBackBtnTakePhotoPanel",
            "tap UIManager.PressedBowStoreBtnMainPanel", "slot bow 0", "tap UIManager.PressedBackBtnBowStorePanel",
            "tap UIManager.PressedTakePhotoBtnMainPanel");
        // After bow 0 is equipped the preview holds one child, so reopening the panel replaces the
        // old bow rather than adding a second.
        Assert.Equal(1, UIManager.instance.bowTakePhotoPanel.childCount);
        Assert.Equal("BowUI0(Clone)", UIManager.instance.bowTakePhotoPanel.GetChild(0).name);
        Assert.Equal(1, UIManager.instance.oufitTakePhotoPanel.childCount);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void FirstBattleOpensDailyBonusWithTodaysMissions()
    {
        Start(Lost + ", \"Language\": 2}");
        string screen = Battle(true);
        List<MissionConvertlanguage> today = Today();
        for (int i = 0; i < today.Count; i++)
        {
            // Language 2 selects mission[2] as the text the panel shows for each of today's
            // missions.
            Assert.Contains($"Canvas/DailyBonusPanel/missionTxt{i}: {today[i].mission[2]}", screen);
            Assert.Contains($"Canvas/DailyBonusPanel/progressTxt{i}: ", screen);
        }
        Run("tap DailyBonusManager.PressedCloseDailyBonusPanel");
        // Once closed, the panel does not open again after the next battle.
        Assert.DoesNotContain("DailyBonusPanel", Battle(false));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void ProgressIsHowFarTheCounterGrewToday()
    {
        // Each counter went from 1000 to 1001 today, so every mission shows progress 1 and nothing
        // is paid.
        Start(Counted(Date, 1000, 1001));
        string screen = Battle(true);
        List<MissionConvertlanguage> today = Today();
        for (int i = 0; i < today.Count; i++)
            Assert.Contains($"Canvas/DailyBonusPanel/progressTxt{i}: 1/{today[i].countMission}", screen);
        Assert.Contains("gold 0", screen);
        Assert.False(DailyBonusManager.instance.missionIconHome.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("IsRewarded"));
    }

    [Fact]
    public void CompletedMissionsPayOnceAndTheHomeIconShowsUntilThen()
    {
        // The counters grew by 1000 today, enough to finish every mission, so the home icon shows
        // before any battle.
        Start(Counted(Date, 0, 1000));
        Assert.True(DailyBonusManager.instance.missionIconHome.activeSelf);
        Battle(true);
        Run("wait 2");
        List<MissionConvertlanguage> today = Today();
        // Gold and best score start at 0, so afterwards they equal the sums of today's mission
        // rewards.
        Assert.Equal(today.Sum(m => m.gold), GameController.instance.gold);
        Assert.Equal(today.Sum(m => m.score), GameController.instance.bestScore);
        Assert.Equal(1, PlayerPrefs.GetInt("IsRewarded"));
        Run("tap DailyBonusManager.PressedCloseDailyBonusPanel", "tap UIManager.PressedHomeLoseGameModeCampain");
        Assert.False(DailyBonusManager.instance.missionIconHome.activeSelf);

        // After Restart, a battle on the same day shows the first mission full but pays nothing
        // more, and Day stays 3.
        Restart();
        string screen = Battle(true);
        Run("wait 2");
        Assert.Contains($"Canvas/DailyBonusPanel/progressTxt0: {today[0].countMission}/{today[0].countMission}", screen);
        Assert.Equal(today.Sum(m => m.gold), GameController.instance.gold);
        Assert.Equal(3, PlayerPrefs.GetInt("Day"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void NewDayCountsADayAndStartsTheMissionsAtZero()
    {
        // A saved date in the past counts a new day, so Day goes from 3 to 4, and progress resets
        // so nothing is complete or paid.
        Start(Counted("2000-01-01", 0, 1000));
        Assert.Equal(4, PlayerPrefs.GetInt("Day"));
        Assert.False(DailyBonusManager.instance.missionIconHome.activeSelf);
        string screen = Battle(true);
        Assert.Contains("Canvas/DailyBonusPanel/progressTxt0: 0/", screen);
        Assert.Contains("gold 0", screen);
    }

    [Fact]
    public void FifthBattleOpensRatePromptAndRateNowClosesItForGood()
    {
        Start(Lost + "}");
        Battle(true);
        Run("tap DailyBonusManager.PressedCloseDailyBonusPanel");
        // Battles 2 to 4 show no prompt; the fifth does.
        for (int i = 2; i < 5; i++) Assert.DoesNotContain("RatePanel", Battle(false));
        Assert.Contains("Canvas/RatePanel", Battle(false));
        Assert.DoesNotContain("RatePanel", Run("tap UIManager.PressedRateNowRatePanel", "screen"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsRate"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void RateLaterClosesItAndItOpensOnlyOnceARun()
    {
        Start(Lost + "}");
        Battle(true);
        // Battles 1 to 5 open the prompt on the fifth, and Later closes it without saving IsRate.
        for (int i = 2; i <= 5; i++) Battle(false);
        Assert.DoesNotContain("RatePanel", Run("tap UIManager.PressedLaterNowRatePanel", "screen"));
        Assert.Equal(0, PlayerPrefs.GetInt("IsRate"));
        Run("tap UIManager.PressedHomeLoseGameModeCampain", "tap UIManager.PressedOutFitBtnMainPanel");
        // Returning to the main panel in the same run does not open the prompt again.
        Assert.DoesNotContain("RatePanel", Run("tap UIManager.PressedBackBtnOutFitPanel", "screen"));
    }

    [Fact]
    public void RatedGameNeverPromptsAgain()
    {
        // IsRate 1 skips the prompt, so the fifth battle shows only the lose panel.
        Start(Lost + ", \"IsRate\": 1}");
        Battle(true);
        for (int i = 2; i < 5; i++) Battle(false);
        string screen = Battle(false);
        Assert.Contains("Canvas/EndLoseGameModeCampainPanel", screen);
        Assert.DoesNotContain("RatePanel", screen);
    }
}
