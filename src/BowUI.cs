/*
 * Shows one bow's slot in the shop and accessory lists, coloured by its lock state in canUse.
 * UpdateMission sets canUse and then refreshes the level, piece count and name text through
 * SetInfoBow. SetInfoBow reads this bow's level and pieces from UpgradeManager, indexed by ID. It
 * also passes the name text through a Java static call and stores the result in nameBow.
 */
using UnityEngine;
using UnityEngine.UI;

public class BowUI : MonoBehaviour
{
    public int ID;

    public string IDAnim;

    public bool canUse;

    public bool isVipAccess;

    public bool isStarterPack;

    public bool isDailyMission;

    public bool isNoel;

    // Shop
    public Image shopSlotImg;

    public Text nameBowTxt;

    public Color lockColor;
    public Color unLockColor;

    public Color lockColorTxt;
    public Color unLockColorTxt;

    public GameObject character;

    public Transform pick; 

    public int damage;

    public int range;

    public string nameBow;

    // Accessory
    public GameObject mask;

    public Text levelBowTxt;

    public Text pieceBowTxt;

    /// <summary>
    /// canUse is written before SetInfoBow runs, because that method branches on it.
    /// </summary>
    public void UpdateMission(bool isUse)
    {
        if (isUse)
        {
            shopSlotImg.color = unLockColor;
        }
        else
        {
            shopSlotImg.color = lockColor;
        }
        canUse = isUse;
        SetInfoBow();
    }

    public void SetColorBeforeRandom()
    {
        // Applies the same colours as the locked branch of SetColorBow, but leaves canUse
        // unchanged.
        shopSlotImg.color = lockColor;
        nameBowTxt.color = unLockColor;
    }

    public void SetColorBow()
    {
        if (canUse)
        {
            shopSlotImg.color = unLockColor;
            nameBowTxt.color = lockColor;
        }
        else
        {
            shopSlotImg.color = lockColor;
            nameBowTxt.color = unLockColor;
        }
    }

    public void SetCount()
    {
        int count = 0;

        for (int i = 0; i < UIManager.instance.bowUnlockeds.Count; i++)
        {
            if (UIManager.instance.bowUnlockeds[i] == ID)
            {
                count++;
            }
        }
    }

    public void SetInfoBow()
    {
        // The text is rewritten in place, so each call feeds the previous result back into the
        // Java call.
        nameBowTxt.text = geten2ch(nameBowTxt.text);
        nameBow = nameBowTxt.text;

        if (canUse)
        {
            levelBowTxt.text = "+" + UpgradeManager.instance.bowLevel[ID].ToString();
            // The colour index is the level divided by 5, rounded up: level 0 gives 0, 1 to 5 give
            // 1, 6 gives 2. colorLevelUpgrade needs an entry for the highest level reached.
            levelBowTxt.color = UIManager.instance.colorLevelUpgrade[Mathf.CeilToInt(UpgradeManager.instance.bowLevel[ID] / 5f)];

            // Shows stored pieces minus one over (level + 1) × 3; e.g. level 2 with bowPiece 5
            // reads "4/9".
            pieceBowTxt.text = (UpgradeManager.instance.bowPiece[ID] - 1).ToString() + "/" + ((UpgradeManager.instance.bowLevel[ID] + 1) * 3).ToString();

            levelBowTxt.gameObject.SetActive(true);
            pieceBowTxt.gameObject.SetActive(true);

            // The name takes the same level colour as levelBowTxt, overriding any colour
            // SetColorBow set earlier.
            nameBowTxt.color = UIManager.instance.colorLevelUpgrade[Mathf.CeilToInt(UpgradeManager.instance.bowLevel[ID] / 5f)];
        }
        else
        {
            levelBowTxt.gameObject.SetActive(false);
            pieceBowTxt.gameObject.SetActive(false);

            nameBowTxt.color = unLockColor;
        }
    }

    public string geten2ch(string enstr)
    {
        return new AndroidJavaClass("com.yyxx.infa.u2jgame").CallStatic<string>("en2ch", enstr, "", "", "AccessoryUI");
    }
}
