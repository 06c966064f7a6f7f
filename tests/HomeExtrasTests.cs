/*
 * Covers the main panel's extra screens: settings and language, the gift box, the watch-ads bonus
 * track, VIP, the packs and the coin store. Each test taps UIManager handlers through Run, then
 * checks GameController fields through Game, UIManager objects through UI, saved PlayerPrefs and
 * the screen dump. The VIP, pack and coin store tests tap buy buttons with no payment made and
 * expect nothing to be granted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeExtrasTests : GameTest
{
    static GameController Game => GameController.instance;
    static UIManager UI => UIManager.instance;

    [Fact]
    public void SettingsSwitchAndRelabelAndSocialButtonsPay()
    {
        Start();
        // Each setting is tapped once from its default, and the Language tap with false steps
        // right.
        Run("tap UIManager.PressedSettingBtnMainPanel", "tap UIManager.PressedControlBtnSettingPanel",
            "tap UIManager.PressedMusicBtnSettingPanel", "tap UIManager.PressedSoundBtnSettingPanel",
            "tap UIManager.PressedLanguageBtnSettingPanel false", "tap UIManager.PressedFBBtnSettingPanel",
            "tap UIManager.PressedInsBtnSettingPanel", "tap UIManager.PressedRestoreBtnSettingPanel", "wait 2");
        // All four switches go from 0 to 1, and Language 1 shows Chinese on the main panel.
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "Control", "Audio", "Sound", "Language" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.True(SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled);
        string screen = Run("tap UIManager.PressedBackBtnSettingPanel", "screen");
        Assert.Contains("Canvas/MainPanel/levelTxtMainPanel: 关卡 1", screen);
        Assert.Contains("Canvas/MainPanel/bestScoreTxtMainPanel: 最佳: 0", screen);
        Assert.DoesNotContain("Canvas/SettingPanel", screen);
        // A fresh save has no gold, so these taps paid the 200, and it is saved at once.
        Assert.Equal(200, Game.gold);
        Assert.Equal(200, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void SocialRewardsAlreadyClaimedPayNothing()
    {
        // With both rewards already claimed, the buttons read Visit us, gold stays 10 and
        // ShareGameNTime is not counted.
        Start("{\"Gold\": 10, \"isShareFb\": 1, \"isShareIns\": 1}");
        string screen = Run("tap UIManager.PressedSettingBtnMainPanel", "tap UIManager.PressedFBBtnSettingPanel",
            "tap UIManager.PressedInsBtnSettingPanel", "wait 2", "screen");
        Assert.Contains("Canvas/SettingPanel/fbTxtSettingPanel: Visit us", screen);
        Assert.Contains("Canvas/SettingPanel/insTxtSettingPanel: Visit us", screen);
        Assert.Equal(10, Game.gold);
        Assert.Equal(0, PlayerPrefs.GetInt("ShareGameNTime"));
    }

    [Fact]
    public void LanguageLeftWrapsFromEnglishToGerman()
    {
        Start();
        // Stepping left (true) from the default English wraps to German and relabels text that is
        // already open.
        string screen = Run("tap UIManager.PressedSettingBtnMainPanel", "tap UIManager.PressedLanguageBtnSettingPanel true", "screen");
        Assert.Contains("Canvas/SettingPanel/languageTxtSettingPanel: GER", screen);
        Assert.Contains("Canvas/SettingPanel/controlTxtSettingPanel: Links", screen);
        Assert.Equal("Bestwert: 0", UI.bestScoreTxtMainPanel.text);
    }

    [Fact]
    public void RightHandedControlMirrorsTheNextBattle()
    {
        Start();
        string screen = Run("tap UIManager.PressedSettingBtnMainPanel", "tap UIManager.PressedControlBtnSettingPanel",
            "tap UIManager.PressedBackBtnSettingPanel", "tap UIManager.PressedModeCampainBtnMainPanel", "wait 2", "screen");
        // With right-handed control the sides swap: the player stands at x 12 and the enemy at
        // −12, where CampaignTests sees the enemy at 12.
        Assert.Contains("Player(Clone) hp 20/20 12 ", screen);
        Assert.Contains("Enemy(Clone) hp 6/6 -12 ", screen);
    }

    [Fact]
    public void GiftBoxPaysAndTheNextWaitCountsDown()
    {
        Start();
        // After its first second the gift pays between 30 and 49 gold, inclusive.
        string screen = Run("wait 1", "tap UIManager.PressedGiftBtnMainPanel", "wait 2", "screen");
        Assert.InRange(Game.gold, 30, 49);
        Assert.Contains("Canvas/EffectGoldGiftPanel/goldAddEffectGoldGift: +" + Game.gold, screen);
        // The gift timer is reset to 20 and saved, and its first figure shows 19 just after.
        Assert.Contains("Canvas/MainPanel/timeGiftTxt: 19 5", screen);
        Assert.Equal(20, PlayerPrefs.GetInt("TimeOfGift"));
        // A tap during the countdown is refused, and after the 60 s wait the first figure has
        // dropped by one, to 18.
        Assert.Contains("its button takes no tap now", Run("wait 60", "tap UIManager.PressedGiftBtnMainPanel"));
        Assert.StartsWith("18 5", UI.timeGiftTxt.text);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void GiftBoxPaysAThirdMoreWithVip()
    {
        Start("{\"IsVipAccess\": 1}");
        Run("wait 1", "tap UIManager.PressedGiftBtnMainPanel", "wait 2");
        // VIP adds a third, rounded down: a base of 30 pays 40 and a base of 49 pays 65. Range(30,
        // 20) covers bases 30 to 49.
        Assert.Contains(Game.gold, Enumerable.Range(30, 20).Select(n => n + n / 3));
        Assert.Equal("+" + Game.gold, UI.goldAddEffectGoldGift.text);
    }

    [Fact]
    public void WatchAdsBonusGivesStepRewardAndEquipsItsBow()
    {
        Start();
        // The first step pays 35 gold, one heal and the bow at the first index in
        // IDBowBonusWatAdsBonusPanel. That bow is unlocked but not yet equipped.
        string screen = Run("tap UIManager.OnStartWatchAdsBonusPanel", "tap UIManager.PressedWatchAdsBonusBtn", "wait 2", "screen");
        Assert.Contains("Canvas/GetVideoRewardPanel/shieldBonusGetVideoRewardPanel: +35", screen);
        Assert.Contains("Canvas/GetVideoRewardPanel/healBonusGetVideoRewardPanel: x1", screen);
        Assert.Equal(35, Game.gold);
        Assert.Equal(1, Game.heal);
        int bow = UI.bowUI[PlayerPrefsX.GetIntArray("IDBowBonusWatAdsBonusPanel")[0]].ID;
        Assert.Contains(bow, PlayerPrefsX.GetIntArray("BowUnlocked"));
        // Equip sets and saves the bow and returns to the bonus panel, and the step count is saved
        // as 1.
        screen = Run("tap UIManager.PressedEquipGetVideoRewardPanel", "screen");
        Assert.Equal(bow, Game.currentBow);
        Assert.Equal(bow, PlayerPrefs.GetInt("CurBow"));
        Assert.Contains("Canvas/WatchAdsBonusPanel", screen);
        Assert.DoesNotContain("Canvas/GetVideoRewardPanel", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("CountWatchAdsBonus"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void NextStepIsKeptAfterRestart()
    {
        Start();
        Run("tap UIManager.OnStartWatchAdsBonusPanel", "tap UIManager.PressedWatchAdsBonusBtn", "wait 2",
            "tap UIManager.PressedNoThanksGetVideoRewardPanel");
        Assert.Equal(0, Game.currentBow);
        // CountWatchAdsBonus survives Restart, so the next claim is step two: 50 more gold (35 +
        // 50 = 85) and a shield.
        Restart();
        string screen = Run("tap UIManager.OnStartWatchAdsBonusPanel", "tap UIManager.PressedWatchAdsBonusBtn", "wait 2", "screen");
        Assert.Contains("Canvas/GetVideoRewardPanel/healBonusGetVideoRewardPanel: +50", screen);
        Assert.Equal(85, Game.gold);
        Assert.Equal(1, Game.shield);
        Assert.Equal(2, Game.countWatchAdsBonus);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void TabsShowClaimedCurrentAndLockedSteps()
    {
        // With one step claimed, tab 0 is done, so it is masked and its button is refused.
        Start("{\"CountWatchAdsBonus\": 1}");
        Run("tap UIManager.OnStartWatchAdsBonusPanel", "tap UIManager.PressedTabBtnWatchAdsBonusPanel 0");
        Assert.True(UI.maskWatchAdsBonusPanel.activeSelf);
        Assert.Contains("its button takes no tap now", Run("tap UIManager.PressedWatchAdsBonusBtn"));
        // Tab 1 is the current step and is unmasked. Tab 2 stays locked until tab 1 is claimed,
        // and none of these taps pays gold.
        Run("tap UIManager.PressedRightBtnWatchAdsBonusPanel");
        Assert.False(UI.maskWatchAdsBonusPanel.activeSelf);
        string screen = Run("tap UIManager.PressedRightBtnWatchAdsBonusPanel", "screen");
        Assert.Contains("Canvas/WatchAdsBonusPanel/txtWatchAdsBonusPanel: Claim bronze video to open", screen);
        Assert.Contains("its button takes no tap now", Run("tap UIManager.PressedWatchAdsBonusBtn"));
        Assert.Equal(0, Game.gold);
    }

    [Fact]
    public void LastStepEquipsItsBowAndClosesTheTrack()
    {
        // Four steps done and a fixed bow list make this claim the fifth step, whose bow is
        // bowUI[25].
        Start("{\"CountWatchAdsBonus\": 4, \"IDBowBonusWatAdsBonusPanel\": \"0,9,15,21,25\"}");
        string screen = Run("tap UIManager.OnStartWatchAdsBonusPanel", "tap UIManager.PressedWatchAdsBonusBtn", "wait 1",
            "tap UIManager.PressedEquipGetVideoRewardPanel", "screen");
        // The five steps leave 3 heals, 3 shields and a count of 5, and equipping this last bow
        // closes the bonus panel.
        Assert.Equal(new[] { 3, 3, 5 }, new[] { Game.heal, Game.shield, Game.countWatchAdsBonus });
        Assert.Equal(UI.bowUI[25].ID, Game.currentBow);
        Assert.DoesNotContain("Canvas/WatchAdsBonusPanel", screen);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void AdRewardCallbackPaysFifty()
    {
        Start("{\"Gold\": 5}");
        // AddGold adds to the shown and saved gold: 5 + 50 = 55.
        string screen = Run("tap UIManager.AddGold 50", "wait 2", "screen");
        Assert.Contains("Canvas/GoldPanel/goldTxtMainPanel: 55", screen);
        Assert.Equal(55, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void VipCardsMoveOnAndUnpaidVipGrantsNothing()
    {
        Start();
        // After 3.6 s the card track has moved on to benefit 1, with content at x −581 and the
        // first card moved to x 2324, within 1 unit.
        Run("tap UIManager.PressedVipAccessBtnMainPanel", "wait 3.6");
        Assert.Equal(1, UI.curBenefitVipAccess);
        Assert.Equal(-581f, UI.contentVipAccess.anchoredPosition.x, 1f);
        Assert.Equal(2324f, UI.contentVipAccess.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x, 1f);
        // Get with no purchase leaves the panel open and grants no VIP and no bow.
        string screen = Run("tap UIManager.PressedGetVipAccessPanel", "wait 2", "screen");
        Assert.Contains("Canvas/VipAccessPanel", screen);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Game.isVipAccess, PlayerPrefs.GetInt("IsVipAccess"), Game.currentBow });
        Assert.Contains("Canvas/GoldPanel", Run("tap UIManager.PressedBackBtnVipAccesPanel", "screen"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void PacksCoinsAndItemsAnswerUnpaid()
    {
        Start("{\"Gold\": 100}");
        // Buy-now on both packs without payment leaves both panels open and neither pack flag set.
        Run("tap UIManager.OnStartStarterPackPanel", "tap UIManager.PressedBuyNowStarterPackPanel",
            "tap UIManager.PressedNoelPackBtnMainPanel", "tap UIManager.PressedBuyNowNoelPackPanel", "wait 2");
        Assert.True(UI.starterPackPanel.activeSelf && UI.noelPackPanel.activeSelf);
        Run("tap UIManager.PressedBackBtnStarterPanel", "tap UIManager.PressedBackBenNoelPackPanel");
        // The item tab shows the item list and hides the coin list, and the coin tab swaps them
        // back.
        Assert.Contains("Canvas/CoinStorePanel", Run("tap UIManager.PressedCoinStoreMainPanel", "tap UIManager.PressedItemTabCoinStore", "screen"));
        Assert.True(UI.scrollItemCoinStore.activeSelf && !UI.scrollCoinCoinStore.activeSelf);
        for (int i = 0; i < 3; i++) Run("tap UIManager.PressedBuyItemCoinStore " + i);
        Run("tap UIManager.PressedCoinTabCoinStore");
        Assert.True(UI.scrollCoinCoinStore.activeSelf && !UI.scrollItemCoinStore.activeSelf);
        // None of the buy taps charges or grants anything: gold stays 100, there are no items, the
        // bow stays 0 and SumMoney stays 0.
        for (int i = 0; i < 5; i++) Run("tap UIManager.PressedBuyCoinCoinStore " + i);
        Run("wait 2");
        Assert.Equal(new[] { 100, 0, 0, 0, 0 }, new[] { Game.gold, Game.heal, Game.shield, Game.currentBow, PlayerPrefs.GetInt("SumMoney") });
        Assert.Equal(0, PlayerPrefs.GetInt("IsStarterPack") + PlayerPrefs.GetInt("IsNoelPack"));
        string screen = Run("tap UIManager.PressedBackBtnCoinStorePanel", "screen");
        Assert.DoesNotContain("CoinStorePanel", screen);
        Assert.Contains("Canvas/GoldPanel/goldTxtMainPanel: 100", screen);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void CancelVipResetsBowAndOutfit()
    {
        // Cancelling VIP drops the VIP bow and outfit. The bow goes back to 0 and the outfit to
        // −1, and both are saved along with IsVipAccess 0.
        Start("{\"IsVipAccess\": 1, \"CurBow\": 30, \"CurOutfit\": 18}");
        Run("tap UIManager.CancelVip");
        Assert.Equal(new[] { 0, -1, 0 }, new[] { Game.currentBow, Game.currentOutfit, Game.isVipAccess });
        Assert.Equal(new[] { 0, 0, -1 }, new[] { PlayerPrefs.GetInt("IsVipAccess"), PlayerPrefs.GetInt("CurBow"), PlayerPrefs.GetInt("CurOutfit") });
    }
}
