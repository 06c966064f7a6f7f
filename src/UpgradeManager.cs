/*
 * Keeps per-item upgrade levels for outfits and bows, loaded from PlayerPrefsX in Start and padded
 * to the catalogue sizes in GameController, plus bow piece counts held only in memory. UpgradeBow
 * spends pieces and trims matching entries from UIManager.bowUnlockeds; both upgrades save their
 * level arrays at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    public static UpgradeManager instance;
    public int[] outfitLevel;
    public int[] bowLevel;
    public int[] bowPiece;
    /// <summary>
    /// The first instance becomes the shared one; later instances leave it unchanged.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start()
    {
        bowPiece = new int[GameController.instance.bows.Length];
        outfitLevel = PlayerPrefsX.GetIntArray("OutfitLevel");

        // A saved array shorter than the current catalogue is extended with zeros, keeping the
        // levels already earned.
        if (outfitLevel.Length < GameController.instance.outfitOfPlayers.Length)
        {
            System.Array.Resize(ref outfitLevel, GameController.instance.outfitOfPlayers.Length);
            PlayerPrefsX.SetIntArray("OutfitLevel", outfitLevel);
        }

        bowLevel = PlayerPrefsX.GetIntArray("BowLevel");

        if (bowLevel.Length < GameController.instance.bows.Length)
        {
            System.Array.Resize(ref bowLevel, GameController.instance.bows.Length);
            PlayerPrefsX.SetIntArray("BowLevel", bowLevel);
        }


    }
    /// <summary>
    /// Costs (level + 1) * 3 pieces, e.g. 3 at level 0 and 9 at level 2, and removes up to that
    /// many entries equal to ID from bowUnlockeds.
    /// </summary>
    public void UpgradeBow(int ID)
    {
        int pieceReduce = (bowLevel[ID] + 1) * 3;

        bowPiece[ID] = bowPiece[ID] - pieceReduce;
        bowLevel[ID]++;

        PlayerPrefsX.SetIntArray("BowLevel", bowLevel);

        List<int> removeBowUnlocked = new List<int>();
        for (int i = 0; i < UIManager.instance.bowUnlockeds.Count; i++)
        {
            if (pieceReduce == 0)
            {
                break;
            }
            if (UIManager.instance.bowUnlockeds[i] == ID)
            {
                removeBowUnlocked.Add(i);
                pieceReduce--;
            }
        }
        // Indices were collected in ascending order, so removing from the last one keeps the
        // earlier ones valid.
        for (int i = removeBowUnlocked.Count; i > 0; i--)
        {
            UIManager.instance.bowUnlockeds.RemoveAt(removeBowUnlocked[i - 1]);
        }
        PlayerPrefsX.SetIntArray("BowUnlocked", UIManager.instance.bowUnlockeds.ToArray());
    }
    public void UpgradeOutfit(int ID)
    {
        outfitLevel[ID]++;
        PlayerPrefsX.SetIntArray("OutfitLevel", outfitLevel);
    }
}
