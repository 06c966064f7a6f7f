/*
 * Fills the two store panels from Manager's bows and outfits. Each slot is a BowUI or AccessoryUI
 * under a group named after its page or its special kind, with child objects for its texts, images
 * and lock mask. Each slot is added to UIManager's bowUI or outfitUI list. Each special group then
 * gets an extra "Frame" child, and Scroller adds and fills a SuperScrollUI on the panel, with one
 * price and one dot per page. Slot IDs set here are the ones Commands' slot command looks up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bow store and the outfit store: their slots, grouped in pages of six as UIManager and
/// SuperScrollUI count them, then the special groups (VIP, starter pack, Noel, daily mission).
/// </summary>
public static class StoreBuilder
{
    /// <summary>
    /// This grey is used both for locked slots and as the scroller's colour for pages with no
    /// content.
    /// </summary>
    static readonly Color Locked = new Color(0.5f, 0.5f, 0.5f, 1f);

    // Outfit missions of the first two pages (IDs 1-12); the third page is bought with gold.
    static readonly (MissionToAchiveOutFit, int)[] Missions =
    {
        (MissionToAchiveOutFit.PlayGameNDays, 2), (MissionToAchiveOutFit.ShootNArrow, 30),
        (MissionToAchiveOutFit.HeadshotNTime, 5), (MissionToAchiveOutFit.KillNEnemy, 10),
        (MissionToAchiveOutFit.KillNBoss, 10), (MissionToAchiveOutFit.EarnGold, 500),
        (MissionToAchiveOutFit.PlayGameNDays, 5), (MissionToAchiveOutFit.ShootNArrow, 300),
        (MissionToAchiveOutFit.HeadshotNTime, 50), (MissionToAchiveOutFit.KillNEnemy, 100),
        (MissionToAchiveOutFit.KillNBoss, 30), (MissionToAchiveOutFit.EarnGold, 5000),
    };

    public static void Build(UIManager ui, Manager manager)
    {
        GameObject[] bows = manager.bows;
        Transform content = ui.contentBowStorePanel;
        // At most 35 bows are used, fewer if Manager has fewer.
        for (int id = 0; id < bows.Length && id < 35; id++)
        {
            // Bows 0 to 29 fall into Page0 to Page4 by integer division (bow 29 goes to Page4).
            // Bow 30 goes to Vip, 31 to Starter, 32 and 33 to Noel, and 34 to Daily.
            string group = id < 30 ? "Page" + id / 6 : id == 30 ? "Vip" : id == 31 ? "Starter" : id < 34 ? "Noel" : "Daily";
            Transform g = Wiring.Make<Transform>(content, group);
            BowUI b = Wiring.Make<BowUI>(g, "Bow" + id);
            // Bows from 30 up are special slots and sit on the lower row.
            Slot(b.gameObject, id, id >= 30);
            b.ID = id;
            BowScript script = bows[id].GetComponent<BowScript>();
            b.IDAnim = script.idAnim;
            b.isVipAccess = id == 30;
            b.isStarterPack = id == 31;
            b.isNoel = id == 32 || id == 33;
            b.isDailyMission = id == 34;
            b.shopSlotImg = b.GetComponent<Image>();
            b.nameBowTxt = Wiring.Make<Text>(b.transform, "Name");
            b.nameBowTxt.text = b.nameBow = bows[id].name;
            b.lockColor = b.lockColorTxt = Locked;
            b.unLockColor = b.unLockColorTxt = Color.white;
            // The bow's preview image is made under the canvas templates, not inside the slot.
            b.character = Wiring.Go(CanvasBuilder.Templates, "BowUI" + id, typeof(Image));
            b.pick = Wiring.Make<Transform>(b.transform, "Pick");
            b.mask = Wiring.Make<GameObject>(b.transform, "Mask");
            b.levelBowTxt = Wiring.Make<Text>(b.transform, "Level");
            b.pieceBowTxt = Wiring.Make<Text>(b.transform, "Piece");
            // The cast drops any fraction of the bow's damage.
            b.damage = (int)script.damage;
            b.range = script.range;
            ui.bowUI.Add(b);
        }
        // A special group holds one more child than its slots, which is how UIManager tells them apart.
        foreach (Transform g in content) if (!g.name.StartsWith("Page")) Wiring.Make<Transform>(g, "Frame");
        // The bow store gets six page prices, one for each of the five pages and one more.
        Scroller(ui.bowStorePanel, ui.infoObjBowStorePanel, content, false, new[] { 300, 600, 1000, 1500, 2000, 0 });

        content = ui.contentOutfitPanel;
        OutfitOfPlayer[] outfits = manager.outfitOfPlayers;
        // Outfit IDs start at 1 and index the array at ID - 1, up to 20 outfits.
        for (int id = 1; id <= outfits.Length && id <= 20; id++)
        {
            // Outfits 1 to 6 go to Page0, 7 to 12 to Page1 and 13 to 18 to Page2. Outfit 19 goes
            // to Vip and outfit 20 to Noel.
            string group = id <= 18 ? "Page" + (id - 1) / 6 : id == 19 ? "Vip" : "Noel";
            Transform g = Wiring.Make<Transform>(content, group);
            AccessoryUI a = Wiring.Make<AccessoryUI>(g, "Outfit" + id);
            Slot(a.gameObject, id - 1, id > 18);
            OufitController outfit = outfits[id - 1].outfit.GetComponent<OufitController>();
            a.ID = id;
            a.IDAnim = outfit.idAnim;
            a.isVipAccess = id == 19;
            a.isNoel = id == 20;
            // Only outfits 1 to 12 get a mission and a count. The others keep their defaults.
            if (id <= Missions.Length) (a.missionToAchiveOutFit, a.countMission) = Missions[id - 1];
            a.shopSlotImg = a.GetComponent<Image>();
            a.nameOutfitTxt = Wiring.Make<Text>(a.transform, "Name");
            a.nameOutfitTxt.text = a.nameOutfit = outfit.nameOutfit;
            a.lockColor = Locked;
            a.unLockColor = Color.white;
            a.character = Wiring.Make<Image>(a.transform, "Character").gameObject;
            Transform mission = Wiring.Make<Transform>(a.transform, "Mission");
            a.mission = Wiring.Make<Text>(mission, "MissionTxt");
            a.progressBar = Wiring.Make<Image>(mission, "Progress");
            // The mission box is shown for all page outfits 1 to 18, including 13 to 18, which
            // have no mission.
            mission.gameObject.SetActive(id <= 18);
            a.pick = Wiring.Make<Transform>(a.transform, "Pick");
            a.mask = Wiring.Make<GameObject>(a.transform, "Mask");
            a.levelOutfitTxt = Wiring.Make<Text>(a.transform, "Level");
            ui.outfitUI.Add(a);
        }
        // As with the bows, each special group gets one extra child.
        foreach (Transform g in content) if (!g.name.StartsWith("Page")) Wiring.Make<Transform>(g, "Frame");
        // The third outfit page costs 2000 gold, and the other entries are 0.
        Scroller(ui.outfitPanel, ui.infoObjOutfitPanel, content, true, new[] { 0, 0, 2000, 0 });
    }

    /// <summary>A slot: its image, and the "HetTenDep" button a press lands on; six to a row.</summary>
    static void Slot(GameObject slot, int index, bool special)
    {
        Wiring.Add(slot, typeof(Image));
        Wiring.Make<Image>(slot.transform, "Button").gameObject.tag = "HetTenDep";
        // Six columns are spaced 5 units apart, from x -12.5 to 12.5. Index 7 gives x -7.5. Page
        // slots sit at y 2 and special slots at y -6.
        slot.transform.position = new Vector3(-12.5f + 5f * (index % 6), special ? -6f : 2f, 0f);
    }

    /// <summary>The page scroller of a store panel; a page is one screen wide.</summary>
    static void Scroller(GameObject panel, GameObject infoObj, Transform content, bool isOutfit, int[] prices)
    {
        var s = (SuperScrollUI)Wiring.Add(panel, typeof(SuperScrollUI));
        // sizeX is the screen width, so a page is exactly one screen wide.
        Wiring.Set(s, "sizeX", Screen.width);
        Wiring.Set(s, "infoObj", infoObj);
        Wiring.Set(s, "isOutfit", isOutfit);
        Wiring.Set(s, "contentScroll", content.GetComponent<RectTransform>());
        Wiring.Set(s, "notContent", Locked);
        Wiring.Set(s, "isContent", Color.white);
        s.valueAccessory = prices;
        var dots = new Image[prices.Length];
        // One dot is made per price entry, all under a single "Dots" node of the panel.
        for (int i = 0; i < dots.Length; i++) dots[i] = Wiring.Make<Image>(Wiring.Node(panel.transform, "Dots"), "Dot" + i);
        Wiring.Set(s, "scrollHorizontal", dots);
        s.scroll = Wiring.Make<ScrollRect>(panel.transform, "Scroll");
        GameObject unlock = Wiring.Go(panel.transform, "Unlock", typeof(Image), typeof(Animator));
        Wiring.Set(s, "unlock", unlock);
        Wiring.Set(s, "valueUnlock", Wiring.Make<Text>(unlock.transform, "Price"));
        s.randomSpin = Wiring.Go(panel.transform, "RandomSpin", typeof(Image), typeof(TweenUI));
        // The random spin object starts hidden.
        s.randomSpin.SetActive(false);
        Wiring.Set(s, "listAccessoryLockeds", new List<GameObject>());
    }
}
