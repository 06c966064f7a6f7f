/*
 * Drives two-player matches through the scripted input of the GameTest base. Each test starts the
 * game, optionally runs setup commands, opens the two-player mode, then feeds taps, drags and
 * waits through Run. It checks the returned screen text alongside live GameController, Manager and
 * PlayerPrefs state, and every test ends by requiring that nothing was written to errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Mode2PlayerTests : GameTest
{
    // Five head shots (4 hp each) kill a 20 hp player: pulled back from the left player's spot,
    // or mirrored from the right player's.
    static readonly string[] LeftKills = Enumerable.Repeat(new[] { "drag 312 270 150 150", "wait 1.5" }, 5).SelectMany(x => x).ToArray();
    static readonly string[] RightKills = Enumerable.Repeat(new[] { "drag 1608 270 1770 150", "wait 1.5" }, 5).SelectMany(x => x).ToArray();

    /// <summary>
    /// Setup commands run on the home screen before the mode button is tapped, so settings they
    /// change apply to the match that follows.
    /// </summary>
    void StartMatch(params string[] before)
    {
        Start();
        Run(before);
        Run("tap UIManager.PressedMode2PlayerBtnMainPanel", "wait 1");
    }

    [Fact]
    public void KillScoresForTheOtherPlayerAndClockEndShowsResultThenReplayStartsFromZero()
    {
        StartMatch();
        Run(LeftKills);
        Assert.Equal(1, GameController.instance.score1);
        Assert.Equal(0, GameController.instance.score2);
        // The kill credits score1, and the shooter itself takes no damage.
        Assert.Equal(20f, Manager.instance.player1.curHp);
        Assert.Contains("scorePlayer1TxtMode2Player: 1", Run("screen"));

        string result = Run("wait 90", "screen");
        Assert.Contains("Canvas/EndGameModePvPPanel/noticeEndgameModePvP: player 1 wins", result);
        Assert.Contains("score1EndPvP: 1", result);
        Assert.Contains("headShot1EndPvP: 5", result);
        Assert.Contains("score2EndPvP: 0", result);
        Assert.Contains("stateGame EndGame", result);

        string replay = Run("tap UIManager.PressedReplayBtnEndGamePvP", "wait 1", "screen");
        Assert.DoesNotContain("EndGameModePvPPanel", replay);
        Assert.Contains("scorePlayer1TxtMode2Player: 0", replay);
        // One second after replay the clock reads 01 29, so it restarted from the start instead of
        // continuing from the ended match.
        Assert.Contains("timeMode2PlayerTxt: 01 29", replay);
        // Both fighters are fresh clones at full 20 hp, counted from the screen lines.
        Assert.Equal(2, replay.Split('\n').Count(l => l.StartsWith("Player(Clone) hp 20/20")));
        Assert.Equal(0, GameController.instance.score1 + GameController.instance.headShot1);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void FatalHitOnPlayerOneScoresForPlayerTwoWhoRespawnsShielded()
    {
        StartMatch();
        // Kept so the test can later check that this fighter object was destroyed rather than
        // healed.
        PlayerController dead = Manager.instance.player1;
        Run(RightKills);
        Assert.Equal(1, GameController.instance.score2);
        Assert.Equal(0, GameController.instance.score1);
        Assert.Contains("scorePlayer2TxtMode2Player: 1", Run("screen"));

        string screen = Run("wait 1", "screen");
        PlayerController back = Manager.instance.player1;
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this
        // proves a new player1 took the old one's place.
        Assert.True(dead == null);
        Assert.Equal(20f, back.curHp);
        Assert.True(back.isShield);
        // Two children means the respawn replaced the dead fighter instead of adding a third.
        Assert.Equal(2, Manager.instance.characterTF.childCount);
        Assert.Contains("stateGame RunningGame", screen);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void ClockEndWithEqualScoresIsADraw()
    {
        StartMatch();
        string result = Run("wait 90", "screen");
        Assert.Contains("noticeEndgameModePvP: draw", result);
        Assert.Contains("score1EndPvP: 0", result);
        Assert.Contains("score2EndPvP: 0", result);
        // The counter rises once per started match, even one that ends in a draw.
        Assert.Equal(1, PlayerPrefs.GetInt("PlayMode2PlayerNTime"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void BackDuringMatchGoesHomeWithFightersGone()
    {
        StartMatch();
        string home = Run("tap UIManager.PressedBackBtnMode2Player", "wait 1", "screen");
        Assert.Contains("Canvas/MainPanel/levelTxtMainPanel", home);
        Assert.Contains("Canvas/GoldPanel/goldTxtMainPanel", home);
        Assert.DoesNotContain("Mode2PlayerPanel", home);
        Assert.DoesNotContain("Player(Clone)", home);
        Assert.Contains("stateGame StartGame", home);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayMode2PlayerNTime"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void ControlSettingPutsPlayerOneOnTheRightHalf()
    {
        StartMatch("tap UIManager.PressedSettingBtnMainPanel", "tap UIManager.PressedControlBtnSettingPanel",
            "tap UIManager.PressedBackBtnSettingPanel");
        Assert.True(Manager.instance.player1.transform.position.x > 0);
        Assert.True(Manager.instance.player2.transform.position.x < 0);
        // The right-side drags now belong to player1, so score1 rises while the score text shown
        // is the right-hand one, scorePlayer2TxtMode2Player.
        Run(RightKills);
        Assert.Equal(1, GameController.instance.score1);
        Assert.Equal(20f, Manager.instance.player1.curHp);
        Assert.Contains("scorePlayer2TxtMode2Player: 1", Run("screen"));
        Assert.Equal(1, PlayerPrefs.GetInt("Control"));
        Assert.Equal("", errors.ToString());
    }
}
