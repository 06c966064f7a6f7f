/*
 * Exercises the bow and outfit stores through scripted taps, slot picks and drags, starting each
 * test from a JSON object of saved values. Results are read three ways: the screen text returned
 * by Run, live fields on GameController and UpgradeManager, and the saved PlayerPrefs and
 * PlayerPrefsX arrays, so each test shows a purchase or upgrade changing display, game state and
 * storage together. A tap on a disabled button is reported in the output rather than failing,
 * which lets tests assert that nothing was spent.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Shorthand for the single GameController instance read by the assertions on gold and equipped
    /// items.
    /// </summary>
    static GameController Game => GameController.instance;

    [Fact]
    public void BowStoreEquipsAndUpgradesWithPieces()
    {
        // Bow 1 holds four pieces: shown as 3/3, enough for its first upgrade.
        Start("{\"BowUnlocked\": \"0,1,1,1,1\"}");
        string screen = Run("tap UIManager.PressedBowStoreBtnMainPanel", "slot bow 1", "wait 1",
            "tap UIManager.PressedUpgraBowBowStore", "wait 1", "screen");
        Assert.Equal(1, PlayerPrefs.GetInt("CurBow"));
        Assert.Contains("Page0/Bow1/Level: +1", screen);
        // Upgrading spends the pieces and raises the next requirement from 3 to 6.
        Assert.Contains("Page0/Bow1/Piece: 0/6", screen);
        Assert.Contains("Canvas/BowStorePanel/infoDamageBowStorePanel: 2.6", screen);
        Assert.Contains("Canvas/BowStorePanel/infoRangeBowStorePanel: 1", screen);
        Assert.Contains("Canvas/UpgradeBowPanel/nameUpgradePanel: bow1 +1", screen);
        Assert.Equal(1, PlayerPrefsX.GetIntArray("BowLevel")[1]);
        // Only one entry for bow 1 is left in the saved list after the upgrade, so the extra
        // copies were used up as pieces.
        Assert.Equal(new[] { 0, 1 }, PlayerPrefsX.GetIntArray("BowUnlocked"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void OutfitStoreEquipsAndUpgradesForGoldWornNextBattle()
    {
        // Levels saved before the catalogue grew are kept, and the arrays extended.
        Start("{\"Gold\": 5000, \"OutfitUnlocked\": \"1,3\", \"OutfitLevel\": \"4\", \"BowLevel\": \"3\", \"IsPlayTutorial\": 1}");
        // The single saved bow level of 3 stays at index 0 while the array is padded to the length
        // of the bow catalogue.
        Assert.Equal(3, PlayerPrefsX.GetIntArray("BowLevel")[0]);
        Assert.Equal(Game.bows.Length, PlayerPrefsX.GetIntArray("BowLevel").Length);
        string screen = Run("tap UIManager.PressedOutFitBtnMainPanel", "slot outfit 3", "wait 1",
            "tap UIManager.PressedUpgradeOutfitStore", "wait 1", "screen");
        // Slot 3 is saved as index 2: stored outfit indices run one below the slot numbers.
        Assert.Equal(2, PlayerPrefs.GetInt("CurOutfit"));
        Assert.Contains("Page0/Outfit3/Level: +1", screen);
        Assert.Contains("Canvas/OutFitPanel/goldEnoughUpgradeOutfitStore: 4000", screen);
        // The first upgrade cost 2000: 5000 - 2000 = 3000 left, less than the 4000 the next level
        // asks.
        Assert.Equal(3000, Game.gold);
        // The hp bar shows (6 + level) / 60 = 7/60.
        Assert.Contains("Canvas/OutFitPanel/progressHpOutfit: fill 0.12", screen);
        // The next level costs 4000: the button is dimmed at once and the second tap spends nothing.
        Assert.Contains("its button takes no tap now", Run("tap UIManager.PressedUpgradeOutfitStore", "wait 2"));
        Assert.Equal(3000, PlayerPrefs.GetInt("Gold"));
        // Only the equipped outfit's entry rose; the level of 4 loaded for index 0 is untouched.
        Assert.Equal(1, PlayerPrefsX.GetIntArray("OutfitLevel")[2]);
        Assert.Equal(4, PlayerPrefsX.GetIntArray("OutfitLevel")[0]);
        // Worn in the next battle: base 20 hp, the outfit's 1 and 2 per level.
        screen = Run("tap UIManager.PressedBackBtnOutFitPanel", "tap UIManager.PressedModeCampainBtnMainPanel", "wait 1", "screen");
        Assert.Contains("Player(Clone) hp 23/23", screen);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void BowSpinTakesThePagePriceAndEquipsWhereItStops()
    {
        Start("{\"Gold\": 1000, \"BowUnlocked\": \"7\", \"CurBow\": 7}");
        string screen = Run("tap UIManager.PressedBowStoreBtnMainPanel", "tap SuperScrollUI.PressedUnlockBowBtn", "wait 5", "screen");
        int id = int.Parse(Regex.Match(screen, "GetNewWeaponPanel/nameNewWeapon: bow(\\d+)").Groups[1].Value);
        Assert.InRange(id, 0, 5);
        Assert.Contains($"Page0/Bow{id}/Level: +0", screen);
        // The spin on page 0 costs 300: 1000 - 300 = 700.
        Assert.Equal(700, Game.gold);
        Run("tap UIManager.PressedEquipGetNewWeaponPanel");
        Assert.Equal(id, PlayerPrefs.GetInt("CurBow"));
        // The new bow is appended after the bow already owned.
        Assert.Equal(new[] { 7, id }, PlayerPrefsX.GetIntArray("BowUnlocked"));
        Assert.DoesNotContain("GetNewWeaponPanel", Run("screen"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void OutfitSpinOnThePricedPageUnlocksAndNoThanksKeepsTheOutfit()
    {
        Start("{\"Gold\": 2500}");
        // Two right-to-left drags move the store on to its third page, where the spin is priced at
        // 2000.
        string screen = Run("tap UIManager.PressedOutFitBtnMainPanel", "drag 1500 500 300 500", "wait 1",
            "drag 1500 500 300 500", "wait 1", "screen");
        Assert.Contains("Canvas/OutFitPanel/Unlock/Price: 2000", screen);
        screen = Run("tap SuperScrollUI.PressedUnlockBowBtn", "wait 5", "screen");
        int id = int.Parse(Regex.Match(screen, "GetNewWeaponPanel/nameNewWeapon: outfit (\\d+)").Groups[1].Value);
        Assert.InRange(id, 13, 18);
        // 2500 - 2000 = 500 left after the spin.
        Assert.Equal(500, Game.gold);
        Run("tap UIManager.PressedNoThankGetNewWeaponPanel");
        // Declining keeps outfit index 0 equipped, yet the new outfit stays unlocked and listed at
        // level 0.
        Assert.Equal(0, PlayerPrefs.GetInt("CurOutfit"));
        Assert.Equal(new[] { id }, PlayerPrefsX.GetIntArray("OutfitUnlocked"));
        Assert.Contains($"Page2/Outfit{id}/Level: +0", Run("screen"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void MetMissionUnlocksTheOutfitWhenHomeIsShown()
    {
        // Outfit 6 asks for 500 gold earned; the store's video reward brings it from 450 to 520.
        Start("{\"Gold\": 10, \"MaxGold\": 450}");
        string screen = Run("tap UIManager.PressedOutFitBtnMainPanel", "screen");
        Assert.Contains("Page0/Outfit6/Mission/MissionTxt: 450/500", screen);
        Assert.Contains("Page0/Outfit5/Mission/MissionTxt: 0/10", screen);
        Run("tap UIManager.PressedWatchVideooutfitPanel", "wait 2");
        // 10 + 70 = 80 after the reward.
        Assert.Equal(80, Game.gold);
        screen = Run("tap UIManager.PressedBackBtnOutFitPanel", "screen");
        // The unlock is reported once home is shown again, through the same popup that spin
        // rewards use.
        Assert.Contains("Canvas/GetNewWeaponPanel/nameNewWeapon: outfit 6", screen);
        Assert.Equal(new[] { 6 }, PlayerPrefsX.GetIntArray("OutfitUnlocked"));
        Run("tap UIManager.PressedEquipGetNewWeaponPanel");
        Assert.Equal(5, PlayerPrefs.GetInt("CurOutfit"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void BowStoreShowsTheEquippedBowsDamageAndItsVideoRewardPaysGold()
    {
        // Bow 7 has damage 3; the bar is full at 25.
        Start("{\"Gold\": 10, \"BowUnlocked\": \"0,7\", \"CurBow\": 7}");
        // 3 / 25 = 0.12 of the damage bar.
        Assert.Contains("Canvas/BowStorePanel/progressDmgBowStore: fill 0.12", Run("tap UIManager.PressedBowStoreBtnMainPanel", "screen"));
        Run("tap UIManager.PressedWatchVideoBowStorePanel", "wait 2");
        // The same 70-gold reward as the outfit store: 10 + 70 = 80 saved.
        Assert.Equal(80, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void LockedBowIsShownButNotEquipped()
    {
        Start("{\"BowUnlocked\": \"0\"}");
        string screen = Run("tap UIManager.PressedBowStoreBtnMainPanel", "slot bow 7", "wait 1", "screen");
        Assert.Contains("Canvas/BowStorePanel/bowSelectedTxtBowStorePanel: bow7", screen);
        Assert.Contains("Canvas/BowStorePanel/infoDamageBowStorePanel: 3", screen);
        // Selecting a locked slot shows its stats but leaves the equipped bow at index 0, both in
        // memory and in storage.
        Assert.Equal(0, Game.currentBow);
        Assert.Equal(0, PlayerPrefs.GetInt("CurBow"));
    }

    [Fact]
    public void LockedOutfitShowsItsMissionButIsNotEquipped()
    {
        // Outfit 5 asks for 10 bosses killed; at level 8, seven are. The info popup lowercases its
        // texts for translation.
        Start("{\"OutfitUnlocked\": \"1\", \"Level\": 8}");
        string screen = Run("tap UIManager.PressedOutFitBtnMainPanel", "slot outfit 5", "wait 1", "screen");
        Assert.Contains("Canvas/OutFitPanel/infoObjOutfitPanel/missionInfoCharOutfitPanel: kill 10 bosses", screen);
        Assert.Contains("Canvas/OutFitPanel/infoObjOutfitPanel/progressTxtInfoOutfitPanel: 7/10", screen);
        // 7 / 10 = 0.7 of the mission bar.
        Assert.Contains("Canvas/OutFitPanel/infoObjOutfitPanel/progressInfoCharOutfitPanel: fill 0.7", screen);
        Assert.Equal(0, Game.currentOutfit);
        Assert.Equal(0, PlayerPrefs.GetInt("CurOutfit"));
    }

    [Fact]
    public void BowUpgradeWithoutPiecesTakesNoTap()
    {
        Start("{\"BowUnlocked\": \"0,1\"}");
        string output = Run("tap UIManager.PressedBowStoreBtnMainPanel", "slot bow 1", "tap UIManager.PressedUpgraBowBowStore", "screen");
        Assert.Contains("UIManager.PressedUpgraBowBowStore: its button takes no tap now", output);
        // No pieces are owned against a need of 3, so the upgrade button is disabled and the
        // upgrade panel never opens.
        Assert.Contains("Canvas/BowStorePanel/pieceBowBowStore: 0/3", output);
        Assert.DoesNotContain("Canvas/UpgradeBowPanel", output);
        Assert.Equal(0, UpgradeManager.instance.bowLevel[1]);
    }

    [Fact]
    public void SpinWithTooLittleGoldTakesNoTap()
    {
        // 299 gold is one short of the 300 the page-0 spin costs.
        Start("{\"Gold\": 299}");
        string output = Run("tap UIManager.PressedBowStoreBtnMainPanel", "tap SuperScrollUI.PressedUnlockBowBtn", "wait 5", "screen");
        Assert.Contains("SuperScrollUI.PressedUnlockBowBtn: its button takes no tap now", output);
        Assert.DoesNotContain("GetNewWeaponPanel", output);
        Assert.Equal(299, Game.gold);
    }
}
