using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the prefabs the game spawns (fighters, bows with their arrows and hint dots, outfits,
/// effects, health bar, popup texts, coin) under an inactive holder, and fills the prefab and
/// data fields of GameController and Manager, as the Unity scene and its assets would.
/// Art is blank; sizes are in world units (a fighter is about 5 units tall, feet 2.3 below its
/// origin).
/// </summary>
public static class PrefabBuilder
{
    const int BowCount = 34, OutfitCount = 20;
    static Transform holder;

    public static void Build(Transform holder, GameController gameController, Manager manager)
    {
        PrefabBuilder.holder = holder;
        GameObject hint = Go("HintFire", holder);
        hint.tag = "HintFire";
        hint.AddComponent<SpriteRenderer>();

        manager.effectBloodBody = Fx("EffectBloodBody");
        manager.effectBloodHead = Fx("EffectBloodHead");
        manager.effectFireArrow = Fx("EffectFireArrow");
        manager.effectIceArrow = Fx("EffectIceArrow");
        manager.effectExplosionArrow = Fx("EffectExplosionArrow");
        manager.effectSmallFire = Fx("EffectSmallFire");
        manager.effectBigFire = Fx("EffectBigFire");
        // A scene object that the boss's teleport moves and shows, so it is not kept in the holder.
        manager.effectTeleport = Go("EffectTeleport", manager.transform);
        manager.effectTeleport.AddComponent<ParticleSystem>();
        manager.effectTeleport.SetActive(false);

        GameObject[] bows = new GameObject[BowCount];
        for (int i = 0; i < BowCount; i++) bows[i] = Bow(i, hint);
        OutfitOfPlayer[] outfits = new OutfitOfPlayer[OutfitCount];
        for (int i = 0; i < OutfitCount; i++) outfits[i] = new OutfitOfPlayer { outfit = Outfit(i) };

        gameController.bows = manager.bows = bows;
        gameController.outfitOfPlayers = manager.outfitOfPlayers = outfits;
        gameController.bg = Sprites(3);
        gameController.cloud1 = Sprites(3);
        gameController.cloud2 = Sprites(3);
        gameController.timeMode2Player = 90;

        manager.startExpEnough = 3;
        manager.startHp = 8;
        manager.blackList = new BlackList[40];
        for (int i = 0; i < manager.blackList.Length; i++) manager.blackList[i] = new BlackList { startLv = 5 * i + 1, endLv = 5 * i + 5 };
        manager.bosses = new Boss[5];
        for (int i = 0; i < manager.bosses.Length; i++)
            manager.bosses[i] = new Boss { expEnough = 3 + i, outfit = new OutfitOfBoss { outfit = outfits[i].outfit, bow = bows[i] } };

        // Shared by every fighter; each is pooled.
        GameObject bar = Go("HealthBar", holder);
        bar.AddComponent<Image>();
        bar.AddComponent<HeathBar>();
        Go("Fill", bar.transform).AddComponent<Image>();
        GameObject headShot = Popup("HeadShotTxt", "HEADSHOT");
        headShot.AddComponent<AudioSource>();
        GameObject damageTxt = Popup("DamageGotTxt", "");
        Body(damageTxt, 5f);
        GameObject coin = Go("CoinEffect", holder);
        coin.AddComponent<SpriteRenderer>();
        Body(coin, 0.2f);
        CoinEffect coinEffect = coin.AddComponent<CoinEffect>();
        coinEffect.minSpeed = 10;
        coinEffect.maxSpeed = 20;
        GameObject[] shared = { bar, headShot, damageTxt, coin };

        // Enemy rows (y of each row, x range); a boss uses the same rows.
        PostionEnemy[] rows = new PostionEnemy[3];
        for (int i = 0; i < rows.Length; i++) rows[i] = new PostionEnemy { minXAndY = new Vector2(8, 3 * i - 5), maxXAndY = new Vector2(15, 3 * i - 5) };

        PlayerController player = Fighter<PlayerController>("Player", -12, -5, 20, new Vector2(-15, -7), new Vector2(-8, -2), shared);
        manager.playerPrefab = player.gameObject;

        EnemyController enemy = Fighter<EnemyController>("Enemy", 12, -5, 6, new Vector2(8, -5), new Vector2(15, 1), shared);
        enemy.transform.localScale = new Vector3(-1, 1, 1);
        enemy.postionEnemys = rows;
        enemy.accelAngle = 200;
        enemy.accelForce = 8;
        manager.enemyPrefab = enemy.gameObject;

        BossController boss = Fighter<BossController>("Boss", 12, -5, 8, new Vector2(8, -5), new Vector2(15, 1), shared);
        boss.isBoss = true;
        boss.postionEnemys = rows;
        boss.accelAngle = 250;
        boss.accelForce = 10;
        // The zone a player's arrow enters to make an armed boss teleport.
        boss.checkTeleport = Go("CheckTeleport", boss.transform.GetChild(0), 0, 0.5f);
        Box(boss.checkTeleport, 6, 8, 0).isTrigger = true;
        boss.checkTeleport.AddComponent<CheckTeleport>().boss = boss;
        boss.checkTeleport.SetActive(false);
        manager.bossPrefab = boss.gameObject;
    }

    // A stick figure facing +x: child 0 "Body" holds the skeleton (the part that moves), child 1
    // "Effects" the item effects. Body parts are kinematic; the arms fall limp once simulated.
    static T Fighter<T>(string name, float x, float y, float hp, Vector2 min, Vector2 max, GameObject[] shared) where T : StickMan
    {
        GameObject g = Go(name, holder, x, y);
        g.tag = name;
        Transform body = Go("Body", g.transform).transform;
        Transform effects = Go("Effects", g.transform).transform;
        T s = g.AddComponent<T>();
        s.audioSource = g.AddComponent<AudioSource>();
        StickManAnimation anim = g.AddComponent<StickManAnimation>();
        AddOutfitStickMan look = g.AddComponent<AddOutfitStickMan>();
        List<SpriteRenderer> sprites = new List<SpriteRenderer>();

        // Origin at the hip; the torso pivots at the neck, 1.6 above.
        Rigidbody2D torso = Part("Torso", body, 0, 1.6f, 0.8f, 1.6f, -0.8f, s, sprites);
        s.headParent = Go("HeadParent", torso.transform, 0, 0.05f);
        Rigidbody2D head = Part("Head", s.headParent.transform, 0, 0.5f, 1f, 1f, 0, s, sprites);
        anim.torso = torso.transform;
        anim.L_LegUpper = Part("L_LegUpper", torso.transform, -0.15f, -1.6f, 0.4f, 1.27f, -0.635f, s, sprites).transform;
        anim.R_LegUpper = Part("R_LegUpper", torso.transform, 0.15f, -1.6f, 0.4f, 1.27f, -0.635f, s, sprites).transform;
        anim.L_LegLower = Part("L_LegLower", body, -0.5f, -2.3f, 0.4f, 1.27f, 0.635f, s, sprites).transform;
        anim.R_LegLower = Part("R_LegLower", body, 0.5f, -2.3f, 0.4f, 1.27f, 0.635f, s, sprites).transform;
        Wiring.Set(anim, "speed", 0.4f);
        Wiring.Set(anim, "speedAngle", 0.3f);
        s.bodyPart = new[] { head, torso, anim.L_LegUpper.GetComponent<Rigidbody2D>(), anim.R_LegUpper.GetComponent<Rigidbody2D>(),
            anim.L_LegLower.GetComponent<Rigidbody2D>(), anim.R_LegLower.GetComponent<Rigidbody2D>() };

        // Bow arm: upper and lower bones along +x from the shoulder; the bow hangs from the shoulder.
        s.armToBowParent = Go("ArmToBowParent", torso.transform, 0, -0.2f);
        s.armToBowUpperParent = Arm("ArmToBowUpper", s.armToBowParent.transform, 0, sprites);
        s.armToBowLowerParent = Arm("ArmToBowLower", s.armToBowParent.transform, 0.6f, sprites);
        s.bowParent = Go("BowParent", torso.transform, 0, -0.2f);
        // String arm: "Lower" is the shoulder joint, "Upper" the elbow; their distance is the bone length.
        s.armToLineBowLowerParent = Arm("ArmToLineBowLower", torso.transform, 0, sprites, -0.2f);
        s.armToLineBowUpperParent = Arm("ArmToLineBowUpper", torso.transform, 0.7f, sprites, -0.2f);
        s.effectSmallFireParent = Go("SmallFireParent", torso.transform, 0, -0.8f).transform;
        s.effectDeadFireParent = Go("DeadFireParent", torso.transform, 0, -0.8f).transform;

        s.effectShield = Effect("Shield", effects);
        s.effectShield.AddComponent<SpriteRenderer>();
        s.effectFreeze = Effect("Freeze", effects);
        s.effectHeal = Effect("Heal", effects).AddComponent<ParticleSystem>();

        look.spriteBody = sprites.ToArray();
        look.torsoSprite = new[] { torso.GetComponent<SpriteRenderer>() };
        look.body = new[] { head.transform };
        s.hp = s.curHp = hp;
        s.speed = 2;
        s.minXAndMinY = min;
        s.maxXAndMaxY = max;
        s.prefabHealthBar = shared[0];
        s.prefabHeadShotTxt = shared[1];
        s.prefabDamageGotTxt = shared[2];
        s.prefabCoinEffect = shared[3];
        return s;
    }

    // A bow: the shaft turns on a circle of radius 1.2 around the shoulder ("Centre"). The bow is
    // flipped in y, so a positive shaft angle points down in front (55 degrees at rest).
    static GameObject Bow(int i, GameObject hint)
    {
        GameObject g = Go("Bow" + i, holder);
        g.transform.localScale = new Vector3(1, -1, 1);
        BowScript b = g.AddComponent<BowScript>();
        Rigidbody2D rigid = g.AddComponent<Rigidbody2D>();
        rigid.simulated = false;
        Wiring.Set(b, "rigid", rigid);
        Wiring.Set(b, "centre", Go("Centre", g.transform).transform);
        b.BowShaft = Go("BowShaft", g.transform, 1.2f, 0);
        b.BowShaft.AddComponent<SpriteRenderer>();
        Transform shaft = b.BowShaft.transform;
        b.armFollow = Go("ArmFollow", shaft);
        b.TopAnchor = Go("TopAnchor", shaft, 0, 0.9f);
        b.BottomAnchor = Go("BottomAnchor", shaft, 0, -0.9f);
        b.MinDrawAnchor = Go("MinDrawAnchor", shaft);
        b.MaxDrawAnchor = Go("MaxDrawAnchor", shaft, -0.9f, 0);
        b.bowStringLineRenderer1 = b.TopAnchor.AddComponent<LineRenderer>();
        b.Arrow = ArrowPrefab(i);
        b.hintFire = hint;
        b.bowUI = Ui("BowUI" + i);
        b.arrowUI = Ui("ArrowUI" + i);
        b.idAnim = "" + i;
        b.damage = 2 + i / 6;
        b.range = 4 + i / 4;
        Wiring.Set(b, "maxAngle", 70f);
        Wiring.Set(b, "ratioPerForce", 5f);
        Wiring.Set(b, "maxForce", 6f);
        Wiring.Set(b, "diffYToTrippleArrow", 0.3f);
        Wiring.Set(b, "diffAngleToTrippleArrow", 3f);
        // Bows 0-9 and 30-33 shoot one arrow; then five each of double discrete, double together,
        // triple discrete and triple together. From bow 1 on, every fourth is fire, ice or bomb.
        int kind = i < 30 ? i / 5 - 1 : 0;
        b.isDoubleArrowDiscrete = kind == 1;
        b.isDoubleArrowTogether = kind == 2;
        b.isTrippleArrowDiscrete = kind == 3;
        b.isTrippleArrowTogether = kind == 4;
        b.isFireArrow = i % 4 == 1;
        b.isIceArrow = i % 4 == 2;
        b.isBombArrow = i % 4 == 3;
        b.isAddItem = kind > 0 || i % 4 != 0;
        b.timeDie = 2;
        b.timeFreeze = 2;
        b.damageFreeze = 0.5f;
        return g;
    }

    // An arrow 2.5 long with its pivot in the middle, pointing along +x; its collider is longer
    // than one fixed step of flight.
    static GameObject ArrowPrefab(int i)
    {
        GameObject g = Go("Arrow" + i, holder);
        g.AddComponent<SpriteRenderer>();
        Rigidbody2D rb = g.AddComponent<Rigidbody2D>();
        rb.bodyType = RigidbodyType2D.Kinematic;
        Box(g, 2.5f, 0.25f, 0).isTrigger = true;
        Arrow a = g.AddComponent<Arrow>();
        a.gravity = 20;
        return g;
    }

    // Outfits are worn on the head; even ones are helmets that take arrows for the head.
    static GameObject Outfit(int i)
    {
        GameObject g = Go("Outfit" + i, holder);
        OufitController o = g.AddComponent<OufitController>();
        GameObject hat = Go("Hat", g.transform, 0, 2.25f);
        SpriteRenderer sprite = hat.AddComponent<SpriteRenderer>();
        if (i % 2 == 0)
        {
            hat.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Box(hat, 1.1f, 0.6f, 0.3f);
            hat.AddComponent<Helmet>();
        }
        o.outfitParts = new List<OutfitPart> { new OutfitPart { bodyPart_StickMan = BodyPart_StickMan.Head, bodyPart = hat.transform, sprite = sprite } };
        o.outfitUI = Ui("OutfitUI" + i);
        o.idAnim = "" + (i + 1);
        o.nameOutfit = "Outfit " + (i + 1);
        o.hpAdded = i / 2;
        o.skin = new Color(0.05f * i, 0.2f, 1 - 0.05f * i, 1);
        return g;
    }

    static GameObject Go(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static Rigidbody2D Part(string name, Transform parent, float x, float y, float w, float h, float offsetY, StickMan s, List<SpriteRenderer> sprites)
    {
        GameObject g = Go(name, parent, x, y);
        sprites.Add(g.AddComponent<SpriteRenderer>());
        Rigidbody2D rb = g.AddComponent<Rigidbody2D>();
        rb.bodyType = RigidbodyType2D.Kinematic;
        Box(g, w, h, offsetY);
        g.AddComponent<BodyPart>().stickMan = s;
        return rb;
    }

    // A joint with one bone (child 0), 0.6 long along +x, simulated only once the figure goes limp.
    static GameObject Arm(string name, Transform parent, float x, List<SpriteRenderer> sprites, float y = 0)
    {
        GameObject joint = Go(name, parent, x, y);
        GameObject bone = Go("Bone", joint.transform);
        sprites.Add(bone.AddComponent<SpriteRenderer>());
        bone.AddComponent<Rigidbody2D>().simulated = false;
        return joint;
    }

    static BoxCollider2D Box(GameObject g, float w, float h, float offsetY)
    {
        BoxCollider2D c = g.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.offset = new Vector2(0, offsetY);
        return c;
    }

    static void Body(GameObject g, float gravityScale)
    {
        g.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
    }

    static GameObject Effect(string name, Transform parent)
    {
        GameObject g = Go(name, parent, 0, 0.5f);
        g.SetActive(false);
        return g;
    }

    static GameObject Fx(string name)
    {
        GameObject g = Go(name, holder);
        g.AddComponent<ParticleSystem>();
        return g;
    }

    static GameObject Ui(string name)
    {
        GameObject g = Go(name, holder);
        g.AddComponent<Image>();
        return g;
    }

    // A canvas popup that grows in, rises and recycles itself.
    static GameObject Popup(string name, string text)
    {
        GameObject g = Go(name, holder);
        g.AddComponent<Text>().text = text;
        TweenUI tween = g.AddComponent<TweenUI>();
        tween.isScale = true;
        tween.timeTweenY = 0.3f;
        return g;
    }

    static Sprite[] Sprites(int n)
    {
        Sprite[] s = new Sprite[n];
        for (int i = 0; i < n; i++) s[i] = new Sprite();
        return s;
    }
}
