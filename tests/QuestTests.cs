/*
 * Covers the quest chain around MazowszeZnak, Dzwignia and LanbeZa. The helpers build each one
 * with its dialogues, prefabs and object references, and the tests step through dialogue IDs,
 * damage, animation events and saves. Running reports the id of the dialogue shown in
 * DialogueField, or -1 when none is open. Several tests save through Application.Quit and read
 * GameData.json back, and one rebuilds the scene with EngineHost.End to check that saved progress
 * places LanbeZa again.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class QuestTests : GameTest
{
    readonly GameObject player;
    public QuestTests()
    {
        Audio("Explode");
        player = Player();
        DialogueUI();
    }

    /// <summary>
    /// Builds an active sign with five one-line dialogues numbered 0 to 4, three damage sprites, a
    /// Pozostalosci prefab and its own Mur; the default 310 HP equals the 10 + 100 + 50 + 50 + 100
    /// dealt in the breaking test.
    /// </summary>
    static MazowszeZnak Sign(int hp = 310)
    {
        var go = Obj("Znak");
        Talker(go, Say(0, "a"), Say(1, "b"), Say(2, "c"), Say(3, "d"), Say(4, "e"));
        go.AddComponent<SpriteRenderer>();
        var sign = Add<MazowszeZnak>(go, "HP", hp, "anim", go.AddComponent<Animator>(), "NormalSprite", new Sprite(), "NiszczonySprite1", new Sprite(),
            "NiszczonySprite2", new Sprite(), "NiszczonySprite3", new Sprite(), "PozostalosciZnaku", EngineHost.Prefab("Pozostalosci"), "Mur", new GameObject("Mur"));
        go.SetActive(true);
        return sign;
    }

    /// <summary>
    /// Reads the private AcctualDialogue only while the dialogue field is active, so a closed field
    /// gives -1.
    /// </summary>
    static int Running => DialogueField.Instance.gameObject.activeSelf ? ((Dialogue)Field(DialogueField.Instance, "AcctualDialogue")).id : -1;

    /// <summary>
    /// Places a Dzwignia with a collider at (x, 0) and a CeglaWCeglojemniku, then runs a frame
    /// before returning both animators.
    /// </summary>
    static (Animator, Animator) Lever(float x)
    {
        var go = Obj("Lever");
        go.transform.position = new Vector3(x, 0);
        go.AddComponent<BoxCollider2D>();
        var anim = Add<Dzwignia>(go, "anim", go.AddComponent<Animator>()).GetComponent<Animator>();
        go.SetActive(true);
        var brick = Make<Animator>();
        Make<CeglaWCeglojemniku>("anim", brick);
        EngineHost.Frame();
        return (anim, brick);
    }

    [Fact]
    public void TheLeverShakesOnAttackAndIsPulledByTheTechnique()
    {
        GameData.Instance.items.AddRange(new[] { Item.StalowaBuba, Item.SzemraneTechniki });
        var (lever, brick) = Lever(1);
        // A normal attack at x 1 only sets Uderz; the technique 0.5 seconds later sets Przelacz,
        // leaves SuperCegla false and sets Wygas.
        Press(KeyCode.Mouse0);
        Assert.True(lever.GetBool("Uderz"));
        Assert.False(lever.GetBool("Przelacz"));
        EngineHost.Run(0.5f);
        SecretTechnique(player);
        Assert.True(lever.GetBool("Przelacz"));
        Assert.False(GameData.Instance.SuperCegla);
        Assert.True(brick.GetBool("Wygas"));
    }

    [Fact]
    public void TheTechniqueWithoutAHitLeavesTheLever()
    {
        GameData.Instance.items.AddRange(new[] { Item.StalowaBuba, Item.SzemraneTechniki });
        // At x 10 the technique leaves Przelacz off, and SuperCegla ends up true.
        var (lever, brick) = Lever(10);
        SecretTechnique(player);
        Assert.False(lever.GetBool("Przelacz"));
        Assert.True(GameData.Instance.SuperCegla);
    }

    LanbeZaMovment LanbeZa()
    {
        var go = Obj("LanbeZa");
        // Dialogues 0 and 3 ask with the options BUBAPAPA and NIE, the rest are single lines; the
        // four positions are the places LanbeZa is moved to as the quest advances.
        Talker(go, Ask(0, "BUBAPAPA", "NIE"), Say(1, "b"), Say(2, "c"), Ask(3, "BUBAPAPA", "NIE"), Say(4, "e"), Say(5, "f"));
        var explosion = EngineHost.Prefab("Explosion");
        explosion.AddComponent<SpriteRenderer>();
        var codeExplosion = explosion.AddComponent<CodeExplodion>();
        var ball = EngineHost.Prefab("Ball");
        // The ball gets a start point, an end point, a curve that reaches 1 at 0.5, and the
        // explosion prefab.
        Add<CodeBall>(ball, "StartPosition", new Vector2(0, 5), "EndPosition", new Vector2(5, 0), "SpeedCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1)), "CodeExplodion", explosion);
        var movement = Add<LanbeZaMovment>(go, "Positions", new List<Vector2> { new Vector2(0, 0), new Vector2(10, 0), new Vector2(20, 0), new Vector2(30, 0) }, "ExplodionPrefab", explosion);
        Add<LanbeZaDialogueManager>(go, "CodeBallPrefab", ball, "stalowaBuba", Pickable(Item.StalowaBuba, x: 50));
        go.SetActive(true);
        return movement;
    }

    [Fact]
    public void LanbeZaTakesTheBubaDropsTheSignAndGivesStalowaBuba()
    {
        Make<Save>();
        var sign = Sign();
        var lanbeZa = LanbeZa();
        var talker = lanbeZa.GetComponent<DialogueManager>();
        var ended = new List<int>();
        // OnDialogueEnd records each dialogue id as it ends, in order.
        talker.OnDialogueEnd += ended.Add;
        talker.StartDialogue(0);
        // Refusing with NIE ends 0 and then 2, and quitting then saves 3 as the LanbeZa dialogue
        // index.
        Finish("NIE");
        Assert.Equal(new[] { 0, 2 }, ended);
        Application.Quit();
        Assert.Contains("\"LanbeZaDialogueIndex\":3", SavedText("GameData.json"));

        talker.StartDialogue(3);
        // Accepting BUBAPAPA on 3 ends 3 and then 1, sets the weapon to None, moves LanbeZa to the
        // second position and spawns one Explosion.
        Finish("BUBAPAPA");
        Assert.Equal(new[] { 0, 2, 3, 1 }, ended);
        Assert.Equal("None", Field(PlayerAtack.Instance, "weapon").ToString());
        Assert.Equal(new Vector3(10, 0), lanbeZa.transform.position);
        Assert.Single(Named("Explosion"));
        // One Ball exists by 0.35 seconds; by 0.9 the sign's Upadek is set and dialogue 4 is next.
        EngineHost.Run(0.35f);
        Assert.Single(Named("Ball"));
        EngineHost.Run(0.55f);
        Assert.True(sign.GetComponent<Animator>().GetBool("Upadek"));
        Assert.Equal(4, talker.GetNextDialogueID());

        // Dialogue 4 gives the Buba weapon back and moves LanbeZa to the third position.
        talker.StartDialogue(4);
        Finish();
        Assert.Equal("Buba", Field(PlayerAtack.Instance, "weapon").ToString());
        Assert.Equal(new Vector3(20, 0), lanbeZa.transform.position);

        // Damage equal to the sign's full 310 HP makes 5 next; dialogue 5 gives StalowaBuba and
        // moves LanbeZa to the last position.
        sign.OnTakeDamage(310, player);
        Assert.Equal(5, talker.GetNextDialogueID());
        talker.StartDialogue(5);
        Finish();
        Assert.Contains(Item.StalowaBuba, GameData.Instance.items);
        Assert.Equal(new Vector3(30, 0), lanbeZa.transform.position);

        // After EngineHost.End the scene is rebuilt, and a new LanbeZa starts at the last position
        // with 5 next.
        EngineHost.End();
        Audio();
        Player();
        DialogueUI();
        var again = LanbeZa();
        Assert.Equal((new Vector3(30, 0), 5), (again.transform.position, again.GetComponent<DialogueManager>().GetNextDialogueID()));
    }

    [Fact]
    public void TheSignBreaksTheWallAndTalksAsItBreaks()
    {
        Make<Save>();
        var sign = Sign();
        LanbeZa();
        var talker = sign.GetComponent<DialogueManager>();
        var renderer = sign.GetComponent<SpriteRenderer>();
        var sprites = new[] { "NiszczonySprite1", "NiszczonySprite2", "NiszczonySprite3" };
        // Dialogue 0 sets NiszczMur and queues 4, and 4 queues itself again while the wall stands.
        talker.StartDialogue(0);
        Finish();
        Assert.True(sign.GetComponent<Animator>().GetBool("NiszczMur"));
        Assert.Equal(4, talker.GetNextDialogueID());
        talker.StartDialogue(4);
        Finish();
        Assert.Equal(4, talker.GetNextDialogueID());

        var wall = (GameObject)Field(sign, "Mur");
        // ZniszczMur removes the Mur object by the next frame and sets BrokenMur1.
        sign.ZniszczMur();
        EngineHost.Frame();
        Assert.True(wall == null);
        Assert.True(GameData.Instance.BrokenMur1);

        // Damage still opens lines with dialogue blocked. The tables give, per hit, the open
        // dialogue and the sprite: 10 opens 1 with the first sprite, 100 more opens 2 with the
        // second, 50 opens none and keeps it, 50 more opens 3 with the third.
        talker.BlockDialogue();
        int[] hits = { 10, 100, 50, 50 };
        int[] dialogues = { 1, 2, -1, 3 };
        string[] shown = { sprites[0], sprites[1], sprites[1], sprites[2] };
        for (int i = 0; i < hits.Length; i++)
        {
            sign.OnTakeDamage(hits[i], player);
            Assert.Equal(dialogues[i], Running);
            Assert.Same(Field(sign, shown[i]), renderer.sprite);
            Finish();
        }
        bool destroyed = false;
        System.Action onDestroyed = () => destroyed = true;
        MazowszeZnak.OnZnakDestroyed += onDestroyed;
        // The last 100 brings the total to 310, raises OnZnakDestroyed, removes the sign and
        // leaves one Pozostalosci; the handler is removed because the event is static.
        sign.OnTakeDamage(100, player);
        MazowszeZnak.OnZnakDestroyed -= onDestroyed;
        EngineHost.Frame();
        Assert.True(destroyed);
        Assert.True(sign == null);
        Assert.Single(Named("Pozostalosci"));
        // Loading Game and quitting then saves 5 as the LanbeZa dialogue index.
        SceneManager.LoadScene("Game");
        EngineHost.Frame();
        Application.Quit();
        Assert.Contains("\"LanbeZaDialogueIndex\":5", SavedText("GameData.json"));
    }

    [Fact]
    public void TheFallUnblocksTheSignAndTheSaveKeepsItBeaten()
    {
        var sign = Sign();
        var talker = sign.GetComponent<DialogueManager>();
        // With dialogue blocked and 4 queued, Upadek plays Explode, and OnUpadekEnd unblocks the
        // talker and sets the next id to 0.
        talker.BlockDialogue();
        talker.SetNextDialogueID(4);
        sign.Upadek();
        Assert.True(Playing("Explode"));
        sign.OnUpadekEnd();
        Assert.False((bool)Field(talker, "DialogueBlocked"));
        Assert.Equal(0, talker.GetNextDialogueID());

        // With BrokenMur1 and MazowieckiZnakDefeated set, a new sign removes its Mur and itself on
        // the first frame.
        GameData.Instance = new GameData { BrokenMur1 = true, MazowieckiZnakDefeated = true };
        sign = Sign();
        var wall = (GameObject)Field(sign, "Mur");
        EngineHost.Frame();
        Assert.True(wall == null && sign == null);
    }

    [Fact]
    public void Scenery()
    {
        // A 4 by 2 sprite gets a collider 1.7 high at offset -0.15, so its bottom edge stays at -1
        // and 0.3 is taken off the top.
        var tiled = Obj("Tiled");
        tiled.AddComponent<SpriteRenderer>().size = new Vector2(4, 2);
        tiled.AddComponent<TiledSpriteBoxCollider>();
        tiled.SetActive(true);
        var box = tiled.GetComponent<BoxCollider2D>();
        Assert.Equal((new Vector2(4, 1.7f), new Vector2(0, -0.15f)), (box.size, box.offset));

        var dark = Make<SpriteRenderer>();
        // At x 5, before StartPosX 10, alpha is 0; at 15, halfway to EndPosX 20, it is 0.5; at 30
        // the test expects 0.965.
        Make<LastRoomBlack>("StartPosX", 10f, "EndPosX", 20f, "Renderer", dark);
        foreach (var (x, alpha) in new[] { (5f, 0f), (15f, 0.5f), (30f, 0.965f) })
        {
            player.transform.position = new Vector3(x, 0);
            EngineHost.Frame();
            Assert.Equal(alpha, dark.color.a, 3);
        }

        // AutoDestroy with time 0.5 still exists at 0.4 seconds and is gone by 0.6.
        var gone = Make<AutoDestroy>("time", 0.5f);
        EngineHost.Run(0.4f);
        Assert.True(gone != null);
        EngineHost.Run(0.2f);
        Assert.True(gone == null);

        var text = Make<TextMeshProUGUI>();
        // Change steps through udks in order and wraps after the last one: U, D, U.
        var napis = Make<UDKNapis>("udks", new List<string> { "U", "D" }, "napis", text);
        var seen = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            napis.Change();
            seen.Add(text.text);
        }
        Assert.Equal(new[] { "U", "D", "U" }, seen);
    }
}
