/*
 * Drives the outfit and bow store panels. Opening a panel walks the slot groups under its content
 * transform. Each regular slot is matched against the saved unlocked list by a running slot index,
 * and special slots are gated on VIP status or stored purchase flags. Selecting a slot previews
 * it, refreshes the upgrade button and the animated stat bars, and equips the item when it is
 * usable, saving the choice in PlayerPrefs. The coInfoHp and coInfoDmg coroutine handles are
 * shared, so a new selection can stop bar animations that are still running. Leaving the outfit
 * panel rescans for newly unlocked outfits and shows a popup for the first one, or else the rate
 * panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public partial class UIManager : MonoBehaviour
{
    #region outfit
    /// <summary>
    /// Rebuilds the outfit slot state each time the panel opens. Children of contentOutfitPanel
    /// with more than two children are grids of regular slots, each checked against
    /// outfitUnlockeds. Groups of two or fewer hold one special slot at child 0, gated by VIP
    /// status or the IsNoelPack flag. outfitLockeds is cleared first, so reopening rebuilds it
    /// without duplicates.
    /// </summary>
    public void OnStartOutfitPanel()
    {
        yxlog("OnStartOutfitPanel");
        infoObjOutfitPanel.SetActive(false);
        // slotIndex advances only inside large groups, so special slots take no index.
        var slotIndex = 0;
        outfitLockeds.Clear();
        foreach (Transform content in contentOutfitPanel)
        {
            if (content.childCount > 2)
            {
                for (int i = 0; i < content.childCount; i++)
                {
                    // count tallies the unlocked entries that failed to match before the break. It
                    // reaches outfitUnlockeds.Count only when the loop ends with no match, which
                    // is how a locked slot is detected. With an empty list the check is 0 == 0, so
                    // every regular slot counts as locked.
                    var count = 0;
                    for (int j = 0; j < outfitUnlockeds.Count; j++)
                    {
                        // outfitUnlockeds holds 1-based outfit IDs, while slotIndex is a 0-based
                        // running index over every slot in all the large groups. So a stored ID n
                        // matches the slot where slotIndex is n - 1. For example, a stored 4 marks the
                        // fourth slot overall. The order of the groups and their children must
                        // follow the ID order.
                        if (outfitUnlockeds[j] - 1 == slotIndex)
                        {
                            // The comparison passed here is always true inside this branch, so the
                            // slot is updated as unlocked with a mission value of 0.
                            content.GetChild(i).GetComponent<AccessoryUI>().UpdateMission(outfitUnlockeds[j] - 1 == slotIndex, 0);
                            break;
                        }
                        count++;
                    }
                    if (count == outfitUnlockeds.Count)
                    {
                        // A locked slot's mission value comes from SuperScrollUI.valueAccessory,
                        // indexed in blocks of six IDs by integer division: IDs 1 to 6 read entry
                        // 0, and IDs 7 to 12 read entry 1.
                        content.GetChild(i).GetComponent<AccessoryUI>().UpdateMission(false, outfitPanel.GetComponent<SuperScrollUI>().valueAccessory[(content.GetChild(i).GetComponent<AccessoryUI>().ID - 1) / 6]);
                        outfitLockeds.Add(content.GetChild(i).GetComponent<AccessoryUI>());
                    }
                    slotIndex++;
                }
            }
            else
            {
                // A VIP slot opens when GameController.isVipAccess is 1. Otherwise the mask covers
                // it and canUse is false. Its level display is refreshed in both cases.
                if (content.GetChild(0).GetComponent<AccessoryUI>().isVipAccess)
                {
                    if (GameController.instance.isVipAccess == 1)
                    {
                        content.GetChild(0).GetComponent<AccessoryUI>().mask.SetActive(false);
                        content.GetChild(0).GetComponent<AccessoryUI>().canUse = true;
                    }
                    else
                    {
                        content.GetChild(0).GetComponent<AccessoryUI>().mask.SetActive(true);
                        content.GetChild(0).GetComponent<AccessoryUI>().canUse = false;
                    }
                    content.GetChild(0).GetComponent<AccessoryUI>().SetLevelOutfit();
                }
                else if (content.GetChild(0).GetComponent<AccessoryUI>().isNoel)
                {
                    // A Noel slot follows the same pattern, keyed on the stored IsNoelPack flag
                    // being 1.
                    if (PlayerPrefs.GetInt("IsNoelPack") == 1)
                    {
                        content.GetChild(0).GetComponent<AccessoryUI>().mask.SetActive(false);
                        content.GetChild(0).GetComponent<AccessoryUI>().canUse = true;
                    }
                    else
                    {
                        content.GetChild(0).GetComponent<AccessoryUI>().mask.SetActive(true);
                        content.GetChild(0).GetComponent<AccessoryUI>().canUse = false;
                    }
                    content.GetChild(0).GetComponent<AccessoryUI>().SetLevelOutfit();
                }
            }
        }
        outfitPanel.GetComponent<SuperScrollUI>().SetValueContentScroll();
    }

    /// <summary>
    /// Rescans only the regular outfit slots and leaves special groups untouched. A locked slot
    /// whose UpdateMission returns non-null is collected into newOutfits, and those results drive
    /// the unlock popup below.
    /// </summary>
    public void UpdateListOutfitUnlockeds()
    {
        var slotIndex = 0;
        newOutfits.Clear();
        outfitLockeds.Clear();
        foreach (Transform content in contentOutfitPanel)
        {
            if (content.childCount > 2)
            {
                for (int i = 0; i < content.childCount; i++)
                {
                    var count = 0;
                    for (int j = 0; j < outfitUnlockeds.Count; j++)
                    {
                        if (outfitUnlockeds[j] - 1 == slotIndex)
                        {
                            content.GetChild(i).GetComponent<AccessoryUI>().UpdateMission(outfitUnlockeds[j] - 1 == slotIndex, 0);
                            break;
                        }
                        count++;
                    }
                    if (count == outfitUnlockeds.Count)
                    {
                        var outfit = content.GetChild(i).GetComponent<AccessoryUI>().UpdateMission(false, outfitPanel.GetComponent<SuperScrollUI>().valueAccessory[(content.GetChild(i).GetComponent<AccessoryUI>().ID - 1) / 6]);
                        outfitLockeds.Add(content.GetChild(i).GetComponent<AccessoryUI>());
                        if (outfit != null)
                            newOutfits.Add(outfit);
                    }
                    slotIndex++;
                }
            }
        }
        // Only the first new outfit gets a popup per scan. GetOutfitUnlockOutfitPanel adds its ID
        // to outfitUnlockeds, so a later scan counts it as unlocked and can report the next one.
        if (newOutfits.Count > 0)
        {
            GetOutfitUnlockOutfitPanel(newOutfits[0]);
        }
        else if(GameController.instance.countPlay == 5 && PlayerPrefs.GetInt("IsRate") == 0 && !GameController.instance.isShowRatePanel)
        {
            OpenRatePanel();
            GameController.instance.isShowRatePanel = true;
        }
    }

    /// <summary>
    /// Within this code, the scan for newly unlocked outfits runs only on this exit path, after the
    /// main panel is shown again and before OnHome.
    /// </summary>
    public void PressedBackBtnOutFitPanel()
    {
        yxlog("PressedBackBtnOutFitPanel");
        outfitPanel.SetActive(false);
        mainPanel.SetActive(true);
        UpdateListOutfitUnlockeds();
        OnHome();
    }

    /// <summary>
    /// Acts on GameController.currentOutfit, which PressedOutfitBtnOutfitPanel sets only for usable
    /// outfits. The button is clickable only when SetValueUpgradeOutfitSelectedOufitStorePanel
    /// finds the level below 6 and enough gold for the price.
    /// </summary>
    public void PressedUpgradeOutfitStore()
    {
        yxlog("PressedUpgradeOutfitStore");
        // The cost is read before UpgradeOutfit raises the level, so it is the price of the level
        // being bought. Level 0 costs 2000 and level 2 costs 6000. It is paid at once, so the
        // button refreshed below already sees the new balance.
        StartCoroutine(AddGoldToPlayer(-(UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit] + 1) * 2000));
        // After this call the level is one higher. The refresh below therefore shows the next
        // price, and the HP bar animates from the old value to the new one.
        UpgradeManager.instance.UpgradeOutfit(GameController.instance.currentOutfit);
        animOutfit.OnUpgradeAnim();
        SetValueUpgradeOutfitSelectedOufitStorePanel(GameController.instance.currentOutfit);
        SetValueInfoOutfitSelectedOutfitStorePanel(GameController.instance.currentOutfit, true);
        outfitUI[GameController.instance.currentOutfit].SetLevelOutfit();
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.upgrade);
    }

    /// <summary>
    /// Animates the outfit HP bar toward (6 + level) / 60. Level 0 gives 6 / 60 = 0.1, and level 3
    /// gives 9 / 60 = 0.15. With isUpgrade, the bar starts one level lower (8 / 60 for level 3), so
    /// only the gained step animates; otherwise it starts at 0. Only a fresh selection also
    /// animates the damage bar, to the current bow's damage / 50.
    /// </summary>
    public void SetValueInfoOutfitSelectedOutfitStorePanel(int ID, bool isUpgrade)
    {
        yxlog("SetValueInfoOutfitSelectedOutfitStorePanel");
        var valueProgress = 6f;
        float prevProgress;
        if (UpgradeManager.instance.outfitLevel[ID] > 0)
        {
            valueProgress += UpgradeManager.instance.outfitLevel[ID];
            if (isUpgrade)
                prevProgress = (valueProgress - 1) / 60;
            else
                prevProgress = 0;
        }
        else
            prevProgress = 0;
        // The handle is stored so that a later selection can stop this animation before starting
        // its own.
        coInfoHp = StartCoroutine(SetPersentLineHpOutfit(prevProgress, valueProgress / 60));
        if (!isUpgrade)
        {
            float bowDamage = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().damage;
            coInfoDmg = StartCoroutine(SetPersentLine(0, bowDamage / 50));
        }
    }

    /// <summary>
    /// Sets the outfit upgrade button. The ID range check comes first because outfitUI and
    /// outfitLevel are indexed after it. IDs outside 0 to 17 and outfits at level 6 or more are
    /// disabled with a coming-soon label. Locked outfits are disabled but show 2000. Otherwise the
    /// price is (level + 1) * 2000: for example, level 2 costs 6000, and 5999 gold leaves the
    /// button disabled.
    /// </summary>
    public void SetValueUpgradeOutfitSelectedOufitStorePanel(int ID)
    {
        yxlog("SetValueUpgradeOutfitSelectedOufitStorePanel");
        if (ID < 0 || ID >= 18)
        {
            upgradeBtnOutfitStore.color = notCanUpgrade;
            // Turning raycastTarget off stops the button image from receiving clicks, which is how
            // each disabled case blocks the upgrade.
            upgradeBtnOutfitStore.raycastTarget = false;
            goldEnoughUpgradeOutfitStore.text = "COMING SOON";
            return;
        }
        if (!outfitUI[ID].canUse)
        {
            upgradeBtnOutfitStore.color = notCanUpgrade;
            upgradeBtnOutfitStore.raycastTarget = false;
            goldEnoughUpgradeOutfitStore.text = "2000";
            return;
        }
        if (UpgradeManager.instance.outfitLevel[ID] >= 6)
        {
            upgradeBtnOutfitStore.color = notCanUpgrade;
            upgradeBtnOutfitStore.raycastTarget = false;
            goldEnoughUpgradeOutfitStore.text = "COMING SOON";
            return;
        }
        if (GameController.instance.gold >= (UpgradeManager.instance.outfitLevel[ID] + 1) * 2000)
        {
            upgradeBtnOutfitStore.raycastTarget = true;
            upgradeBtnOutfitStore.color = enoughUpgrade;
            goldEnoughUpgradeOutfitStore.text = ((UpgradeManager.instance.outfitLevel[ID] + 1) * 2000).ToString();
        }
        else
        {
            upgradeBtnOutfitStore.color = notCanUpgrade;
            upgradeBtnOutfitStore.raycastTarget = false;
            goldEnoughUpgradeOutfitStore.text = ((UpgradeManager.instance.outfitLevel[ID] + 1) * 2000).ToString();
        }
    }

    /// <summary>
    /// Handles a tap on an outfit slot. AccessoryUI.ID is 1-based, so ID - 1 indexes the outfit
    /// arrays and becomes currentOutfit. The preview shows the outfit with the current bow.
    /// </summary>
    public void PressedOutfitBtnOutfitPanel(AccessoryUI accessoryUI)
    {
        yxlog("PressedOutfitBtnOutfitPanel");
        animOutfit.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[accessoryUI.ID - 1].outfit.GetComponent<OufitController>().idAnim,
                                    Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
        animOutfit.OnCompleteTweenEndAnim();
        // The mission text is chosen for language 0, 1 or 2; any other value leaves the previous
        // text in place.
        switch(GameController.instance.language)
        {
            case 0:
                missionInfoCharOutfitPanel.text = accessoryUI.contentMission1;
                break;
            case 1:
                missionInfoCharOutfitPanel.text = accessoryUI.contentMission2;
                break;
            case 2:
                missionInfoCharOutfitPanel.text = accessoryUI.contentMission3;
                break;
        }
        // Stopping the running bar coroutines first keeps an older animation from writing the bars
        // while the new ones start.
        if (coInfoDmg != null)
        {
            StopCoroutine(coInfoDmg);
        }
        if (coInfoHp != null)
        {
            StopCoroutine(coInfoHp);
        }
        SetValueUpgradeOutfitSelectedOufitStorePanel(accessoryUI.ID - 1);
        SetValueInfoOutfitSelectedOutfitStorePanel(accessoryUI.ID - 1, false);
        outfitSelectedTxtOutfitPanel.text = geten2ch(accessoryUI.nameOutfit, "", "", "UIManager");
        progressTxtInfoOutfitPanel.text = accessoryUI.valueCurrent + "/" + accessoryUI.valueMission;
        // The cast makes this a float division. Integer division would give 0 for any partial
        // progress, such as 3 / 10.
        progressInfoCharOutfitPanel.fillAmount = (float)accessoryUI.valueCurrent / accessoryUI.valueMission;
        // A usable outfit is equipped: the previous slot gets its own color back, the new slot
        // gets the in-use color, and the choice is saved as CurOutfit. A locked outfit becomes the
        // selected slot without being equipped or highlighted, and an info popup is placed at its
        // pick point when it has a mission.
        if (accessoryUI.canUse)
        {
            infoObjOutfitPanel.SetActive(false);
            if (curOutfitSelectedOutfitPanel != null) curOutfitSelectedOutfitPanel.SetColorShopSlot();
            curOutfitSelectedOutfitPanel = accessoryUI;
            curOutfitSelectedOutfitPanel.shopSlotImg.color = useColorOutfitPanel;
            GameController.instance.currentOutfit = accessoryUI.ID - 1;
            PlayerPrefs.SetInt("CurOutfit", GameController.instance.currentOutfit);
        }
        else
        {
            if (accessoryUI.missionToAchiveOutFit != MissionToAchiveOutFit.None)
            {
                infoObjOutfitPanel.SetActive(true);
                DeepFindChild(infoObjOutfitPanel.transform, "infoObjOutfitPanel");
                infoObjOutfitPanel.transform.position = accessoryUI.pick.position;
                infoObjOutfitPanel.transform.GetComponent<InfoCharStoreUI>().parent = accessoryUI.pick;
            }
            else infoObjOutfitPanel.SetActive(false);
            if (curOutfitSelectedOutfitPanel != null) curOutfitSelectedOutfitPanel.SetColorShopSlot();
            curOutfitSelectedOutfitPanel = accessoryUI;
        }
    }

    /// <summary>
    /// Eases progressInfoCharOutfitPanel from prevProgress toward progress, closing 20 percent of
    /// the remaining gap each fixed update and snapping once within 0.1. From 0 to 1 the gap
    /// shrinks to 0.8 raised to the number of steps, so 11 fixed updates run (0.8^11 is about
    /// 0.086). If the start is already within 0.1 of the target, the loop is skipped and the bar
    /// snaps at once.
    /// </summary>
    public IEnumerator SetAnimProgressInfoDamageOutfitPanel(float progress, float prevProgress)
    {
        progressInfoCharOutfitPanel.fillAmount = prevProgress;
        while (Mathf.Abs(progressInfoCharOutfitPanel.fillAmount - progress) >= 0.1f)
        {
            progressInfoCharOutfitPanel.fillAmount = Mathf.Lerp(progressInfoCharOutfitPanel.fillAmount, progress, 0.2f);
            yield return new WaitForFixedUpdate();
        }
        progressInfoCharOutfitPanel.fillAmount = progress;
    }

    /// <summary>
    /// Identical to the damage variant above, and it writes the same fill image.
    /// </summary>
    public IEnumerator SetAnimProgressInfoHpOutfitPanel(float progress, float prevProgress)
    {
        progressInfoCharOutfitPanel.fillAmount = prevProgress;
        while (Mathf.Abs(progressInfoCharOutfitPanel.fillAmount - progress) >= 0.1f)
        {
            progressInfoCharOutfitPanel.fillAmount = Mathf.Lerp(progressInfoCharOutfitPanel.fillAmount, progress, 0.2f);
            yield return new WaitForFixedUpdate();
        }
        progressInfoCharOutfitPanel.fillAmount = progress;
    }

    public void PressedInfoBtnOutfitPanel()
    {
        yxlog("PressedInfoBtnOutfitPanel");
        infoCharOutfitPanel.SetActive(true);
        DeepFindChild(infoCharOutfitPanel.transform, "infoCharOutfitPanel");
    }

    /// <summary>
    /// Shows the unlock popup for an outfit and records the unlock. The ID is appended to
    /// outfitUnlockeds in its 1-based form, matching the scan's comparison, and the slot is marked
    /// usable and removed from outfitLockeds.
    /// </summary>
    public void GetOutfitUnlockOutfitPanel(AccessoryUI accessoryUI)
    {
        yxlog("GetOutfitUnlockOutfitPanel");
        getNewWeaponPanel.SetActive(true);
        DeepFindChild(getNewWeaponPanel.transform, "getNewWeaponPanel");
        nameNewWeapon.text = geten2ch(accessoryUI.nameOutfit, "", "", "nameOutfit");
        // The popup sound plays only when the music setting is 1.
        if(GameController.instance.music == 1)
        {
            getNewWeaponPanel.GetComponent<AudioSource>().Play();
        }
        animGetNewWeapon.gameObject.SetActive(true);
        DeepFindChild(animGetNewWeapon.transform, "animGetNewWeapon");
        newBowPanel.SetActive(true);
        effectNewBow.SetActive(true);
        DeepFindChild(newBowPanel.transform, "newBowPanel");
        DeepFindChild(effectNewBow.transform, "effectNewBow");

        outfitUnlockeds.Add(accessoryUI.ID);
        accessoryUI.canUse = true;
        accessoryUI.shopSlotImg.color = accessoryUI.unLockColor;
        accessoryUI.nameOutfitTxt.color = accessoryUI.lockColor;

        animGetNewWeapon.SetSkinAndWeapon(Manager.instance.outfitOfPlayers[accessoryUI.ID - 1].outfit.GetComponent<OufitController>().idAnim,
                                          Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim);
        animGetNewWeapon.OnStart(Manager.instance.outfitOfPlayers[accessoryUI.ID - 1].outfit.GetComponent<OufitController>().idAnim,
                                          Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().idAnim, true);
        // The whole list is saved rather than just the new ID, so the stored OutfitUnlocked array
        // stays equal to outfitUnlockeds.
        PlayerPrefsX.SetIntArray("OutfitUnlocked", outfitUnlockeds.ToArray());
        idCurrentOutfitUnlock = accessoryUI.ID;
        if (newBowGetNewWeaponPanel.childCount > 0)
        {
            Destroy(newBowGetNewWeaponPanel.GetChild(0).gameObject);
        }
        outfitLockeds.Remove(accessoryUI);
        isEquipBow = false;
    }

    public void PressedWatchVideooutfitPanel()
    {
        yxlog("PressedWatchVideooutfitPanel");
        UnityEvent onComplete = new UnityEvent();
        onComplete.AddListener(() =>
        {
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            // The ad button is hidden only inside this listener, so it stays visible until the
            // completion callback runs.
            watchAdsOutfitPanel.SetActive(false);
            goldAddEffectGoldGift.text = "+" + 70;
            RunEffectGold(70, true);
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            EffectGoldGiftPanel.SetActive(true);
            effectGoldGoldGift.Play();
        });
        // The listener only runs when the rewarded ad reports completion. It increments the
        // "WatchAds" count and pays 70 gold with its effect.
        LormeTix.Bridge.BridgeController.instance.ShowRewardedAd(onComplete, null);
    }
    #endregion

    #region bow
    /// <summary>
    /// The bow store counterpart of the outfit scan. Groups with more than three children are
    /// regular grids matched against bowUnlockeds. A group of exactly two holds one special bow at
    /// child 0, gated by VIP status, the IsStarterPack flag or the IsRewarded flag. A group of
    /// exactly three holds two Noel bows at children 0 and 1. Groups with fewer than two children
    /// are skipped, and bowlockeds is rebuilt from scratch.
    /// </summary>
    public void OnStartBowStorePanel()
    {
        yxlog("OnStartBowStorePanel");
        watchAdsBowStorePanel.SetActive(false);
        var slotIndex = 0;
        bowlockeds.Clear();
        foreach (Transform content in contentBowStorePanel)
        {
            if (content.childCount > 3)
            {
                for (int i = 0; i < content.childCount; i++)
                {
                    // As in the outfit scan, count equals bowUnlockeds.Count only when no entry
                    // matched, which marks the bow as locked.
                    var count = 0;
                    for (int j = 0; j < bowUnlockeds.Count; j++)
                    {
                        // Unlike outfits, bowUnlockeds holds 0-based indices, so they are compared
                        // with slotIndex directly.
                        if (bowUnlockeds[j] == slotIndex)
                        {
                            content.GetChild(i).GetComponent<BowUI>().UpdateMission(true);
                            break;
                        }
                        count++;
                    }
                    if (count == bowUnlockeds.Count)
                    {
                        content.GetChild(i).GetComponent<BowUI>().UpdateMission(false);
                        bowlockeds.Add(content.GetChild(i).GetComponent<BowUI>());
                    }
                    slotIndex++;
                }
            }
            else if (content.childCount == 2)
            {
                if (content.GetChild(0).GetComponent<BowUI>().isVipAccess)
                {
                    if (GameController.instance.isVipAccess == 1)
                    {
                        content.GetChild(0).GetComponent<BowUI>().mask.SetActive(false);
                        content.GetChild(0).GetComponent<BowUI>().canUse = true;
                    }
                    else
                    {
                        content.GetChild(0).GetComponent<BowUI>().mask.SetActive(true);
                        content.GetChild(0).GetComponent<BowUI>().canUse = false;
                    }
                    content.GetChild(0).GetComponent<BowUI>().SetInfoBow();
                }
                else if (content.GetChild(0).GetComponent<BowUI>().isStarterPack)
                {
                    if (PlayerPrefs.GetInt("IsStarterPack") == 1)
                    {
                        content.GetChild(0).GetComponent<BowUI>().mask.SetActive(false);
                        content.GetChild(0).GetComponent<BowUI>().canUse = true;
                    }
                    else
                    {
                        content.GetChild(0).GetComponent<BowUI>().mask.SetActive(true);
                        content.GetChild(0).GetComponent<BowUI>().canUse = false;
                    }
                    content.GetChild(0).GetComponent<BowUI>().SetInfoBow();
                }
                else if (content.GetChild(0).GetComponent<BowUI>().isDailyMission)
                {
                    if (PlayerPrefs.GetInt("IsRewarded") == 1)
                    {
                        content.GetChild(0).GetComponent<BowUI>().mask.SetActive(false);
                        content.GetChild(0).GetComponent<BowUI>().canUse = true;
                    }
                    else
                    {
                        content.GetChild(0).GetComponent<BowUI>().mask.SetActive(true);
                        content.GetChild(0).GetComponent<BowUI>().canUse = false;
                    }
                    content.GetChild(0).GetComponent<BowUI>().SetInfoBow();
                }
            }
            else if (content.childCount == 3)
            {
                // Both Noel bows share the IsNoelPack flag, so they unlock or stay masked
                // together.
                if (PlayerPrefs.GetInt("IsNoelPack") == 1)
                {
                    content.GetChild(0).GetComponent<BowUI>().mask.SetActive(false);
                    content.GetChild(0).GetComponent<BowUI>().canUse = true;
                    content.GetChild(1).GetComponent<BowUI>().mask.SetActive(false);
                    content.GetChild(1).GetComponent<BowUI>().canUse = true;
                }
                else
                {
                    content.GetChild(0).GetComponent<BowUI>().mask.SetActive(true);
                    content.GetChild(0).GetComponent<BowUI>().canUse = false;
                    content.GetChild(1).GetComponent<BowUI>().mask.SetActive(true);
                    content.GetChild(1).GetComponent<BowUI>().canUse = false;
                }
                content.GetChild(0).GetComponent<BowUI>().SetInfoBow();
                content.GetChild(1).GetComponent<BowUI>().SetInfoBow();
            }
        }
        bowStorePanel.GetComponent<SuperScrollUI>().SetValueContentScroll();
    }

    public void PressedBackBtnBowStorePanel()
    {
        yxlog("PressedBackBtnBowStorePanel");
        bowStorePanel.SetActive(false);
        mainPanel.SetActive(true);
        OnHome();
    }

    /// <summary>
    /// Handles a tap on a bow slot. BowUI.ID is 0-based and indexes Manager.bows directly. The
    /// previous pooled bow and arrow previews are recycled together, which assumes the arrow parent
    /// holds a child whenever the bow parent does.
    /// </summary>
    public void PressedBowBtnBowStorePanel(BowUI bowUI)
    {
        yxlog("PressedBowBtnBowStorePanel");
        if (bowParentSelectedBowStore.childCount > 0)
        {
            bowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
            arrowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
        }
        Manager.instance.bows[bowUI.ID].GetComponent<BowScript>().bowUI.Spawn(bowParentSelectedBowStore, Vector3.zero).transform.localScale = Vector3.one;
        Manager.instance.bows[bowUI.ID].GetComponent<BowScript>().arrowUI.Spawn(arrowParentSelectedBowStore).transform.localScale = Vector3.one;
        animBowSelectedBowStore.GetComponent<BowUIAnim>().OnStartMove();
        bowSelected = bowUI.ID;
        bowSelectedTxtBowStorePanel.text = geten2ch(bowUI.nameBow, "", "", "UIManager");
        if (coInfoDmg != null)
        {
            StopCoroutine(coInfoDmg);
        }
        if (coInfoHp != null)
        {
            StopCoroutine(coInfoHp);
        }
        SetValueUpgradeBowSelectedBowStorePanel(bowUI.ID);
        SetValueInfoBowSelecetedBowStorePanel(bowUI.ID, false);
        // The HP bar shows the equipped outfit using the same (6 + level) / 60 rule as the outfit
        // store. With currentOutfit below 0 it stays at 6 / 60 = 0.1. The coroutine takes the
        // target first and the start second.
        var valueProgress = 6f;
        if (GameController.instance.currentOutfit >= 0 && UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit] > 0)
        {
            valueProgress += UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit];
        }
        coInfoHp = StartCoroutine(SetAnimProgressInfoHpBowStorePanel(valueProgress / 60, 0));
        infoNameBowStorePanel.text = geten2ch(bowUI.nameBow, "the_bank_sans_medium", "super_bold_italic", "UIManager");
        // The old model is destroyed before the new one is instantiated. Scale and local position
        // are reset so the model sits at the holder's origin.
        if (weaponSelectedBowStore.childCount > 0)
        {
            Destroy(weaponSelectedBowStore.GetChild(0).gameObject);
        }
        GameObject bow = Instantiate(bowUI.character, weaponSelectedBowStore);
        bow.transform.localScale = Vector3.one;
        bow.transform.localPosition = Vector3.zero;
        // A usable bow is equipped and saved as CurBow. Regular bows then show the small info
        // popup at their pick point, while VIP, starter pack, daily mission and Noel bows open the
        // full info panel instead. A locked bow is previewed but not equipped, and currentBow
        // keeps its old value.
        if (bowUI.canUse)
        {
            GameController.instance.currentBow = bowUI.ID;
            PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
            if (!bowUI.isStarterPack && !bowUI.isVipAccess && !bowUI.isDailyMission && !bowUI.isNoel)
            {
                infoObjBowStorePanel.SetActive(true);
                DeepFindChild(infoObjBowStorePanel.transform, "infoObjBowStorePanel");
                infoObjBowStorePanel.transform.position = bowUI.pick.position;
                infoObjBowStorePanel.transform.GetComponent<InfoCharStoreUI>().parent = bowUI.pick;
            }
            else
            {
                infoCharBowStorePanel.SetActive(true);
                DeepFindChild(infoCharBowStorePanel.transform, "infoCharBowStorePanel");
            }
        }
        else
        {
            infoObjBowStorePanel.SetActive(false);
        }
    }

    /// <summary>
    /// Upgrades the equipped bow. The title, the added damage (0.3 times the bow's damage field)
    /// and the title color are computed before UpgradeBow, so level + 1 is the level being reached.
    /// The color index is ceil((level + 1) / 5): levels 0 to 4 use entry 1, and levels 5 to 9 use
    /// entry 2.
    /// </summary>
    public void PressedUpgraBowBowStore()
    {
        yxlog("PressedUpgraBowBowStore");
        nameUpgradePanel.text = bowUI[GameController.instance.currentBow].nameBow + " +" + (UpgradeManager.instance.bowLevel[GameController.instance.currentBow] + 1);
        damageAddedTxtUpgradePanel.text = "" + Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().damage * 0.3f;
        nameUpgradePanel.color = colorLevelUpgrade[Mathf.CeilToInt((UpgradeManager.instance.bowLevel[GameController.instance.currentBow] + 1) / 5f)];
        if (bowParentUpgradePanel.childCount > 0)
        {
            bowParentUpgradePanel.GetChild(0).gameObject.Recycle();
            arrowParentUpgradePanel.GetChild(0).gameObject.Recycle();
        }
        Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().bowUI.Spawn(bowParentUpgradePanel).transform.localScale = Vector3.one;
        Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().arrowUI.Spawn(arrowParentUpgradePanel).transform.localScale = Vector3.one;
        upgradeBowPanel.SetActive(true);
        DeepFindChild(upgradeBowPanel.transform, "upgradeBowPanel");
        // The buttons and bars are refreshed after the level changes, so they show the new piece
        // requirement and animate the gain.
        UpgradeManager.instance.UpgradeBow(GameController.instance.currentBow);
        SetValueUpgradeBowSelectedBowStorePanel(GameController.instance.currentBow);
        SetValueInfoBowSelecetedBowStorePanel(GameController.instance.currentBow, true);
        bowUI[GameController.instance.currentBow].SetInfoBow();
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.upgrade);
    }

    /// <summary>
    /// Sets both bow upgrade buttons (store and info) and their piece labels. The shown count is
    /// one less than bowPiece, and the requirement is (level + 1) * 3. For example, 4 stored pieces
    /// at level 0 read 3/3 and enable the buttons, while level 1 needs 6. With no pieces the label
    /// shows 0 over the requirement. At level 6 or more, both buttons are disabled and a fixed text
    /// replaces the count.
    /// </summary>
    public void SetValueUpgradeBowSelectedBowStorePanel(int ID)
    {
        yxlog("SetValueUpgradeBowSelectedBowStorePanel");
        if (UpgradeManager.instance.bowPiece[ID] > 0 && UpgradeManager.instance.bowLevel[ID] < 6)
        {
            pieceBowBowStore.text = (UpgradeManager.instance.bowPiece[ID] - 1) + "/" + ((UpgradeManager.instance.bowLevel[ID] + 1) * 3);
            infoPieceBowBowStore.text = (UpgradeManager.instance.bowPiece[ID] - 1) + "/" + ((UpgradeManager.instance.bowLevel[ID] + 1) * 3);
            if (UpgradeManager.instance.bowPiece[ID] - 1 >= (UpgradeManager.instance.bowLevel[ID] + 1) * 3)
            {
                upgradeBtnBowStore.raycastTarget = true;
                infoUpgradeBtnBowStore.raycastTarget = true;
                upgradeBtnBowStore.color = enoughUpgrade;
                infoUpgradeBtnBowStore.color = enoughUpgrade;
            }
            else
            {
                upgradeBtnBowStore.color = notCanUpgrade;
                infoUpgradeBtnBowStore.color = notCanUpgrade;
                upgradeBtnBowStore.raycastTarget = false;
                infoUpgradeBtnBowStore.raycastTarget = false;
            }
        }
        else
        {
            upgradeBtnBowStore.color = notCanUpgrade;
            upgradeBtnBowStore.raycastTarget = false;
            infoUpgradeBtnBowStore.color = notCanUpgrade;
            infoUpgradeBtnBowStore.raycastTarget = false;
            if (UpgradeManager.instance.bowLevel[ID] >= 6)
            {
                pieceBowBowStore.text = "稍等";
                infoPieceBowBowStore.text = "稍等";
            }
            else
            {
                pieceBowBowStore.text = "0" + "/" + ((UpgradeManager.instance.bowLevel[ID] + 1) * 3);
                infoPieceBowBowStore.text = "0" + "/" + ((UpgradeManager.instance.bowLevel[ID] + 1) * 3);
            }
        }
    }
    #endregion

}
