/*
 * Drives boss fights through the GameTest helpers. Each test builds scene objects inactive, wires
 * their serialised fields and activates them, then advances the engine with EngineHost.Frame and
 * Run. It then checks music, fight blocks, player movement and saved game state. The constructor
 * registers the audio names before any test looks them up through Playing. The Ceglany Obronca
 * tests step the boss through its attack cycle by calling the methods on its
 * CeglanyObroncaAnimations child directly.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class FightTests : GameTest
{
    readonly GameObject player;
    public FightTests()
    {
        // Playing and Source index the manager's dictionary by name, so a test can only check
        // clips named here; an unknown name fails the lookup.
        Audio("BossFightOST", "BossFightEnd", "NormalOST", "DawidzieOST", "IgorzeOST");
        player = Player();
        CameraRig();
        Room(0, 0, 100, 100);
    }

    /// <summary>
    /// The same Point transform serves both attack points. The Animations child is switched on
    /// before its parent, so activating the parent wakes both together.
    /// </summary>
    static CeglanyObronca Obronca(float x)
    {
        var go = BossObject("Obronca", x);
        var point = new GameObject("Point").transform;
        var boss = Add<CeglanyObronca>(go, "NormalAtackPoint", point, "JumpAtackPoint", point, "NormalAtackSize", new Vector2(2, 2),
            "JumpAtackSize", new Vector2(2, 2), "rb", go.GetComponent<Rigidbody2D>(), "HP", 10);
        var animations = Obj("Animations", go.transform);
        Add<CeglanyObroncaAnimations>(animations, "anim", go.GetComponent<Animator>(), "MainObject", boss);
        animations.SetActive(true);
        go.SetActive(true);
        return boss;
    }

    /// <summary>
    /// Takes the first child of the boss, which Obronca always creates as the Animations object;
    /// adding another child first would break this.
    /// </summary>
    static CeglanyObroncaAnimations Animations(Component boss) => boss.transform.Cast<Transform>().First().GetComponent<CeglanyObroncaAnimations>();

    [Fact]
    public void TheFightFrameRunsFromTheBattleCryToTheBossDeath()
    {
        // Both blocks start inactive so the test can see the battle cry switch them on.
        var blocks = Enumerable.Range(0, 2).Select(i => Make<FightBlock>().gameObject).ToList();
        blocks.ForEach(b => b.SetActive(false));
        var battle = Battle(blocks.ToArray());
        var wall = Make<MazowieckiMur>();
        var boss = Obronca(5);
        // One frame starts the fight. The name text, boss music, trigger-mode blocks, frozen
        // player and saved reload position are all in place right after it.
        EngineHost.Frame();
        var name = (TextMeshProUGUI)Field(battle, "BossNameText");
        Assert.Equal(("Ceglany Obrońca", Color.white), (name.text, name.color));
        Assert.True(Playing("BossFightOST"));
        Assert.All(blocks, b => Assert.True(b.activeSelf && b.GetComponent<BoxCollider2D>().isTrigger));
        Assert.False(PlayerMovment.Instance.CanMove());
        Assert.Equal(new Vector2(175f, 10.2f), GameData.Instance.OnLoadPlayerPosition);
        // 2.05 s covers both the name fade to alpha 0 and the movement lock; the extra 0.05 s
        // absorbs frame stepping.
        EngineHost.Run(2.05f);
        Assert.Equal(0f, name.color.a);
        Assert.True(PlayerMovment.Instance.CanMove());

        // Leaving either block's trigger turns every block solid.
        Touch(blocks[0].GetComponent<FightBlock>(), player, "OnTriggerExit2D");
        Assert.All(blocks, b => Assert.False(b.GetComponent<BoxCollider2D>().isTrigger));
        // Damage equal to the boss's 10 HP kills it in one hit. On the next frame the blocks are
        // switched off, the wall is destroyed and the end jingle plays.
        boss.OnTakeDamage(10, player);
        EngineHost.Frame();
        Assert.All(blocks, b => Assert.False(b.activeSelf));
        // Unity's overloaded == reports a destroyed object as null, which is how removal is
        // checked throughout.
        Assert.True(wall == null);
        Assert.True(Playing("BossFightEnd"));
        // The helper clips last one second, so after 1.1 s the jingle has ended and NormalOST has
        // taken over.
        EngineHost.Run(1.1f);
        Assert.True(Playing("NormalOST"));

        // A second fight on the same controller must switch the same blocks back on as triggers.
        battle.StartBossFight("Sojer", Make<HealthObject>());
        Assert.All(blocks, b => Assert.True(b.activeSelf && b.GetComponent<BoxCollider2D>().isTrigger));
        Touch(blocks[1].GetComponent<FightBlock>(), player, "OnTriggerExit2D");
        Assert.All(blocks, b => Assert.False(b.GetComponent<BoxCollider2D>().isTrigger));
    }

    [Theory]
    [InlineData("Sojer", "DawidzieOST")]
    [InlineData("Dr. Sercowgruzowski", "IgorzeOST")]
    public void SojerAndTheDoctorHaveTheirOwnMusic(string boss, string music)
    {
        // Each named boss picks its own track, and the generic BossFightOST stays silent.
        Battle().StartBossFight(boss, Make<HealthObject>());
        Assert.True(Playing(music));
        Assert.False(Playing("BossFightOST"));
    }

    [Fact]
    public void CeglanyObroncaAttacksWithoutRepeatsFacingThePlayer()
    {
        Battle();
        var boss = Obronca(5);
        var anim = boss.GetComponent<Animator>();
        var animations = Animations(boss);
        var attacks = new List<CeglanyObronca.AtackType>();
        boss.StartAtack += attacks.Add;
        // After 2.1 s exactly one attack has begun. The boss at x 5 faces the player at x 0, so
        // transform.right.x is -1.
        EngineHost.Run(2.1f);
        Assert.Single(attacks);
        Assert.Equal(-1f, boss.transform.right.x, 3);
        // OnAtackEnd is called where an attack clip would end, with up to 300 calls allowed to
        // collect twelve attacks.
        Until(() => attacks.Count == 12, animations.OnAtackEnd, "fewer than 12 attacks");
        // Zip pairs each attack with the next, so no type may follow itself, and all three types
        // must appear among the twelve.
        Assert.All(attacks.Zip(attacks.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
        Assert.Equal(3, attacks.Distinct().Count());
        Assert.True(anim.GetBool("Atack") && anim.GetBool("Dash"));
    }

    [Fact]
    public void CeglanyObroncaDashesSlashesJumpsAndStaysBeaten()
    {
        Achievements("Ceglany Pogromca");
        Battle();
        var boss = Obronca(5);
        var animations = Animations(boss);
        var anim = boss.GetComponent<Animator>();
        EngineHost.Run(2.1f);
        // The dash callbacks are called directly. Half a second of dashing carries the boss from x
        // 5 to about the player's x 0, and it stays there a frame after OnDashingEnd.
        animations.OnDashingStart();
        EngineHost.Run(0.5f);
        animations.OnDashingEnd();
        Assert.Equal(0f, boss.transform.position.x, 1);
        EngineHost.Frame();
        Assert.Equal(0f, boss.transform.position.x, 1);
        // The slash hits the player standing at the boss and leaves player health at 4.
        animations.OnNormalAtackSlash();
        Assert.Equal(4, PlayerHealth.Instance.GetHP());

        boss.transform.position = new Vector3(5, 0);
        // Ends attacks until the private Atack field holds JumpAtack.
        Until(() => (CeglanyObronca.AtackType)Field(boss, "Atack") == CeglanyObronca.AtackType.JumpAtack, animations.OnAtackEnd, "no jump attack");
        // The trigger set when the jump starts is cleared, so the next Atack flag seen can only
        // come from the landing.
        anim.ResetTrigger("Atack");
        Until(() => anim.GetBool("Atack"), () => EngineHost.Frame(), "no jump attack landing");
        Assert.True(Vector3.Distance(new Vector3(1, 5), boss.transform.position) <= 0.31f);

        // The killing blow records the defeat and the achievement at once, without waiting a
        // frame.
        boss.OnTakeDamage(10, player);
        Assert.True(GameData.Instance.CeglanyObroncaDefeated);
        Assert.True(Done("Ceglany Pogromca"));
        EngineHost.Frame();
        // A boss built after the defeat removes itself on its first frame.
        var again = Obronca(5);
        EngineHost.Frame();
        Assert.True(again == null);
    }
}
