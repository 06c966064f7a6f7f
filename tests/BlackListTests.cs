/*
 * Drives the black list screens by passing text commands to Run, then checks the screen dump Run
 * returns, the live UI objects and the saved PlayerPrefs. The roster test starts from a save that
 * is already partway through a range. The two wheel tests share WinRangeEnd, which starts from
 * RangePrefs, enters the campaign and wins two battles with WinBattle's aimed drags. Every test
 * ends by requiring that errors stayed empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BlackListTests : GameTest
{
    // Level 2 of the range 1-3, its bosses saved, the tutorial done.
    const string RangePrefs = "{\"Level\": 2, \"StartLv\": 1, \"EndLv\": 3, \"BowBoss\": \"0,1,2\", \"OutfitBoss\": \"0,1,2\", \"IsPlayTutorial\": 1}";

    [Fact]
    public void RosterListsTheRangeWithBeatenBossesMarked()
    {
        // Level 3 is the range's last, so levels 1 and 2 count as beaten and only the third row
        // should lack its mark.
        Start("{\"Level\": 3, \"StartLv\": 1, \"EndLv\": 3, \"BowBoss\": \"0,1,2\", \"OutfitBoss\": \"0,1,2\"}");
        string screen = Run("tap UIManager.PressedBlackListBtnMainPanel", "wait 2", "screen");
        Assert.Contains("Canvas/BlackListPanel", screen);
        for (int i = 1; i <= 3; i++) Assert.Contains("contentParentBlackList/BlackListRow(Clone)/Row/Name: outfit " + i, screen);
        // Each BlackListRow clone holds a Row child. Children 0 and 1 of Row must each hold
        // something, and child 2 is the beaten mark checked below.
        Transform[] rows = UIManager.instance.contentParentBlackList.Cast<Transform>().Select(r => r.GetChild(0)).ToArray();
        Assert.Equal(3, rows.Length);
        Assert.All(rows, r => Assert.True(r.GetChild(0).childCount > 0 && r.GetChild(1).childCount > 0));
        Assert.Equal(new[] { true, true, false }, rows.Select(r => r.GetChild(2).gameObject.activeSelf));

        // Back returns to the main panel with the level unchanged.
        screen = Run("tap UIManager.PressedBackBtnBlackListPanel", "screen");
        Assert.DoesNotContain("Canvas/BlackListPanel", screen);
        Assert.Contains("Canvas/MainPanel/levelTxtMainPanel: Level 3", screen);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void RangesLastWinOpensTheWheelThatPaysOnce()
    {
        int gold = WinRangeEnd();
        string screen = Run("screen");
        for (int i = 1; i <= 3; i++) Assert.Contains("contentCompleteBlackList/BlackListRow(Clone)/Row/Name: outfit " + i, screen);
        // The effect text is a leading sign followed by the amount, as in "+35", so Substring(1)
        // leaves the number paid.
        int paid = int.Parse(UIManager.instance.goldAddEffectGoldGift.text.Substring(1));
        Assert.Equal(gold + paid, GameController.instance.gold);
        Assert.True(UIManager.instance.spinAgain.activeSelf);
        // After more time the saved Gold still equals gold plus paid, so the wheel paid once and
        // the sum was written.
        Run("wait 5");
        Assert.Equal(gold + paid, PlayerPrefs.GetInt("Gold"));

        screen = Run("tap UIManager.PressedBackBtnCompleteBlackListPanel", "tap UIManager.PressedBlackListBtnMainPanel", "wait 1", "screen");
        Assert.DoesNotContain("Canvas/CompleteBlackListPanel", screen);
        // The reopened roster lists outfits 4 to 6 because winning level 3 moved the range on, and
        // StartLv is saved as 4.
        for (int i = 4; i <= 6; i++) Assert.Contains("contentParentBlackList/BlackListRow(Clone)/Row/Name: outfit " + i, screen);
        Assert.Equal(4, PlayerPrefs.GetInt("StartLv"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void SpinAgainAfterTheAdCanWinThePrizeBowOnce()
    {
        WinRangeEnd();
        // The prize is found by name: the bow shown on the completion panel is a clone of one
        // BowUI's character.
        BowUI prize = UIManager.instance.bowUI.First(b => b.character.name + "(Clone)" == UIManager.instance.bowCompleteBlackList.transform.GetChild(0).name);
        // This seed stops the wheel on the bow slot.
        UnityEngine.Random.InitState(28);
        string screen = Run("tap UIManager.PressedSpinAgainCompleteBlackListPanel", "wait 6", "screen");
        // The spin is counted in WatchAds, and once it is used the spin-again button hides.
        Assert.Equal(1, PlayerPrefs.GetInt("WatchAds"));
        Assert.Contains("Canvas/GetNewWeaponPanel", screen);
        Assert.Contains(prize.ID, PlayerPrefsX.GetIntArray("BowUnlocked"));
        Assert.False(UIManager.instance.spinAgain.activeSelf);
        Assert.Equal("", errors.ToString());
    }

    /// <summary>
    /// Wins level 2 (the run's first game, which opens the daily bonus) and then level 3, the
    /// range's last, by aimed drags; waits until the wheel has paid. Returns the gold before.
    /// </summary>
    int WinRangeEnd()
    {
        Start(RangePrefs);
        Run("tap UIManager.PressedModeCampainBtnMainPanel", "wait 1");
        WinBattle();
        // The first win opens the daily bonus, and the wait covers it before Resume moves on to
        // level 3.
        Run("wait 4", "tap UIManager.PressedResumeWinGameModeCampain", "wait 1");
        WinBattle();
        Run("wait 4");
        // Gold is read 4 s after the last win, before the wheel pays. The 8 s wait then lets the
        // payout finish, and level 4 confirms the range ended.
        int gold = GameController.instance.gold;
        Run("wait 8");
        Assert.Equal(4, GameController.instance.level);
        return gold;
    }

    /// <summary>Shoots at the first living foe until the battle ends.</summary>
    static void WinBattle()
    {
        // The 40-shot cap ends the loop even if the battle never leaves RunningGame. Each pass
        // waits 1 s so the arrow can land.
        for (int shot = 0; shot < 40 && GameController.instance.stateGame == StateGame.RunningGame; shot++)
        {
            // FirstOrDefault gives null when no foe is alive, and then this pass only waits.
            StickMan foe = Manager.instance.characterTF.Cast<Transform>().Select(t => t.GetComponent<StickMan>())
                .FirstOrDefault(s => !s.isPlayer && s.curHp > 0);
            if (foe != null)
            {
                // Full draw: 30 units/s across, gravity 20; aim half a unit above the body.
                Vector3 from = Manager.instance.player1.transform.GetChild(0).position + new Vector3(0.6f, 0.2f, 0f);
                Vector3 to = foe.transform.GetChild(0).position;
                float t = (to.x - from.x) / 30f;
                // With gravity 20 the height after t seconds is vy·t − 10t², so vy = rise/t + 10t.
                // Example: a foe 15 units away gives t = 0.5, and a rise of 1 gives vy = 2 + 5 =
                // 7.
                float vy = (to.y + 0.5f - from.y) / t + 10f * t;
                // The drag always runs 400 pixels left from (900, 700), and its end y drops by 400
                // pixels per 30 units/s of vy. For vy 7 that is 700 − 93.3, written "607".
                Commands.Run($"drag 900 700 500 {700 - 400 * vy / 30:0}");
            }
            Commands.Run("wait 1");
        }
    }
}
