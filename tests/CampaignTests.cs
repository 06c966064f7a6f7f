/*
 * Plays campaign level 1 with fixed drags and checks hits, rewards, the tutorial, the boss, the
 * end panels and the item buttons through the screen dump, live objects and PlayerPrefs. The drag
 * constants depend on each foe standing where a fresh install puts it, so the tests that use them
 * call Start with no prefs. Tests that need the enemy to hurt the player pass IsPlayTutorial 1,
 * because during the tutorial run the player's hp stays full (see
 * EndTutorialLetsEnemiesShootBack).
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CampaignTests : GameTest
{
    const string Campaign = "tap UIManager.PressedModeCampainBtnMainPanel";
    // On a fresh install these drags hit the first enemy's head and body, the second enemy's
    // head, and the boss's head.
    const string HeadShot1 = "drag 312 270 150 160", BodyShot1 = "drag 312 270 12 245";
    const string HeadShot2 = "drag 312 270 12 95", HeadShotBoss = "drag 312 270 112 145";
    /// <summary>
    /// This is the tutorial hand's screen line. Its absence after a kill or on restart shows the
    /// tutorial is over.
    /// </summary>
    const string Tutorial = "Canvas/ModeCampainPanel/animTutorial/Hand: drag to aim, release to shoot";

    [Fact]
    public void KillPaysCoinScoreAndExpAndTheNextEnemyComes()
    {
        Start();
        string screen = Run(Campaign, "wait 2", "screen");
        Assert.Contains("Canvas/ModeCampainPanel/levelTxtModeCampainPanel: Level 1", screen);
        Assert.Contains(Tutorial, screen);
        Assert.Contains("Player(Clone) hp 20/20", screen);
        // The figures after the enemy's hp give its position. HomeExtrasTests sees their sign flip
        // when control is mirrored.
        Assert.Contains("Enemy(Clone) hp 6/6 12 -5", screen);

        // Two head shots of 4 hp each kill the 6-hp enemy. The kill pays 2 score, 2 gold and 2
        // exp, saves Gold and BestScore, and a fresh full-hp enemy stands at a new position.
        screen = Run(HeadShot1, "wait 2", HeadShot1, "wait 8", "screen");
        Assert.Contains("Canvas/ModeCampainPanel/scoreTxtModeCampainPanel: 2", screen);
        Assert.Contains("Canvas/GoldPanel/goldTxtMainPanel: 2", screen);
        Assert.Contains("Enemy(Clone) hp 6/6 9.98 1", screen);
        Assert.Contains("gold 2\n", screen);
        Assert.Contains("exp 2\n", screen);
        Assert.DoesNotContain(Tutorial, screen);
        Assert.Equal(2, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(2, PlayerPrefs.GetInt("BestScore"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void HeadHitTakesTwiceTheHpOfABodyHit()
    {
        Start();
        string head = Run(Campaign, "wait 2", HeadShot1, "wait 2", "screen");
        // Starting again between the shots makes both hits land on a full enemy: a head hit takes
        // 6 to 2, a cost of 4, and a body hit takes 6 to 4, a cost of 2.
        Start();
        string body = Run(Campaign, "wait 2", BodyShot1, "wait 2", "screen");
        Assert.Contains("Enemy(Clone) hp 2/6", head);
        Assert.Contains("HeadShotTxt(Clone): HEADSHOT", head);
        Assert.Contains("Enemy(Clone) hp 4/6", body);
        Assert.DoesNotContain("HEADSHOT", body);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void ArrowFollowsTheHintPath()
    {
        Start();
        Run(Campaign, "wait 2");
        BowScript bow = Manager.instance.player1.bow;
        // Press at the anchor and hold one frame, then pull to the head-shot point and hold two
        // frames so the hint dots are laid out.
        Input.SetMouse(new Vector3(312, 270), true);
        Commands.Frames(1);
        Input.SetMouse(new Vector3(150, 160), true);
        Commands.Frames(2);
        Vector3 origin = bow.armFollow.transform.position;
        // Dots are the active pooled objects tagged HintFire, measured relative to armFollow.
        List<Vector3> dots = Manager.instance.poolTF.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf && t.CompareTag("HintFire")).Select(t => t.position - origin).ToList();
        Assert.Equal(30, dots.Count);

        // Releasing fires, and the arrow with isFly set is the one just shot.
        Input.SetMouse(new Vector3(150, 160), false);
        Commands.Frames(1);
        Arrow arrow = Object.FindObjectsOfType<Arrow>().First(a => a.isFly);
        Vector3 start = arrow.transform.position;
        // Dots sit at steps 1, 3, 5, ... of the flight, counted from armFollow.
        var flight = new List<Vector3>();
        // Each Engine.Step advances one fixed tick, matching one step of the hint path.
        for (int step = 1; step <= 15; step++)
        {
            Engine.Step(Time.fixedDeltaTime);
            flight.Add(arrow.transform.position - start);
        }
        // Subtracting flight[0] and dots[0] removes the offset between armFollow and the arrow's
        // start. flight[2k] is step 2k+1, the step dot k stands for, so k = 6 compares step 13
        // with dot 6 to within 0.01.
        for (int k = 0; k < 7; k++)
            Assert.True(Vector3.Distance(flight[2 * k] - flight[0], dots[k] - dots[0]) < 0.01f, $"step {2 * k + 1}: {flight[2 * k] - flight[0]} vs {dots[k] - dots[0]}");
    }
    [Fact]
    public void EndTutorialLetsEnemiesShootBack()
    {
        Start();
        // Eight seconds into the tutorial the player is still at full hp.
        Assert.Contains(Tutorial, Run(Campaign, "wait 2", "wait 8", "screen"));
        Assert.Equal(20f, Manager.instance.player1.curHp);
        // EndTutorial saves IsPlayTutorial, and from then on the enemy's hits land.
        Run("tap UIEffect.EndTutorial", "wait 8");
        Assert.Equal(1, PlayerPrefs.GetInt("IsPlayTutorial"));
        Assert.True(Manager.instance.player1.curHp < 20f);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void BossKillRaisesAndSavesTheLevelThenNextLevelStarts()
    {
        Start();
        // Each of the two enemies takes two head shots. HeadShot2 is aimed where the second one
        // stands.
        string screen = Run(Campaign, "wait 2", HeadShot1, "wait 2", HeadShot1, "wait 4", HeadShot2, "wait 2", HeadShot2, "wait 5", "screen");
        Assert.Contains("Canvas/ModeCampainPanel/animBoss/nameBoss: Outfit 1", screen);
        Assert.Contains("Canvas/ModeCampainPanel/animBoss/healthBarModeCampainPanel: fill 1", screen);
        // The boss arrives with a full bar and 8 hp, so the two head shots below, 4 each, kill it.
        Assert.Contains("Boss(Clone) hp 8/8", screen);

        screen = Run(HeadShotBoss, "wait 2", HeadShotBoss, "wait 5", "screen");
        // The win saves Level 2 at once, before any tap on the end panel.
        Assert.Contains("Canvas/EndWinGameModeCampainPanel/scoreTxtEndWinGameModeCampain: 14", screen);
        Assert.Contains("level 2\n", screen);
        Assert.Contains("stateGame EndGame", screen);
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));

        screen = Run("tap UIManager.PressedResumeWinGameModeCampain", "wait 2", "screen");
        Assert.DoesNotContain("EndWinGameModeCampainPanel", screen);
        Assert.Contains("Canvas/ModeCampainPanel/levelTxtModeCampainPanel: Level 2", screen);
        Assert.Contains("Enemy(Clone) hp 6/6", screen);
        // Resume starts level 2 with a full enemy and exp back at 0.
        Assert.Contains("exp 0\n", screen);
        Assert.Contains("stateGame RunningGame", screen);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void DeathShowsTheLosePanelAndRestartStartsAgain()
    {
        // At level 10 with the tutorial done, a player left alone for 90 s dies.
        Start("{\"IsPlayTutorial\": 1, \"Level\": 10}");
        string screen = Run(Campaign, "wait 90", "screen");
        Assert.Contains("Canvas/EndLoseGameModeCampainPanel/levelTxtEndLoseGameModeCampain: Level 10", screen);
        // The trailing newline matches only the panel's own line, not the lines of its children.
        Assert.DoesNotContain("Canvas/ModeCampainPanel\n", screen);
        Assert.Contains("stateGame EndGame", screen);

        screen = Run("tap UIManager.PressedRestartLoseGameModeCampain", "wait 2", "screen");
        Assert.DoesNotContain("EndLoseGameModeCampainPanel", screen);
        Assert.DoesNotContain(Tutorial, screen);
        Assert.Contains("Player(Clone) hp 20/20", screen);
        Assert.Contains("stateGame RunningGame", screen);

        // After a second death, Home keeps the level at 10 and returns the game to StartGame.
        screen = Run("wait 90", "tap UIManager.PressedHomeLoseGameModeCampain", "wait 1", "screen");
        Assert.Contains("Canvas/MainPanel/levelTxtMainPanel: Level 10", screen);
        Assert.DoesNotContain("EndLoseGameModeCampainPanel", screen);
        Assert.Contains("stateGame StartGame", screen);
        Assert.Equal("", errors.ToString());
    }
    [Fact]
    public void WinThenHomeShowsTheNewLevel()
    {
        Start();
        // This is the same shot sequence as the boss test and ends on the win panel.
        Run(Campaign, "wait 2", HeadShot1, "wait 2", HeadShot1, "wait 4", HeadShot2, "wait 2", HeadShot2, "wait 5", HeadShotBoss, "wait 2", HeadShotBoss, "wait 5");
        string screen = Run("tap UIManager.PressedHomeWinGameModeCampain", "wait 1", "screen");
        Assert.Contains("Canvas/MainPanel/levelTxtMainPanel: Level 2", screen);
        Assert.DoesNotContain("EndWinGameModeCampainPanel", screen);
        Assert.DoesNotContain("ModeCampainPanel", screen);
        Assert.Contains("stateGame StartGame", screen);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void ItemsUseStockThenHundredGoldThenNothing()
    {
        Start("{\"IsPlayTutorial\": 1, \"Heal\": 1, \"Shield\": 1, \"Gold\": 150}");
        // One enemy hit in 8 s leaves 17/20, which gives the heal something to restore.
        Assert.Contains("Player(Clone) hp 17/20", Run(Campaign, "wait 8", "screen"));
        // With a stock of 1 each, heal fills hp and shield sets isShield. Both counts drop to 0
        // and are saved.
        string screen = Run("tap UIManager.PressedHealBtnModeCampain", "tap UIManager.PressedShieldBtnModeCampain", "screen");
        Assert.Contains("Player(Clone) hp 20/20", screen);
        Assert.Contains("heal 0\nshield 0\n", screen);
        Assert.True(Manager.instance.player1.isShield);
        Assert.Equal(0, PlayerPrefs.GetInt("Heal"));
        Assert.Equal(0, PlayerPrefs.GetInt("Shield"));

        // With no stock left, a heal costs 100 gold, so 150 becomes 50.
        Assert.Contains("gold 50\n", Run("tap UIManager.PressedHealBtnModeCampain", "wait 2", "screen"));
        // With 50 gold neither tap buys anything: Gold stays 50, UseNHeal counts only the stock
        // heal and the paid heal, and UseNShield counts the one shield.
        Run("tap UIManager.PressedHealBtnModeCampain", "tap UIManager.PressedShieldBtnModeCampain", "wait 2");
        Assert.Equal(50, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(2, PlayerPrefs.GetInt("UseNHeal"));
        Assert.Equal(1, PlayerPrefs.GetInt("UseNShield"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void AnArrowOnAShieldDoesNothing()
    {
        const string prefs = "{\"IsPlayTutorial\": 1, \"Shield\": 1}";
        Start(prefs);
        // Both runs last 6 s from the same prefs. Without the shield the player takes a hit of 3;
        // with the shield raised at 2 s the hp stays full.
        Assert.Contains("Player(Clone) hp 17/20", Run(Campaign, "wait 6", "screen"));
        Start(prefs);
        Assert.Contains("Player(Clone) hp 20/20", Run(Campaign, "wait 2", "tap UIManager.PressedShieldBtnModeCampain", "wait 4", "screen"));
        Assert.Equal("", errors.ToString());
    }
}
