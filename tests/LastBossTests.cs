/*
 * Runs the late fights end to end. These are the doctor's talk, chase and brick ending, and
 * Sojer's dialogue, four attacks and song-gated door. They also cover the ghost's placement around
 * the player and its reward drop. The constructor registers every clip these fights play and
 * builds the player, dialogue box, camera, room and an empty BattleController. It also makes the
 * achievements panel holding the three names checked at the ends. Time moves in EngineHost.Run
 * steps a little longer than the one-second clips, and the bosses' animation callbacks are called
 * directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LastBossTests : GameTest
{
    readonly GameObject player;
    public LastBossTests()
    {
        Audio("JakTo", "NieSpodziewalemSie", "IgorPorzegnanie", "IgorzeOST", "IgorPowitanie", "SuperCegla", "ZwyklaCegla", "AyCaramba", "Explode", "BossFightEnd",
            "NormalOST", "DawidzieOST", "SlowaPiesni", "ZaMonarchie", "ACoGdyby", "NotGooingToSay", "CeglaWJaja", "MalyDejwidDorosl");
        player = Player();
        DialogueUI();
        CameraRig();
        Room(0, 0, 100, 100);
        Battle();
        Achievements("Epickie Spełnienie", "Samobójstwo? Nie na mojej warcie", "Ksenofobia");
    }

    [Theory]
    [InlineData(true, "SuperCegla", "Epickie Spełnienie")]
    [InlineData(false, "ZwyklaCegla", "Samobójstwo? Nie na mojej warcie")]
    public void TheDoctorTalksFightsAndEndsWithTheBrick(bool superCegla, string brick, string achievement)
    {
        GameData.Instance.SuperCegla = superCegla;
        // 44100 × 60 samples at 44100 Hz make a sixty-second clip, so IgorzeOST is still playing
        // after the chase, where a one-second clip would have ended.
        Source("IgorzeOST").clip = AudioClip.Create("IgorzeOST", 44100 * 60, 1, 44100, false);
        var range = Make<EnemyRangeArea>();
        var go = BossObject("Dr", 5);
        var fight = Make<Animator>();
        var dr = Add<DrSercowgruzowski>(go, "anim", go.GetComponent<Animator>(), "fightAnim", fight, "HP", 10);
        // The boss script starts disabled; the assertions below show the NPC enabling it only
        // after its three voice lines.
        dr.enabled = false;
        go.SetActive(true);
        var wall = new GameObject("Mur");
        var anim = Make<Animator>();
        var npc = Make<DrSercowgruzowskiNPC>("BossScript", dr, "RangeArea", range, "anim", anim, "mur", wall);
        EngineHost.Frame();
        // Entering the range locks the player and plays JakTo, NieSpodziewalemSie and
        // IgorPorzegnanie in turn, about one second each, with the boss still off.
        Touch(range, player);
        Assert.False(PlayerMovment.Instance.CanMove());
        foreach (var line in new[] { "JakTo", "NieSpodziewalemSie", "IgorPorzegnanie" })
        {
            Assert.True(Playing(line));
            Assert.False(dr.enabled);
            EngineHost.Run(1.05f);
        }
        // After the lines the boss runs. The fight flag goes up between 2.9 s and 3.1 s after the
        // music starts, and movement returns with it.
        Assert.True(dr.enabled && go.GetComponent<Animator>().GetBool("run"));
        EngineHost.Frame();
        Assert.True(Playing("IgorzeOST"));
        EngineHost.Run(2.9f);
        Assert.False(fight.GetBool("fight"));
        EngineHost.Run(0.2f);
        Assert.True(fight.GetBool("fight"));
        Assert.True(PlayerMovment.Instance.CanMove());
        // OnRunEnd disables the boss again while the music keeps playing.
        dr.OnRunEnd();
        Assert.False(dr.enabled);
        Assert.True(Playing("IgorzeOST"));

        // A second touch greets the player and marks the doctor defeated. A second later it plays
        // SuperCegla or ZwyklaCegla according to GameData.SuperCegla, and AyCaramba follows only
        // for the plain brick.
        Touch(range, player);
        Assert.True(Playing("IgorPowitanie"));
        Assert.True(GameData.Instance.SercowgruzowskiDefeated);
        EngineHost.Run(1.05f);
        Assert.True(anim.GetBool(brick) && Playing(brick));
        EngineHost.Run(1.05f);
        Assert.Equal(!superCegla, Playing("AyCaramba"));
        // OnSuperCeglaBoom destroys the wall, sets BrokenMur3 and grants the achievement matching
        // the flag. NormalOST returns a second later.
        npc.OnSuperCeglaBoom();
        EngineHost.Frame();
        Assert.True(wall == null && GameData.Instance.BrokenMur3 && Done(achievement));
        Assert.True(Playing("Explode") && Playing("BossFightEnd"));
        EngineHost.Run(1.05f);
        Assert.True(Playing("NormalOST"));

        // With the doctor defeated, a newly made NPC switches its own object off on its first
        // frame.
        var again = Make<DrSercowgruzowskiNPC>("BossScript", dr, "RangeArea", range, "anim", anim, "mur", wall);
        EngineHost.Frame();
        Assert.False(again.gameObject.activeSelf);
    }

    [Fact]
    public void SojerFightsWithFourAttacksAndOpensTheDoorAfterTheSong()
    {
        // Sojer has a talking NPCForm and a separate fighting form. Finishing the dialogue hides
        // the first and starts DawidzieOST together with SlowaPiesni.
        var npcForm = Obj("SojerNPC");
        var talker = Talker(npcForm, Say(0, "x"));
        npcForm.SetActive(true);
        var fighter = BossObject("Sojer", 5);
        // Open starts hidden and Closed shown, and they swap only after the song that follows the
        // death.
        var (open, closed) = (new GameObject("Open"), new GameObject("Closed"));
        open.SetActive(false);
        var after = Prefab("AfterDeath");
        after.AddComponent<SojerAfterDeath>();
        var sojer = Add<Sojer>(fighter, "anim", fighter.GetComponent<Animator>(), "SlashPoint", fighter.transform, "SlashSize", new Vector2(2, 2), "HP", 10,
            "SojerAfterDeathPrefab", after, "Dzwi", open, "DzwiZamkniete", closed);
        Make<SojerNPC>("FightForm", fighter, "NPCForm", npcForm, "dialogueManager", talker);
        EngineHost.Frame();
        talker.StartDialogue(0);
        Finish();
        EngineHost.Frame();
        Assert.False(npcForm.activeSelf);
        Assert.True(Playing("DawidzieOST") && Playing("SlowaPiesni"));

        var anim = fighter.GetComponent<Animator>();
        var attacks = new[] { ("Szabla", "ZaMonarchie"), ("ACoGdyby", "ACoGdyby"), ("Swastiken", "NotGooingToSay"), ("Ceglospad", "CeglaWJaja") };
        var seen = new System.Collections.Generic.HashSet<string>();
        EngineHost.Run(3.4f);
        // Each of sixteen rounds waits up to 120 frames for an attack trigger, checks its voice
        // clip, clears the trigger and ends the attack. No trigger may be set 0.9 s later, and all
        // four kinds must appear overall.
        for (int i = 0; i < 16; i++)
        {
            for (int f = 0; f < 120 && !attacks.Any(a => anim.GetBool(a.Item1)); f++) EngineHost.Frame();
            // Single fails if no trigger or more than one trigger is set.
            var (trigger, voice) = attacks.Single(a => anim.GetBool(a.Item1));
            Assert.True(Playing(voice));
            seen.Add(trigger);
            anim.ResetTrigger(trigger);
            sojer.OnAtackEnd();
            EngineHost.Run(0.9f);
            Assert.DoesNotContain(attacks, a => anim.GetBool(a.Item1));
        }
        Assert.Equal(4, seen.Count);

        // SlashAndDash checks that the slash takes 1 HP from a target at Sojer and moves him about
        // 2 units.
        SlashAndDash(sojer, sojer.OnSlash);

        // The kill spawns one AfterDeath clone. Its OnAnimationEnd starts MalyDejwidDorosl, and a
        // second later the doors swap.
        sojer.OnTakeDamage(10, player);
        Assert.True(GameData.Instance.SojerDefeated);
        Named("AfterDeath").Single().GetComponent<SojerAfterDeath>().OnAnimationEnd();
        Assert.True(Playing("MalyDejwidDorosl"));
        EngineHost.Run(1.05f);
        Assert.True(open.activeSelf && !closed.activeSelf);
    }

    [Fact]
    public void TheGhostAppearsBesideThePlayerAndDropsItsReward()
    {
        player.transform.position = new Vector3(10, 0);
        var go = BossObject("Duch", 0);
        var reward = Prefab("Reward");
        Add<PickableItem>(reward, "item", Item.MazowszeKey, "InteractButton", new GameObject(), "PickUpParticlePrefab", Prefab("P").transform);
        // Five children at unit offsets around the ghost serve as its shard spawn points; the
        // first is one unit ahead at (1, 0).
        var points = new[] { (1, 0), (0, 1), (-1, 0), (1, 1), (-1, 1) }.Select((p, i) => Child(go, "P" + i, p.Item1, p.Item2)).ToArray();
        var dmz = Add<DuchMazowieckiegoZnaku>(go, "HP", 10, "PipeAtackPoint", go.transform, "PipeAtackSize", new Vector2(4, 4), "ShardSpawnPoint", points[0],
            "AirShardSpawnPoint1", points[0], "AirShardSpawnPoint2", points[1], "AirShardSpawnPoint3", points[2], "AirShardSpawnPoint4", points[3], "AirShardSpawnPoint5", points[4],
            "ShardPrefab", Prefab("Shard").AddComponent<ShardProjectile>(), "GroundYLevel", 0f, "BattleArena", new Box(0, Vector3.zero, new Vector3(40, 20)),
            "VisualTransform", Child(go, "Visual"), "RewoardItemPrefab", reward.GetComponent<PickableItem>());
        // The DMZAnimatior sits on a child, and the tests call its animation callbacks directly.
        var animator = Add<DMZAnimatior>(Child(go, "Anim").gameObject, "anim", go.GetComponent<Animator>(), "dmz", dmz);
        go.SetActive(true);
        var anim = go.GetComponent<Animator>();
        EngineHost.Frame();
        // OnBattleCryEnd makes the ghost hide, and 5.1 s later its attack cycle is running.
        animator.OnBattleCryEnd();
        Assert.True(anim.GetBool("Hide"));
        EngineHost.Run(5.1f);
        var triggers = new[] { "PipeMeleAtack", "AirAtack", "JumpShardShoot", "ShardShoot" };
        // Attack numbers run 1 to 4, matching triggers[kind - 1]. Attack 2 places the ghost at
        // height 5 within 1 unit of the player's x 10. Attack 1 places it on the ground 1.5 away
        // and the others 3 away, each facing the player.
        for (int i = 0; i < 12; i++)
        {
            int kind = (int)Field(dmz, "atack");
            var at = dmz.transform.position;
            float offset = System.Math.Abs(at.x - 10);
            Assert.True(kind == 2 ? at.y == 5 && offset <= 1 : at.y == 0 && offset == (kind == 1 ? 1.5f : 3f));
            Assert.True(kind == 2 || (dmz.transform.right.x > 0) == (at.x < 10));
            animator.OnShowEnd();
            Assert.True(anim.GetBool(triggers[kind - 1]));
            animator.OnAtackEnd();
            animator.OnHideEnd();
        }
        dmz.transform.position = new Vector3(8.5f, 0);
        // At x 8.5 the 4 × 4 pipe box reaches the player at x 10, and the hit leaves player health
        // at 3.
        animator.OnPiepeHit();
        Assert.Equal(3, PlayerHealth.Instance.GetHP());

        animator.ShowShard();
        var shard = Named("Shard").Single().transform;
        dmz.transform.position = new Vector3(0, 0);
        // With the ghost moved to the origin, the shard's x equals transform.right.x: one unit
        // along its facing, where the first spawn point lies.
        Assert.Equal(dmz.transform.right.x, shard.position.x, 3);
        animator.LunchShard();
        animator.ShowAirShards();
        // Every Shard clone after the first is an air shard, and each must point outward along its
        // own position.
        var air = Named("Shard").Skip(1).ToList();
        Assert.All(air, s => Assert.True((s.transform.right - s.transform.position.normalized).magnitude < 0.1f));
        animator.LunchAirShards();
        EngineHost.Run(0.5f);
        // Half a second after launch the ground shard has left the band from 0 to 2, and every air
        // shard is more than 2 units out.
        Assert.True(shard.position.x > 2 || shard.position.x < 0);
        Assert.All(air, s => Assert.True(s.transform.position.magnitude > 2));

        // After 17 s, ending the attack and hide puts the ghost into cool-off, on the ground 3
        // units from the player.
        EngineHost.Run(17);
        animator.OnAtackEnd();
        animator.OnHideEnd();
        Assert.True((bool)Field(dmz, "CoolOffActive"));
        Assert.Equal((0f, 3f), (dmz.transform.position.y, System.Math.Abs(dmz.transform.position.x - 10)));

        // The kill drops one Reward clone and records the defeat, BrokenMur1 and the Ksenofobia
        // achievement.
        dmz.OnTakeDamage(10, player);
        Assert.Single(Named("Reward"));
        Assert.True(GameData.Instance.MazowieckiZnakDefeated && GameData.Instance.BrokenMur1 && Done("Ksenofobia"));
    }
}
