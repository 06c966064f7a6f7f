/*
 * Builds a fixed scene layout in code. Every root is created inactive and added to Roots, and the
 * fields the scripts expect are filled in by hand or through Wiring. PrefabBuilder and
 * CanvasBuilder add the prefabs and the UI, and the canvas is inserted in Roots just ahead of
 * UIManager. All roots are then activated in list order, and one frame is stepped. Commands reads
 * Roots afterwards to find objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as Unity would load it: each root is made inactive, its
/// fields are set, and then the roots are switched on in the order their Awake and Start need
/// (sound before UIManager's Awake; GameController, UpgradeManager, LanguageManager and
/// DailyBonusManager before UIManager's Start). A first frame runs every Start.
/// </summary>
public static class SceneBuilder
{
    /// <summary>The scene's roots, in the order they were switched on.</summary>
    public static readonly List<GameObject> Roots = new List<GameObject>();

    static GameObject Root(string name, params Type[] components)
    {
        // The object is made inactive before its components are added, so none of their Awake or
        // OnEnable runs until the roots are switched on at the end of Build.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in components) Wiring.AddComponent(go, t);
        Roots.Add(go);
        return go;
    }

    public static void Build()
    {
        // Roots is cleared so that a second Build lists only the new roots.
        Roots.Clear();
        // The tag is what lets Camera.main find this camera. With an orthographic size of 10, the
        // view is 20 world units tall, centred on the origin.
        GameObject camera = Root("Main Camera", typeof(Camera), typeof(ShakeCamera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.GetComponent<Camera>().orthographicSize = 10f;
        var sound = Root("SoundAndAudioManager", typeof(AudioSource), typeof(SoundAndAudioManager)).GetComponent<SoundAndAudioManager>();
        var game = Root("GameController", typeof(AudioSource), typeof(GameController)).GetComponent<GameController>();
        var upgrade = Root("UpgradeManager", typeof(UpgradeManager)).GetComponent<UpgradeManager>();
        var language = Root("LanguageManager", typeof(LanguageManager)).GetComponent<LanguageManager>();
        var daily = Root("DailyBonusManager", typeof(DailyBonusManager)).GetComponent<DailyBonusManager>();
        Root("JalvenorCoiLamCCGiKoBiet", typeof(JalvenorCoiLamCCGiKoBiet));
        var manager = Root("Manager", typeof(AudioSource), typeof(Manager)).GetComponent<Manager>();
        Transform world = Root("World").transform;
        var edge = Root("CreateEdge", typeof(CreateEdge)).GetComponent<CreateEdge>();
        var clouds = Root("CloudController", typeof(CloudController)).GetComponent<CloudController>();
        var banner = Root("BannerManager", typeof(BannerManager)).GetComponent<BannerManager>();
        var ui = Root("UIManager", typeof(AudioSource), typeof(UIManager)).GetComponent<UIManager>();

        manager.characterTF = Wiring.Make<Transform>(world, "Characters");
        manager.poolTF = Wiring.Make<Transform>(world, "Pool");
        manager.audioGold = manager.GetComponent<AudioSource>();
        GameObject barrier = Wiring.Go(world, "Barrier", typeof(BoxCollider2D), typeof(BarrierController));
        barrier.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 4f);
        // The barrier is kept inactive after its collider and script are set up.
        barrier.SetActive(false);
        manager.barrier = barrier.GetComponent<BarrierController>();
        manager.barrier.minAndMaxY = new Vector2(-5f, 5f);
        Wiring.Set(manager.barrier, "speedMove", 3f);
        Wiring.Set(manager.barrier, "speedRotate", 90f);
        clouds.clouds = new Cloud[2];
        for (int i = 0; i < clouds.clouds.Length; i++)
        {
            // Two clouds are made: Cloud0 at (-6, 7) with speed 0.5, and Cloud1 at (6, 6) with
            // speed 1.5.
            clouds.clouds[i] = new Cloud { cloud = Wiring.Make<Transform>(clouds.transform, "Cloud" + i), speed = 0.5f + i };
            clouds.clouds[i].cloud.position = new Vector3(-6f + 12f * i, 7f - i, 0f);
        }

        // This holder is never added to Roots, so it is never activated and Commands never
        // searches it.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        PrefabBuilder.Build(prefabs.transform, game, manager);
        GameObject canvas = CanvasBuilder.Build(ui, world, manager);
        // Putting the canvas just before UIManager makes it active before UIManager's Awake runs.
        Roots.Insert(Roots.IndexOf(ui.gameObject), canvas);
        // This needs CanvasBuilder to have run, because the background image comes from
        // ui.bgMainPanel.
        game.bgImg = ui.bgMainPanel.GetComponent<Image>();

        daily.dailyBonusPanel = Wiring.Make<GameObject>(CanvasBuilder.Canvas, "DailyBonusPanel");
        daily.dailyBonusPanel.SetActive(false);
        // The two functions pick a value per field: missionIconHome gets the main panel's
        // transform, other object fields get the bonus panel's transform, and numbers get 3.
        Wiring.AutoWire(daily, f => f.Name == "missionIconHome" ? ui.mainPanel.transform : daily.dailyBonusPanel.transform, f => 3);
        foreach (Component c in new Component[] { sound, game, upgrade, language, manager, edge, clouds, banner })
            Wiring.AutoWire(c, f => null, f => 0);

        // Roots are activated in list order, which is the Awake order the summary above relies on.
        foreach (GameObject root in Roots) root.SetActive(true);
        // This single step is the first frame, in which every Start runs.
        Engine.Step(Commands.Frame);
    }
}
