/*
 * Drives the store, settings and campaign screens. Button handlers flip or cycle values on
 * GameController, save them to PlayerPrefs and call the matching Set method to redraw the label or
 * icon. Rewards and some screen changes run inside UnityEvent listeners handed to
 * BridgeController, so their effects happen only when that call invokes the listener. Campaign
 * play goes from start, through play, to a win or lose screen. Each end screen offers restart or
 * resume, or home; these reset GameController.stateGame and turn background audio back on when
 * sound is enabled. Progress bars and info icons animate in coroutines that step a value each
 * frame and then set it exactly.
 */
using LormeTix.Bridge;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class UIManager : MonoBehaviour
{
    /// <summary>
    /// Fills the store info panel for bow ID with damage text, a size-animated damage icon and one
    /// to three arrow icons. When isUpgrade is true the icon grows from the base damage to the
    /// upgraded value, otherwise from zero; the coroutine is kept in coInfoDmg.
    /// </summary>
    public void SetValueInfoBowSelecetedBowStorePanel(int ID, bool isUpgrade)
    {
        yxlog("SetValueInfoBowSelecetedBowStorePanel");
        float damage = Manager.instance.bows[ID].GetComponent<BowScript>().damage;
        float baseDamage = damage;
        // Each upgrade level adds 30% of base damage. Base 50 at level 2 gives 50 + 0.3 * 2 * 50 =
        // 80, which the text shows as "80" and the icon receives as 80 / 50 = 1.6.
        if (UpgradeManager.instance.bowLevel[ID] > 0)
        {
            damage += 0.3f * UpgradeManager.instance.bowLevel[ID] * damage;
        }
        if (isUpgrade)
            coInfoDmg = StartCoroutine(SetAnimProgressInfoDamageBowStorePanel(damage / 50, baseDamage / 50));
        else
            coInfoDmg = StartCoroutine(SetAnimProgressInfoDamageBowStorePanel(damage / 50, 0));
        infoDamageBowStorePanel.text = string.Empty + damage;
        // The arrow flags are tested in this order, so a bow with several flags set takes the
        // first match. Doubles show icons 0 and 1, triples icons 0 to 2, and anything else only
        // icon 0. Icons 3 and 4 are hidden in every case, so amountArrowBowStore needs at least
        // five entries.
        if (GameController.instance.bows[ID].GetComponent<BowScript>().isDoubleArrowDiscrete)
        {
            infoRangeBowStorePanel.text = string.Empty + 2;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(true);
            amountArrowBowStore[2].gameObject.SetActive(false);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        }
        else if (GameController.instance.bows[ID].GetComponent<BowScript>().isDoubleArrowTogether)
        {
            infoRangeBowStorePanel.text = string.Empty + 2;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(true);
            amountArrowBowStore[2].gameObject.SetActive(false);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        }
        else if (GameController.instance.bows[ID].GetComponent<BowScript>().isTrippleArrowDiscrete)
        {
            infoRangeBowStorePanel.text = string.Empty + 3;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(true);
            amountArrowBowStore[2].gameObject.SetActive(true);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        }
        else if (GameController.instance.bows[ID].GetComponent<BowScript>().isTrippleArrowTogether)
        {
            infoRangeBowStorePanel.text = string.Empty + 3;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(true);
            amountArrowBowStore[2].gameObject.SetActive(true);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        }
        else
        {
            infoRangeBowStorePanel.text = string.Empty + 1;
            amountArrowBowStore[0].gameObject.SetActive(true);
            amountArrowBowStore[1].gameObject.SetActive(false);
            amountArrowBowStore[2].gameObject.SetActive(false);
            amountArrowBowStore[3].gameObject.SetActive(false);
            amountArrowBowStore[4].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each frame start rises by 0.01 and both sides of the icon grow by the new start, so growth
    /// per frame increases as it runs. Once start reaches progress the size is set to 25 + progress
    /// * 30. For progress 1.6 from start 1.0 that is about 60 frames, ending at 73 x 73. If start
    /// is already at or above progress, only the final size is set.
    /// </summary>
    public IEnumerator SetAnimProgressInfoDamageBowStorePanel(float progress, float start)
    {
        while (progress > start)
        {
            start += 0.01f;
            infoDamageBowStorePanel.rectTransform.sizeDelta = new Vector2(infoDamageBowStorePanel.rectTransform.sizeDelta.x + start, infoDamageBowStorePanel.rectTransform.sizeDelta.y + start);
            yield return null;
        }

        infoDamageBowStorePanel.rectTransform.sizeDelta = new Vector2(25 + progress * 30, 25 + progress * 30);
    }

    /// <summary>
    /// The size here is computed from start rather than added to, stepping 0.1 per frame. Progress
    /// 1.0 from 0 takes about ten frames and ends at 35 x 35.
    /// </summary>
    public IEnumerator SetAnimProgressInfoHpBowStorePanel(float progress, float start)
    {
        while (progress > start)
        {
            start += 0.1f;
            infoHpBowStorePanel.rectTransform.sizeDelta = new Vector2(25 + start * 10, 25 + start * 10);
            yield return null;
        }

        infoHpBowStorePanel.rectTransform.sizeDelta = new Vector2(25 + progress * 10, 25 + progress * 10);
    }

    public void PressedInfoBtnBowStorePanel()
    {
        yxlog("PressedInfoBtnBowStorePanel");
        infoCharBowStorePanel.SetActive(true);
        DeepFindChild(infoCharBowStorePanel.transform, "infoCharBowStorePanel");
    }

    /// <summary>
    /// Grants bowUI: marks it usable, records its ID, adds one piece and saves the whole unlocked
    /// list under "BowUnlocked". It then shows the reward panels and places a preview of
    /// bowUI.character in newBowGetNewWeaponPanel. Finally it removes the bow from bowlockeds and
    /// sets isEquipBow.
    /// </summary>
    public void GetBowUnlockBowStorePanel(BowUI bowUI)
    {
        bowUI.canUse = true;
        newBowPanel.SetActive(true);
        effectNewBow.SetActive(true);
        DeepFindChild(newBowPanel.transform, "newBowPanel");
        DeepFindChild(effectNewBow.transform, "effectNewBow");
        // The ID is added with no check, so granting the same bow twice stores its ID twice in the
        // saved array.
        bowUnlockeds.Add(bowUI.ID);
        UpgradeManager.instance.bowPiece[bowUI.ID]++;
        // Runs after the piece increment, so the refresh for bowSelected sees the updated bowPiece
        // array.
        SetValueUpgradeBowSelectedBowStorePanel(bowSelected);
        bowUI.pieceBowTxt.text = string.Empty + UpgradeManager.instance.bowPiece[bowUI.ID];
        nameNewWeapon.text = bowUI.nameBow;
        bowUI.shopSlotImg.color = bowUI.unLockColor;
        bowUI.nameBowTxt.color = bowUI.unLockColorTxt;
        PlayerPrefsX.SetIntArray("BowUnlocked", bowUnlockeds.ToArray());
        idCurrentBowUnlock = bowUI.ID;

        getNewWeaponPanel.SetActive(true);
        DeepFindChild(getNewWeaponPanel.transform, "getNewWeaponPanel");

        if (GameController.instance.music == 1)
            getNewWeaponPanel.GetComponent<AudioSource>().Play();
        // Only child 0 is destroyed, and Destroy takes effect at the end of the frame, so the old
        // preview still exists while the new one is created.
        if (newBowGetNewWeaponPanel.childCount > 0)
        {
            Destroy(newBowGetNewWeaponPanel.GetChild(0).gameObject);
        }
        GameObject bowPreview = Instantiate(bowUI.character, Vector3.zero, Quaternion.identity, newBowGetNewWeaponPanel);
        // Instantiate places the copy at world origin under the parent; these lines move it to the
        // parent's origin at unit local scale.
        bowPreview.transform.localScale = Vector3.one;
        bowPreview.transform.localPosition = Vector3.zero;
        bowlockeds.Remove(bowUI);
        isEquipBow = true;
    }

    public void PressedWatchVideoBowStorePanel()
    {
        UnityEvent watchvideoAsync = new UnityEvent();
        // Runs only when BridgeController invokes it after the rewarded ad. It counts the view in
        // "WatchAds", hides the watch button and grants 70 gold with its effect and sound.
        watchvideoAsync.AddListener(delegate
        {
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            watchAdsBowStorePanel.SetActive(false);
            goldAddEffectGoldGift.text = "+" + 70;
            RunEffectGold(70, true);
            EffectGoldGiftPanel.SetActive(true);
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            effectGoldGoldGift.Play();
        });
        BridgeController.instance.ShowRewardedAd(watchvideoAsync, null);
    }

    public void PressedBackBtnSettingPanel()
    {
        UpdateListOutfitUnlockeds();
        OnHome();
        settingPanel.SetActive(false);
        mainPanel.SetActive(true);
    }

    public void PressedControlBtnSettingPanel()
    {
        // 1 - x flips between 0 and 1, so the stored value must stay in that range for the toggle
        // and the two-entry icon arrays to keep alternating.
        GameController.instance.control = 1 - GameController.instance.control;
        PlayerPrefs.SetInt("Control", GameController.instance.control);
        // Each control toggle swaps the two score labels once, so the labels follow the side each
        // player is on.
        ConvertScoreTxtMode2PlayerFollowControl();
        SetControlSettingPanel();
    }

    public void SetControlSettingPanel()
    {
        // Control 0 shows LanguageManager's left text; any other value shows the right text.
        if (GameController.instance.control == 0)
        {
            controlTxtSettingPanel.text = LanguageManager.instance.left;
        }
        else
        {
            controlTxtSettingPanel.text = LanguageManager.instance.right;
        }
    }

    public void PressedSoundBtnSettingPanel()
    {
        GameController.instance.sound = 1 - GameController.instance.sound;
        PlayerPrefs.SetInt("Sound", GameController.instance.sound);

        SetSoundSettingPanel();
    }

    public void SetSoundSettingPanel()
    {
        // The value indexes a two-entry array: the entry at the current value is hidden and the
        // other one shown. For example, sound 1 hides entry 1 and shows entry 0.
        soundSettingPanel[GameController.instance.sound].SetActive(false);
        soundSettingPanel[1 - GameController.instance.sound].SetActive(true);
        SoundAndAudioManager.instance.SetSound(SoundAndAudioManager.instance.GetComponent<AudioSource>());
    }

    public void PressedMusicBtnSettingPanel()
    {
        GameController.instance.music = 1 - GameController.instance.music;
        // Music is saved under "Audio", while sound uses the key "Sound".
        PlayerPrefs.SetInt("Audio", GameController.instance.music);
        SetMusicSettingPanel();
    }

    public void SetMusicSettingPanel()
    {
        // Same two-entry pattern as the sound icons.
        musicSettingPanel[GameController.instance.music].SetActive(false);
        musicSettingPanel[1 - GameController.instance.music].SetActive(true);
    }

    public void PressedLanguageBtnSettingPanel(bool isLeft)
    {
        // Language cycles through 0, 1 and 2. Adding 2 mod 3 steps back without going negative:
        // from 0, left gives 2 and right gives 1.
        if (isLeft)
            GameController.instance.language = (GameController.instance.language + 2) % 3;
        else
            GameController.instance.language = (GameController.instance.language + 1) % 3;
        PlayerPrefs.SetInt("Language", GameController.instance.language);
        // LanguageManager is updated before the labels that read its text fields are redrawn.
        LanguageManager.instance.SetLanguageTxt();
        SetControlSettingPanel();
        SetLanguageSettingPanel();
        SetBestScoreTxtMainPanel();
        SetLevelTxtMainPanel();
        SetFbTxtSettingPanel();
        SetInsTxtSettingPanel();
    }

    public void SetLanguageSettingPanel()
    {
        // A value outside 0 to 2 leaves the label as it was.
        switch (GameController.instance.language)
        {
            case 0:
                {
                    languageTxtSettingPanel.text = "ENG";
                    break;
                }
            case 1:
                {
                    languageTxtSettingPanel.text = "中文";
                    break;
                }
            case 2:
                {
                    languageTxtSettingPanel.text = "GER";
                    break;
                }
        }
    }

    public void SetFbTxtSettingPanel()
    {
        // Changes the button only once the reward has been taken; nothing here turns it back.
        if (PlayerPrefs.GetInt("isShareFb") == 1)
        {
            fbTxtSettingPanel.text = LanguageManager.instance.visitUs;
            fbImgSettingPanel.gameObject.SetActive(false);
        }
    }

    public void PressedFBBtnSettingPanel()
    {
        UnityEvent facebookLg = new UnityEvent();
        facebookLg.AddListener(delegate
        {
            // The "isShareFb" flag makes the 100-gold reward happen once; later callbacks do
            // nothing.
            if (PlayerPrefs.GetInt("isShareFb") == 0)
            {
                goldAddEffectGoldGift.text = "+" + 100;
                RunEffectGold(100, true);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
                EffectGoldGiftPanel.SetActive(true);
                effectGoldGoldGift.Play();
                PlayerPrefs.SetInt("isShareFb", 1);
                SetFbTxtSettingPanel();
                PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
            }
        });
        // The listener runs only when ShowFacebook invokes it; "ShareGameNTime" is raised only
        // along with the first reward.
        BridgeController.instance.ShowFacebook(facebookLg);
    }

    public void PressedInsBtnSettingPanel()
    {
        UnityEvent insta = new UnityEvent();
        insta.AddListener(delegate
        {
            // The same once-only 100-gold reward as the Facebook button, guarded by "isShareIns".
            if (PlayerPrefs.GetInt("isShareIns") == 0)
            {
                goldAddEffectGoldGift.text = "+" + 100;
                RunEffectGold(100, true);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
                EffectGoldGiftPanel.SetActive(true);
                effectGoldGoldGift.Play();
                PlayerPrefs.SetInt("isShareIns", 1);
                SetInsTxtSettingPanel();
                PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
            }
        });
        BridgeController.instance.ShowInstagram(insta);
    }

    public void SetInsTxtSettingPanel()
    {
        if (PlayerPrefs.GetInt("isShareIns") == 1)
        {
            insTxtSettingPanel.text = LanguageManager.instance.visitUs;
            insImgSettingPanel.gameObject.SetActive(false);
        }
    }

    public void PressedRestoreBtnSettingPanel()
    {
        BridgeController.instance.RestorePurchase();
    }

    /// <summary>
    /// Clears VIP both in memory and in PlayerPrefs, and resets the current bow to 0 and the outfit
    /// to -1 in both places. Both VIP badges are then hidden.
    /// </summary>
    public void CancelVip()
    {
        PlayerPrefs.SetInt("IsVipAccess", 0);
        GameController.instance.isVipAccess = 0;
        GameController.instance.currentBow = 0;
        GameController.instance.currentOutfit = -1;
        PlayerPrefs.SetInt("CurBow", 0);
        PlayerPrefs.SetInt("CurOutfit", -1);
        vipAccessMainPanel.gameObject.SetActive(false);
        vipAccessSettingPanel.gameObject.SetActive(false);
    }

    public void PressedVipAccessBtnSettingPanel()
    {
        vipAccessPanel.SetActive(true);
        // Play with state hash 0 restarts the current state of layer 0 from its start each time
        // the panel opens. The gold panel stays hidden while this panel is shown.
        vipAccessAnim.Play(0, 0, 0);
        goldPanel.SetActive(false);
        DeepFindChild(vipAccessPanel.transform, "vipAccessPanel");
    }

    /// <summary>
    /// Sets up the campaign HUD for a new run. The gold panel's Text stops catching clicks during
    /// play; the home buttons on the end screens turn it back on.
    /// </summary>
    public void OnStartModeCampain()
    {
        yxlog("OnStartModeCampain");
        goldPanel.GetComponent<Text>().raycastTarget = false;
        item.gameObject.SetActive(true);
        DeepFindChild(item.transform, "item");
        animBoss.SetActive(false);
        // Control 1 mirrors the item across x = 0, so a start of (3, -2, 0) becomes (-3, -2, 0).
        if (GameController.instance.control == 0)
        {
            item.position = startPosItem;
        }
        else
        {
            item.position = new Vector3(-startPosItem.x, startPosItem.y, startPosItem.z);
        }
        // The score starts from the saved "CurScore" and the level bar from empty.
        scoreTxtModeCampainPanel.text = string.Empty + PlayerPrefs.GetInt("CurScore");
        levelTxtModeCampainPanel.text = LanguageManager.instance.level + " " + GameController.instance.level;
        progressBarModeCampainPanel.transform.parent.gameObject.SetActive(true);
        progressBarModeCampainPanel.fillAmount = 0;
        SetHealTxtModeCampain();
        SetShieldTxtModeCampain();
        // During the tutorial the tutorial animation is hidden and GameController's super hint
        // flag is set to 1.
        if (GameController.instance.isPlayTutorial == 1)
        {
            animTutorial.gameObject.SetActive(false);
            GameController.instance.isSpawnSuperHintFire = 1;
        }
    }

    public void SetScoreTxtModeCampain(int score)
    {
        scoreTxtModeCampainPanel.text = string.Empty + score;
    }

    public void SetProgressBarLevel(float expEnough)
    {
        // Exp 0 sets the bar directly, which empties it; any other exp animates toward exp /
        // expEnough.
        if (GameController.instance.exp == 0)
        {
            progressBarModeCampainPanel.fillAmount = GameController.instance.exp / expEnough;
        }
        else
        {
            StartCoroutine(SetAnimProgressBarLevel(expEnough));
        }
    }

    public IEnumerator SetAnimProgressBarLevel(float expEnough)
    {
        // The bar fills by 0.01 per frame only while the target is above the current fill, then
        // snaps to the exact value. Exp 30 of 100 from empty takes about 30 frames, and a target
        // below the current fill jumps straight down.
        while (GameController.instance.exp / expEnough > progressBarModeCampainPanel.fillAmount)
        {
            progressBarModeCampainPanel.fillAmount += 0.01f;
            yield return null;
        }

        progressBarModeCampainPanel.fillAmount = GameController.instance.exp / expEnough;
    }

    /// <summary>
    /// Shows the boss intro with its name and hides the level bar; OnBossEndAppear hides the
    /// intro's first child again.
    /// </summary>
    public void OnBossStartAppear()
    {
        yxlog("OnBossStartAppear");
        animBoss.transform.GetChild(0).gameObject.SetActive(true);
        animBoss.GetComponent<Animator>().enabled = true;
        animBoss.SetActive(true);
        if (GameController.instance.music == 1)
            animBoss.GetComponent<AudioSource>().Play();
        // The boss cycles through outfitBlackLists by level. With startLv 1 and endLv 10, level 12
        // gives (12 - 1) % 10 = 1, so outfitBlackLists[1] picks the outfit whose name is shown.
        // The list needs at least endLv - startLv + 1 entries, and level must not be below
        // startLv, or the index falls out of range.
        string bossName = Manager.instance.outfitOfPlayers[outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit.GetComponent<OufitController>().nameOutfit;
        nameBoss.text = geten2ch(bossName, "", "", "nameOutfit");
        progressBarModeCampainPanel.transform.parent.gameObject.SetActive(false);
        // The name passes through geten2ch twice: first with "nameOutfit", then with "BOSS" and
        // "UIManager", the second call taking the first result.
        nameBoss.text = geten2ch(nameBoss.text, "BOSS", "", "UIManager");
    }

    public void OnBossEndAppear()
    {
        yxlog("OnBossEndAppear");
        animBoss.transform.GetChild(0).gameObject.SetActive(false);
    }

    public void PressedHealBtnModeCampain()
    {
        Manager.instance.player1.GetHealItem(false);
    }

    public void SetHealTxtModeCampain()
    {
        // Empty text means no stock.
        if (GameController.instance.heal == 0)
            healTxtModeCampainPanel.text = string.Empty;
        else
            healTxtModeCampainPanel.text = string.Empty + GameController.instance.heal;
        // The button is dimmed to 30% alpha and stops taking clicks only when stock is 0 and gold
        // is below 100. Otherwise it stays live, and valueHealModeCampain is shown only when stock
        // is 0.
        if (GameController.instance.gold < 100 && GameController.instance.heal == 0)
        {
            healImgModeCampainPanel.color = new Color(1, 1, 1, 0.3f);
            healImgModeCampainPanel.raycastTarget = false;
        }
        else
        {
            if (GameController.instance.heal > 0)
                valueHealModeCampain.SetActive(false);
            else
                valueHealModeCampain.SetActive(true);
            healImgModeCampainPanel.color = Color.white;
            healImgModeCampainPanel.raycastTarget = true;
        }
    }

    public void PressedShieldBtnModeCampain()
    {
        Manager.instance.player1.GetShieldItem(5f, false);
    }

    public void SetShieldTxtModeCampain()
    {
        // Same rules as the heal button, using shield stock and the same 100-gold threshold.
        if (GameController.instance.shield == 0)
            shieldTxtModeCampainPanel.text = string.Empty;
        else
            shieldTxtModeCampainPanel.text = string.Empty + GameController.instance.shield;
        if (GameController.instance.gold < 100 && GameController.instance.shield == 0)
        {
            shieldImgModeCampainPanel.color = new Color(1, 1, 1, 0.3f);
            shieldImgModeCampainPanel.raycastTarget = false;
        }
        else
        {
            if (GameController.instance.shield > 0)
                valueShieldModeCampain.SetActive(false);
            else
                valueShieldModeCampain.SetActive(true);
            shieldImgModeCampainPanel.color = Color.white;
            shieldImgModeCampainPanel.raycastTarget = true;
        }
    }

    /// <summary>
    /// Waits on whatever AddCoinToPlayer returns; RunEffectScoreModeCampain starts it on this
    /// component.
    /// </summary>
    public IEnumerator EffectScoreModeCampainPanel(int coinAdd)
    {
        yield return AddCoinToPlayer(coinAdd);
    }

    public void RunEffectScoreModeCampain(int coinAdd)
    {
        StartCoroutine(EffectScoreModeCampainPanel(coinAdd));
    }

    /// <summary>
    /// Switches to the lose screen. The background AudioSource is turned off and the lose sound
    /// played, the state becomes EndGame, the Ads button is shown and Share hidden, and then the
    /// score, level and home data are refreshed.
    /// </summary>
    public void OnLoseGameModeCampain()
    {
        yxlog("OnLoseGameModeCampain");
        (new AndroidJavaClass("com.eldario.infa.u2jgame")).CallStatic("showPosAds", "intervallostgame", "UIManager OnLoseGameModeCampain");
        SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = false;
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameLose);

        GameController.instance.stateGame = StateGame.EndGame;
        modeCampainPanel.SetActive(false);
        endLoseModeCampainPanel.SetActive(true);
        DeepFindChild(endLoseModeCampainPanel.transform, "endLoseModeCampainPanel");
        // Transform.Find also finds a button that an earlier loss has hidden.
        endLoseModeCampainPanel.transform.Find("Bottom/Ads").gameObject.SetActive(true);
        endLoseModeCampainPanel.transform.Find("Share").gameObject.SetActive(false);
        SetScoreTxtLoseGameModeCampain();
        SetLevelTxtLoseGameModeCampain();
        OnHome();
        UpdateListOutfitUnlockeds();
    }

    public void SetScoreTxtLoseGameModeCampain()
    {
        // The lose screen shows bestScore, while the win screen shows the current score.
        scoreTxtEndLoseGameModeCampain.text = string.Empty + GameController.instance.bestScore;
    }

    public void SetLevelTxtLoseGameModeCampain()
    {
        levelTxtEndLoseGameModeCampain.text = LanguageManager.instance.level + " " + GameController.instance.level;
    }

    public void PressedShareBtnLoseGameModeCampain()
    {
        UnityEvent shareGameAsync = new UnityEvent();
        shareGameAsync.AddListener(delegate
        {
            PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
        });
        // The share counter is raised only when ShareGame invokes the listener.
        BridgeController.instance.ShareGame(shareGameAsync);
    }

    public void PressedAdsBtnLoseGameModeCampain()
    {
        (new AndroidJavaClass("com.eldario.infa.u2jgame")).CallStatic("showPosAds", "videolostgame", "UIManager OnLoseGameModeCampain");
    }

    public void PressedRestartLoseGameModeCampain()
    {
        (new AndroidJavaClass("com.eldario.infa.u2jgame")).CallStatic("showPosAds", "intervallostgame", "UIManager OnLoseGameModeCampain");
        // The restart runs inside the interstitial callback, so nothing resets until
        // BridgeController invokes it. Manager resets the game before OnStartModeCampain redraws
        // the HUD.
        UnityEvent restart = new UnityEvent();
        restart.AddListener(delegate
        {
            Manager.instance.OnStartGameModeCampain();
            OnStartModeCampain();
            GameController.instance.stateGame = StateGame.RunningGame;
            modeCampainPanel.SetActive(true);
            endLoseModeCampainPanel.SetActive(false);
            // Background audio, turned off by the end screen, restarts from time 0 only when sound
            // is enabled.
            if (GameController.instance.sound == 1)
            {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });
        BridgeController.instance.ShowIntersitialAd(true, restart);
    }

    public void PressedHomeLoseGameModeCampain()
    {
        (new AndroidJavaClass("com.eldario.infa.u2jgame")).CallStatic("showPosAds", "intervallostgame", "UIManager OnLoseGameModeCampain");
        // No callback is passed, so the switch to the main screen below happens at once without
        // waiting for the ad.
        BridgeController.instance.ShowIntersitialAd(true, null);
        goldPanel.GetComponent<Text>().raycastTarget = true;
        GameController.instance.stateGame = StateGame.StartGame;
        mainPanel.SetActive(true);
        bgMainPanel.SetActive(true);
        item.gameObject.SetActive(false);
        bgInGame.SetActive(false);
        endLoseModeCampainPanel.SetActive(false);
        modeCampainPanel.SetActive(false);
        goldPanel.SetActive(true);
        if (GameController.instance.sound == 1)
        {
            SoundAndAudioManager.instance.isRunBG = true;
            SoundAndAudioManager.instance.curTime = 0;
            SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
        }
    }

    /// <summary>
    /// Switches to the win screen. Score and level labels are filled, and the next boss's name and
    /// the end animation's skin and weapon are chosen. When isCheckMission is true, home data and
    /// outfit unlocks are refreshed too.
    /// </summary>
    public void OnWinGameModeCampain(bool isCheckMission)
    {
        (new AndroidJavaClass("com.eldario.infa.u2jgame")).CallStatic("showPosAds", "intervalpassgame", "UIManager OnWinGameModeCampain");
        yxlog("OnWinGameModeCampain");
        SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = false;
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameWin);

        GameController.instance.stateGame = StateGame.EndGame;
        SetScoreTxtWinGameModeCampain();
        SetLevelTxtWinGameModeCampain();
        SetLevelTxtMainPanel();
        modeCampainPanel.SetActive(false);
        endWinModeCampainPanel.SetActive(true);
        DeepFindChild(endWinModeCampainPanel.transform, "endWinModeCampainPanel");
        // GameObject.Find skips inactive objects, so every object on this path must already be
        // active when this runs.
        GameObject.Find("Canvas/EndWinGameModeCampainPanel/Bottom/Ads").SetActive(true);
        // Uses the same index as OnBossStartAppear, so for the current level this name matches the
        // boss that intro will show. The animation below uses the same index into bowBlackLists
        // for the weapon.
        string nextBossName = Manager.instance.outfitOfPlayers[outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit.GetComponent<OufitController>().nameOutfit;
        nameNextBossEndWinGameModeCampain.text = geten2ch(nextBossName, "", "", "nameOutfit");

        animEndWinGame.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].GetComponent<BowScript>().idAnim);
        animEndWinGame.OnStart(Manager.instance.outfitOfPlayers[outfitBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[bowBlackLists[(GameController.instance.level - GameController.instance.startLv) % (GameController.instance.endLv - GameController.instance.startLv + 1)]].GetComponent<BowScript>().idAnim
            , true);

        if (isCheckMission)
        {
            OnHome();
            UpdateListOutfitUnlockeds();
        }
    }

    public void SetScoreTxtWinGameModeCampain()
    {
        scoreTxtEndWinGameModeCampain.text = string.Empty + GameController.instance.score;
    }

    public void SetLevelTxtWinGameModeCampain()
    {
        // Shows level minus one, so level 5 reads as level 4.
        levelTxtEndWinGameModeCampain.text = LanguageManager.instance.level + " " + (GameController.instance.level - 1);
    }

    public void SetImageNextBossWinGameModeCampain()
    {
    }

    public void PressedShareBtnWinGameModeCampain()
    {
        UnityEvent shareGameAsync = new UnityEvent();
        shareGameAsync.AddListener(delegate
        {
            PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
        });
        BridgeController.instance.ShowInstagram(shareGameAsync);
    }

    public void PressedAdsBtnWinGameModeCampain()
    {
        (new AndroidJavaClass("com.eldario.infa.u2jgame")).CallStatic("showPosAds", "videomc", "UIManager PressedAdsBtnWinGameModeCampain");
    }

    public void PressedResumeWinGameModeCampain()
    {
        (new AndroidJavaClass("com.eldario.infa.u2jgame")).CallStatic("showPosAds", "intervallostgame", "UIManager PressedAdsBtnWinGameModeCampain");
        UnityEvent resume = new UnityEvent();
        // Resume also runs only inside the interstitial callback. It reuses OnStartGameModeCampain
        // but not OnStartModeCampain, so it refreshes the bar, shield and heal itself and reads
        // the level text from the saved "Level".
        resume.AddListener(delegate
        {
            GameController.instance.stateGame = StateGame.RunningGame;
            modeCampainPanel.SetActive(true);
            endWinModeCampainPanel.SetActive(false);
            progressBarModeCampainPanel.transform.parent.gameObject.SetActive(true);
            SetShieldTxtModeCampain();
            SetHealTxtModeCampain();
            Manager.instance.OnStartGameModeCampain();
            animBoss.SetActive(false);
            levelTxtModeCampainPanel.text = LanguageManager.instance.level + " " + PlayerPrefs.GetInt("Level");
            if (GameController.instance.sound == 1)
            {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });
        BridgeController.instance.ShowIntersitialAd(true, resume);
    }

    public void PressedHomeWinGameModeCampain()
    {
        (new AndroidJavaClass("com.eldario.infa.u2jgame")).CallStatic("showPosAds", "intervallostgame", "UIManager PressedAdsBtnWinGameModeCampain");
        BridgeController.instance.ShowIntersitialAd(true, null);
        goldPanel.GetComponent<Text>().raycastTarget = true;
        GameController.instance.stateGame = StateGame.StartGame;
        modeCampainPanel.SetActive(false);
        mainPanel.SetActive(true);
        bgMainPanel.SetActive(true);
        item.gameObject.SetActive(false);
        bgInGame.SetActive(false);
        endWinModeCampainPanel.SetActive(false);
        goldPanel.SetActive(true);
        if (GameController.instance.sound == 1)
        {
            SoundAndAudioManager.instance.isRunBG = true;
            SoundAndAudioManager.instance.curTime = 0;
            SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
        }
    }

    /// <summary>
    /// Starts two-player mode: both scores read 0, the play timer resets and isPlayMode2Player is
    /// set, while the item and gold panel are hidden.
    /// </summary>
    public void OnStartMode2Player()
    {
        (new AndroidJavaClass("com.eldario.infa.u2jgame")).CallStatic("showPosAds", "intervalstartgame", "UIManager PressedAdsBtnWinGameModeCampain");
        item.gameObject.SetActive(false);
        goldPanel.SetActive(false);
        scorePlayer1TxtMode2Player.text = string.Empty + 0;
        scorePlayer2TxtMode2Player.text = string.Empty + 0;
        GameController.instance.timePlayCurMode2Player = 0;
        GameController.instance.isPlayMode2Player = true;
    }

    public void ConvertScoreTxtMode2PlayerFollowControl()
    {
        // Swaps the two field references rather than their text, so later writes to
        // scorePlayer1TxtMode2Player land on the other label.
        Text temp = scorePlayer1TxtMode2Player;
        scorePlayer1TxtMode2Player = scorePlayer2TxtMode2Player;
        scorePlayer2TxtMode2Player = temp;
    }
}
