/*
 * Checks the home screen right after launch: with no saved values it shows level 1, best 0 and no
 * gold, and with saved Gold, Level and BestScore passed to Start as JSON, those values appear
 * instead.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FreshInstallShowsHomeAtLevelOne()
    {
        Start();
        string screen = Run("screen");
        Assert.Contains("Canvas/MainPanel/levelTxtMainPanel: Level 1", screen);
        Assert.Contains("Canvas/MainPanel/bestScoreTxtMainPanel: Best: 0", screen);
        Assert.Contains("Canvas/GoldPanel/goldTxtMainPanel: 0", screen);
        Assert.Contains("Canvas/MainPanel/progressBowStoreMainPanel: fill", screen);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void SavedProgressIsShown()
    {
        Start("{\"Gold\": 500, \"Level\": 7, \"BestScore\": 40}");
        string screen = Run("screen");
        Assert.Contains("Canvas/MainPanel/levelTxtMainPanel: Level 7", screen);
        Assert.Contains("Canvas/MainPanel/bestScoreTxtMainPanel: Best: 40", screen);
        // Here gold is matched as a plain gold line, not as the gold panel label.
        Assert.Contains("gold 500", screen);
        Assert.Equal("", errors.ToString());
    }
}
