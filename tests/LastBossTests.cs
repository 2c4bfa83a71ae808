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
        Source("IgorzeOST").clip = AudioClip.Create("IgorzeOST", 44100 * 60, 1, 44100, false);
        var range = Make<EnemyRangeArea>();
        var go = BossObject("Dr", 5);
        var fight = Make<Animator>();
        var dr = Add<DrSercowgruzowski>(go, "anim", go.GetComponent<Animator>(), "fightAnim", fight, "HP", 10);
        dr.enabled = false;
        go.SetActive(true);
        var wall = new GameObject("Mur");
        var anim = Make<Animator>();
        var npc = Make<DrSercowgruzowskiNPC>("BossScript", dr, "RangeArea", range, "anim", anim, "mur", wall);
        EngineHost.Frame();
        Touch(range, player);
        Assert.False(PlayerMovment.Instance.CanMove());
        foreach (var line in new[] { "JakTo", "NieSpodziewalemSie", "IgorPorzegnanie" })
        {
            Assert.True(Playing(line));
            Assert.False(dr.enabled);
            EngineHost.Run(1.05f);
        }
        Assert.True(dr.enabled);
        EngineHost.Frame();
        Assert.True(Playing("IgorzeOST"));
        EngineHost.Run(2.9f);
        Assert.False(fight.GetBool("fight"));
        EngineHost.Run(0.2f);
        Assert.True(fight.GetBool("fight"));
        Assert.True(PlayerMovment.Instance.CanMove());
        dr.OnRunEnd();
        Assert.False(dr.enabled);
        Assert.True(Playing("IgorzeOST"));

        Touch(range, player);
        Assert.True(Playing("IgorPowitanie"));
        Assert.True(GameData.Instance.SercowgruzowskiDefeated);
        EngineHost.Run(1.05f);
        Assert.True(anim.GetBool(brick) && Playing(brick));
        EngineHost.Run(1.05f);
        Assert.Equal(!superCegla, Playing("AyCaramba"));
        npc.OnSuperCeglaBoom();
        EngineHost.Frame();
        Assert.True(wall == null && GameData.Instance.BrokenMur3 && Done(achievement));
        Assert.True(Playing("Explode") && Playing("BossFightEnd"));
        EngineHost.Run(1.05f);
        Assert.True(Playing("NormalOST"));

        var again = Make<DrSercowgruzowskiNPC>("BossScript", dr, "RangeArea", range, "anim", anim, "mur", wall);
        EngineHost.Frame();
        Assert.False(again.gameObject.activeSelf);
    }

    [Fact]
    public void SojerFightsWithFourAttacksAndOpensTheDoorAfterTheSong()
    {
        var npcForm = Obj("SojerNPC");
        var talker = Talker(npcForm, Say(0, "x"));
        npcForm.SetActive(true);
        var fighter = BossObject("Sojer", 5);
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
        for (int i = 0; i < 16; i++)
        {
            for (int f = 0; f < 120 && !attacks.Any(a => anim.GetBool(a.Item1)); f++) EngineHost.Frame();
            var (trigger, voice) = attacks.Single(a => anim.GetBool(a.Item1));
            Assert.True(Playing(voice));
            seen.Add(trigger);
            anim.ResetTrigger(trigger);
            sojer.OnAtackEnd();
            EngineHost.Run(0.9f);
            Assert.DoesNotContain(attacks, a => anim.GetBool(a.Item1));
        }
        Assert.Equal(4, seen.Count);

        var target = Make<HealthObject>("HP", 5);
        target.gameObject.AddComponent<BoxCollider2D>();
        target.transform.position = fighter.transform.position;
        float x = fighter.transform.position.x;
        sojer.OnSlash();
        EngineHost.Run(0.6f);
        Assert.Equal(4, target.GetHP());
        Assert.InRange(System.Math.Abs(fighter.transform.position.x - x), 1.8f, 2.2f);

        sojer.OnTakeDamage(10, player);
        Assert.True(GameData.Instance.SojerDefeated);
        Named("AfterDeath").Single().GetComponent<SojerAfterDeath>().OnAnimationEnd();
        Assert.True(Playing("MalyDejwidDorosl"));
        EngineHost.Run(1.05f);
        Assert.True(open.activeSelf && !closed.activeSelf);
    }
}
