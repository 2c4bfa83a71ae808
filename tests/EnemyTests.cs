/*
 * Tests ordinary enemies, projectiles and hazards against a fresh player. Each test places
 * objects, fakes contacts with Touch, and advances the engine by frames or seconds before reading
 * velocities, animator flags and the player's health. Enemy<T> builds the shared enemy body and
 * range area. Solid supplies plain colliders whose tag decides how an enemy reacts. HP reads the
 * player's health, so each assertion sees the total after all hits so far.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    readonly GameObject player;
    static int HP => PlayerHealth.Instance.GetHP();

    public EnemyTests()
    {
        Audio();
        player = Player();
    }

    /// <summary>An enemy with a body, a collider and its range area; rb, anim and spriteRenderer are set where it has them.</summary>
    static (T, EnemyRangeArea) Enemy<T>(float x, float y, params object[] fields) where T : Enemy
    {
        // The range area is a separate object that the tests pass to Touch to simulate the player
        // entering or leaving range.
        var range = Make<EnemyRangeArea>();
        var go = Obj(typeof(T).Name);
        go.transform.position = new Vector3(x, y);
        go.AddComponent<BoxCollider2D>();
        var rb = go.AddComponent<Rigidbody2D>();
        // Y and rotation are frozen, so only the x velocity matters in these tests.
        rb.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        // rangeArea and an HP of 10 are appended after the caller's name and value pairs.
        var enemy = Add<T>(go, fields.Concat(new object[] { "rangeArea", range, "HP", 10 }).ToArray());
        // Each of these fields is set only if reflection on T finds a non-public instance field of
        // that name. A private field declared in a base class is not found this way.
        foreach (var (name, value) in new (string, object)[] { ("rb", rb), ("anim", go.AddComponent<Animator>()), ("spriteRenderer", go.AddComponent<SpriteRenderer>()) })
            if (typeof(T).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance) != null) EngineHost.SetField(enemy, name, value);
        // The object is activated last, after every field has been set.
        go.SetActive(true);
        return (enemy, range);
    }

    static GameObject Solid(string tag = "Untagged")
    {
        var go = new GameObject("Solid") { tag = tag };
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    [Fact]
    public void TheChaserRunsAtThePlayerAndBouncesBack()
    {
        var (chaser, range) = Enemy<Cegloczlek>(10, 0);
        var rb = chaser.GetComponent<Rigidbody2D>();
        var anim = chaser.GetComponent<Animator>();
        EngineHost.Frame();
        Assert.Equal(0f, rb.velocity.x);
        Touch(range, player);
        EngineHost.Run(0.6f);
        // 0.6 s after the player enters range, the chaser runs at -8 and faces -x.
        Assert.Equal(-8f, rb.velocity.x);
        Assert.Equal(-1f, chaser.transform.right.x, 3);
        Assert.True(anim.GetBool("AtackRun"));

        Touch(chaser, player, "OnCollisionEnter2D");
        Assert.Equal(4, HP);
        // Hitting the player costs one HP and flips the run to +8. Taking damage flips it back to
        // -8.
        Assert.Equal(8f, rb.velocity.x);
        chaser.OnTakeDamage(1, player);
        Assert.Equal(-8f, rb.velocity.x);

        Touch(range, player, "OnTriggerExit2D");
        EngineHost.Frame();
        // One frame after the player leaves range, AtackRun is cleared.
        Assert.False(anim.GetBool("AtackRun"));
    }

    [Fact]
    public void TheHopperJumpsOnEachContactAndTurns()
    {
        var (hopper, _) = Enemy<Cegloskoczek>(10, 0, "BeforeJumpSprite", new Sprite(), "AfterJumpSprite", new Sprite());
        var rb = hopper.GetComponent<Rigidbody2D>();
        EngineHost.Frame();
        Assert.Equal(1f, rb.velocity.x);
        Touch(hopper, Solid("Ground"), "OnCollisionEnter2D");
        // Touching a Ground-tagged solid makes the hopper jump at 8 and swaps to AfterJumpSprite,
        // and the x speed stays 1.
        Assert.Equal(8f, rb.velocity.y);
        Assert.Same(Field(hopper, "AfterJumpSprite"), hopper.GetComponent<SpriteRenderer>().sprite);
        EngineHost.Frame();
        Assert.Equal(1f, rb.velocity.x);

        Touch(hopper, Solid(), "OnCollisionEnter2D");
        EngineHost.Frame();
        // An untagged solid reverses the hopper to -1, and taking damage turns it back to 1.
        Assert.Equal(-1f, rb.velocity.x);
        hopper.OnTakeDamage(1, player);
        EngineHost.Frame();
        Assert.Equal(1f, rb.velocity.x);
        Touch(hopper, player, "OnCollisionEnter2D");
        Assert.Equal(4, HP);
    }

    [Fact]
    public void TheStatueStrikesAfterItsWindUpWhileThePlayerStays()
    {
        var point = new GameObject("Point").transform;
        var (statue, range) = Enemy<Ceglostatua>(2, 0, "atackPoint", point, "AtackSize", new Vector2(2, 2));
        var anim = statue.GetComponent<Animator>();
        EngineHost.Frame();
        Touch(range, player);
        Assert.True(anim.GetBool("Atack"));
        EngineHost.Run(0.15f);
        // The strike lands between 0.15 s and 0.25 s after the player enters range.
        Assert.Equal(5, HP);
        EngineHost.Run(0.1f);
        Assert.Equal(4, HP);
        // The stub Animator keeps a trigger true until it is reset. Clearing it here lets the
        // later check see a new Atack.
        anim.ResetTrigger("Atack");
        EngineHost.Run(3f);
        Assert.True(anim.GetBool("Atack"));
        // About 3 s later the statue strikes again, bringing HP from 4 to 3.
        Assert.Equal(3, HP);

        Touch(range, player, "OnTriggerExit2D");
        EngineHost.Run(3.5f);
        // After the player leaves range, 3.5 s pass with no further damage.
        Assert.Equal(3, HP);
    }

    [Fact]
    public void TheCannonTurnsAndFiresEveryThreeSeconds()
    {
        var bullet = EngineHost.Prefab("Bullet");
        var prefab = bullet.AddComponent<Projectile>();
        var (cannon, range) = Enemy<Dzialko>(10, 5, "shootPoint", new GameObject("Muzzle").transform, "ProjectilePrefab", prefab);
        EngineHost.Frame();
        Touch(range, player);
        EngineHost.Frame();
        // The first bullet appears one frame after the player enters range.
        Assert.Single(Named("Bullet"));
        EngineHost.Run(3.2f);
        Assert.Single(Named("Bullet"));
        // The cannon at (10, 5) has turned toward -x. A second bullet is present only after a
        // further 0.2 s.
        Assert.True(cannon.transform.right.x < -0.5f);
        EngineHost.Run(0.2f);
        Assert.Equal(2, Named("Bullet").Count);
    }

    [Fact]
    public void ProjectilesFlyHurtAndBreak()
    {
        var flying = Make<Projectile>();
        flying.SetUp(4, 1);
        // Rotating 90° about z points the projectile's right along +y.
        flying.transform.rotation = Quaternion.Euler(0, 0, 90);
        EngineHost.Run(0.5f);
        // SetUp(4, 1) plus 0.5 s moves the projectile from 0 to 2 along y, which is 4 × 0.5.
        Assert.Equal(2f, flying.transform.position.y, 3);
        EngineHost.Run(0.55f);
        // By 1.05 s in total the projectile has been destroyed.
        Assert.True(flying == null);

        var shot = Make<Projectile>();
        var zone = Solid();
        zone.GetComponent<Collider2D>().isTrigger = true;
        Touch(shot, zone);
        EngineHost.Frame();
        // A trigger collider does not break the projectile.
        Assert.True(shot != null);
        Touch(shot, player);
        EngineHost.Frame();
        Assert.Equal(4, HP);
        // The player takes 1 damage and the projectile is destroyed. A non-trigger solid also
        // destroys it.
        Assert.True(shot == null);
        var other = Make<Projectile>();
        Touch(other, Solid());
        EngineHost.Frame();
        Assert.True(other == null);
    }

    [Fact]
    public void HazardsHurtThePlayerThroughAParry()
    {
        GameData.Instance.items.Add(Item.StalowaBuba);
        var contact = Make<ContactDamage>("damage", 2);
        var hurts = new (System.Action touch, int damage)[]
        {
            (() => Touch(contact, player), 2),
            (() => Touch(contact, player, "OnCollisionEnter2D"), 2),
            (() => Touch(Make<HSBoobs>(), player, "OnCollisionEnter2D"), 1),
            (() => { Input.Press(KeyCode.Mouse1); EngineHost.Frame(); Touch(Make<Swastiken>(), player); }, 1),
        };
        int hp = 10;
        // HP is forced to 10, so the expected values run 10, 8, 6, 5, 4.
        EngineHost.SetField(PlayerHealth.Instance, "HP", hp);
        foreach (var (touch, damage) in hurts)
        {
            touch();
            hp -= damage;
            Assert.Equal(hp, HP);
            EngineHost.Run(1.3f);
        }
        Input.Release(KeyCode.Mouse1);
        EngineHost.Run(1f);
        Input.Press(KeyCode.Mouse1);
        EngineHost.Frame();
        Touch(Make<Pily>(), player);
        // After releasing and pressing Mouse1 again, Pily costs 5 HP even while Mouse1 is held,
        // bringing the player from 4 to -1.
        Assert.Equal(hp - 5, HP);
    }
}
