/*
 * Runs the timed UI sequences of UIManager as coroutines. They fill a result panel with one random
 * bow preview and a row per entry of oldOutfitBlackLists, pick and pay out a gift box, ease fill
 * bars toward a target, and count score or gold text toward a new total. The gift steps share
 * fields: SetNextOutfitSpin sets rdBowCompleteBlackList and hides the back and spin-again buttons.
 * GiftSpin sets curGift and isRandomGift. GetRewardGiftSpin records giftRewarded, pays out and
 * shows the buttons again. The counters write the new totals and PlayerPrefs at once and only
 * animate the shown text afterwards.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
public partial class UIManager : MonoBehaviour
{
    /// <summary>
    /// Waits a quarter second, then, only when isRandom, resets and fills the result panel; each
    /// row pairs an outfit with the bow at the same index of oldBowBlackLists, so that list must be
    /// at least as long as oldOutfitBlackLists.
    /// </summary>
    IEnumerator SetNextOutfitSpin(bool isRandom)
    {
        yield return new WaitForSeconds(0.25f);
        if (isRandom)
        {
            OnStartBowStorePanel();
            spinAgain.SetActive(false);
            backCompleteBlackList.SetActive(false);
            // Only the first child is destroyed, which clears the preview left by an earlier call
            // before a new one is added below.
            if (bowCompleteBlackList.transform.childCount > 0)
            {
                Destroy(bowCompleteBlackList.transform.GetChild(0).gameObject);
            }

            // Range with int bounds excludes the upper one, so the index is 1 to 11 and bowUI
            // needs at least 12 entries; GetRewardGiftSpin reads this index later to unlock the
            // same bow.
            rdBowCompleteBlackList = UnityEngine.Random.Range(1, 12);

            coinCompleteBlackList.SetActive(false);
            bowCompleteBlackList.SetActive(true);
            yxlog("bowCompleteBlackList");
            DeepFindChild(bowCompleteBlackList.transform, "bowCompleteBlackList");

            Instantiate(bowUI[rdBowCompleteBlackList].character, bowCompleteBlackList.transform);


            completeBlackListPanel.SetActive(true);


            // Row layout by child index: under child 0 sit the outfit slot (0), the bow slot (1),
            // child 2 shown on every row but the last, and the name Text (3).
            for (int i = 0; i < oldOutfitBlackLists.Count; i++)
            {
                GameObject g = Instantiate(contentBlackList, contentCompleteBlackList);

                g.transform.GetChild(0).GetChild(0).GetComponent<AddOutfitStickMan>().SetSkinStickManUI(Manager.instance.outfitOfPlayers[oldOutfitBlackLists[i]].outfit.GetComponent<OufitController>().skin);
                Instantiate(Manager.instance.outfitOfPlayers[oldOutfitBlackLists[i]].outfit.GetComponent<OufitController>().outfitUI, g.transform.GetChild(0).GetChild(0));
                Instantiate(Manager.instance.bows[oldBowBlackLists[i]].GetComponent<BowScript>().bowUI, g.transform.GetChild(0).GetChild(1));

                if (i < oldOutfitBlackLists.Count - 1)
                {
                    g.transform.GetChild(0).GetChild(2).GetChild(0).transform.localScale = Vector3.one;
                    g.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
                }
                else
                {
                    // The last row instead starts SetEndBossDefeat one step after its own start;
                    // with 3 rows the rows start at 0, 0.25 and 0.5 s and this at 1.0 s.
                    StartCoroutine(g.GetComponent<BlackListUI>().SetEndBossDefeat((oldOutfitBlackLists.Count + 1) * 0.25f));
                }

                string outfitName = Manager.instance.outfitOfPlayers[oldOutfitBlackLists[i]].outfit.GetComponent<OufitController>().nameOutfit;
                g.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = geten2ch(outfitName, "", "", "nameOutfit");

                StartCoroutine(g.GetComponent<BlackListUI>().OnStartBlackList(0.25f * i));

            }
        }
    }
    /// <summary>
    /// Picks rd by weighted chance and highlights one gift box, then sets isRandomGift, which
    /// GetRewardGiftSpin clears.
    /// </summary>
    IEnumerator GiftSpin(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        rd = UnityEngine.Random.Range(minRd, maxRd);

        float probabilityRandom = UnityEngine.Random.Range(0f, 1f);

        // The thresholds split the roll into 4% for 24, 26% for 20, 28% for 21, 24% for 22 and 18%
        // for 23.
        if (probabilityRandom < 0.04f)
        {
            rd = 24;
        }
        else if (probabilityRandom < 0.3f)
        {
            rd = 20;
        }
        else if (probabilityRandom < 0.58f)
        {
            rd = 21;
        }
        else if (probabilityRandom < 0.82f)
        {
            rd = 22;
        }
        else
        {
            rd = 23;
        }
        // rd % 5 maps 20 to 24 onto slots 0 to 4; a result that matches a slot already rewarded,
        // other than 0, moves down by one, e.g. giftRewarded 3 turns 23 into 22.
        if (rd % 5 == giftRewarded && giftRewarded != 0)
        {
            rd--;
        }
        // The highlighted box depends only on giftRewarded: box 1 when it is 0, otherwise box 0.
        if (giftRewarded == 0)
        {
            curGift = 1;
        }
        else
        {
            curGift = 0;
        }

        gift[curGift % 5].gameObject.SetActive(true);
        // DOKill stops any running tween on the image first so it cannot overwrite the white
        // colour set next.
        gift[curGift % 5].GetComponent<Image>().DOKill();
        gift[curGift % 5].GetComponent<Image>().color = Color.white;
        isRandomGift = true;
    }
    /// <summary>
    /// Claims the highlighted box after two delays, 0.25 s and then 1.5 s for the colour tween, and
    /// ends by showing the buttons SetNextOutfitSpin hid.
    /// </summary>
    IEnumerator GetRewardGiftSpin()
    {
        isRandomGift = false;
        // Read before giftRewarded is overwritten on the next line; a negative value at this point
        // is what shows the spin-again button at the end.
        bool isSpinAgain = (giftRewarded < 0);
        giftRewarded = curGift % 5;
        yield return new WaitForSeconds(0.25f);
        gift[giftRewarded].GetComponent<TweenUI>().OnStartTweenColor();
        yield return new WaitForSeconds(1.5f);
        // Slots 0 to 3 pay goldBonus for that slot; slot 4 unlocks the bow previewed by
        // SetNextOutfitSpin while its panel is active, or else pays 200 gold.
        if (curGift % 5 < 4)
        {
            goldAddEffectGoldGift.text = "+" + goldBonus[curGift % 5];
            RunEffectGold(goldBonus[curGift % 5], true);
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            EffectGoldGiftPanel.SetActive(true);
            effectGoldGoldGift.Play();
        }
        else
        {
            if (bowCompleteBlackList.activeSelf)
            {
                GetBowUnlockBowStorePanel(bowUI[rdBowCompleteBlackList]);
            }
            else
            {
                goldAddEffectGoldGift.text = "+" + 200;
                RunEffectGold(200, true);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
                EffectGoldGiftPanel.SetActive(true);
                effectGoldGoldGift.Play();
            }

        }

        spinAgain.SetActive(isSpinAgain);
        backCompleteBlackList.SetActive(true);

        giftRewardedImg[giftRewarded].SetActive(true);
    }
    /// <summary>
    /// The four SetPersentLine coroutines share one scheme: set the bar to the start value, then
    /// add a seventh of the gap every 0.02 s, so it arrives in about 0.14 s; e.g. 0.2 to 0.9 steps
    /// by 0.1.
    /// </summary>
    IEnumerator SetPersentLine(float prevProgress, float progress)
    {
        progressDmgOutfit.fillAmount = prevProgress;
        int numberOfStep = 7;
        for (int i = 0; i < numberOfStep; i++)
        {
            // The clamp keeps a rising bar from passing the target through float rounding; when
            // the target is below the start, the first step already passes this test, so a falling
            // bar is set to the target at once.
            if (progressDmgOutfit.fillAmount + (progress - prevProgress) / numberOfStep > progress)
            {
                progressDmgOutfit.fillAmount = progress;
            }
            else
            {
                progressDmgOutfit.fillAmount += (progress - prevProgress) / numberOfStep;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }
    IEnumerator SetPersentLineHpOutfit(float prevProgress, float progress)
    {
        progressHpOutfit.fillAmount = prevProgress;
        int numberOfStep = 7;
        for (int i = 0; i < numberOfStep; i++)
        {
            if (progressHpOutfit.fillAmount + (progress - prevProgress) / numberOfStep > progress)
            {
                progressHpOutfit.fillAmount = progress;
            }
            else
            {
                progressHpOutfit.fillAmount += (progress - prevProgress) / numberOfStep;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }
    IEnumerator SetPersentLineBowStore(float start, float progress)
    {
        progressDmgBowStore.fillAmount = start;
        int numberOfStep = 7;
        for (int i = 0; i < numberOfStep; i++)
        {
            if (progressDmgBowStore.fillAmount + (progress - start) / numberOfStep > progress)
            {
                progressDmgBowStore.fillAmount = progress;
            }
            else
            {
                progressDmgBowStore.fillAmount += (progress - start) / numberOfStep;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }
    IEnumerator SetPersentLineHpBowStore(float start, float progress)
    {
        progressHpBowStore.fillAmount = start;
        int numberOfStep = 7;
        for (int i = 0; i < numberOfStep; i++)
        {
            if (progressHpBowStore.fillAmount + (progress - start) / numberOfStep > progress)
            {
                progressHpBowStore.fillAmount = progress;
            }
            else
            {
                progressHpBowStore.fillAmount += (progress - start) / numberOfStep;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }
    /// <summary>
    /// Raises the bar by 0.1 every 0.02 s until it reaches exp / expEnough, or full when exp is
    /// more than enough. It never lowers the bar.
    /// </summary>
    IEnumerator SetPersentLineBarModeCampainCoroutine(float expEnough)
    {
        while (progressBarModeCampainPanel.fillAmount < Mathf.Min(GameController.instance.exp / expEnough, 1f))
        {
            // Tests the unclamped ratio, so a last partial step lands exactly on it, e.g. 0.9 with
            // a ratio of 0.95 becomes 0.95; past a ratio of 1 the loop bound stops the bar at
            // full.
            if (progressBarModeCampainPanel.fillAmount + 0.1f > GameController.instance.exp / expEnough)
            {
                progressBarModeCampainPanel.fillAmount = GameController.instance.exp / expEnough;
            }
            else
            {
                progressBarModeCampainPanel.fillAmount += 0.1f;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }
    /// <summary>
    /// Commits the new score and best score to GameController and PlayerPrefs first, then counts
    /// the score text up from the old value every 0.025 s.
    /// </summary>
    public IEnumerator AddCoinToPlayer(int coinAdd)
    {
        int tempScore = GameController.instance.score;
        GameController.instance.score = GameController.instance.score + coinAdd;
        PlayerPrefs.SetInt("CurScore", GameController.instance.score);
        if (GameController.instance.bestScore < GameController.instance.score)
        {
            GameController.instance.bestScore = GameController.instance.score;
            PlayerPrefs.SetInt("BestScore", GameController.instance.score);
            UIManager.instance.SetBestScoreTxtMainPanel();
        }
        // Below 10 the text rises by one per tick; zero or a negative amount runs no tick, so the
        // text keeps the old value.
        if (coinAdd < 10)
        {
            for (int i = 0; i < coinAdd; i++)
            {
                yield return new WaitForSeconds(0.025f);
                tempScore++;
                SetScoreTxtModeCampain(tempScore);
            }
        }
        else
        {
            // Larger amounts take ten ticks: nine of coinAdd / 10 and a last one carrying the
            // remainder, e.g. 47 gives 4 nine times (36) then 11, ending exactly on 47.
            for (int i = 0; i < 10; i++)
            {
                yield return new WaitForSeconds(0.025f);
                if (i == 9)
                {
                    tempScore += coinAdd - (coinAdd / 10) * 9;
                }
                else
                {
                    tempScore += coinAdd / 10;
                }
                SetScoreTxtModeCampain(tempScore);

            }
        }
    }


    /// <summary>
    /// Works like AddCoinToPlayer but for gold and in both directions: the total and PlayerPrefs
    /// change first, and the text then counts toward the new value with a coin sound on each tick.
    /// </summary>
    public IEnumerator AddGoldToPlayer(int coinAdd)
    {
        int tempGold = GameController.instance.gold;
        GameController.instance.gold = GameController.instance.gold + coinAdd;
        // maxGold only grows, adding every gain and ignoring spending.
        if (coinAdd > 0)
        {
            GameController.instance.maxGold = GameController.instance.maxGold + coinAdd;
            PlayerPrefs.SetInt("MaxGold", GameController.instance.maxGold);
        }
        // Refreshes the unlock buttons of whichever store panel is open, checking the bow store
        // first.
        if (bowStorePanel.activeSelf)
        {
            bowStorePanel.GetComponent<SuperScrollUI>().SetUnlockBtn();
        }
        else if (outfitPanel.activeSelf)
        {
            outfitPanel.GetComponent<SuperScrollUI>().SetUnlockBtn();
        }

        PlayerPrefs.SetInt("Gold", GameController.instance.gold);
        // Mathf.Abs lets spending animate too: below 10, each tick moves one unit in the sign of
        // coinAdd.
        if (Mathf.Abs(coinAdd) < 10)
        {
            for (int i = 0; i < Mathf.Abs(coinAdd); i++)
            {

                yield return new WaitForSeconds(0.025f);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);
                tempGold += coinAdd > 0 ? 1 : -1;
                SetGoldTxtMainPanel(tempGold);

            }
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                yield return new WaitForSeconds(0.025f);

                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);


                // Integer division truncates toward zero, so the split also holds for negatives:
                // -47 gives -4 nine times (-36) and -11 last.
                if (i == 9)
                {
                    tempGold += coinAdd - (coinAdd / 10) * 9;
                }
                else
                {
                    tempGold += coinAdd / 10;
                }

                SetGoldTxtMainPanel(tempGold);

            }
        }

    }
}
