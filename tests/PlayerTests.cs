/*
 * Tests the player's walking, jumping, dash, freezes, room entry, climbing, attack, parry, the
 * two-hit technique, health and the EliminateLaura chain. The constructor builds the sound clips
 * and the player, then runs one frame before any test acts. Input is driven with Press, Hold and
 * Input.Press/Release, and time with EngineHost.Frame and Run. Most assertions therefore read a
 * velocity, an animator bool, HP or a named object after a set delay.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests : GameTest
{
    readonly GameObject player;
    /// <summary>
    /// Ground and Climb read private fields by name through Field, so renaming PlayerGroundDetect
    /// in PlayerMovment or climbCollider in PlayerGroundDetect breaks these lookups at run time.
    /// </summary>
    Rigidbody2D Rb => player.GetComponent<Rigidbody2D>();
    static PlayerHealth Health => PlayerHealth.Instance;
    static PlayerGroundDetect Ground => (PlayerGroundDetect)Field(PlayerMovment.Instance, "PlayerGroundDetect");
    static BoxCollider2D Climb => (BoxCollider2D)Field(Ground, "climbCollider");

    public PlayerTests()
    {
        Audio("BubaAtack", "hit", "hit2", "Explode", "NIE");
        player = Player();
        EngineHost.Frame();
    }

    /// <summary>
    /// Builds an active object at (x, 0) with a box collider and a HealthObject holding the given
    /// HP; the tests use x 1 for a target that the attack reaches.
    /// </summary>
    static HealthObject Target(float x, int hp)
    {
        var go = Obj("Target");
        go.transform.position = new Vector3(x, 0);
        go.AddComponent<BoxCollider2D>();
        var target = Add<HealthObject>(go, "HP", hp);
        go.SetActive(true);
        return target;
    }

    /// <summary>
    /// Keeps the key down for the given simulated seconds and releases it afterwards, so any state
    /// read after Hold is the state just after release.
    /// </summary>
    static void Hold(KeyCode key, float seconds)
    {
        Input.Press(key);
        EngineHost.Run(seconds);
        Input.Release(key);
    }

    /// <summary>
    /// A solid box collider; the jump test turns a second one into a trigger so it can tell the two
    /// apart.
    /// </summary>
    static GameObject Floor()
    {
        var floor = new GameObject("Floor");
        floor.AddComponent<BoxCollider2D>();
        return floor;
    }

    [Fact]
    public void WalkingRampsToFiveTurnsAndSlowsToAStop()
    {
        var anim = player.GetComponent<Animator>();
        // After 0.4 seconds holding D the speed has reached 5, Move is on and transform.right
        // points along +x.
        Hold(KeyCode.D, 0.4f);
        Assert.Equal((5f, true), (Rb.velocity.x, anim.GetBool("Move")));
        Assert.Equal(1f, player.transform.right.x, 3);
        // Another 0.4 seconds with no key brings the speed back to 0 and clears Move.
        EngineHost.Run(0.4f);
        Assert.Equal((0f, false), (Rb.velocity.x, anim.GetBool("Move")));
        // Holding A turns the player so transform.right points along -x, and the speed is -5.
        Hold(KeyCode.A, 0.4f);
        Assert.Equal(-5f, Rb.velocity.x);
        Assert.Equal(-1f, player.transform.right.x, 3);
    }

    [Fact]
    public void JumpingOnlyFromGroundAndAnEarlyReleaseCutsIt()
    {
        Rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        var ground = Ground;
        var floor = Floor();
        // Space pressed before any ground contact does not jump, so gravity leaves velocity.y
        // negative.
        Press(KeyCode.Space);
        Assert.True(Rb.velocity.y < 0);

        // A trigger collider, whether entering or staying, does not count as ground.
        var zone = Floor();
        zone.GetComponent<BoxCollider2D>().isTrigger = true;
        Touch(ground, zone);
        Touch(ground, zone, "OnTriggerStay2D");
        Assert.False(ground.OnGround);
        // A solid floor counts, and the trigger zone leaving does not clear it.
        Touch(ground, floor);
        Touch(ground, zone, "OnTriggerExit2D");
        Assert.True(ground.OnGround);
        // Holding Space on the ground sets velocity.y to exactly 8.
        Input.Press(KeyCode.Space);
        EngineHost.Frame();
        Assert.Equal(8f, Rb.velocity.y);
        Touch(ground, floor, "OnTriggerExit2D");
        Assert.False(ground.OnGround);
        // Releasing Space while still rising cuts velocity.y from 8 to 1.
        Input.Release(KeyCode.Space);
        EngineHost.Frame();
        Assert.Equal(1f, Rb.velocity.y);
        // Off the ground a second press does not jump again, so velocity.y only falls below 1.
        Press(KeyCode.Space);
        Assert.True(Rb.velocity.y < 1);
    }

    [Fact]
    public void DashNeedsSilnaWolaThenCoolsDown()
    {
        // The DashTrail object is found by name among the player's direct children.
        var trail = player.transform.Cast<Transform>().First(t => t.name == "DashTrail").gameObject;
        // Without SilnaWola in items, shift gives no horizontal speed.
        Press(KeyCode.LeftShift);
        Assert.Equal(0f, Rb.velocity.x);

        GameData.Instance.items.Add(Item.SilnaWola);
        // With SilnaWola, a dash sets the x velocity to 30 and shows the trail; after 0.1 seconds
        // both are back to 0 and hidden.
        Press(KeyCode.LeftShift);
        EngineHost.Frame();
        Assert.Equal(30f, Rb.velocity.x);
        Assert.True(trail.activeSelf);
        EngineHost.Run(0.1f);
        Assert.Equal(0f, Rb.velocity.x);
        Assert.False(trail.activeSelf);
        // A dash right after the last one is refused; after 0.5 more seconds it works again.
        Press(KeyCode.LeftShift);
        EngineHost.Frame();
        Assert.Equal(0f, Rb.velocity.x);
        EngineHost.Run(0.5f);
        Press(KeyCode.LeftShift);
        EngineHost.Frame();
        Assert.Equal(30f, Rb.velocity.x);
    }

    /// <summary>
    /// Checks that holding D for 0.3 seconds leaves the x velocity at 0 while something holds the
    /// player, and that after end runs the same hold reaches 5. The closing 0.5-second run lets the
    /// speed fall back to 0 before the caller's next check, as the walking test shows it does
    /// within 0.4 seconds.
    /// </summary>
    void AssertFrozenUntil(System.Action end)
    {
        Hold(KeyCode.D, 0.3f);
        Assert.Equal(0f, Rb.velocity.x);
        end();
        Hold(KeyCode.D, 0.3f);
        Assert.Equal(5f, Rb.velocity.x);
        EngineHost.Run(0.5f);
    }

    [Fact]
    public void DialogueBattleCryItemPopUpAndCutsceneStopMovement()
    {
        // Four sources must each stop movement in turn: an open dialogue, a boss fight's battle
        // cry, an item pop-up closed by OnShowContinueText and Space, and a cutscene.
        DialogueUI();
        var talker = Talker(new GameObject("Npc"), Say(0, "hej"));
        talker.StartDialogue(0);
        AssertFrozenUntil(() => Finish());

        var battle = Make<BattleController>("BossNameText", Make<TextMeshProUGUI>());
        battle.StartBossFight("Boss", Target(50, 10));
        AssertFrozenUntil(battle.EndBattleCry);

        // The item UI gets an empty itemDatas list, and picking up Farba still freezes the player.
        var ui = Make<MainItemUI>("itemDatas", new System.Collections.Generic.List<MainItemData>(), "iconImage", Make<UnityEngine.UI.Image>(),
            "itemNameText", Make<TextMeshProUGUI>(), "itemDescriptionText", Make<TextMeshProUGUI>(), "anim", Make<Animator>());
        Pickable(Item.Farba).PickUpItem();
        AssertFrozenUntil(() => { ui.OnShowContinueText(); Press(KeyCode.Space); });

        PlayerMovment.Instance.StartCutScene();
        AssertFrozenUntil(PlayerMovment.Instance.EndCutScene);
    }

    /// <summary>
    /// Runs once with the room's save flag on and once with it off.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EnteringARoomPushesThePlayerInside(bool save)
    {
        CameraRig();
        Room(0, 0, 10, 10);
        var room = Room(20, 0, 20, 10, save);
        // Touching the second room while the player stands at x 9.8 pushes the player to at least
        // x 10.5 within 0.5 seconds, and A is ignored meanwhile.
        player.transform.position = new Vector3(9.8f, 0);
        EngineHost.Frame();
        Touch(room, player);
        Hold(KeyCode.A, 0.3f);
        Assert.Equal(0f, Rb.velocity.x);
        EngineHost.Run(0.5f);
        Assert.True(player.transform.position.x >= 10.5f);
        // The load position is moved past x 10.5 only when the room is created with save true.
        Assert.Equal(save, GameData.Instance.OnLoadPlayerPosition.x >= 10.5f);
        // Once the push is over, A moves the player left again.
        Hold(KeyCode.A, 0.1f);
        Assert.True(Rb.velocity.x < 0);
    }

    [Fact]
    public void PaznokciePawlaTurnsTheClimbColliderOn()
    {
        // The climb collider starts disabled, and picking up PaznokciePawla turns it on.
        var climb = Climb;
        Assert.False(climb.enabled);
        Pickable(Item.PaznokciePawla).PickUpItem();
        Assert.True(climb.enabled);

        // A second player built after the pickup has the collider enabled after its first frame;
        // Climb reads it through PlayerMovment.Instance again.
        var again = Player();
        EngineHost.Frame();
        Assert.True(Climb.enabled);
    }

    [Fact]
    public void AttackHurtsAndFlashesWhatIsInTheBoxThenCoolsDown()
    {
        // The 30-HP target and a plain HitableObject both sit at x 1.
        var target = Target(1, 30);
        var plain = Obj("Plain");
        plain.transform.position = new Vector3(1, 0);
        plain.AddComponent<BoxCollider2D>();
        plain.AddComponent<HitableObject>();
        plain.SetActive(true);
        int attacks = 0;
        // Counts OnNormalAtack raises to show that the second press is ignored.
        PlayerAtack.Instance.OnNormalAtack += () => attacks++;

        // One attack takes 10 HP and spawns two TakeDamageAnimationObject instances, one for each
        // of the two objects at x 1.
        Press(KeyCode.Mouse0);
        Assert.Equal(20, target.GetHP());
        Assert.Equal(2, EngineHost.SceneObjects.Count(g => g.GetComponent<MonoBehaviour>()?.GetType().Name == "TakeDamageAnimationObject"));
        Assert.True(Playing("BubaAtack"));
        Assert.True(player.GetComponent<Animator>().GetBool("Atack"));
        // A second press at once falls inside the cooldown: HP stays 20 and the event count stays
        // 1.
        Press(KeyCode.Mouse0);
        Assert.Equal(20, target.GetHP());
        Assert.Equal(1, attacks);
    }

    [Fact]
    public void NoAttackWhileParryingOrWithoutTheBuba()
    {
        var target = Target(1, 30);
        var anim = player.GetComponent<Animator>();
        // The controller is kept so the test can compare it after LosseBuba and GainBuba swap it.
        var withBuba = anim.runtimeAnimatorController;
        GameData.Instance.items.Add(Item.StalowaBuba);
        // While Mouse1 is held with StalowaBuba in items, an attack press takes no HP.
        Input.Press(KeyCode.Mouse1);
        EngineHost.Frame();
        Press(KeyCode.Mouse0);
        Assert.Equal(30, target.GetHP());
        Input.Release(KeyCode.Mouse1);
        EngineHost.Frame();

        // LosseBuba changes the controller and blocks attacks; GainBuba puts back the same
        // controller instance, and an attack then takes 10 HP.
        PlayerAtack.Instance.LosseBuba();
        Assert.NotSame(withBuba, anim.runtimeAnimatorController);
        Press(KeyCode.Mouse0);
        Assert.Equal(30, target.GetHP());
        PlayerAtack.Instance.GainBuba();
        Assert.Same(withBuba, anim.runtimeAnimatorController);
        Press(KeyCode.Mouse0);
        Assert.Equal(20, target.GetHP());
    }

    [Fact]
    public void ParryTurnsAParriableHitAside()
    {
        GameData.Instance.items.Add(Item.StalowaBuba);
        // A hit from the projectile while parrying destroys it, plays hit, spawns one
        // ParryParticle and ends the parry.
        var projectile = Make<Projectile>();
        Input.Press(KeyCode.Mouse1);
        EngineHost.Frame();
        Assert.True(player.GetComponent<Animator>().GetBool("Parry"));
        Health.OnTakeDamage(1, projectile.gameObject);
        // This call passes false and comes from the player, in the same frame as the projectile
        // hit, and HP is still 5 afterwards.
        Health.OnTakeDamage(1, player, false);
        EngineHost.Frame();
        Assert.Equal(5, Health.GetHP());
        Assert.True(projectile == null);
        Assert.True(Playing("hit"));
        Assert.Single(Named("ParryParticle"));
        Assert.False(PlayerParry.instance.Parrying);
        Assert.False(player.GetComponent<Animator>().GetBool("Parry"));

        // Only 0.1 seconds after the parry ended, pressing Mouse1 again does not protect: the same
        // call now takes one HP, 5 to 4.
        EngineHost.Run(0.1f);
        Input.Release(KeyCode.Mouse1);
        EngineHost.Frame();
        Input.Press(KeyCode.Mouse1);
        EngineHost.Frame();
        Health.OnTakeDamage(1, player, false);
        Assert.Equal(4, Health.GetHP());
    }

    [Fact]
    public void ParryLastsHalfASecondThenCoolsDown()
    {
        // Without StalowaBuba, Mouse1 does not start a parry.
        Press(KeyCode.Mouse1);
        Assert.False(PlayerParry.instance.Parrying);
        EngineHost.Frame();

        GameData.Instance.items.Add(Item.StalowaBuba);
        // With StalowaBuba the parry is on at once and ends after 0.5 seconds even while the key
        // is held.
        Input.Press(KeyCode.Mouse1);
        EngineHost.Frame();
        Assert.True(PlayerParry.instance.Parrying);
        EngineHost.Run(0.5f);
        Assert.False(PlayerParry.instance.Parrying);
        Input.Release(KeyCode.Mouse1);
        EngineHost.Frame();
        // A new press right after is refused; after 0.5 more seconds it is accepted, and releasing
        // the key ends it early.
        Press(KeyCode.Mouse1);
        Assert.False(PlayerParry.instance.Parrying);
        EngineHost.Run(0.5f);
        Input.Press(KeyCode.Mouse1);
        EngineHost.Frame();
        Assert.True(PlayerParry.instance.Parrying);
        Input.Release(KeyCode.Mouse1);
        EngineHost.Frame();
        Assert.False(PlayerParry.instance.Parrying);
    }

    /// <summary>
    /// A 0.52-second gap with SzemraneTechniki slashes; a 0.7-second gap, or no SzemraneTechniki,
    /// does not.
    /// </summary>
    [Theory]
    [InlineData(0.52f, true, true)]
    [InlineData(0.7f, true, false)]
    [InlineData(0.52f, false, false)]
    public void TwoQuickAttacksAndAParrySlash(float gap, bool technique, bool slashes)
    {
        // The expected HP traces the hits: 100 less 10 for each of the two attacks is 80, and the
        // slash takes it to 70.
        var target = Target(1, 100);
        GameData.Instance.items.Add(Item.StalowaBuba);
        if (technique) GameData.Instance.items.Add(Item.SzemraneTechniki);
        int events = 0;
        System.Action count = () => events++;
        PlayerSzemraneTechniki.OnSzemraneTechnikiAtack += count;
        SecretTechnique(target.gameObject, gap);
        // The handler is removed because the event is static and would otherwise go on counting in
        // later tests.
        PlayerSzemraneTechniki.OnSzemraneTechnikiAtack -= count;

        Assert.Equal(slashes ? 70 : 80, target.GetHP());
        Assert.Equal(slashes ? 1 : 0, events);
        Assert.Equal(slashes ? 1 : 0, Named("SlashEffect").Count);
    }

    [Fact]
    public void HitsTakeHealthUntilDeath()
    {
        // Five icons for five HP; after one hit only the last icon is hidden.
        var icons = Enumerable.Range(0, 5).Select(i => new GameObject("Icon")).ToList();
        Make<HPVisual>("HPIcons", icons);
        EngineHost.Frame();
        Health.OnTakeDamage(1, player);
        Assert.Equal(4, Health.GetHP());
        Assert.True(Playing("hit2"));
        Assert.True(Flashing());
        Assert.Equal(new[] { true, true, true, true, false }, icons.Select(i => i.activeSelf));
        // The flash has stopped by 0.5 seconds after the hit.
        EngineHost.Run(0.5f);
        Assert.False(Flashing());

        // A hit this soon after the first is ignored, so HP stays 4.
        Health.OnTakeDamage(1, player);
        Assert.Equal(4, Health.GetHP());
        // After 0.8 seconds a 3-damage hit counts, 4 to 1, and after 1.3 more seconds the last hit
        // loads Death.
        EngineHost.Run(0.8f);
        Health.OnTakeDamage(3, player);
        Assert.Equal(1, Health.GetHP());
        EngineHost.Run(1.3f);
        Health.OnTakeDamage(1, player);
        EngineHost.Frame();
        Assert.Equal("Death", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EliminateLauraChainAfterLovesRefusal()
    {
        // Choosing NIE with Love, then ending the white fade, sets the player's EliminateLaura
        // flag.
        Achievements("Gej gejem musi pozostać");
        DialogueUI();
        var fade = Make<Animator>();
        var camera = Make<CameraAnimator>("anim", fade);
        var lauraObject = Obj("Laura");
        var lauraAnim = Make<Animator>();
        Add<Laura>(lauraObject, "dialogueManager", Talker(lauraObject, Say(0, "x")), "Mur", new GameObject("Mur"), "anim", lauraAnim,
            "silnaWola", Pickable(Item.SilnaWola));
        lauraObject.SetActive(true);
        var loveObject = Obj("Love");
        var love = Add<Love>(loveObject, "dialogueManager", Talker(loveObject, Ask(0, "TAK", "NIE")));
        loveObject.SetActive(true);
        EngineHost.Frame();

        love.GetComponent<DialogueManager>().StartDialogue(0);
        Finish("NIE");
        camera.OnEndWhiteAnimEnd();
        var anim = player.GetComponent<Animator>();
        var animations = player.GetComponent<PlayerAnimations>();
        var charge = player.transform.Cast<Transform>().First(t => t.name == "Charge").gameObject;
        Assert.True(anim.GetBool("EliminateLaura"));
        // The three animation events are called in order inside the freeze: Charge shows the
        // Charge child; Boom hides it, spawns one Boom, plays Explode and sets Laura's own
        // EliminateLaura flag; End lets the player move again.
        AssertFrozenUntil(() =>
        {
            animations.EliminateLauraCharge();
            Assert.True(charge.activeSelf);
            animations.EliminateLauraBoom();
            Assert.False(charge.activeSelf);
            Assert.Single(Named("Boom"));
            Assert.True(lauraAnim.GetBool("EliminateLaura"));
            Assert.True(Playing("Explode"));
            animations.EliminateLauraEnd();
        });
    }
}
