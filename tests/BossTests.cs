/*
 * Drives the two boss fights by calling their animation-event methods by hand and advancing the
 * engine's frame loop, then checks the attack order, the player's health, spawned objects and the
 * defeat flags. The constructor builds audio, battle state, the player, a camera rig and a room,
 * so every test starts from that scene. Mistrz and WieraPrefab assemble each boss and wire its
 * serialized fields as name and value pairs. Seed then steers the game's own Random draws toward
 * the attack a test needs, and it must run before the draws it steers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using A = MistrzowskiCeglanyObronca.AtackType;

public class BossTests : GameTest
{
    readonly GameObject player;
    public BossTests()
    {
        Audio();
        Battle();
        player = Player();
        CameraRig();
        Room(0, 0, 100, 100);
    }

    (MistrzowskiCeglanyObronca, MCOAnimations) Mistrz()
    {
        // One transform is reused as the normal, jump, brick and push point. The Sword prefab
        // becomes SwordObjectPrefab, and a thrown sword is found later by the name Sword.
        var go = BossObject("Mistrz", 3);
        var boss = Add<MistrzowskiCeglanyObronca>(go, "rb", go.GetComponent<Rigidbody2D>(), "HP", 10, "NormalAtackPoint", go.transform, "JumpAtackPoint", go.transform,
            "InArmSword", Child(go, "InArm").gameObject, "BrickProjectilePrefab", Prefab("Brick").AddComponent<Projectile>(), "BrickShootPoint", go.transform,
            "SwordObjectPrefab", Prefab("Sword", true).transform, "SwordPushOffset", new Vector2(1, 1), "SwordPushBrickPoint", go.transform);
        // MCOAnimations sits on the Anim child and is pointed at the boss's Animator and
        // component. The tests call its event methods (OnAtackEnd, OnThrowSword and so on)
        // directly.
        var animations = Add<MCOAnimations>(Child(go, "Anim").gameObject, "anim", go.GetComponent<Animator>(), "mainObject", boss);
        go.SetActive(true);
        EngineHost.Run(2.1f);
        return (boss, animations);
    }

    /// <summary>
    /// Reads the boss's non-public atack field, the attack it is on now.
    /// </summary>
    static A Atack(MistrzowskiCeglanyObronca boss) => (A)Field(boss, "atack");

    /// <summary>Seeds Random with the first seed whose draws pass the check, so that the game's own choice gives the wanted attack.</summary>
    static void Seed(System.Func<bool> draws) => Random.InitState(Enumerable.Range(0, 99).First(s => { Random.InitState(s); return draws(); }));

    [Fact]
    public void MistrzChainsItsAttacks()
    {
        var (boss, animations) = Mistrz();
        var attacks = new List<A>();
        boss.StartAtack += attacks.Add;
        A before = Atack(boss);
        // Each attack end may raise StartAtack, which appends to the list in order. The assertion
        // below expects all five kinds to appear within these forty ends.
        for (int i = 0; i < 40; i++) animations.OnAtackEnd();
        foreach (var next in attacks)
        {
            // The allowed next attacks depend on the last attack that was not a brick throw. For
            // example, with FirstPattern, BrickThrow, SwordPush, the SwordPush is checked against
            // FirstPattern, so it is allowed.
            var allowed = before == A.FirstPattern ? new[] { A.BrickThrow, A.SwordPush } : before == A.SwordThorw ? new[] { A.BrickThrow, A.SwordGoing } : new[] { A.FirstPattern, A.SwordThorw };
            Assert.Contains(next, allowed);
            // A brick throw leaves before unchanged, so the rule that picked it still applies to
            // the attack after it.
            if (next != A.BrickThrow) before = next;
        }
        Assert.Equal(5, attacks.Distinct().Count());
    }

    [Fact]
    public void MistrzThrowsTheSwordPushesItAndTakesItBack()
    {
        Achievements("Ceglana paranoia");
        // Finds the first seed from 0 to 98 whose next two Random.Range(1, 3) draws come out 1
        // then 2. Seed throws if none of those seeds fits.
        Seed(() => Random.Range(1, 3) == 1 && Random.Range(1, 3) == 2);
        var (boss, animations) = Mistrz();
        var inArm = (GameObject)Field(boss, "InArmSword");
        // A Ground-tagged collider at x -3 that the thrown sword is expected to end up near.
        var ground = new GameObject("Ground") { tag = "Ground" };
        ground.AddComponent<BoxCollider2D>();
        ground.transform.position = new Vector3(-3, 0);
        animations.OnThrowSword();
        Assert.False(inArm.activeSelf);
        // Single also fails if the throw spawned no sword or more than one.
        var sword = Named("Sword").Single().transform;
        EngineHost.Run(0.25f);
        // Within 0.25 s the thrown sword has cost the player health.
        Assert.Equal(4, PlayerHealth.Instance.GetHP());
        EngineHost.Run(0.5f);
        // Precision 0 rounds both sides to whole numbers, so any x from -2.5 to -1.5 passes.
        Assert.Equal(-2, sword.position.x, 0);
        float stopped = sword.position.x;
        // An unchanged x one frame later shows that the sword has stopped moving.
        EngineHost.Frame();
        Assert.Equal(stopped, sword.position.x);

        animations.OnAtackEnd();
        // The second seeded draw, 2, makes this attack end choose SwordPush.
        Assert.Equal(A.SwordPush, Atack(boss));
        EngineHost.Run(2);
        Assert.True(boss.GetComponent<Animator>().GetBool("SwordPush"));
        animations.OnSwordPush();
        EngineHost.Frame();
        // After OnSwordPush and one frame, the sword is back in the boss's arm and the thrown copy
        // reads as null.
        Assert.True(inArm.activeSelf && sword == null);
        float x = boss.transform.position.x;
        EngineHost.Run(0.2f);
        animations.OnSwordPushingEnd();
        // Ending the push leaves more than five bricks and the boss at a new x.
        Assert.True(Named("Brick").Count > 5);
        Assert.NotEqual(x, boss.transform.position.x);

        animations.OnThrowBrick();
        animations.OnThrowSword();
        // Reseeds so that the next two draws are 2 and 2. After two attack ends this gives
        // SwordGoing, which brings the sword back within a second.
        Seed(() => Random.Range(1, 3) == 2 && Random.Range(1, 3) == 2);
        animations.OnAtackEnd();
        animations.OnAtackEnd();
        Assert.Equal(A.SwordGoing, Atack(boss));
        EngineHost.Run(1);
        Assert.True(inArm.activeSelf);
        Assert.Empty(Named("Sword"));

        GameData.Instance.items.Add(Item.StalowaBuba);
        animations.OnThrowSword();
        // With StalowaBuba owned and Mouse1 held, a hit from the boss during a throw clears
        // SwordThrowing.
        Input.Press(KeyCode.Mouse1);
        EngineHost.Frame();
        PlayerHealth.Instance.OnTakeDamage(1, boss.gameObject);
        Assert.False((bool)Field(boss, "SwordThrowing"));
        // 10 damage matches the HP of 10 set in Mistrz, which defeats the boss. The next frame
        // must leave no sword and set the flag and achievement.
        boss.OnTakeDamage(10, player);
        EngineHost.Frame();
        Assert.Empty(Named("Sword"));
        Assert.True(GameData.Instance.MistrzowskiCeglanyObroncaDefeated && Done("Ceglana paranoia"));
    }

    static GameObject WieraPrefab()
    {
        var go = Prefab("Wiera", true);
        var rb = go.AddComponent<Rigidbody2D>();
        // Y is frozen here, so a test that needs a leap lifts this constraint first.
        rb.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        // The pistol child serves as both ArmEndPoint and PistolArea, and ShootPoint is a child of
        // it.
        var pistol = Child(go, "Pistol");
        var line = Prefab("Line");
        line.AddComponent<LineRenderer>();
        var coin = Prefab("Coin", true);
        // The coin prefab is tagged WieraCoin and gets its own body before WieraCoin is wired to
        // it.
        coin.tag = "WieraCoin";
        Add<WieraCoin>(coin, "rb", coin.AddComponent<Rigidbody2D>());
        Add<Wiera>(go, "rb", rb, "HP", 10, "LeftArm", Child(go, "L").gameObject.AddComponent<LineRenderer>(), "RightArm", Child(go, "R").gameObject.AddComponent<LineRenderer>(),
            "ArmEndPoint", pistol, "PistolArea", pistol, "Visuals", Child(go, "Visuals"), "ShootPoint", Child(pistol.gameObject, "Shoot", 0.5f),
            "ShootParticlePrefab", Prefab("Particle").transform, "ShootLinePrefab", line.transform, "PistolSprite", go.AddComponent<SpriteRenderer>(),
            "CoinPrefab", coin.GetComponent<WieraCoin>(), "InflacjaTekstPrefab", Prefab("Inflacja").transform);
        return go;
    }

    static BeforeFightWiera Intro(Transform parent)
    {
        var intro = Obj("Intro", parent);
        intro.transform.position = new Vector3(5, 0);
        // The intro holds the prefab and spawns Wiera from it when its animation ends.
        var before = Add<BeforeFightWiera>(intro, "WieraPrefab", WieraPrefab());
        intro.SetActive(true);
        return before;
    }

    [Fact]
    public void WieraAppearsFromHerIntroLeapsAndShootsFromTheAir()
    {
        var level = new GameObject("Level").transform;
        var intro = Intro(level);
        intro.OnAnimationEnd();
        var wiera = Wiera.instance;
        // Wiera spawns at the intro's position of (5, 0) and under the intro's own parent.
        Assert.Equal((new Vector3(5, 0), level), (wiera.transform.position, wiera.transform.parent));
        EngineHost.Frame();
        // The intro object is gone one frame after spawning her.
        Assert.True(intro == null);

        // The first Random.Range(1, 4) draw comes out 1, which this test expects to start a leap.
        Seed(() => Random.Range(1, 4) == 1);
        var rb = wiera.GetComponent<Rigidbody2D>();
        // Steps frames until the body moves upward, and fails with "no leap" if it never does.
        Until(() => rb.velocity.y > 0, () => EngineHost.Frame(), "no leap");
        Assert.Equal(-10f, rb.velocity.x, 3);
        // The prefab froze Y, so the constraint is lifted to let the leap actually raise her above
        // y 1.
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        EngineHost.Run(0.3f);
        Assert.True(wiera.transform.position.y > 1);
        // Runs up to 600 frames, stopping once three shot lines exist.
        for (int i = 0; i < 600 && Named("Line").Count < 3; i++) EngineHost.Frame();
        // Index 1 is each shot line's second point, which is checked as where the shot ends.
        var shots = Named("Line").Select(l => l.GetComponent<LineRenderer>().GetPosition(1)).ToList();
        Assert.Equal(3, shots.Count);
        Assert.All(shots, s => Assert.True(s.y < 0));
        // Three shots aimed below y 0, with their end x falling from the first to the third.
        Assert.True(shots[0].x > shots[1].x && shots[1].x > shots[2].x);
    }

    [Fact]
    public void WieraShotsAndCoins()
    {
        Achievements("Nie tobie rzucać coinami");
        // Works on a copy of the prefab, so CoinPrefab still refers to the prefab's coin.
        var wiera = Object.Instantiate(WieraPrefab()).GetComponent<Wiera>();
        wiera.transform.position = new Vector3(5, 0);
        EngineHost.Frames(2);
        var wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider2D>();
        wall.transform.position = new Vector3(2.5f, 0);
        wiera.Shoot();
        Assert.Equal(5, PlayerHealth.Instance.GetHP());
        wiera.SuperShoot();
        // With the wall at x 2.5 in place, SuperShoot takes one more HP than Shoot did.
        Assert.Equal(4, PlayerHealth.Instance.GetHP());
        EngineHost.Run(1.3f);

        var prefab = (WieraCoin)Field(wiera, "CoinPrefab");
        var high = Object.Instantiate(prefab);
        high.transform.position = new Vector3(5, 5);
        var flying = Object.Instantiate(prefab);
        // A second coin at (9, 1), turned to face -x.
        flying.transform.position = new Vector3(9, 1);
        flying.transform.right = new Vector3(-1, 0);
        WieraCoin.inflacja();
        var coins = Named("Coin");
        Assert.Equal(4, coins.Count);
        // After inflacja, four Coin objects exist and the fourth is moving up at 6.
        Assert.Equal(6f, coins[3].GetComponent<Rigidbody2D>().velocity.y);
        wiera.ShootCoin(high);
        EngineHost.Frame();
        Assert.True(coins[3].transform.position.y > 1);
        Assert.Equal(3, PlayerHealth.Instance.GetHP());
        // Shooting the high coin removes one coin and costs the player one HP.
        Assert.Equal(3, Named("Coin").Count);
        EngineHost.Run(1.5f);
        Assert.False((bool)Field(flying, "Shooted"));
        EngineHost.Run(0.2f);
        Assert.True(flying.transform.position.y <= 0 && flying.transform.position.x < 0);
        // The flying coin is not marked Shooted at 1.5 s, but by 1.7 s it has landed at x below 0
        // and is marked.
        Assert.True((bool)Field(flying, "Shooted"));

        wiera.OnTakeDamage(10, player);
        Assert.True(GameData.Instance.WieraDefeated && Done("Nie tobie rzucać coinami"));
        var intro = Intro(null);
        EngineHost.Frame();
        // Once WieraDefeated is set, a new intro removes itself within a frame.
        Assert.True(intro == null);
    }
}
