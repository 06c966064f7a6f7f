/*
 * Attaches a set of outfit sprites to a stick man by moving each part's transform under the
 * matching body bone held by AddOutfitStickMan. It also tints the skin, takes a helmet or extra hp
 * from the outfit, and sends the outfit name through a Java call. The stickMan field must be set
 * before any method here runs, since every method except DeactiveOutfitUI and DestroyOutfit reads
 * it. SetOutfit is the in-game path. SetOutfitUI is the menu path, which moves the sprites onto
 * the UI sorting layer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OufitController : MonoBehaviour
{
	/// <summary>
	/// Parts are reparented away from this object, so destroying this object alone would leave them
	/// in the scene; DestroyOutfit removes them one by one.
	/// </summary>
	public GameObject outfitUI;
	public string idAnim;
    public List<OutfitPart> outfitParts;
    public Color skin;
    public const string LAYER_NAME = "UI";


	[HideInInspector]
    public Transform stickMan;
    public string nameOutfit;
    public int hpAdded;

	public void SetOutfit()
	{
        // Each part goes under body[(int)bodyPart_StickMan], so the enum's numeric values must be
        // valid indices into that body array.
        for (int i = 0; i < outfitParts.Count; i++)
        {
			outfitParts[i].bodyPart.parent = stickMan.GetComponent<AddOutfitStickMan>().body[(int)outfitParts[i].bodyPart_StickMan].transform;

        }

        SetSkinStickMan();
        // The name is overwritten with the Java result, so a second call converts the already
        // converted text again.
        nameOutfit = geten2ch(nameOutfit);
    }

    /// <summary>
    /// Like SetOutfit but for menus: no skin tint, and the parts are moved onto the UI sorting
    /// layer.
    /// </summary>
    public void SetOutfitUI(int sortingOrderOffset)
    {
        AddOutfitStickMan addOutfitStickMan = stickMan.GetComponent<AddOutfitStickMan>();
        for (int i = 0; i < outfitParts.Count; i++)
        {
            outfitParts[i].bodyPart.parent = addOutfitStickMan.body[(int)outfitParts[i].bodyPart_StickMan].transform;
            outfitParts[i].sprite.sortingLayerName = LAYER_NAME;
            // The offset is added to the current order rather than assigned, so calling this twice
            // shifts the parts twice; for example, order 3 with offset 10 becomes 13, then 23.
            outfitParts[i].sprite.sortingOrder += sortingOrderOffset;
        }
        nameOutfit = geten2ch(nameOutfit);
    }

    public void DeactiveOutfitUI()
    {
        for (int i = 0; i < outfitParts.Count; i++)
        {
            outfitParts[i].bodyPart.gameObject.SetActive(false);
        }
    }

    public void DestroyOutfit()
    {
        for (int i = 0; i < outfitParts.Count; i++)
        {
            Destroy(outfitParts[i].bodyPart.gameObject);
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Moves every part back under the stick man's root transform. The parts are not destroyed, so
    /// they still hang off the stick man but no longer follow its bones.
    /// </summary>
    public void ReleaseOutfit()
    {
        for (int i = 0; i < outfitParts.Count; i++)
        {
            outfitParts[i].bodyPart.parent = stickMan;
        }
    }

    /// <summary>
    /// Only the first head part that carries a Rigidbody2D becomes the helmet; the return stops the
    /// search, so any later head parts are ignored.
    /// </summary>
    public void AddHelmet()
    {
        for (int i = 0; i < outfitParts.Count; i++)
        {
            if (outfitParts[i].bodyPart_StickMan == BodyPart_StickMan.Head)
            {
                if (outfitParts[i].bodyPart.GetComponent<Rigidbody2D>())
                {
                    stickMan.GetComponent<StickMan>().helmet = outfitParts[i].bodyPart.gameObject;
                    outfitParts[i].bodyPart.GetComponent<Helmet>().stickMan = stickMan.GetComponent<StickMan>();
                    return;
                }
            }
        }
    }

    public void AddHp()
    {
        // Adds on each call with no cap or reset, so it must run once per outfit applied.
        stickMan.GetComponent<StickMan>().hp += hpAdded;
    }

    public void SetSkinStickMan()
    {
        stickMan.GetComponent<AddOutfitStickMan>().SetSkinStickMan(skin);
    }

    public string geten2ch(string enstr)
    {
        // Calls the static Java method en2ch through AndroidJavaClass, passing three extra
        // arguments, and returns its string. It relies on the Android Java bridge at run time.
        return new AndroidJavaClass("com.yyxx.infa.u2jgame").CallStatic<string>("en2ch", enstr, "", "", "OufitController");
    }
}
/// <summary>
/// Serializable so each part can be filled in from the Inspector: the bone to attach to, the part's
/// transform and its renderer for sorting.
/// </summary>
[Serializable]
public class OutfitPart
{
    public BodyPart_StickMan bodyPart_StickMan;
    public Transform bodyPart;
    public SpriteRenderer sprite;
}
