/*
 * Exercises the Laura, Love and Heteroseksualizm encounters. The constructor builds the hit2
 * sound, the player, the dialogue UI, the camera rig, a room at the origin and a battle, so each
 * test starts from that shared scene. The tests end dialogues with Finish, call animation-event
 * methods directly and advance the engine by frames or seconds. They then assert on GameData
 * flags, the active scene, player HP and objects found by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoveTests : GameTest
{
    /// <summary>
    /// Kept from the constructor so the Laura test can check where the player is moved and the boss
    /// test can name it as the source of damage.
    /// </summary>
    readonly GameObject player;
    public LoveTests()
    {
        Audio("hit2");
        player = Player();
        DialogueUI();
        CameraRig();
        Room(0, 0, 100, 100);
        Battle();
    }

    [Fact]
    public void LauraFadesIntoTheFightAndHerEndGivesSilnaWola()
    {
        // A second room at (100, 50), away from the origin room, lets the later camera check see a
        // position that differs from the start.
        var room = Room(100, 50, 40, 20);
        var fade = Make<Animator>();
        var camera = Make<CameraAnimator>("anim", fade);
        var go = Obj("Laura");
        var wall = new GameObject("Mur");
        // Laura gets its own one-line talker, the Mur object it must remove, an animator and a
        // SilnaWola pickup built with x 9.
        var laura = Add<Laura>(go, "dialogueManager", Talker(go, Say(0, "x")), "Mur", wall, "anim", Make<Animator>(), "silnaWola", Pickable(Item.SilnaWola, x: 9));
        go.SetActive(true);
        EngineHost.Frame();
        go.GetComponent<DialogueManager>().StartDialogue(0);
        // After the single line ends, hit2 plays but the player still has 5 HP, and the fade
        // animator has EndWhite set.
        Finish();
        Assert.Equal(5, PlayerHealth.Instance.GetHP());
        Assert.True(Playing("hit2"));
        Assert.True(fade.GetBool("EndWhite"));
        // The test calls the fade's end event itself; only after it is the player at (100, 50) and
        // BeginWhite set.
        camera.OnEndWhiteAnimEnd();
        Assert.Equal(new Vector3(100, 50), player.transform.position);
        Assert.True(fade.GetBool("BeginWhite"));
        Touch(room, player);
        Assert.Equal(new Vector3(100, 50), CameraController.instance.transform.position);

        // Laura's animation end plus one frame sets both GameData flags, adds SilnaWola to items
        // and removes Laura and the wall; the == null checks rely on Unity's overloaded equality
        // for destroyed objects.
        laura.OnAnimationEnd();
        EngineHost.Frame();
        Assert.True(GameData.Instance.HeteroseksualizmDefeated && GameData.Instance.BrokenMur2);
        Assert.Contains(Item.SilnaWola, GameData.Instance.items);
        Assert.True(laura == null && wall == null);
    }

    [Fact]
    public void LovesTakLoadsTheLoveStory()
    {
        // Registers the achievement so Done can report it after TAK is chosen.
        Achievements("Miłość heteroseksualna");
        var go = Obj("Love");
        Add<Love>(go, "dialogueManager", Talker(go, Ask(0, "TAK", "NIE")));
        go.SetActive(true);
        go.GetComponent<DialogueManager>().StartDialogue(0);
        // Choosing TAK grants the achievement and makes HistoriaMilosci the active scene.
        Finish("TAK");
        Assert.True(Done("Miłość heteroseksualna"));
        Assert.Equal("HistoriaMilosci", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HeteroseksualizmFightsWithBothForms()
    {
        var boy = Prefab("Boy", true);
        boy.transform.rotation = Quaternion.Euler(0, 180, 0);
        var line = Prefab("Line");
        line.AddComponent<LineRenderer>();
        Add<HSBoyThing>(boy, "ShootParticlePrefab", Prefab("Particle").transform, "ShootLinePrefab", line.transform);
        var girl = Prefab("Girl", true);
        girl.AddComponent<HSGirlThing>();
        foreach (var thing in new[] { boy, girl }) thing.GetComponent<Collider2D>().isTrigger = true;
        var go = BossObject("Hetero", 3);
        var love = new GameObject("LoveAnimation");
        love.SetActive(false);
        var at = go.transform;
        var boss = Add<Heteroseksualizm>(go, "anim", go.GetComponent<Animator>(), "HP", 10, "GirlThingPrefab", girl.transform, "BoyThingPrefab", boy.transform,
            "BoobsPrefab", Prefab("Boobs").transform, "BoobsThrowPoint", at, "SlashPoint", at, "SlashSize", new Vector2(2, 2), "LaserPoint", at,
            "LaserPrefab", Prefab("Laser").AddComponent<LineRenderer>(), "LaserHitboxPoint", at, "LaserHitboxSize", new Vector2(2, 2),
            "AuraEfectsPrefab", Prefab("Aura").transform, "AuraPoint", at, "AuraRange", 3f, "LoveAnimation", love);
        go.SetActive(true);
        EngineHost.Frame();
        // On the first frame the boss has spawned exactly one boy form at x 23 and one girl form
        // at x -17.
        var (boyThing, girlThing) = (Named("Boy").Single().transform, Named("Girl").Single().transform);
        Assert.Equal((23f, -17f), (boyThing.position.x, girlThing.position.x));
        // Putting both forms on the same point and touching them together costs the player one HP,
        // removes both forms and leaves one Line object.
        boyThing.position = girlThing.position = new Vector3(0, 5);
        Touch(boyThing.GetComponent<HSBoyThing>(), girlThing.gameObject);
        EngineHost.Frame();
        Assert.Equal(4, PlayerHealth.Instance.GetHP());
        Assert.Empty(Named("Boy").Concat(Named("Girl")));
        Assert.Single(Named("Line"));
        // After 3.4 simulated seconds a new boy form has been spawned.
        EngineHost.Run(3.4f);
        Assert.Single(Named("Boy"));

        // The target is placed on the boss so the laser, aura and throw all reach it; its expected
        // 44 HP is written as 49 less 4 and less 1.
        var target = SlashAndDash(boss, boss.OnSlash);
        target.transform.position = boss.transform.position;
        boss.OnLaser();
        EngineHost.Frames(3);
        Object.Destroy(Named("Laser").Single());
        EngineHost.Frames(3);
        boss.OnAura();
        boss.OnThrowBoobs();
        Assert.Equal(49 - 4 - 1, target.GetHP());
        Assert.Single(Named("Boobs"));

        var anim = boss.GetComponent<Animator>();
        // Each OnAtackEnd followed by 1.1 seconds picks the next attack: first BoyTripleMele, then
        // either girl attack, and the test accepts both.
        boss.OnAtackEnd();
        EngineHost.Run(1.1f);
        Assert.True(anim.GetBool("BoyTripleMele"));
        boss.OnAtackEnd();
        EngineHost.Run(1.1f);
        Assert.True(anim.GetBool("GirlBoobsThrow") || anim.GetBool("GirlsAura"));

        // Ten damage against the boss's 10 HP activates the LoveAnimation object, which started
        // inactive.
        boss.OnTakeDamage(10, player);
        Assert.True(love.activeSelf);
    }
}
