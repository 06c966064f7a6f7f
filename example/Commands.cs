/*
 * Drives the built scene from text lines, one command per line. Run splits a line into words and
 * sends it to Tap, Slot, Drag, a wait or Screen. Each command then advances the engine by whole
 * frames through Frames, so its effects are in place when the next line runs. Tap and Parse find
 * components and objects by walking SceneBuilder.Roots, so SceneBuilder.Build must have run first.
 * Tap refusals and the Screen listing go to Out. A command that fails is reported on standard
 * error with its line, and the script goes on with the next line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The typed commands: what a player's finger, the ad SDK or an animation event would do to
/// the running scene, each followed by the frames it takes.
/// </summary>
public static class Commands
{
    /// <summary>
    /// One frame of simulated time. Frames steps the engine by this fixed amount, never by real
    /// elapsed time, so a script gives the same frame count on every run.
    /// </summary>
    public const float Frame = 1f / 60f;
    /// <summary>
    /// Tap refusals and Screen listings are written here, so a caller can swap in another writer.
    /// Errors from Run still go to Console.Error.
    /// </summary>
    public static TextWriter Out = Console.Out;

    // Handlers whose button the scene dims (raycastTarget off) to refuse a tap, and that button.
    static readonly Dictionary<string, string> Buttons = new Dictionary<string, string>
    {
        ["UIManager.PressedUpgraBowBowStore"] = "upgradeBtnBowStore",
        ["UIManager.PressedUpgradeOutfitStore"] = "upgradeBtnOutfitStore",
        ["UIManager.PressedHealBtnModeCampain"] = "healImgModeCampainPanel",
        ["UIManager.PressedShieldBtnModeCampain"] = "shieldImgModeCampainPanel",
        ["UIManager.PressedGiftBtnMainPanel"] = "giftMainPanel",
        ["UIManager.PressedWatchAdsBonusBtn"] = "raycastWatchAdsBonusPanel",
        ["SuperScrollUI.PressedUnlockBowBtn"] = "unlock",
    };

    /// <summary>
    /// A count of zero or less steps nothing.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step(Frame);
    }

    public static void Run(string line)
    {
        // A null separator array splits on any whitespace, and empty entries are dropped, so runs
        // of spaces and tabs count as one break. A blank line gives no words and is skipped.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // A line whose first word begins with # is a comment, whether or not a space follows the
        // #.
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                // Everything after the target is joined back with single spaces into the one
                // argument, so an object name with spaces can be passed. Runs of spaces inside it
                // collapse to one. A tap with no target indexes past w and is reported by the
                // catch below.
                case "tap": Tap(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); break;
                // Any word other than "outfit" selects the bow store.
                case "slot": Slot(w[1] == "outfit", int.Parse(w[2])); break;
                // The four numbers are taken as screen points, the same space Input.SetMouse and
                // the pointer events use.
                case "drag": Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4]))); break;
                // Seconds become frames by times 60 and rounding: "wait 0.5" gives 30 frames and
                // "wait 0.01" gives 1 (0.6 rounds up). "wait 0.005" gives 0, because Math.Round
                // sends 0.3 to 0.
                case "wait": Frames((int)Math.Round(F(w[1]) * 60)); break;
                case "screen": Screen(); break;
                default: throw new ArgumentException("unknown command");
            }
        }
        catch (Exception e)
        {
            // Only the message is printed, not the stack. Any frames a command stepped before it
            // threw stay stepped.
            Console.Error.WriteLine($"{line}: {e.Message}");
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on every machine, and "0,5" fails.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>The first active, enabled component of that type in the scene.</summary>
    static Component Find(Type type)
    {
        // Roots are searched in the order they were switched on, depth first, and the first match
        // wins.
        foreach (GameObject root in SceneBuilder.Roots)
        {
            Component c = Find(root.transform, type);
            if (c != null) return c;
        }
        return null;
    }

    static Component Find(Transform t, Type type)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeInHierarchy) return null;
        Component c = Wiring.Component(t.gameObject, type);
        // A disabled Behaviour is passed over, but its children are still searched. Components
        // that are not Behaviours, such as Transform, have no enabled flag and always match.
        if (c != null && (!(c is Behaviour b) || b.enabled)) return c;
        foreach (Transform child in t)
            if ((c = Find(child, type)) != null) return c;
        return null;
    }

    /// <summary>
    /// Unlike Find by type, this ignores whether objects are active, so a hidden object can still
    /// be passed as an argument. The first exact name match, depth first over the roots, is
    /// returned.
    /// </summary>
    static GameObject FindObject(string name)
    {
        foreach (GameObject root in SceneBuilder.Roots)
        {
            Transform found = Find(root.transform, name);
            if (found != null) return found.gameObject;
        }
        return null;
    }

    static Transform Find(Transform t, string name)
    {
        if (t.gameObject.name == name) return t;
        foreach (Transform child in t)
        {
            Transform found = Find(child, name);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>Runs Class.Method on the active component of that class, as its button would.</summary>
    static void Tap(string target, string arg)
    {
        // The last dot splits the target, so a class name that itself contains dots keeps them.
        int dot = target.LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("expected Class.Method");
        // Only the assembly that holds UIManager is searched for the class.
        Type type = typeof(UIManager).Assembly.GetType(target.Substring(0, dot))
            ?? throw new ArgumentException("no class " + target.Substring(0, dot));
        Component c = Find(type) ?? throw new ArgumentException("no active " + type.Name);
        // Public and private instance methods both count. The match needs the same name and zero
        // parameters when no argument was given, or exactly one otherwise. If several overloads
        // fit, the first one GetMethods returns is used.
        MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(x => x.Name == target.Substring(dot + 1) && x.GetParameters().Length == (arg == null ? 0 : 1))
            ?? throw new ArgumentException("no method " + target.Substring(dot + 1) + (arg == null ? " without argument" : " with one argument"));
        // Only the listed handlers are checked. The button field may hold a Graphic or a
        // GameObject that carries one. The tap is refused when there is none, when it is inactive
        // in the hierarchy, or when raycastTarget is off.
        if (Buttons.TryGetValue(target, out string field))
        {
            object button = Wiring.Get(c, field);
            Graphic g = button as Graphic ?? (button as GameObject)?.GetComponent<Graphic>();
            if (g == null || !g.gameObject.activeInHierarchy || !g.raycastTarget)
            {
                Out.WriteLine($"{target}: its button takes no tap now");
                // A refused tap still spends one frame, so a script's timing does not depend on
                // whether the tap was taken.
                Frames(1);
                return;
            }
        }
        // The argument is converted to the type of the method's single parameter. A parse failure
        // throws before the method runs.
        object[] args = arg == null ? null : new[] { Parse(arg, m.GetParameters()[0].ParameterType) };
        try
        {
            // Calling an iterator method only builds the enumerator, and none of its body runs.
            // Starting it as a coroutine on the same component makes the body run over the
            // following frames.
            if (m.Invoke(c, args) is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown inside the handler is logged with its inner exception, not
            // rethrown. The frame below still steps and the script continues.
            Debug.LogException(e.InnerException ?? e);
        }
        Frames(1);
    }

    static object Parse(string arg, Type t)
    {
        // Strings, numbers, bools and enums are parsed from the text. Any other type is read as
        // the name of a scene object.
        if (t == typeof(string)) return arg;
        if (t == typeof(int)) return int.Parse(arg, CultureInfo.InvariantCulture);
        if (t == typeof(float)) return F(arg);
        // bool.Parse takes "true" or "false" in any letter case.
        if (t == typeof(bool)) return bool.Parse(arg);
        // Enum.Parse accepts a member name, matched with case, or a number.
        if (t.IsEnum) return Enum.Parse(t, arg);
        GameObject go = FindObject(arg) ?? throw new ArgumentException("no object " + arg);
        // Transform and its subclasses get the object's transform, and any other type gets that
        // component of the object.
        return t == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(t) ? go.transform : (object)Wiring.Component(go, t);
    }

    /// <summary>
    /// Presses and releases a store slot on the open store, as a finger would: the press lands on
    /// the slot's "HetTenDep" button (OnPointerDown), and SuperScrollUI.Update takes the release
    /// near the press point as a tap.
    /// </summary>
    static void Slot(bool outfit, int id)
    {
        var scroll = (SuperScrollUI)Find(typeof(SuperScrollUI));
        // The first active, enabled SuperScrollUI must be the store of the requested kind: "slot
        // outfit 3" fails while the bow store is open.
        if (scroll == null || (bool)Wiring.Get(scroll, "isOutfit") != outfit) throw new ArgumentException("that store is not open");
        // Bow slots are numbered from 0 and outfit slots from 1, matching the IDs StoreBuilder
        // gives them. List.Find gives null when no slot has the ID.
        Component slot = outfit ? (Component)UIManager.instance.outfitUI.Find(a => a.ID == id) : UIManager.instance.bowUI.Find(b => b.ID == id);
        if (slot == null) throw new ArgumentException("no slot " + id);
        // Only direct children of the slot are checked for the tag. First throws when none carries
        // it.
        GameObject button = slot.transform.Cast<Transform>().First(t => t.gameObject.CompareTag("HetTenDep")).gameObject;
        // Press and release use the same point, so the release is at distance zero from the press.
        Vector3 point = Camera.main.WorldToScreenPoint(slot.transform.position);
        var e = new PointerEventData { position = point, pointerCurrentRaycast = new RaycastResult { gameObject = button } };
        // The mouse state is set before each pointer call, and one frame passes between press and
        // release. This way the store's Update sees the button held, and then let go.
        Input.SetMouse(point, true);
        scroll.OnPointerDown(e);
        Frames(1);
        Input.SetMouse(point, false);
        scroll.OnPointerUp(e);
        Frames(1);
    }

    /// <summary>
    /// Presses at a, moves to b over half a second, releases. On an open store the drag also
    /// scrolls its pages, as the store's ScrollRect would.
    /// </summary>
    static void Drag(Vector2 a, Vector2 b)
    {
        var scroll = (SuperScrollUI)Find(typeof(SuperScrollUI));
        // A store whose ScrollRect is disabled is treated as absent, so the drag only moves the
        // mouse.
        if (scroll != null && !scroll.scroll.enabled) scroll = null;
        var e = scroll == null ? null : new PointerEventData { position = a, pointerCurrentRaycast = new RaycastResult { gameObject = scroll.gameObject } };
        Input.SetMouse(a, true);
        if (e != null) scroll.OnPointerDown(e);
        Frames(1);
        Vector2 last = a;
        // Thirty move frames make the half second. With the press frame and the release frame, a
        // drag spends 32 frames in all.
        for (int i = 1; i <= 30; i++)
        {
            Vector2 p = Vector2.Lerp(a, b, i / 30f);
            if (e != null)
            {
                var content = (RectTransform)Wiring.Get(scroll, "contentScroll");
                // The store content moves only along x, by each step's change. Going from x 100 to
                // x 400 moves it 10 units a frame and 300 in all, and any y movement is ignored.
                content.anchoredPosition += new Vector2(p.x - last.x, 0f);
                scroll.OnValueScrollChanged();
            }
            last = p;
            Input.SetMouse(p, true);
            Frames(1);
        }
        Input.SetMouse(b, false);
        if (e != null) scroll.OnPointerUp(e);
        Frames(1);
    }

    /// <summary>What is shown: the active panels with their texts and bars, the fighters, the player's numbers.</summary>
    static void Screen()
    {
        // Only direct children of the canvas are listed as panels, and inactive ones are skipped.
        foreach (Transform panel in CanvasBuilder.Canvas)
        {
            if (!panel.gameObject.activeInHierarchy) continue;
            Out.WriteLine("Canvas/" + panel.gameObject.name);
            Texts(panel, "Canvas/" + panel.gameObject.name);
        }
        foreach (GameObject root in SceneBuilder.Roots) Fighters(root.transform);
        GameController g = GameController.instance;
        // Each GameController value is printed on its own line as "name value".
        Out.WriteLine($"gold {g.gold}\nlevel {g.level}\nscore {g.score}\nbestScore {g.bestScore}\nheal {g.heal}\nshield {g.shield}\nexp {g.exp}\nstateGame {g.stateGame}");
    }

    static void Texts(Transform t, string path)
    {
        Text text = t.gameObject.GetComponent<Text>();
        // Empty texts are not printed.
        if (text != null && text.text.Length > 0) Out.WriteLine($"{path}: {text.text}");
        // Bars: progress images, the boss's health bar and the fighters' bar fills.
        string name = t.gameObject.name;
        Image bar = t.gameObject.GetComponent<Image>();
        // Fill amounts print with at most two decimals in the invariant culture: 0.333 prints as
        // 0.33, and 1 prints as 1.
        if (bar != null && (name.StartsWith("progress", StringComparison.OrdinalIgnoreCase) || name == "Fill" || name == "healthBarModeCampainPanel"))
            Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: fill {1:0.##}", path, bar.fillAmount));
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Texts(child, path + "/" + child.gameObject.name);
    }

    static void Fighters(Transform t)
    {
        if (!t.gameObject.activeInHierarchy) return;
        StickMan s = t.gameObject.GetComponent<StickMan>();
        if (s != null)
        {
            // The position printed is the first child's position when there is one, otherwise the
            // object's own.
            Vector3 p = t.childCount > 0 ? t.GetChild(0).position : t.position;
            Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} hp {1:0.##}/{2:0.##} {3:0.##} {4:0.##}", t.gameObject.name, s.curHp, s.hp, p.x, p.y));
            // The search stops at a StickMan, so fighters nested inside another fighter are not
            // listed.
            return;
        }
        foreach (Transform child in t) Fighters(child);
    }
}
