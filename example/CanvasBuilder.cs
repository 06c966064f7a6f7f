using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Canvas of the scene: every panel at the path the scripts look up, and an object for
/// every serialized field of UIManager, put on the panel its [Header] group (or its name) says.
/// </summary>
public static class CanvasBuilder
{
    // Panels whose object name is not the field name with a capital first letter.
    static readonly Dictionary<string, string> PanelNames = new Dictionary<string, string>
    {
        ["outfitPanel"] = "OutFitPanel", ["endLoseModeCampainPanel"] = "EndLoseGameModeCampainPanel",
        ["endWinModeCampainPanel"] = "EndWinGameModeCampainPanel", ["endgamePvPPanel"] = "EndGameModePvPPanel",
    };

    // The panel under which the fields of each [Header] group of UIManager sit.
    static readonly Dictionary<string, string> HeaderPanels = new Dictionary<string, string>
    {
        ["MainPanel"] = "MainPanel", ["TakePhoto"] = "TakePhotoPanel", ["BlackList"] = "BlackListPanel",
        ["Coin Store"] = "CoinStorePanel", ["SettingPanel"] = "SettingPanel", ["VipAccess Panel"] = "VipAccessPanel",
        ["OutfitPanel"] = "OutFitPanel", ["BowStorePanel"] = "BowStorePanel", ["ModeCampainPanel"] = "ModeCampainPanel",
        ["Mode2PlayerPanel"] = "Mode2PlayerPanel", ["EndLoseGameModeCampain"] = "EndLoseGameModeCampainPanel",
        ["EndWinGameModeCampain"] = "EndWinGameModeCampainPanel", ["Endgame ModePvP"] = "EndGameModePvPPanel",
        ["CompleteBlackList"] = "CompleteBlackListPanel", ["EffectGoldGift"] = "EffectGoldGiftPanel",
        ["Upgrade Panel"] = "UpgradeBowPanel", ["WatchAdsBonusPanel"] = "WatchAdsBonusPanel",
        ["GetVideoRewardPanel"] = "GetVideoRewardPanel", ["Skeleton Graphic"] = "GetNewWeaponPanel",
    };

    // Fields that sit elsewhere than their group ("" is the Canvas itself).
    static readonly Dictionary<string, string> Places = new Dictionary<string, string>
    {
        ["bgMainPanel"] = "", ["bgInGame"] = "", ["cloudImg1"] = "bgMainPanel", ["cloudImg2"] = "bgInGame",
        ["goldTxtMainPanel"] = "GoldPanel", ["goldMainPanel"] = "GoldPanel", ["goldEffectMainPanel"] = "GoldPanel",
        ["iconStarterPack"] = "MainPanel", ["iconNoelPack"] = "MainPanel", ["watchAdsBonusIcon"] = "MainPanel",
        ["nameBoss"] = "ModeCampainPanel/animBoss", ["healthBarModeCampainPanel"] = "ModeCampainPanel/animBoss", ["tay0"] = "ModeCampainPanel/animTutorial",
        ["tay1"] = "ModeCampainPanel/animTutorial", ["progressBarModeCampainPanel"] = "ModeCampainPanel/ProgressBar",
        ["newBowGetNewWeaponPanel"] = "GetNewWeaponPanel", ["newBowPanel"] = "GetNewWeaponPanel",
        ["effectNewBow"] = "GetNewWeaponPanel", ["nameNewWeapon"] = "GetNewWeaponPanel",
        ["nameNewOutfitNotiPanel"] = "GetNewWeaponPanel", ["animOutfit"] = "OutFitPanel",
        ["animEndWinGame"] = "EndWinGameModeCampainPanel", ["missionInfoCharOutfitPanel"] = "OutFitPanel/infoObjOutfitPanel",
        ["progressTxtInfoOutfitPanel"] = "OutFitPanel/infoObjOutfitPanel", ["progressInfoCharOutfitPanel"] = "OutFitPanel/infoObjOutfitPanel",
    };

    // Components the scripts look up on these objects besides the field's own type.
    static readonly Dictionary<string, Type[]> Extras = new Dictionary<string, Type[]>
    {
        ["goldPanel"] = new[] { typeof(Text) }, ["getNewWeaponPanel"] = new[] { typeof(AudioSource) },
        ["vipAccessPanel"] = new[] { typeof(VipAccessScroll) }, ["mode2PlayerPanel"] = new[] { typeof(Mode2PlayerController) },
        ["bgMainPanel"] = new[] { typeof(Image) }, ["bgInGame"] = new[] { typeof(Image) },
        ["animBoss"] = new[] { typeof(Animator), typeof(AudioSource) }, ["animTutorial"] = new[] { typeof(UIEffect) },
        ["infoObjOutfitPanel"] = new[] { typeof(InfoCharStoreUI) }, ["infoObjBowStorePanel"] = new[] { typeof(InfoCharStoreUI) },
        ["animBowSelectedBowStore"] = new[] { typeof(BowUIAnim) }, ["gift"] = new[] { typeof(Button), typeof(TweenUI) },
        ["btnTabWatchAdsBonusPanel"] = new[] { typeof(TweenUI) },
    };

    // Objects that a scene has switched off until the game shows them.
    static readonly HashSet<string> Hidden = new HashSet<string>
    {
        "bgInGame", "infoObjOutfitPanel", "infoObjBowStorePanel", "infoCharOutfitPanel", "infoCharBowStorePanel",
        "newBowPanel", "effectNewBow", "fxWin", "gift", "giftRewardedImg", "spinAgain", "animGetNewWeapon", "animBoss",
    };

    // Objects the scripts find by path.
    static readonly string[] Paths =
    {
        "MainPanel/VipAccess", "MainPanel/WatchAdsBonus", "MainPanel/Gift", "MainPanel/StarterPack",
        "MainPanel/Bottom/CoinStore", "BowStorePanel/Bottom/Ads", "OutFitPanel/Bottom/Ads", "SettingPanel/Bottom",
        "SettingPanel/Middle/VipAccess", "EndLoseGameModeCampainPanel/Bottom/Ads", "EndLoseGameModeCampainPanel/Share",
        "EndWinGameModeCampainPanel/Bottom/Ads", "EndGameModePvPPanel/Bottom/Share",
    };

    static readonly Dictionary<string, int> Counts = new Dictionary<string, int>
    {
        ["cloudImg1"] = 2, ["cloudImg2"] = 2, ["soundSettingPanel"] = 2, ["musicSettingPanel"] = 2,
        ["playerTakePhoto"] = 1, ["skinStickManEndWinGameModeCampain"] = 1,
    };

    public static Transform Canvas, Templates;

    /// <summary>Builds the Canvas (inactive) and wires ui; world objects go under world.</summary>
    public static GameObject Build(UIManager ui, Transform world, Manager manager)
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.SetActive(false);
        canvas.AddComponent<UIEffect>();
        Canvas = canvas.transform;
        ui.canvas = Canvas;
        Templates = Wiring.Make<Transform>(Canvas, "Templates");
        Templates.gameObject.SetActive(false);

        Dictionary<FieldInfo, string> headers = Headers(typeof(UIManager));
        foreach (var f in headers.Where(h => h.Value == "Panel").Select(h => h.Key))
        {
            var panel = Wiring.Make<GameObject>(Canvas, PanelNames.TryGetValue(f.Name, out var n) ? n : char.ToUpper(f.Name[0]) + f.Name.Substring(1));
            f.SetValue(ui, panel);
            if (f.Name != "mainPanel" && f.Name != "goldPanel") panel.SetActive(false);
        }
        foreach (string path in Paths) Wiring.Node(Canvas, path);
        // The boss banner: its child 0 is the flash shown while the boss jumps in.
        Wiring.Node(Canvas, "ModeCampainPanel/animBoss/Appear");
        // The panels' own animators, and the objects the scripts walk by child index.
        ui.vipAccessAnim = Wiring.Make<Animator>(Canvas, "VipAccessPanel");
        ui.takePhotoAnim = Wiring.Make<Animator>(Canvas, "TakePhotoPanel");
        ui.endgamePvPAnim = Wiring.Make<Animator>(Canvas, "EndGameModePvPPanel");
        ui.contentVipAccess = Wiring.Make<RectTransform>(Wiring.Node(Canvas, "VipAccessPanel"), "contentVipAccess");
        string[] cards = { "Armor", "DailyGift", "Money", "RemoveAds" };
        for (int i = 0; i < cards.Length; i++)
            Wiring.Make<TweenUI>(ui.contentVipAccess, cards[i]).GetComponent<RectTransform>().anchoredPosition = new Vector2(581 * i, 0);
        ui.contentWatchAdsBonusPanel = Wiring.Make<Transform>(Wiring.Node(Canvas, "WatchAdsBonusPanel"), "contentWatchAdsBonusPanel");
        for (int i = 0; i < 5; i++) Wiring.Make<Transform>(ui.contentWatchAdsBonusPanel, "Step" + i);
        ui.contentBlackList = BlackListRow();
        ui.colorLevelUpgrade = new[] { Color.white, new Color(0.3f, 1f, 0.3f, 1f), new Color(0.3f, 0.6f, 1f, 1f), new Color(0.8f, 0.3f, 1f, 1f) };
        ui.enoughUpgrade = ui.canUpgrade = Color.white;
        ui.notCanUpgrade = new Color(1f, 1f, 1f, 0.3f);
        ui.useColorOutfitPanel = new Color(0.3f, 1f, 0.3f, 1f);
        Wiring.Set(ui, "goldBonus", new[] { 50, 100, 150, 300 });
        Wiring.Set(ui, "minRd", 20);
        Wiring.Set(ui, "maxRd", 25);

        Wiring.AutoWire(ui, f => Place(f, headers[f], world), f => Counts.TryGetValue(f.Name, out int n) ? n : 5);
        foreach (FieldInfo f in Wiring.Fields(typeof(UIManager)))
            foreach (object v in f.GetValue(ui) is Array a ? a.Cast<object>() : new[] { f.GetValue(ui) })
                if (v is Component || v is GameObject)
                {
                    GameObject go = v is Component c ? c.gameObject : (GameObject)v;
                    if (Extras.TryGetValue(f.Name, out Type[] types)) foreach (Type t in types) Wiring.Add(go, t);
                    if (Hidden.Contains(f.Name)) go.SetActive(false);
                }
        ui.goldMainPanel.position = new Vector3(-15f, 9f, 0f);
        ui.item.position = new Vector3(-14f, -8f, 0f);
        // The tutorial is a hand animation; this line stands in for it on the screen.
        Wiring.Make<Text>(ui.animTutorial.transform, "Hand").text = "drag to aim, release to shoot";
        StoreBuilder.Build(ui, manager);
        return canvas;
    }

    /// <summary>Where a field of UIManager goes: the Canvas path its group or name gives.</summary>
    static Transform Place(FieldInfo f, string header, Transform world)
    {
        string name = f.Name;
        if (name == "curOutfitSelectedOutfitPanel") return null;
        if (name.Contains("HintFire")) return world;
        if (header == "ModeCampainPanel" && (name.Contains("Heal") || name.Contains("Shield"))) return Wiring.Node(Canvas, "ModeCampainPanel/item");
        if (header == "VipAccess Panel" && (name.StartsWith("outerGlow") || name.StartsWith("info")))
            return Wiring.Node(Canvas, "VipAccessPanel/contentVipAccess/" + name.Replace("outerGlow", "").Replace("info", ""));
        if (Places.TryGetValue(name, out string path) || header != null && HeaderPanels.TryGetValue(header, out path)) return Wiring.Node(Canvas, path);
        return Canvas;
    }

    /// <summary>Each serialized field with the [Header] group it falls in (null before the first).</summary>
    public static Dictionary<FieldInfo, string> Headers(Type type)
    {
        var result = new Dictionary<FieldInfo, string>();
        string header = null;
        foreach (FieldInfo f in Wiring.Fields(type))
        {
            var h = f.CustomAttributes.FirstOrDefault(a => a.AttributeType.Name == "HeaderAttribute");
            if (h != null) header = (string)h.ConstructorArguments[0].Value;
            result[f] = header;
        }
        return result;
    }

    /// <summary>
    /// A row of the boss roster, as BlackListPanel and the range-complete panel copy it: the row
    /// holds the skin (0), the bow (1), the beaten mark (2, with the mark at 0) and the name (3).
    /// </summary>
    static GameObject BlackListRow()
    {
        GameObject row = Wiring.Go(Templates, "BlackListRow", typeof(AudioSource));
        Transform inner = Wiring.Make<Transform>(row.transform, "Row");
        Wiring.AutoWire(Wiring.Make<AddOutfitStickMan>(inner, "Skin"), f => null, f => 0);
        Wiring.Make<Transform>(inner, "Bow");
        var mark = Wiring.Make<RectTransform>(Wiring.Make<Transform>(inner, "Beaten"), "Mark");
        Wiring.Make<Text>(inner, "Name");
        BlackListUI ui = row.AddComponent<BlackListUI>();
        ui.defeatRect = mark;
        ui.anim = row.AddComponent<Animator>();
        return row;
    }
}
