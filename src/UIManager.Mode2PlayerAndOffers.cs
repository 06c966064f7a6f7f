/*
 * Drives the two-player (PvP) screens, the pop-up for a newly unlocked bow or outfit, two paid
 * packs, the rate prompt and a five-tier rewarded-ad bonus panel. Nearly every handler reads and
 * writes fields on the GameController.instance singleton and saves the changed value at once under
 * a PlayerPrefs key, so the in-memory and stored values stay in step. Ads, purchases, sharing and
 * rating go through an external bridge object, and most rewards are granted only inside the
 * callback passed to it. The bonus panel keeps its own state in curBonusWatAdsBonusPanel and
 * idBowBonusWatAdsBonusPanel, which OnStartWatchAdsBonusPanel must fill before the tab, arrow or
 * watch buttons are used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public partial class UIManager : MonoBehaviour
{    
    /// <summary>
    /// Formats a count of seconds as minutes and seconds separated by a space, zero-padding each
    /// part below 10; for example 125 gives minutes 2, seconds 5 and the text "02 05", while 754
    /// gives "12 34". Minutes are not capped, so 6000 shows as "100 00".
    /// </summary>
    public void SetTimeTxtMode2Player(int time)
    {
        int minutes = time/60;
        int seconds = time%60;
        if(minutes < 10)
        {
            if(seconds < 10)
            {
                timeMode2PlayerTxt.text = "0" + minutes + " 0" + seconds;
            }   
            else
            {
                timeMode2PlayerTxt.text = "0" + minutes + " " + seconds;
            }
        }  
        else
        {
            if(seconds < 10)
            {
                timeMode2PlayerTxt.text = minutes + " 0" + seconds;
            }   
            else
            {
                timeMode2PlayerTxt.text = minutes + " " + seconds;
            }
        } 
    }

    /// <summary>
    /// Leaves the two-player screen for the main menu. It sets the state to StartGame, shows the
    /// menu, menu background and gold panels, and hides the in-game item, background and two-player
    /// panel. It then tells Manager that the PvP match has ended.
    /// </summary>
    public void PressedBackBtnMode2Player()
    {
        GameController.instance.stateGame = StateGame.StartGame;
        mainPanel.SetActive(true);
        bgMainPanel.SetActive(true);
        item.gameObject.SetActive(false);
        bgInGame.SetActive(false);
        mode2PlayerPanel.SetActive(false);
        goldPanel.SetActive(true);
        Manager.instance.OnEndGamePvP();
    }

    /// <summary>
    /// Refreshes only one player's score label from GameController; concatenating with "" turns the
    /// int score into its text.
    /// </summary>
    public void SetScoreTxtPlayer(bool isPlayer1)
    {
        if(isPlayer1)
        {
            scorePlayer1TxtMode2Player.text = "" + GameController.instance.score1;
        }
        else
        {
            scorePlayer2TxtMode2Player.text = "" + GameController.instance.score2;
        }
    }

    /// <summary>
    /// Finishes a PvP match. It first makes a static call into a native Android class to request an
    /// ad, then turns off the background AudioSource before the end-game sound plays. After that it
    /// picks the winner text and sound by comparing the two scores, fills in the stat labels and
    /// shows the end panel.
    /// </summary>
    public void OnEndGamePvP()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.yyxx.infa.u2jgame");
        string[] adArgs = { "intervalpassgame", "UIManager OnEndGamePvP" };
        jc.CallStatic("showPosAds", adArgs);
        SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = false;
        Manager.instance.OnEndGamePvP();
        // Higher score1 means player 1 won and higher score2 means player 2 won; the text is the
        // localized "player" word, the number and the localized "win" word. Equal scores,
        // including 0 to 0, fall through to the draw text and draw sound.
        if(GameController.instance.score1 > GameController.instance.score2)
        {
            noticeEndgameModePvP.text = LanguageManager.instance.player + " 1 " + LanguageManager.instance.win;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameWin);
        }
        else if(GameController.instance.score1 < GameController.instance.score2)
        {
            noticeEndgameModePvP.text = LanguageManager.instance.player + " 2 " + LanguageManager.instance.win;   
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameWin);
        }    
        else
        {
            noticeEndgameModePvP.text = LanguageManager.instance.draw;
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameDraw);
        }           
        score1EndPvP.text = "" + GameController.instance.score1;
        headShot1EndPvP.text = "" + GameController.instance.headShot1;
        score2EndPvP.text = "" + GameController.instance.score2;
        headShot2EndPvP.text = "" + GameController.instance.headShot2;
        // The panel has to be active before the lookup below, because GameObject.Find returns only
        // active objects and would return null for a Share button under an inactive panel.
        endgamePvPPanel.SetActive(true);
        DeepFindChild(endgamePvPPanel.transform, "endgamePvPPanel");
        // The Share button is found by its full hierarchy path, so renaming or moving any object
        // along that path breaks this line.
        GameObject.Find("Canvas/EndGameModePvPPanel/Bottom/Share").SetActive(true);
        UpdateListOutfitUnlockeds();
        OnHome();
    }

    /// <summary>
    /// Builds a callback that adds 1 to the stored ShareGameNTime counter and hands it to the
    /// bridge's share call. PlayerPrefs.GetInt returns 0 for a missing key, so the first completed
    /// share stores 1.
    /// </summary>
    public void PressedShareBtnEndGamePvP()
    {
            UnityEvent shareEvent = new UnityEvent();
            shareEvent.AddListener(() =>
            {
                PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
            });
            LormeTix.Bridge.BridgeController.instance.ShareGame(shareEvent);
    }

    /// <summary>
    /// Requests a native ad, then shows an interstitial and restarts the match only inside its
    /// completion callback. If the bridge never calls back, the end panel stays on screen.
    /// </summary>
    public void PressedReplayBtnEndGamePvP()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.yyxx.infa.u2jgame");
        string[] adArgs = { "intervallostgame", "UIManager PressedAdsBtnWinGameModeCampain" };
        jc.CallStatic("showPosAds", adArgs);
        UnityEvent showAdEvent = new UnityEvent();
        showAdEvent.AddListener(() =>
        {
            endgamePvPPanel.SetActive(false);
            // The state is set to RunningGame before both start calls, so that code running inside
            // them sees a running game.
            GameController.instance.stateGame = StateGame.RunningGame;
            Manager.instance.OnStartGameMode2Player();
            OnStartMode2Player();
            // Background music comes back only when the sound setting is 1; curTime is reset to 0
            // first, so the track starts over rather than resuming.
            if(GameController.instance.sound == 1)
            {
                SoundAndAudioManager.instance.isRunBG = true;
                SoundAndAudioManager.instance.curTime = 0;
                SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
            }
        });
        LormeTix.Bridge.BridgeController.instance.ShowIntersitialAd(true, showAdEvent);
    }

    /// <summary>
    /// Unlike replay, the interstitial here gets a null callback, so the return to the main menu
    /// below runs at once without waiting for the ad to close.
    /// </summary>
    public void PressedHomeBtnEndGamePvP()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.yyxx.infa.u2jgame");
        string[] adArgs = { "intervallostgame", "UIManager PressedAdsBtnWinGameModeCampain" };
        jc.CallStatic("showPosAds", adArgs);
        LormeTix.Bridge.BridgeController.instance.ShowIntersitialAd(true, null);
        endgamePvPPanel.SetActive(false);
        GameController.instance.stateGame = StateGame.StartGame;
        mainPanel.SetActive(true);
        bgMainPanel.SetActive(true);
        item.gameObject.SetActive(false);
        bgInGame.SetActive(false);
        mode2PlayerPanel.SetActive(false); 
        goldPanel.SetActive(true);
        if(GameController.instance.sound == 1)
        {
            SoundAndAudioManager.instance.isRunBG = true;
            SoundAndAudioManager.instance.curTime = 0;
            SoundAndAudioManager.instance.GetComponent<AudioSource>().enabled = true;
        }
    }

    /// <summary>
    /// Closes the new-weapon pop-up and equips what it showed. isEquipBow picks between the bow
    /// branch and the outfit branch. At the end, the head of the newOutfits queue is dropped and
    /// the next queued outfit, if any, is shown, so several unlocks appear one after another.
    /// </summary>
    public void PressedEquipGetNewWeaponPanel()
    {
        effectNewBow.SetActive(false);
        getNewWeaponPanel.SetActive(false);
        newBowPanel.SetActive(false);
        if(isEquipBow)
        {
            GameController.instance.currentBow = idCurrentBowUnlock;
            // The equipped bow is saved at once under CurBow, so it survives a restart even if the
            // store panel is closed.
            PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
            if(newBowGetNewWeaponPanel.childCount > 0)
            {
                // Removes the bow preview that was created inside the pop-up.
                Destroy(newBowGetNewWeaponPanel.GetChild(0).gameObject);
            }
            if(bowStorePanel.activeSelf)
            {
                // When the bow store is open, its selected-bow display is swapped to the new bow.
                // The pooled bow and arrow UI objects are recycled, and fresh ones are spawned
                // from the new bow prefab's BowScript; scale is reset to one because spawned
                // objects may keep another scale.
                if(bowParentSelectedBowStore.childCount > 0)
                {
                    ObjectPoolExtensions.Recycle(bowParentSelectedBowStore.GetChild(0).gameObject);
                    ObjectPoolExtensions.Spawn(Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().bowUI, bowParentSelectedBowStore, Vector3.zero).transform.localScale = Vector3.one;
                    ObjectPoolExtensions.Recycle(arrowParentSelectedBowStore.GetChild(0).gameObject);
                    ObjectPoolExtensions.Spawn(Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().arrowUI, arrowParentSelectedBowStore).transform.localScale = Vector3.one;
                }
                animBowSelectedBowStore.GetComponent<BowUIAnim>().OnStartMove();

                SetValueUpgradeBowSelectedBowStorePanel(GameController.instance.currentBow);  
                SetValueInfoBowSelecetedBowStorePanel(GameController.instance.currentBow, false);
            }
            // isOpenWatchAdsPanel is set by the rewarded-ad handler while bonus tiers are left, so
            // equipping a bow reopens the bonus panel in that case.
            if(isOpenWatchAdsPanel)
            {
                OnStartWatchAdsBonusPanel(); 
            }
        }
        else
        {
            // Outfit indices are one lower than the unlock ID; for example, an
            // idCurrentOutfitUnlock of 3 equips and saves outfit 2.
            GameController.instance.currentOutfit = (idCurrentOutfitUnlock - 1);
            PlayerPrefs.SetInt("CurOutfit", GameController.instance.currentOutfit);
            if(outfitPanel.activeSelf)
            {
                // An outfit index of 0 or below uses the default skin "0" and does not index
                // outfitOfPlayers. Any other index uses that outfit's animation ID; both cases
                // pair it with the current bow's weapon animation.
                if(GameController.instance.currentOutfit <= 0)
                {
                    animOutfit.SetSkinAndWeapon("0", Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);  
                }
                else
                {
                    animOutfit.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().idAnim, Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
                }
                animOutfit.OnCompleteTweenEndAnim();
                SetValueUpgradeOutfitSelectedOufitStorePanel(GameController.instance.currentOutfit);
                SetValueInfoOutfitSelectedOutfitStorePanel(GameController.instance.currentOutfit, false);
            }
            animGetNewWeapon.gameObject.SetActive(false); 
        }
        // newOutfits acts as a queue whose first entry is the outfit being shown; removing it and
        // showing the new head steps through unlocks that arrived together.
        if(newOutfits.Count > 0)
        {
            newOutfits.RemoveAt(0);
            if(newOutfits.Count > 0)
            {
                GetOutfitUnlockOutfitPanel(newOutfits[0]);
            }
        }
    }

    /// <summary>
    /// Closes the new-weapon pop-up without equipping anything. In the bow case it still destroys
    /// the preview and may reopen the bonus panel; in the outfit case it hides the outfit
    /// animation. The outfit queue then advances the same way as in the equip handler.
    /// </summary>
    public void PressedNoThankGetNewWeaponPanel()
    {
        effectNewBow.SetActive(false);
        getNewWeaponPanel.SetActive(false);
        newBowPanel.SetActive(false);
        if(!isEquipBow)
        {
            animGetNewWeapon.gameObject.SetActive(false);
        }
        else
        {
            if(newBowGetNewWeaponPanel.childCount > 0)
            {
                Destroy(newBowGetNewWeaponPanel.GetChild(0).gameObject);
            }  
            if(isOpenWatchAdsPanel)
            {
                OnStartWatchAdsBonusPanel(); 
            }
        } 
        if(newOutfits.Count > 0)
        {
            newOutfits.RemoveAt(0);
            if(newOutfits.Count > 0)
            {
                GetOutfitUnlockOutfitPanel(newOutfits[0]);
            }
        }
    }

    /// <summary>
    /// Pays out coinAdd through AddGoldToPlayer after a one-second delay.
    /// </summary>
    public IEnumerator EffectCoinMoneyPanel(int coinAdd, bool isSound)
    {
        yield return new WaitForSeconds(1f);
        StartCoroutine(AddGoldToPlayer(coinAdd));
    }

    /// <summary>
    /// Starts the delayed gold payout as a coroutine on this component, so the gold is added about
    /// one second later rather than at once.
    /// </summary>
    public void RunEffectGold(int goldAdded, bool isSound)
    {
        StartCoroutine(EffectCoinMoneyPanel(goldAdded, isSound));
    }

    public void OnStartStarterPackPanel()
    {
        starterPackPanel.SetActive(true);
    }

    public void PressedBackBtnStarterPanel()
    {
        starterPackPanel.SetActive(false);
    }

    /// <summary>
    /// Starts a purchase through the bridge and grants the pack only when the callback's result
    /// equals the requested sku, so a result for any other product does nothing. The grant is 10
    /// heals and 10 shields, both saved, plus 1000 gold after the one-second delay. Bow 31 becomes
    /// the current bow, the IsStarterPack flag is stored as 1, the pack icon is hidden and bow 31's
    /// unlock pop-up is shown.
    /// </summary>
    public void PressedBuyNowStarterPackPanel()
    {
        string sku = "begineer_pack_299";

        UnityStringEvent purchase_event = new UnityStringEvent();
        purchase_event.AddListener((result) =>
        {
            if(result.Equals(sku))
            {
                GameController.instance.heal = GameController.instance.heal + 10;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                GameController.instance.shield = GameController.instance.shield + 10;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield); 
                StartCoroutine(EffectCoinMoneyPanel(1000, true));
                starterPackPanel.SetActive(false);

                GameController.instance.currentBow = 31;
                PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
                PlayerPrefs.SetInt("IsStarterPack", 1);
                iconStarterPack.SetActive(false);
                GetBowUnlockBowStorePanel(bowUI[31]);
            }
        });
        LormeTix.Bridge.BridgeController.instance.PurchaseProduct(sku, purchase_event);
    }

    public void OnStartNoelPackPanel()
    {
        noelPackPanel.SetActive(true);
    }

    public void PressedBackBenNoelPackPanel()
    {
        noelPackPanel.SetActive(false);
        goldPanel.SetActive(true);
    }

    /// <summary>
    /// Works like the starter pack but with its own sku, granting 8 heals, 7 shields and 1500 gold.
    /// It equips bow 32 and outfit 19, stores IsNoelPack as 1 and hides the pack icon. Bows 32 and
    /// 33 are added to the unlocked list and each gets one more bow piece; the whole list is then
    /// saved as an int array under BowUnlocked.
    /// </summary>
    public void PressedBuyNowNoelPackPanel()
    {
        string sku = "christmast_pack_999";

        UnityStringEvent purchase_event = new UnityStringEvent();
        purchase_event.AddListener((result) =>
        {
            if(result.Equals(sku))
            {
                GameController.instance.heal = GameController.instance.heal + 8;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                GameController.instance.shield = GameController.instance.shield + 7;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield); 
                StartCoroutine(EffectCoinMoneyPanel(1500, true));
                noelPackPanel.SetActive(false);

                GameController.instance.currentBow = 32;
                PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
                PlayerPrefs.SetInt("IsNoelPack", 1);
                GameController.instance.currentOutfit = 19;
                PlayerPrefs.SetInt("CurOutfit", GameController.instance.currentOutfit);
                iconNoelPack.SetActive(false);

                bowUnlockeds.Add(32);
                UpgradeManager.instance.bowPiece[32]++;
                bowUnlockeds.Add(33);
                UpgradeManager.instance.bowPiece[33]++;

                PlayerPrefsX.SetIntArray("BowUnlocked", bowUnlockeds.ToArray());
            }
        });
        LormeTix.Bridge.BridgeController.instance.PurchaseProduct(sku, purchase_event);
    }

    public void OpenRatePanel()
    {
        ratePanel.SetActive(true);
    }

    /// <summary>
    /// IsRate is stored as 1 and the panel closes only when the bridge reports back; the "later"
    /// button below closes it without setting the flag.
    /// </summary>
    public void PressedRateNowRatePanel()
    {
        UnityEvent rateEvent = new UnityEvent();
        rateEvent.AddListener(() =>
        {
            PlayerPrefs.SetInt("IsRate", 1);
            ratePanel.SetActive(false);
        });
        LormeTix.Bridge.BridgeController.instance.RateGame(rateEvent);
    }

    public void PressedLaterNowRatePanel()
    {
        ratePanel.SetActive(false);
    }

    /// <summary>
    /// Builds the five-tier bonus panel and shows it. Tier countWatchAdsBonus is the one that can
    /// be claimed now; it is shown, selected and given its glow and pulsing tween. Lower tiers are
    /// marked as claimed and higher tiers as not yet claimed. Each tier's reward bow is then chosen
    /// once and saved, so the same bows appear each time the panel opens.
    /// </summary>
    public void OnStartWatchAdsBonusPanel()
    {
        curBonusWatAdsBonusPanel = GameController.instance.countWatchAdsBonus;
        idBowBonusWatAdsBonusPanel = PlayerPrefsX.GetIntArray("IDBowBonusWatAdsBonusPanel");
        List<int> idList = new List<int>();
        List<int> resultList = new List<int>();
        for(int i = 0; i < 5; i++)
        {
            // The selected tab starts on the claimable tier, which matches the text, raycast and
            // mask state set at the end of each loop pass (text hidden, clicks enabled, mask off).
            if(i == GameController.instance.countWatchAdsBonus)
            {
                contentWatchAdsBonusPanel.GetChild(i).gameObject.SetActive(true);
                btnTabWatchAdsBonusPanel[i].GetComponent<TweenUI>().OnStartScaleUpdateWatchAds();
                glowBtntWatchAdsBonusPanel[i].SetActive(true);
                claimTabWatchAdsBonusPanel[i].SetActive(true);
                unClaimTabWatchAdsBonusPanel[i].SetActive(false);
            }
            else
            {
                btnTabWatchAdsBonusPanel[i].GetComponent<TweenUI>().OnEndScaleUpdate();
                contentWatchAdsBonusPanel.GetChild(i).gameObject.SetActive(false);
                glowBtntWatchAdsBonusPanel[i].SetActive(false);
                if(i < GameController.instance.countWatchAdsBonus)
                {
                    claimTabWatchAdsBonusPanel[i].SetActive(false);
                    unClaimTabWatchAdsBonusPanel[i].SetActive(true);
                }
                else
                {
                    claimTabWatchAdsBonusPanel[i].SetActive(true);
                    unClaimTabWatchAdsBonusPanel[i].SetActive(false);
                }
            }
            txtWatchAdsBonusPanel.gameObject.SetActive(false);
            raycastWatchAdsBonusPanel.raycastTarget = true;
            maskWatchAdsBonusPanel.SetActive(false);
        }
        
        // An empty stored array means no bows have been picked yet. One bow is then drawn at
        // random for each tier from its own range, with a few IDs left out; for example tier 4
        // picks from 24, 25 and 27.
        if(idBowBonusWatAdsBonusPanel.Length == 0)
        {
            int index = -1;
            for(int i = 0; i < 5; i++)
            {
                idList.Clear();
                switch(i)
                {
                    case 0:
                        for(int j = 0; j < 6; j ++)
                        {
                            idList.Add(j);
                        }
                        // Random.Range with int bounds excludes the maximum, so index falls in 0
                        // to Count-1; for tier 0 that is 0 to 5, any of the six IDs.
                        index = Random.Range(0, idList.Count);
                        resultList.Add(idList[index]);
                        break;
                    case 1:
                        for(int j = 6; j < 12; j ++)
                        {
                            if(j != 8)
                            {
                                idList.Add(j);
                            }
                        }
                        index = Random.Range(0, idList.Count);
                        resultList.Add(idList[index]);
                        break;
                    case 2:
                        for(int j = 12; j < 18; j ++)
                        {
                            if(j != 17)
                            {
                                idList.Add(j);
                            }
                        }
                        index = Random.Range(0, idList.Count);
                        resultList.Add(idList[index]);
                        break;
                    case 3:
                        for(int j = 18; j < 24; j ++)
                        {
                            if(j != 22)
                            {
                                idList.Add(j);
                            }
                        }
                        index = Random.Range(0, idList.Count);
                        resultList.Add(idList[index]);
                        break;
                    case 4:
                        for(int j = 24; j < 30; j ++)
                        {
                            if(j != 26 && j != 28 && j != 29)
                            {
                                idList.Add(j);
                            }
                        }
                        index = Random.Range(0, idList.Count);
                        resultList.Add(idList[index]);
                        break;                                            
                }
                if(bowParentWatchAdsBonusPanel[i].childCount > 0)
                {
                    Destroy(bowParentWatchAdsBonusPanel[i].GetChild(0).gameObject);
                }
                // idList[index] is the same ID that was just added to resultList for this tier, so
                // the preview shown matches what gets saved.
                GameObject character = Instantiate(bowUI[idList[index]].character, bowParentWatchAdsBonusPanel[i]);
                character.transform.localScale = Vector3.one;
                character.transform.localPosition = Vector3.zero;  
            }
            // The picks are saved and also kept in the field, because the rewarded-ad handler
            // reads the field to find the bow for the claimed tier.
            PlayerPrefsX.SetIntArray("IDBowBonusWatAdsBonusPanel", resultList.ToArray());
            idBowBonusWatAdsBonusPanel = resultList.ToArray();
        }
        else
        {
            // Bows already picked are only rebuilt as previews, one per tier from the saved IDs,
            // with any earlier preview destroyed first.
            for(int i = 0; i < 5; i++)
            {
                if(bowParentWatchAdsBonusPanel[i].childCount > 0)
                {
                    Destroy(bowParentWatchAdsBonusPanel[i].GetChild(0).gameObject);
                }
                GameObject character = Instantiate(bowUI[idBowBonusWatAdsBonusPanel[i]].character, bowParentWatchAdsBonusPanel[i]);
                character.transform.localScale = Vector3.one;
                character.transform.localPosition = Vector3.zero;  
            }
        }
        watchAdsBonusPanel.SetActive(true);
    }

    /// <summary>
    /// Shows a rewarded ad and grants the current tier only in its completion callback. The tier's
    /// picked bow is added to the unlocked list, its piece count goes up and the list is saved.
    /// Then the tier's extra reward is given, the tier counter moves forward and the panel closes.
    /// </summary>
    public void PressedWatchAdsBonusBtn()
    {
        yxlog("UIManager PressedWatchAdsBonusBtn");
        UnityEvent showAdEvent = new UnityEvent();
        showAdEvent.AddListener(() =>
        {
            bowUnlockeds.Add(bowUI[idBowBonusWatAdsBonusPanel[GameController.instance.countWatchAdsBonus]].ID);
            UpgradeManager.instance.bowPiece[bowUI[idBowBonusWatAdsBonusPanel[GameController.instance.countWatchAdsBonus]].ID]++;
            PlayerPrefsX.SetIntArray("BowUnlocked", bowUnlockeds.ToArray());

            OnStartGetVideoRewardPanel();
            // Extra rewards by tier: 0 gives 1 heal and 35 gold, 1 gives 1 shield and 50 gold, 2
            // gives 1 of each, 3 gives 2 of each and 4 gives 3 of each. Heal and shield are saved
            // at once, and gold arrives after the one-second delay.
            switch(GameController.instance.countWatchAdsBonus)
            {
                case 0:
                    GameController.instance.heal = GameController.instance.heal + 1;
                    PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                    RunEffectGold(35, true);
                    break;
                case 1:
                    GameController.instance.shield = GameController.instance.shield + 1;
                    PlayerPrefs.SetInt("Shield", GameController.instance.shield); 
                    RunEffectGold(50, true);
                    break;
                case 2:
                    GameController.instance.heal = GameController.instance.heal + 1;
                    PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                    GameController.instance.shield = GameController.instance.shield + 1;
                    PlayerPrefs.SetInt("Shield", GameController.instance.shield); 
                    break;
                case 3:
                    GameController.instance.heal = GameController.instance.heal + 2;
                    PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                    GameController.instance.shield = GameController.instance.shield + 2;
                    PlayerPrefs.SetInt("Shield", GameController.instance.shield); 
                    break;
                case 4:
                    GameController.instance.heal = GameController.instance.heal + 3;
                    PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                    GameController.instance.shield = GameController.instance.shield + 3;
                    PlayerPrefs.SetInt("Shield", GameController.instance.shield); 
                    break;
            }
            GameController.instance.countWatchAdsBonus++;
            PlayerPrefs.SetInt("CountWatchAdsBonus", GameController.instance.countWatchAdsBonus);
            // After the fifth claim the counter reaches 5, so the bonus icon is hidden and
            // isOpenWatchAdsPanel is cleared. Below 5 it stays set, and the new-weapon pop-up
            // reopens the panel when it closes.
            if(GameController.instance.countWatchAdsBonus >= 5)
            {
                watchAdsBonusIcon.SetActive(false);
                isOpenWatchAdsPanel = false;
            }
            else
            {
                isOpenWatchAdsPanel = true;
            }
            watchAdsBonusPanel.SetActive(false);
        });
        LormeTix.Bridge.BridgeController.instance.ShowRewardedAd(showAdEvent, null);
    }

    /// <summary>
    /// Switches the selected tier tab. It deselects the previous tab, selects tabIndex, sets which
    /// arrow buttons show at the ends (no right arrow on tab 4, no left arrow on tab 0) and sets
    /// the claim area's state from the tier counter.
    /// </summary>
    public void PressedTabBtnWatchAdsBonusPanel(int tabIndex)
    {
        yxlog("UIManager PressedTabBtnWatchAdsBonusPanel");
        contentWatchAdsBonusPanel.GetChild(curBonusWatAdsBonusPanel).gameObject.SetActive(false);
        glowBtntWatchAdsBonusPanel[curBonusWatAdsBonusPanel].gameObject.SetActive(false);

        contentWatchAdsBonusPanel.GetChild(tabIndex).gameObject.SetActive(true);
        btnTabWatchAdsBonusPanel[curBonusWatAdsBonusPanel].GetComponent<TweenUI>().OnEndScaleUpdate();
        btnTabWatchAdsBonusPanel[tabIndex].GetComponent<TweenUI>().OnStartScaleUpdateWatchAds();
        glowBtntWatchAdsBonusPanel[tabIndex].gameObject.SetActive(true);

        curBonusWatAdsBonusPanel = tabIndex;

        if(curBonusWatAdsBonusPanel == 4)
        {
            rightBtnWatchAdsBonusPanel.gameObject.SetActive(false);
            leftBtnWatchAdsBonusPanel.gameObject.SetActive(true);            
        }
        else if(curBonusWatAdsBonusPanel == 0)
        {
            leftBtnWatchAdsBonusPanel.gameObject.SetActive(false);
            rightBtnWatchAdsBonusPanel.gameObject.SetActive(true);   
        }
        else
        {
            rightBtnWatchAdsBonusPanel.gameObject.SetActive(true);
            leftBtnWatchAdsBonusPanel.gameObject.SetActive(true);               
        }
        // The tab equal to the counter can be claimed, so clicks are allowed and the mask is
        // hidden; lower tabs are already claimed, so they are masked without text.
        if(tabIndex == GameController.instance.countWatchAdsBonus)
        {
            txtWatchAdsBonusPanel.gameObject.SetActive(false);
            raycastWatchAdsBonusPanel.raycastTarget = true;
            maskWatchAdsBonusPanel.SetActive(false);
        }
        else if(tabIndex < GameController.instance.countWatchAdsBonus)
        {
            txtWatchAdsBonusPanel.gameObject.SetActive(false);
            raycastWatchAdsBonusPanel.raycastTarget = false;
            maskWatchAdsBonusPanel.SetActive(true);
        } 
        else 
        {
            // In this branch tabIndex is greater than the counter, which is at least 0, so it is
            // at least 1 and cases 1 to 4 cover every value. The message names the tier before the
            // locked one.
            switch(tabIndex)
            {
                case 1:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim iron video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 2:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim bronze video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 3:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim silver video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 4:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim gold video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// Moves the selection one tier to the left. Leaving tab 4 brings back the right arrow, and
    /// reaching tab 0 hides the left arrow. The claim area state then follows the same claimable,
    /// claimed or locked rules as a direct tab press.
    /// </summary>
    public void PressedLeftBtnWatchAdsBonusPanel()
    {
        yxlog("UIManager PressedLeftBtnWatchAdsBonusPanel");
        contentWatchAdsBonusPanel.GetChild(curBonusWatAdsBonusPanel).gameObject.SetActive(false);
        btnTabWatchAdsBonusPanel[curBonusWatAdsBonusPanel].GetComponent<TweenUI>().OnEndScaleUpdate();
        glowBtntWatchAdsBonusPanel[curBonusWatAdsBonusPanel].gameObject.SetActive(false);
        if(curBonusWatAdsBonusPanel == 4)
        {
            rightBtnWatchAdsBonusPanel.gameObject.SetActive(true);            
        }
        // The counter is decremented only after the old tab has been deselected, so the deselect
        // calls above still refer to the tab being left.
        curBonusWatAdsBonusPanel--;

        if(curBonusWatAdsBonusPanel == 0)
        {
            leftBtnWatchAdsBonusPanel.gameObject.SetActive(false);
        }

        contentWatchAdsBonusPanel.GetChild(curBonusWatAdsBonusPanel).gameObject.SetActive(true);
        btnTabWatchAdsBonusPanel[curBonusWatAdsBonusPanel].GetComponent<TweenUI>().OnStartScaleUpdateWatchAds();
        glowBtntWatchAdsBonusPanel[curBonusWatAdsBonusPanel].gameObject.SetActive(true);

        if(curBonusWatAdsBonusPanel == GameController.instance.countWatchAdsBonus)
        {
            txtWatchAdsBonusPanel.gameObject.SetActive(false);
            raycastWatchAdsBonusPanel.raycastTarget = true;
            maskWatchAdsBonusPanel.SetActive(false);
        }
        else if(curBonusWatAdsBonusPanel < GameController.instance.countWatchAdsBonus)
        {
            txtWatchAdsBonusPanel.gameObject.SetActive(false);
            raycastWatchAdsBonusPanel.raycastTarget = false;
            maskWatchAdsBonusPanel.SetActive(true);
        } 
        else 
        {
            switch(curBonusWatAdsBonusPanel)
            {
                case 1:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim iron video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 2:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim bronze video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 3:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim silver video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
                case 4:
                    txtWatchAdsBonusPanel.gameObject.SetActive(true);
                    txtWatchAdsBonusPanel.text = "Claim gold video to open";
                    raycastWatchAdsBonusPanel.raycastTarget = false;
                    maskWatchAdsBonusPanel.SetActive(true);
                    break;
            }
        }
    }
}
