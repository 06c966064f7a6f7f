/*
 * Drives the rewarded-video bonus screens and a few helpers around them. The bonus panel pages
 * through five tiers (indices 0 to 4), and each page is marked claimable, claimed or locked by
 * comparing it with GameController.instance.countWatchAdsBonus. The video reward panel uses that
 * same counter to choose which reward icons and labels to show and which bow prefab to preview.
 * Its equip and decline buttons both clear the preview and call OnHome, then reopen the bonus
 * panel when isOpenWatchAdsPanel is still set. A static Java class on Android handles text
 * conversion and debug logging, and AddGold shows a gold reward with its effects.
 */
using DG.Tweening;
using Firebase.Analytics;
using System;
using Stores;
using UnityEngine;
using UnityEngine.UI;
using Firebase.RemoteConfig;

public partial class UIManager : MonoBehaviour
{
    #region watch ads bonus
    /// <summary>
    /// Steps to the next tier page: it hides the current page, tab scale tween and glow, then shows
    /// the same three for the next index.
    /// </summary>
    public void PressedRightBtnWatchAdsBonusPanel()
    {
        yxlog("UIManager PressedRightBtnWatchAdsBonusPanel");
        contentWatchAdsBonusPanel.GetChild(curBonusWatAdsBonusPanel).gameObject.SetActive(false);
        btnTabWatchAdsBonusPanel[curBonusWatAdsBonusPanel].GetComponent<TweenUI>().OnEndScaleUpdate();
        glowBtntWatchAdsBonusPanel[curBonusWatAdsBonusPanel].gameObject.SetActive(false);
        // Leaving page 0 means a previous page now exists, so the left button is shown.
        if (curBonusWatAdsBonusPanel == 0)
        {
            leftBtnWatchAdsBonusPanel.gameObject.SetActive(true);
        }
        curBonusWatAdsBonusPanel++;
        // Hiding the right button at the last page stops any further press from stepping past
        // index 4.
        if (curBonusWatAdsBonusPanel == 4)
        {
            rightBtnWatchAdsBonusPanel.gameObject.SetActive(false);
        }
        contentWatchAdsBonusPanel.GetChild(curBonusWatAdsBonusPanel).gameObject.SetActive(true);
        btnTabWatchAdsBonusPanel[curBonusWatAdsBonusPanel].GetComponent<TweenUI>().OnStartScaleUpdateWatchAds();
        glowBtntWatchAdsBonusPanel[curBonusWatAdsBonusPanel].gameObject.SetActive(true);

        // A page equal to the claim counter is the one that can be claimed now, so it alone takes
        // raycasts and drops the mask. For example, with a count of 2, moving onto page 2 unlocks
        // it.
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
            // Pages above the counter are locked and show a prompt naming a tier. With a count of
            // 1, moving to page 3 shows the silver prompt. Indices outside 1 to 4 leave the text
            // and mask as they were.
            switch (curBonusWatAdsBonusPanel)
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
    public void PressedBackWatchAdsBonusPanel()
    {
        yxlog("UIManager PressedBackWatchAdsBonusPanel");
        // Clearing the flag stops the reward panel's equip and decline handlers from reopening
        // this panel.
        isOpenWatchAdsPanel = false;
        watchAdsBonusPanel.SetActive(false);
    }
    #endregion

    #region GetVideoRewardPanel
    public void OnStartGetVideoRewardPanel()
    {
        yxlog("UIManager OnStartGetVideoRewardPanel");

        // Only the first child is removed, which assumes the parent holds at most one preview bow.
        if (bowParentGetVideoRewardPanel.childCount > 0)
        {
            Destroy(bowParentGetVideoRewardPanel.GetChild(0).gameObject);
        }

        // Counter values outside 0 to 4 match no case, so the icons and labels keep their previous
        // state.
        switch (GameController.instance.countWatchAdsBonus)
        {
            case 0:
                coin1GetVideoRewardPanel.SetActive(true);
                shieldGetVideoRewardPanel.SetActive(false);
                coin2GetVideoRewardPanel.SetActive(false);
                healGetVideoRewardPanel.SetActive(true);
                shieldBonusGetVideoRewardPanel.text = "+35";
                healBonusGetVideoRewardPanel.text = "x1";
                break;
            case 1:
                coin1GetVideoRewardPanel.SetActive(false);
                shieldGetVideoRewardPanel.SetActive(true);
                coin2GetVideoRewardPanel.SetActive(true);
                healGetVideoRewardPanel.SetActive(false);
                shieldBonusGetVideoRewardPanel.text = "x1";
                healBonusGetVideoRewardPanel.text = "+50";
                break;
            case 2:
                coin1GetVideoRewardPanel.SetActive(false);
                shieldGetVideoRewardPanel.SetActive(true);
                coin2GetVideoRewardPanel.SetActive(false);
                healGetVideoRewardPanel.SetActive(true);
                shieldBonusGetVideoRewardPanel.text = "x1";
                healBonusGetVideoRewardPanel.text = "x1";
                break;
            case 3:
                coin1GetVideoRewardPanel.SetActive(false);
                shieldGetVideoRewardPanel.SetActive(true);
                coin2GetVideoRewardPanel.SetActive(false);
                healGetVideoRewardPanel.SetActive(true);
                shieldBonusGetVideoRewardPanel.text = "x2";
                healBonusGetVideoRewardPanel.text = "x2";
                break;
            case 4:
                coin1GetVideoRewardPanel.SetActive(false);
                shieldGetVideoRewardPanel.SetActive(true);
                coin2GetVideoRewardPanel.SetActive(false);
                healGetVideoRewardPanel.SetActive(true);
                shieldBonusGetVideoRewardPanel.text = "x3";
                healBonusGetVideoRewardPanel.text = "x3";
                break;
        }

        // The bow preview is chosen through idBowBonusWatAdsBonusPanel indexed by the current
        // counter, then looked up in bowUI.
        GameObject bowBonus = Instantiate(bowUI[idBowBonusWatAdsBonusPanel[GameController.instance.countWatchAdsBonus]].character, bowParentGetVideoRewardPanel);
        // Resetting the scale and local position puts the preview at unit size on the parent's
        // origin.
        bowBonus.transform.localScale = Vector3.one;
        bowBonus.transform.localPosition = Vector3.zero;

        getVideoRewardPanel.SetActive(true);
    }

    public void PressedEquipGetVideoRewardPanel()
    {
        getVideoRewardPanel.SetActive(false);
        // The claim has already moved countWatchAdsBonus on, so the bow just won is the step before.
        GameController.instance.currentBow = bowUI[idBowBonusWatAdsBonusPanel[GameController.instance.countWatchAdsBonus - 1]].ID;
        // Saving under "CurBow" keeps the equipped bow after a restart.
        PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
        if (bowParentGetVideoRewardPanel.childCount > 0)
        {
            Destroy(bowParentGetVideoRewardPanel.GetChild(0).gameObject);
        }
        // Both equip and decline return home first and then reopen the bonus panel if it was open,
        // so the order of these calls matters.
        OnHome();
        if (isOpenWatchAdsPanel)
        {
            OnStartWatchAdsBonusPanel();
        }
    }
    public void PressedNoThanksGetVideoRewardPanel()
    {
        getVideoRewardPanel.SetActive(false);
        if (bowParentGetVideoRewardPanel.childCount > 0)
        {
            Destroy(bowParentGetVideoRewardPanel.GetChild(0).gameObject);
        }
        OnHome();
        if (isOpenWatchAdsPanel)
        {
            OnStartWatchAdsBonusPanel();
        }
    }
    #endregion

    /// <summary>
    /// Walks every descendant depth-first. Each Text found is lower-cased and replaced by the
    /// result of geten2ch, with module passed as the last argument and the two middle arguments
    /// empty.
    /// </summary>
    private void DeepFindChild(Transform root, String module)
    {
        foreach (Transform t in root)
        {
            Text tmpText = t.GetComponent<Text>();
            if (tmpText != null)
            {
                String enText = tmpText.text.ToLower();
                tmpText.text = geten2ch(enText, "", "", module);
            }
            DeepFindChild(t, module);
        }
    }

    public String geten2ch(String enstr, String module, String mode, String param)
    {
        // Each call creates a new AndroidJavaClass and calls its static "en2ch" with the four
        // strings in order, returning its string result.
        return new AndroidJavaClass("com.eldario.infa.u2jgame").CallStatic<String>("en2ch", enstr, module, mode, param);
    }

    public void yxlog(String logstr)
    {
        // Sends logstr to the Java "logDebug" static under the tag "UIManager", creating a new
        // AndroidJavaClass every call.
        new AndroidJavaClass("com.eldario.infa.u2jgame").CallStatic("logDebug", "UIManager", logstr);
    }

    /// <summary>
    /// goldCount is shown as given, prefixed with "+", and paid as a whole number.
    /// </summary>
    public void AddGold(string goldCount)
    {
        // The lose-game watch-ads view is hidden before the gold effect panel is shown.
        watchAdsLoseGame.SetActive(false);
        goldAddEffectGoldGift.text = "+" + goldCount;
        // int.Parse throws on text that is not an integer, such as "12.5". By then the label
        // already shows the text, but the panel has not been shown and no gold has been paid.
        RunEffectGold(int.Parse(goldCount), true);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        EffectGoldGiftPanel.SetActive(true);
        effectGoldGoldGift.Play();
    }
}
