/*
 * Runs the main-menu side of the UI: the bow store with stat bars for the equipped bow and outfit,
 * the timed gift button, the VIP benefit carousel, the boss list and its completion spin, and the
 * coin and item store purchases. Each purchase passes a product ID and a fresh listener to the
 * bridge controller's PurchaseProduct, and the listener grants gold, heal, shield or VIP only when
 * the returned string equals that ID, then writes the new totals to PlayerPrefs. The gift
 * countdown depends on SetTimeGiftText being called repeatedly, since it adds fixedDeltaTime to
 * the "TimeGift" key until the gift is claimed; claiming resets that key and lengthens the next
 * wait. RandomBlackList fills bowBlackLists and outfitBlackLists with endLv - startLv + 1 entries
 * each, which is the count OnStartBlackListPanel loops over, so the lists must be built before the
 * panel is shown. Fields such as curBenefitVipAccess, lastAxisContent, curGift and stateGift are
 * shared with the rest of the partial class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class UIManager : MonoBehaviour
{
    //MAIN MENU
    #region PRESSED BTN

    //BowStorePanel
    public void PressedBowStoreBtnMainPanel()
    {
        yxlog("PressedBowStoreBtnMainPanel");
        mainPanel.SetActive(false);
        bowStorePanel.SetActive(true);
        DeepFindChild(bowStorePanel.transform, "bowStorePanel");

        // Transform.Find also finds the button that Start has already hidden.
        bowStorePanel.transform.Find("Bottom/Ads").gameObject.SetActive(false);

        OnStartBowStorePanel();

        SetValueInfoBowSelecetedBowStorePanel(GameController.instance.currentBow, false);

        // Hp
        float hpBowSelected = 6f;
        // HP starts at a base of 6 and gains 1 per outfit level. A negative currentOutfit skips
        // the bonus, which also keeps it from being used as an array index. For example, outfit
        // level 4 gives 10 HP.
        if(GameController.instance.currentOutfit >= 0)
        {
            if (UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit] > 0)
            {
                hpBowSelected += UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit] * 1;
            }
        }
        // The bar treats 60 HP as full, so 10 HP fills 10 / 60, about 0.17 of it. Image.fillAmount
        // clamps anything past 1.
        progressHpBowStore.fillAmount = hpBowSelected / 60;

        // Dmg
        float dmgBowSelected = Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().damage;
        // Each bow level adds 30% of the bow's base damage, because the right-hand side is
        // evaluated before the += assignment. Base 10 at level 3 gives 10 + 3 * 0.3 * 10 = 19.
        if (UpgradeManager.instance.bowLevel[GameController.instance.currentBow] > 0)
        {
            dmgBowSelected += UpgradeManager.instance.bowLevel[GameController.instance.currentBow] * 0.3f * dmgBowSelected;
        }
        // The damage bar treats 25 as full, so 19 damage fills 0.76 of it.
        progressDmgBowStore.fillAmount = dmgBowSelected / 25;

        SetValueUpgradeBowSelectedBowStorePanel(GameController.instance.currentBow);

        // The previews are swapped only when a bow preview already exists, so the first time in
        // nothing is spawned here. The arrow parent is assumed to have a child whenever the bow
        // parent does. Each new preview's scale is reset to one after it is spawned.
        if(bowParentSelectedBowStore.childCount > 0)
        {
            bowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
            Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().bowUI.Spawn(bowParentSelectedBowStore, Vector3.zero).transform.localScale = Vector3.one;
            arrowParentSelectedBowStore.GetChild(0).gameObject.Recycle();
            Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().arrowUI.Spawn(arrowParentSelectedBowStore).transform.localScale = Vector3.one;
        }
        animBowSelectedBowStore.GetComponent<BowUIAnim>().OnStartMove();
        
        JalvenorCoiLamCCGiKoBiet.instance.OnStartShop();
    }

    //MAIN MENU
    public void PressedCoinStoreMainPanel()
    {
        // Only the coin store is shown here, and whatever panel was open stays active underneath.
        // PressedBackBtnCoinStorePanel checks which panel that was when returning.
        coinStorePanel.SetActive(true);
    }

    //MAIN MENU
    public void SetGoldTxtMainPanel(int gold)
    {
        yxlog("SetGoldTxtMainPanel");
        goldTxtMainPanel.text = "" + gold;
    }

    //MAIN MENU
    public void SetLevelTxtMainPanel()
    {
        // The text is the localized level label, a space, and the current level number.
        levelTxtMainPanel.text = $"{LanguageManager.instance.level} {GameController.instance.level}";
    }

    //MAIN MENU
    public void SetBestScoreTxtMainPanel()
    {
        bestScoreTxtMainPanel.text = $"{LanguageManager.instance.best}: {GameController.instance.bestScore}";
    }

    //MAIN MENU
    public void SetTimeGiftText()
    {
        // The elapsed time is stored in PlayerPrefs, so it persists. Each call adds one fixed time
        // step, so the countdown only matches real time if this runs once per fixed step. Time
        // keeps accumulating while other panels are open, but the label is refreshed only while
        // the main panel is visible.
        if (!isGiftCollected)
        {
            PlayerPrefs.SetFloat("TimeGift", PlayerPrefs.GetFloat("TimeGift") + Time.fixedDeltaTime);
            if (mainPanel.activeSelf)
            {
                // Remaining seconds equal the wait in minutes times 60, minus the elapsed seconds
                // rounded up. For example, a 5-minute wait with 12.3 s elapsed gives 300 - 13 =
                // 287.
                timeGiftCur = timeGift * 60 - (int) Mathf.Ceil(PlayerPrefs.GetFloat("TimeGift"));
                if (timeGiftCur <= 0)
                {
                    // Clearing isRunGiftAnim when the state is about to flip lets
                    // SetGiftBtnMainPanel switch the Spine animation once, instead of restarting
                    // it on every call.
                    if (stateGift == StateGift.isGiftIdle)
                    {
                        isRunGiftAnim = false;
                    }
                    SetGiftBtnMainPanel(true);
                    timeGiftTxt.text = "00 00";
                }
                else
                {
                    if (stateGift == StateGift.isGiftRunAnim)
                    {
                        isRunGiftAnim = false;
                    }
                    SetGiftBtnMainPanel(false);
                    // The time is shown as two-digit minutes, a space, and two-digit seconds. 287
                    // becomes "04 47" and 65 becomes "01 05". A value of 100 minutes or more
                    // prints three digits.
                    int minute = timeGiftCur / 60;
                    int second = timeGiftCur % 60;
                    if (minute < 10)
                    {
                        if (second < 10)
                        {
                            timeGiftTxt.text = $"0{minute} 0{second}";
                        }
                        else
                        {
                            timeGiftTxt.text = $"0{minute} {second}";
                        }
                    }
                    else
                    {
                        if (second < 10)
                        {
                            timeGiftTxt.text = $"{minute} 0{second}";
                        }
                        else
                        {
                            timeGiftTxt.text = $"{minute} {second}";
                        }
                    }
                }
            }
        }
    }

    //MAIN MENU
    public void SetGiftBtnMainPanel(bool isActive)
    {
        // The button accepts taps only through raycastTarget. The isRunGiftAnim guard sets the
        // looping animation once per state change, because SetAnimation restarts the track on
        // every call. SetTimeGiftText clears the flag when the ready or idle state changes.
        if (isActive)
        {
            giftMainPanel.raycastTarget = true;
            stateGift = StateGift.isGiftRunAnim;
            if (!isRunGiftAnim)
            {
                giftAnim.AnimationState.SetAnimation(0, "open", true);
                isRunGiftAnim = true;
            }
        }
        else
        {
            giftMainPanel.raycastTarget = false;
            stateGift = StateGift.isGiftIdle;
            if (!isRunGiftAnim)
            {
                giftAnim.AnimationState.SetAnimation(0, "idle", true);
                isRunGiftAnim = true;
            }
        }
    }

    //MAIN MENU
    public void PressedGiftBtnMainPanel()
    {
        // The integer Random.Range excludes its maximum, so the reward is 30 to 49 gold. VIP adds
        // a third using integer division: 45 becomes 45 + 15 = 60, and 31 becomes 31 + 10 = 41.
        int numGold = Random.Range(30, 50);
        if (GameController.instance.isVipAccess == 1)
        {
            numGold += numGold / 3;
        }
        goldAddEffectGoldGift.text = "+" + numGold;
        RunEffectGold(numGold, true);

        //Set values of timeGift;
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        EffectGoldGiftPanel.SetActive(true);
        effectGoldGoldGift.Play();
        
        // Each claim lengthens the next wait by five minutes (5, 10, 15, then 20), and it stays at
        // 20 after that. Any other stored value, including one that was never set, also moves to
        // 20. The new length is saved as "TimeOfGift".
        if (timeGift == 5)
        {
            timeGift = 10;
            PlayerPrefs.SetInt("TimeOfGift", 10);
        }
        else if (timeGift == 10)
        {
            timeGift = 15;
            PlayerPrefs.SetInt("TimeOfGift", 15);
        }
        else if (timeGift == 15)
        {
            timeGift = 20;
            PlayerPrefs.SetInt("TimeOfGift", 20);
        }
        else
        {
            timeGift = 20;
            PlayerPrefs.SetInt("TimeOfGift", 20);
        }
        
        // Resetting the elapsed time restarts the countdown against the new wait length.
        // isGiftCollected is not changed here.
        PlayerPrefs.SetFloat("TimeGift", 0);
    }

    //MAIN MENU
    public void PressedWatchAdsBonusMainPanel()
    {
        yxlog("PressedWatchAdsBonusMainPanel");
        // The static Java method is reached through Unity's Android bridge, so this call only
        // works in an Android player.
        AndroidJavaClass ajc = new AndroidJavaClass("com.eldario.infa.u2jgame");
        ajc.CallStatic("showPosAds", "videomainmenu", "UIManager PressedWatchAdsBonusMainPanel");
    }
    
    //TAKE PHOTO PANEL
    public void PressedBackBtnTakePhotoPanel()
    {
        yxlog("PressedBackBtnTakePhotoPanel");
        takePhotoPanel.SetActive(false);
    }

    //TAKE PHOTO PANEL
    public void SetLevelTxtTakePhotoPanel()
    {
        levelTakePhotoPanel.text = $"{LanguageManager.instance.level} {GameController.instance.level}";
    }

    //TAKE PHOTO PANEL
    public void SetBestScoreTakePhotoPanel()
    {
        yxlog("SetBestScoreTakePhotoPanel");
        bestScoreTakePhotoPanel.text = "" + GameController.instance.bestScore;
    }

    //TAKE PHOTO PANEL
    public void SetOutfitAndBowTakePhotoPanel()
    {
        yxlog("SetOutfitAndBowTakePhotoPanel");
        // Destroy takes effect at the end of the frame, so the old children are still present
        // while the new bow and outfit are instantiated alongside them.
        foreach (Transform child in bowTakePhotoPanel) Destroy(child.gameObject);
        foreach (Transform child in oufitTakePhotoPanel) Destroy(child.gameObject);
        Instantiate(Manager.instance.bows[GameController.instance.currentBow].GetComponent<BowScript>().bowUI, bowTakePhotoPanel);
        // With no outfit equipped, only the bow is shown, and the player images keep whatever tint
        // they had before.
        if (GameController.instance.currentOutfit >= 0)
        {
            for (int i = 0; i < playerTakePhoto.Length; i++)
            {
                // Every image in playerTakePhoto is tinted with the equipped outfit's skin color.
                playerTakePhoto[i].color = Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().skin;
            }
        
            Instantiate(Manager.instance.outfitOfPlayers[GameController.instance.currentOutfit].outfit.GetComponent<OufitController>().outfitUI, oufitTakePhotoPanel);
        }
    }
    #endregion

    #region VIP ACCESS PANEL

    public void SetOuterGlowVipAccessPanel(bool isLeft, bool isDoTween)
    {
        yxlog("SetOuterGlowVipAccessPanel");
        // curBenefitVipAccess counts scroll steps without wrapping, and % 4 picks one of four
        // cards in the order armor, daily gift, money, remove ads. In cases 1 and 2, isLeft hides
        // the card after the current one, and otherwise the card before it. A negative counter
        // gives a negative remainder in C#, which matches no case, so only the scroll below runs.
        switch (curBenefitVipAccess % 4)
        {
            case 0:
                outerGlowArmor.SetActive(true);
                // Only the armor card sets the panel's Spine animation, and it plays "BOW" once
                // without looping.
                animVipPanel.AnimationState.SetAnimation(0, "BOW", false);
                infoArmor.SetActive(true);
                
                outerGlowRemoveAds.SetActive(false);
                infoRemoveAds.SetActive(false);
                
                outerGlowRemoveAds.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                outerGlowArmor.transform.parent.GetComponent<TweenUI>().OnStartScaleUpdate();
                DeepFindChild(outerGlowArmor.transform, "outerGlowArmor");
                DeepFindChild(infoArmor.transform, "infoArmor");

                if (isLeft)
                {
                    outerGlowDailyGift.SetActive(false);
                    infoDailyGift.SetActive(false);
                    outerGlowDailyGift.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                break;
            case 1:
                outerGlowDailyGift.SetActive(true);
                infoDailyGift.SetActive(true);
                outerGlowDailyGift.transform.parent.GetComponent<TweenUI>().OnStartScaleUpdate();
                DeepFindChild(outerGlowDailyGift.transform, "outerGlowDailyGift");
                DeepFindChild(infoDailyGift.transform, "infoDailyGift");
                
                if (isLeft)
                {
                    outerGlowMoney.SetActive(false);
                    infoMoney.SetActive(false);
                    outerGlowMoney.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                else
                {
                    outerGlowArmor.SetActive(false);
                    infoArmor.SetActive(false);
                    outerGlowArmor.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                break;
            case 2:
                outerGlowMoney.SetActive(true);
                infoMoney.SetActive(true);
                outerGlowMoney.transform.parent.GetComponent<TweenUI>().OnStartScaleUpdate();
                
                if (isLeft)
                {
                    outerGlowRemoveAds.SetActive(false);
                    infoRemoveAds.SetActive(false);
                    outerGlowRemoveAds.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                else
                {
                    outerGlowDailyGift.SetActive(false);
                    infoDailyGift.SetActive(false);
                    outerGlowDailyGift.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                
                DeepFindChild(outerGlowMoney.transform, "outerGlowMoney");
                DeepFindChild(infoMoney.transform, "infoMoney");
                break;
            case 3:
                if (!isLeft)
                {
                    outerGlowMoney.SetActive(false);
                    infoMoney.SetActive(false);
                    outerGlowMoney.transform.parent.GetComponent<TweenUI>().OnEndScaleUpdate();
                }
                
                outerGlowRemoveAds.SetActive(true);
                infoRemoveAds.SetActive(true);
                outerGlowRemoveAds.transform.parent.GetComponent<TweenUI>().OnStartScaleUpdate();
                
                DeepFindChild(outerGlowRemoveAds.transform, "outerGlowRemoveAds");
                DeepFindChild(infoRemoveAds.transform, "infoRemoveAds");
                break;
        }
        // The content moves to x = -581 times the counter over 0.5 s at linear speed, so counter 3
        // ends at -1743. The completion callbacks then move a card to keep the row endless. They
        // use the same 581 spacing.
        if (isDoTween)
        {
            if (isLeft)
            {
                contentVipAccess.DOAnchorPos3D(
                    new Vector3(-581 * curBenefitVipAccess, contentVipAccess.anchoredPosition3D.y,
                        contentVipAccess.anchoredPosition3D.z), 0.5f).SetEase(Ease.Linear).OnComplete(OnEndScrollLeftVipAccessPanel);
            }
            else
            {
                contentVipAccess.DOAnchorPos3D(
                    new Vector3(-581 * curBenefitVipAccess, contentVipAccess.anchoredPosition3D.y,
                        contentVipAccess.anchoredPosition3D.z), 0.5f).SetEase(Ease.Linear).OnComplete(OnEndScrollRightVipAccessPanel); 
            }
        }
    }

    public void OnEndScrollRightVipAccessPanel()
    {
        yxlog("OnEndScrollRightVipAccessPanel");
        // After the auto-scroll is reset, the card just scrolled past (index counter % 4 - 1, or 3
        // when the counter wraps to 0) is moved to 581 past lastAxisContent, one slot beyond the
        // furthest placed card. Counter 5, for example, moves card 0. Card 0's y keeps every card
        // on one row.
        vipAccessPanel.GetComponent<VipAccessScroll>().ResetAutoScroll();
        if (curBenefitVipAccess % 4 == 0)
        {
            contentVipAccess.GetChild(3).GetComponent<RectTransform>().anchoredPosition = new Vector2(lastAxisContent + 581, contentVipAccess.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
            // lastAxisContent is shared with the left-scroll handler and always holds the x of the
            // most recently relocated card.
            lastAxisContent = contentVipAccess.GetChild(3).GetComponent<RectTransform>().anchoredPosition.x;
        }
        else
        {
            contentVipAccess.GetChild(curBenefitVipAccess % 4 - 1).GetComponent<RectTransform>().anchoredPosition = new Vector2(lastAxisContent + 581, contentVipAccess.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
            lastAxisContent = contentVipAccess.GetChild(curBenefitVipAccess % 4 - 1).GetComponent<RectTransform>().anchoredPosition.x;
        }
    }
    
    public void OnEndScrollLeftVipAccessPanel()
    {
        yxlog("OnEndScrollLeftVipAccessPanel");
        vipAccessPanel.GetComponent<VipAccessScroll>().ResetAutoScroll();
        // After a left scroll the card ahead of the current one is moved 2324 units, four steps of
        // 581, back from the last position, so it reappears on the left. After card 3 comes card 0.
        contentVipAccess.GetChild((curBenefitVipAccess + 1) % 4).GetComponent<RectTransform>().anchoredPosition = new Vector2(lastAxisContent - 2324, contentVipAccess.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
        lastAxisContent = contentVipAccess.GetChild((curBenefitVipAccess + 1) % 4).GetComponent<RectTransform>().anchoredPosition.x;
    }

    public void PressedBackBtnVipAccesPanel()
    {
        yxlog("PressedBackBtnVipAccesPanel");
        vipAccessPanel.SetActive(false);
        goldPanel.SetActive(true);
    }

    public void PressedGetVipAccessPanel()
    {
        yxlog("PressedGetVipAccessPanel");
        // The purchase listener acts only when the returned string matches this product ID. On a
        // match, it sets and saves the VIP flag, equips bow 30 and outfit 18 and saves both, hides
        // every VIP entry point, and unlocks bowUI[30] in the store before returning home.
        string sku0 = "expert_package_499";
        UnityStringEvent onPurchased = new UnityStringEvent();
        onPurchased.AddListener( (string result) =>	
        {
            if(result.Equals(sku0))
            {
                GameController.instance.isVipAccess = 1;
                PlayerPrefs.SetInt("IsVipAccess", GameController.instance.isVipAccess);

                GameController.instance.currentBow = 30;
                GameController.instance.currentOutfit = 18;

                PlayerPrefs.SetInt("CurOutfit", GameController.instance.currentOutfit);
                PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);

                vipAccessMainPanel.gameObject.SetActive(false);
                vipAccessSettingPanel.gameObject.SetActive(false);
                vipAccessPanel.SetActive(false);
                GetBowUnlockBowStorePanel(bowUI[30]);

                OnHome();
                goldPanel.SetActive(true);

                //Update last open day VIP
                string lastOpenedDayVip = "LastOpenDayVIP";
                // The purchase day is saved as text in the current culture's date format.
                // UpdateDateDataDailyMission parses it back in that same format.
                PlayerPrefs.SetString(lastOpenedDayVip, DateTime.Now.Date.ToString());
            }
        });
        LormeTix.Bridge.BridgeController.instance.PurchaseProduct(sku0, onPurchased);
    }

    public bool CheckNoAds()
    {
        return true;
    }
    
    public void UpdateDateDataDailyMission()
    {
        //load date past
        string lastOpenedDayVip = "LastOpenDayVIP";
        // When no date has been saved, the default is today, so the result is 0 days. Both dates
        // fall at midnight, so Days counts whole calendar days: a date saved three days ago gives
        // 3.
        DateTime datePast = DateTime.Parse(PlayerPrefs.GetString(lastOpenedDayVip, DateTime.Now.Date.ToString()));
        DateTime dateNow = DateTime.Now.Date;

        lastOpenedDaysVIP = (dateNow - datePast).Days;
    }
    
    #endregion

    #region BLACK LIST PANEL
    
    public void OnStartBlackListPanel(bool isComplete)
    {
        yxlog("OnStartBlackListPanel");
            // Each time the list opens, it is rebuilt. Old rows are destroyed at the end of the
            // frame. One row is created per level from startLv to endLv inclusive, so 10 to 13
            // gives four rows, and row i uses outfitBlackLists[i] and bowBlackLists[i].
            blackListPanel.SetActive(true);
            DeepFindChild(blackListPanel.transform, "blackListPanel");
        
            rewardBtnBlackList.SetActive(false);

            foreach (Transform child in contentParentBlackList)
            {
                Destroy(child.gameObject);
            }

            int startLv = GameController.instance.startLv;
            int endLv = GameController.instance.endLv;
            for (int i = 0; i <= endLv - startLv; i++)
            {
                GameObject player = Instantiate(contentBlackList, contentParentBlackList);

                //Set skin-damage-bow of enemy
                player.transform.GetChild(0).GetChild(0).GetComponent<AddOutfitStickMan>().SetSkinStickManUI(Manager.instance.outfitOfPlayers[outfitBlackLists[i]].outfit.GetComponent<OufitController>().skin);
                // Children of the row's first child are used by position: 0 holds the outfit, 1
                // the bow, 2 is hidden for unbeaten bosses, and 3 is the name text. The prefab
                // must keep that order.
                Instantiate(Manager.instance.outfitOfPlayers[outfitBlackLists[i]].outfit.GetComponent<OufitController>().outfitUI, player.transform.GetChild(0).GetChild(0));
                Instantiate(Manager.instance.bows[bowBlackLists[i]].GetComponent<BowScript>().bowUI, player.transform.GetChild(0).GetChild(1));

                //Boss has beaten
                if (i + 1 > (GameController.instance.level - startLv) % (endLv - startLv + 1))
                {
                    player.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                }
                else
                {
                    // The defeat delay is (set size + 1) * 0.25 + 0.25 * i. With four rows, the
                    // intros start at 0, 0.25, 0.5 and 0.75 s, and the defeat marks start at 1.25,
                    // 1.5 and later, so they follow every intro.
                    StartCoroutine(player.GetComponent<BlackListUI>().SetBossDefeat((endLv - startLv + 2) * 0.25f + 0.25f * i));
                }
                
                string outfitName = Manager.instance.outfitOfPlayers[outfitBlackLists[i]].outfit.GetComponent<OufitController>().nameOutfit;

                player.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = geten2ch(outfitName, "", "", "nameOutfit");
                StartCoroutine(player.GetComponent<BlackListUI>().OnStartBlackList(0.25f * i));
            }
    }

    public void PressedBackBtnBlackListPanel()
    {
        yxlog("PressedBackBtnBlackListPanel");
        blackListPanel.SetActive(false);
        mainPanel.SetActive(true);
    }
    
    public void PressedRewardBlackListPanel()
    {
        yxlog("PressedRewardBlackListPanel");
        // Passing true delays the gift spin by one extra second, on top of the two-second wait in
        // OnCompleteBlackListPanelCoroutine.
        OnCompleteBlackListPanel(true);
    }

    #endregion

    #region COIN STORE PANEL

    public void PressedBackBtnCoinStorePanel()
    {
        yxlog("PressedBackBtnCoinStorePanel");
        // This returns to whichever store is still active underneath, checking the bow store
        // first. That store's unlock buttons and upgrade values are refreshed because gold may
        // have changed. If neither store is open, the main panel is shown again.
        coinStorePanel.SetActive(false);
        UpdateListOutfitUnlockeds();
        OnHome();
        if (bowStorePanel.activeSelf)
        {
            bowStorePanel.GetComponent<SuperScrollUI>().SetUnlockBtn();
            SetValueUpgradeBowSelectedBowStorePanel(GameController.instance.currentBow);
        }
        else if(outfitPanel.activeSelf)
        {
            outfitPanel.GetComponent<SuperScrollUI>().SetUnlockBtn();
            SetValueUpgradeOutfitSelectedOufitStorePanel(GameController.instance.currentOutfit);
        }
        else
        {
            mainPanel.SetActive(true);
        }
    }
    
    public void PressedItemTabCoinStore()
    {
        yxlog("PressedItemTabCoinStore");
        // Each tab has an active object and a shadow object. Selecting the item tab shows its
        // active object and scroll and shows the coin tab's shadow. PressedCoinTabCoinStore
        // mirrors this.
        itemTabCoinStore.SetActive(true);
        itemTabShadowCoinStore.SetActive(false);
        
        coinTabCoinStore.SetActive(false);
        coinTabShadowCoinStore.SetActive(true);
            
        scrollItemCoinStore.SetActive(true);
        scrollCoinCoinStore.SetActive(false);

        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.clickButton);
    }
    
    public void PressedCoinTabCoinStore()
    {
        yxlog("PressedCoinTabCoinStore");
        coinTabCoinStore.SetActive(true);
        coinTabShadowCoinStore.SetActive(false);
        
        itemTabCoinStore.SetActive(false);
        itemTabShadowCoinStore.SetActive(true);
        
        scrollItemCoinStore.SetActive(false);
        scrollCoinCoinStore.SetActive(true);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.clickButton);
    }

    public void PressedBuyCoinCoinStore(int index)
    {
        // Indexes 0 to 4 map to packs of 700, 2250, 4500, 8000 and 20000 gold, and any other index
        // does nothing. Each press builds a new event with one listener, which grants gold only
        // when the returned string equals that pack's ID.
        switch (index)
        {
            case 0:
                string sku0 = "coin700_099";
                UnityStringEvent onPurchase0 = new UnityStringEvent();
                onPurchase0.AddListener( (string result) =>	
                {
                    if(result.Equals(sku0))
                    {
                        GameController.instance.gold += 700;
                        PlayerPrefs.SetInt("Gold", GameController.instance.gold);
                        // SumMoney keeps a running total of purchased gold, so buying 700 and then
                        // 2250 leaves it at 2950. The gold label is not refreshed here.
                        PlayerPrefs.SetInt("SumMoney", PlayerPrefs.GetInt("SumMoney") + 700);
                    }
                });
                LormeTix.Bridge.BridgeController.instance.PurchaseProduct(sku0,onPurchase0);
                break;
            case 1:
                string sku1 = "coin2250_299";
                UnityStringEvent onPurchase1 = new UnityStringEvent();
                onPurchase1.AddListener( (string result) =>
                {
                    if(result.Equals(sku1))
                    {
                        GameController.instance.gold += 2250;
                        PlayerPrefs.SetInt("Gold", GameController.instance.gold);
                        PlayerPrefs.SetInt("SumMoney", PlayerPrefs.GetInt("SumMoney") + 2250);
                    }
                });
                LormeTix.Bridge.BridgeController.instance.PurchaseProduct(sku1,onPurchase1);
                break;
            case 2:
                string sku2 = "coin4500_499";
                UnityStringEvent onPurchase2 = new UnityStringEvent();
                onPurchase2.AddListener( (string result) =>	
                {
                    if(result.Equals(sku2))
                    {
                        GameController.instance.gold += 4500;
                        PlayerPrefs.SetInt("Gold", GameController.instance.gold);
                        PlayerPrefs.SetInt("SumMoney", PlayerPrefs.GetInt("SumMoney") + 4500);
                    }
                });
                LormeTix.Bridge.BridgeController.instance.PurchaseProduct(sku2,onPurchase2);
                break;
            case 3:
                string sku3 = "coin8000_999";
                UnityStringEvent onPurchase3 = new UnityStringEvent();
                onPurchase3.AddListener( (string result) =>	
                {
                    if(result.Equals(sku3))
                    {
                        GameController.instance.gold += 8000;
                        PlayerPrefs.SetInt("Gold", GameController.instance.gold);
                        PlayerPrefs.SetInt("SumMoney", PlayerPrefs.GetInt("SumMoney") + 8000);
                    }
                });
                LormeTix.Bridge.BridgeController.instance.PurchaseProduct(sku3,onPurchase3);
                break;
            case 4:
                string sku4 = "coin20000_1999";
                UnityStringEvent onPurchase4 = new UnityStringEvent();
                onPurchase4.AddListener( (string result) =>	
                {
                    if(result.Equals(sku4))
                    {
                        GameController.instance.gold += 20000;
                        PlayerPrefs.SetInt("Gold", GameController.instance.gold);
                        PlayerPrefs.SetInt("SumMoney", PlayerPrefs.GetInt("SumMoney") + 20000);
                    }
                });
                LormeTix.Bridge.BridgeController.instance.PurchaseProduct(sku4,onPurchase4);
                break;
        }
    }

    public void PressedBuyItemCoinStore(int index)
    {
        // Index 0 adds 15 heal, 1 adds 15 shield, and 2 adds 15 of each, and any other index does
        // nothing. As with coins, the listener grants only on a matching product ID and saves each
        // total it changes.
        switch (index)
        {
            case 0:
                string sku0 = "health_15_199";
                UnityStringEvent onPurchase0 = new UnityStringEvent();
                onPurchase0.AddListener((string result) =>	
                    {
                        if(result.Equals(sku0))
                        {
                            GameController.instance.heal += 15;
                            PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                        }
                    });
                LormeTix.Bridge.BridgeController.instance.PurchaseProduct(sku0,onPurchase0);
                break;
            case 1:
                string sku1 = "shield_15_199";
                UnityStringEvent onPurchase1 = new UnityStringEvent();
                onPurchase1.AddListener((string result) =>	
                {
                    if(result.Equals(sku1))
                    {
                        GameController.instance.shield += 15;
                        PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                    }
                });
                LormeTix.Bridge.BridgeController.instance.PurchaseProduct(sku1,onPurchase1);
                break;
            case 2:
                string sku2 = "health_shield_15_299";
                UnityStringEvent onPurchase2 = new UnityStringEvent();
                onPurchase2.AddListener((string result) =>	
                {
                    if(result.Equals(sku2))
                    {
                        GameController.instance.heal += 15;
                        PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                        GameController.instance.shield += 15;
                        PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                    }
                });
                LormeTix.Bridge.BridgeController.instance.PurchaseProduct(sku2,onPurchase2);
                break;
        }
    }

    #endregion

    #region COMPLETE BLACK LIST PANEL

    public void OnCompleteBlackListPanel(bool isRandom)
    {
        yxlog("OnCompleteBlackListPanel");
        
        // The finished boss set is copied element by element into the old lists. Copying matters
        // because RandomBlackList clears the current lists next, which would also empty the copies
        // if they shared the same list object.
        oldOutfitBlackLists.Clear();
        oldBowBlackLists.Clear();
        for (int i = 0; i < outfitBlackLists.Count; i++)
        {
            oldOutfitBlackLists.Add(outfitBlackLists[i]);
        }
        for (int i = 0; i < bowBlackLists.Count; i++)
        {
            oldBowBlackLists.Add(bowBlackLists[i]);
        }

        // The new set is built before both coroutines start, in the same frame, so they already
        // see the new startLv, endLv and lists.
        RandomBlackList();
        StartCoroutine(SetNextOutfitSpin(isRandom));

        StartCoroutine(OnCompleteBlackListPanelCoroutine(isRandom));
    }

    public IEnumerator OnCompleteBlackListPanelCoroutine(bool isRandom)
    {
        // After two seconds, the gift spin starts with a further one-second delay when isRandom is
        // true, or immediately otherwise. That makes three or two seconds in total.
        yield return new WaitForSeconds(2f);
        
        if (isRandom)
        {
                StartCoroutine(RandomGiftCompleteBlackList(1f));
        }
        else
        {
            StartCoroutine(RandomGiftCompleteBlackList(0f));
        }
    }

    public void RandomBlackList()
    {
        // The set size grows with level: 3 bosses up to level 9, 4 up to level 21, and 5 after
        // that. Level 10 therefore gives 4 bosses, spanning levels 10 to 13.
        int numLvInBoss;
        if (GameController.instance.level <= 9)
        {
            numLvInBoss = 3;
        }
        else if(GameController.instance.level <= 21)
        {
            numLvInBoss = 4;
        }
        else
        {
            numLvInBoss = 5;
        }
        
        GameController.instance.startLv = GameController.instance.level;
        PlayerPrefs.SetInt("StartLv", GameController.instance.startLv);
        GameController.instance.endLv = GameController.instance.level + numLvInBoss - 1;
        PlayerPrefs.SetInt("EndLv", GameController.instance.endLv);

        bowBlackLists.Clear();
        List<int> bowBlackListsPlayerPrefs = new List<int>();
        outfitBlackLists.Clear();
        List<int> outfitBlackListsPlayerPrefs = new List<int>();
        // Levels 0 to 17 draw from bow1, 18 to 35 from bow2Discrete, 36 to 53 from bow2Together
        // followed by bow3Discrete as one combined list, and 54 and up from bow3Together. The bow
        // index cycles as (level - 1 + i) modulo the list size, so each list must be non-empty, or
        // the modulo throws DivideByZeroException. With level 10 and six bows in bow1, the indices
        // are 9 % 6 = 3, then 4, 5 and 0.
        switch (GameController.instance.level / 18)
        {
            case 0:
                for (int i = 0; i < numLvInBoss; i++)
                {
                    int bowIndex = (GameController.instance.level - 1 + i) % GameController.instance.bow1.Count;
                    bowBlackListsPlayerPrefs.Add(GameController.instance.bow1[bowIndex]);
                    bowBlackLists.Add(GameController.instance.bow1[bowIndex]);
                }

                for (int i = 0; i < numLvInBoss; i++)
                {
                    // Outfit indices cycle through 0 to 17, so level 10 gives 9, 10, 11, 12.
                    // outfitOfPlayers therefore needs at least 18 entries.
                    int outfitIndex = (GameController.instance.level - 1 + i) % 18;
                    outfitBlackListsPlayerPrefs.Add(outfitIndex);
                    outfitBlackLists.Add(outfitIndex);
                }
                break;
            case 1:
                for (int i = 0; i < numLvInBoss; i++)
                {
                    int bowIndex = (GameController.instance.level - 1 + i) % GameController.instance.bow2Discrete.Count;
                    bowBlackListsPlayerPrefs.Add(GameController.instance.bow2Discrete[bowIndex]);
                    bowBlackLists.Add(GameController.instance.bow2Discrete[bowIndex]);
                }
                
                for (int i = 0; i < numLvInBoss; i++)
                {
                    int outfitIndex = (GameController.instance.level - 1 + i) % 18;
                    outfitBlackListsPlayerPrefs.Add(outfitIndex);
                    outfitBlackLists.Add(outfitIndex);
                }
                break;
            case 2:
                for (int i = 0; i < numLvInBoss; i++)
                {
                    // Indices below bow2Together.Count read that list, and higher ones read
                    // bow3Discrete shifted down by that count. With sizes 5 and 4 at level 40, i =
                    // 0 gives 39 % 9 = 3, so bow2Together[3]. i = 2 gives 41 % 9 = 5, so
                    // bow3Discrete[0].
                    int bowIndex = (GameController.instance.level - 1 + i) % (GameController.instance.bow2Together.Count + GameController.instance.bow3Discrete.Count);
                    if (bowIndex < GameController.instance.bow2Together.Count)
                    {
                        bowBlackListsPlayerPrefs.Add(GameController.instance.bow2Together[bowIndex]);
                        bowBlackLists.Add(GameController.instance.bow2Together[bowIndex]);
                    }
                    else
                    {
                        bowBlackListsPlayerPrefs.Add(GameController.instance.bow3Discrete[bowIndex - GameController.instance.bow2Together.Count]);
                        bowBlackLists.Add(GameController.instance.bow3Discrete[bowIndex - GameController.instance.bow2Together.Count]);
                    }
                }
                
                for (int i = 0; i < numLvInBoss; i++)
                {
                    int outfitIndex = (GameController.instance.level - 1 + i) % 18;
                    outfitBlackListsPlayerPrefs.Add(outfitIndex);
                    outfitBlackLists.Add(outfitIndex);
                }
                break;
            default:
                for (int i = 0; i < numLvInBoss; i++)
                {
                    int bowIndex = (GameController.instance.level - 1 + i) % GameController.instance.bow3Together.Count;
                    bowBlackListsPlayerPrefs.Add(GameController.instance.bow3Together[bowIndex]);
                    bowBlackLists.Add(GameController.instance.bow3Together[bowIndex]);
                }
                
                for (int i = 0; i < numLvInBoss; i++)
                {
                    int outfitIndex = (GameController.instance.level - 1 + i) % 18;
                    outfitBlackListsPlayerPrefs.Add(outfitIndex);
                    outfitBlackLists.Add(outfitIndex);
                }
                break;
        }
        
        // The new set is saved under "BowBoss" and "OutfitBoss" next to StartLv and EndLv, so it
        // persists beyond this session.
        PlayerPrefsX.SetIntArray("BowBoss", bowBlackListsPlayerPrefs.ToArray());
        PlayerPrefsX.SetIntArray("OutfitBoss", outfitBlackListsPlayerPrefs.ToArray());
    }

    public void PressedBackBtnCompleteBlackListPanel()
    {
        // Teardown clears the reward items, sets IsRun to false and plays layer 0 from normalized
        // time 0, and hides the panel, the current gift and every reward image. Only then are
        // unlocks refreshed and the menu returned home.
        foreach (Transform child in contentCompleteBlackList)
        {
            Destroy(child.gameObject);
        }
        animCompleteBlackList.SetBool("IsRun", false);
        animCompleteBlackList.Play(0,0,0);
        completeBlackListPanel.SetActive(false);
        giftRewarded = -2;
        gift[curGift % 5].gameObject.SetActive(false);
        for (int i = 0; i < giftRewardedImg.Length; i++)
        {
            giftRewardedImg[i].gameObject.SetActive(false);
        }

        UpdateListOutfitUnlockeds();
        OnHome();
    }

    public IEnumerator RandomGiftCompleteBlackList(float waitTime)
    {
            yield return new WaitForSeconds(waitTime);
            // Five gift objects are used in turn, chosen by curGift % 5. The chosen gift's button
            // stays disabled until EndRandomGiftCompleteBlackList enables it again half a second
            // later.
            GameObject giftCurRewarded = gift[curGift % 5].gameObject;
            giftCurRewarded.GetComponent<TweenUI>().OnStartScaleUpdate();
            giftCurRewarded.GetComponent<Button>().interactable = false;
            animCompleteBlackList.SetBool("IsRun", true);
            animCompleteBlackList.Play(0,0,0);
            StartCoroutine(GiftSpin(1f));
    }

    public IEnumerator EndRandomGiftCompleteBlackList()
    {
        yield return new WaitForSeconds(0.5f);
        gift[curGift % 5].GetComponent<Button>().interactable = true;
        spinAgain.SetActive(false);
    }
    
    public void PressedSpinAgainCompleteBlackListPanel()
    {
        // A new rewarded-ad event is built on each press. When the reward is granted, the WatchAds
        // counter goes up by one, the spin-again button and the current gift are hidden, and the
        // spin restarts after 0.25 s.
        UnityEvent onRewarded = new UnityEvent();
        onRewarded.AddListener(() =>
        {
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            spinAgain.SetActive(false);
            gift[curGift % 5].gameObject.SetActive(false);
            StartCoroutine(RandomGiftCompleteBlackList(0.25f));
        });
        LormeTix.Bridge.BridgeController.instance.ShowRewardedAd(onRewarded, null);
    }
    #endregion

    #region TERM OF SERVICE PANEL & PRIVACY POLICY PANEL

    public void PressedTermOfService()
    {
        yxlog("PressedTermOfService");
    }

    public void PressedPrivacyPolicy()
    {
        yxlog("PressedPrivacyPolicy");
    }

    #endregion
}
