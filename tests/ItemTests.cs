/*
 * Exercises picking up items and the objects that react to them: doors, a secret door, a wall, a
 * skull holder, a desk, a blocker and a cake. Each test builds objects inactive, sets their
 * fields, activates them, and drives them with Touch, key presses and Finish. Finish plays
 * dialogues through the DialogueField made in the constructor. Several scripts choose which
 * dialogue their DialogueManager offers next from GameData.Instance.items. The tests therefore add
 * or pick up items before reading GetNextDialogueID.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ItemTests : GameTest
{
    readonly GameObject player;
    public ItemTests()
    {
        // Only the clip names listed here can be checked with Playing.
        Audio("teleport", "Czerwony", "NormalOST");
        player = Player();
        DialogueUI();
    }

    /// <summary>
    /// Reads the text of a private TextMeshProUGUI field on a UI component.
    /// </summary>
    static string Text(object ui, string field) => ((TextMeshProUGUI)Field(ui, field)).text;

    /// <summary>An inactive object with dialogues, for the script under test to be added.</summary>
    static (GameObject, DialogueManager) Npc(params Dialogue[] dialogues)
    {
        // The object stays inactive so the caller can add its script and set fields before
        // activation wakes everything.
        var go = Obj("Npc");
        return (go, Talker(go, dialogues));
    }

    [Fact]
    public void PickingUpAMainItemShowsItsPopUp()
    {
        var icon = new Sprite();
        var anim = Make<Animator>();
        var ui = Make<MainItemUI>("itemDatas", new List<MainItemData> { new MainItemData { item = Item.StalowaBuba, name = "Buba", description = "Stal", icon = icon } },
            "iconImage", Make<Image>(), "itemNameText", Make<TextMeshProUGUI>(), "itemDescriptionText", Make<TextMeshProUGUI>(), "anim", anim);
        // Both events feed one list, so a main item firing both OnItemPickUp and OnMainItemPickUp
        // gives the two expected entries.
        var picked = new List<Item>();
        System.Action<Item> record = picked.Add;
        // These are static events, so the handler is removed before the asserts; a failing assert
        // would otherwise leave it attached for later tests.
        PickableItem.OnItemPickUp += record;
        PickableItem.OnMainItemPickUp += record;
        var item = Pickable(Item.StalowaBuba);

        // Touch puts the player in range, then one frame with E held picks the item up.
        Touch(item, player);
        Press(KeyCode.E);
        PickableItem.OnItemPickUp -= record;
        PickableItem.OnMainItemPickUp -= record;
        Assert.Equal(new[] { Item.StalowaBuba, Item.StalowaBuba }, picked);
        Assert.Contains(Item.StalowaBuba, GameData.Instance.items);
        Assert.True(item == null);
        // The pick-up spawns exactly one clone of the Particle prefab.
        Assert.Single(Named("Particle"));
        Assert.True(anim.GetBool("Show"));
        Assert.Equal(("Buba", "Stal"), (Text(ui, "itemNameText"), Text(ui, "itemDescriptionText")));
        var image = (Image)Field(ui, "iconImage");
        Assert.Equal((Color.white, icon), (image.color, image.sprite));

        // The first Space is ignored because the continue text is not shown yet. After
        // OnShowContinueText, the next Space hides the pop-up and frees the player.
        Press(KeyCode.Space);
        Assert.False(anim.GetBool("Hide"));
        ui.OnShowContinueText();
        Press(KeyCode.Space);
        Assert.True(anim.GetBool("Hide"));
        Assert.True(PlayerMovment.Instance.CanMove());

        // Farba has no MainItemData entry, so once Show is cleared, picking it up leaves the flag
        // unset.
        anim.ResetTrigger("Show");
        Pickable(Item.Farba).PickUpItem();
        Assert.False(anim.GetBool("Show"));
    }

    [Fact]
    public void SideItemPopUpAndOwnedItemsGoAtLoad()
    {
        var icon = new Sprite();
        var anim = Make<Animator>();
        var ui = Make<NotMainItemUI>("icons", new List<IconsForItem> { new IconsForItem { item = Item.Czaszka, name = "Czaszka", icon = icon } },
            "iconImage", Make<Image>(), "itemNameText", Make<TextMeshProUGUI>(), "anim", anim);
        // A side item shows its pop-up without locking player movement.
        Pickable(Item.Czaszka, main: false).PickUpItem();
        Assert.True(anim.GetBool("Show"));
        Assert.Equal("Czaszka", Text(ui, "itemNameText"));
        Assert.Equal(icon, ((Image)Field(ui, "iconImage")).sprite);
        Assert.True(PlayerMovment.Instance.CanMove());

        // Czaszka is now in GameData.items, so a new pickable of it removes itself on its first
        // frame.
        var again = Pickable(Item.Czaszka);
        EngineHost.Frame();
        Assert.True(again == null);
    }

    [Fact]
    public void DoorsMovePlayerAndSnapTheCamera()
    {
        // The constructor builds no camera, so this test makes one and two rooms. The frame lets
        // the rooms register with the camera at Start.
        var cam = CameraRig();
        Room(0, 0, 20, 10);
        var far = Room(100, 0, 20, 10);
        var destination = new GameObject("Destination").transform;
        destination.position = new Vector3(100, 1);
        var door = Obj("Door");
        var prompt = new GameObject("Prompt");
        Add<Dzwi>(door, "Destination", destination, "InteractButton", prompt);
        door.SetActive(true);
        EngineHost.Frame();

        // Touching the door and pressing E moves the player to Destination and plays the teleport
        // clip.
        Touch(door.GetComponent<Dzwi>(), player);
        Press(KeyCode.E);
        Assert.True(Playing("teleport"));
        Assert.Equal(new Vector3(100, 1), player.transform.position);
        // Entering the far room puts the camera on the room's position (100, 0) with no frame in
        // between.
        Touch(far, player);
        Assert.Equal(new Vector3(100, 0), cam.transform.position);

        var collector = new GameObject("Collector").transform;
        collector.position = new Vector3(7, 7);
        // TeleBrick is reached by collision rather than trigger, so Touch sends OnCollisionEnter2D
        // with a Collision2D.
        Touch(Make<TeleBrick>("TeleCollector", collector), player, "OnCollisionEnter2D");
        Assert.Equal(new Vector3(7, 7), player.transform.position);
    }

    [Fact]
    public void SecretDoorOpensWithTheKeyAndStaysOpen()
    {
        SzemraneDzwi Door(bool reload)
        {
            // With reload set, the game is saved to the temp folder and the host is cleared.
            // GameData is replaced and the audio, player and dialogue box are rebuilt. Only the
            // save file carries state into the new door.
            if (reload)
            {
                Save.SaveFile();
                EngineHost.End();
                GameData.Instance = new GameData();
                Audio();
                Player();
                DialogueUI();
            }
            Make<Save>();
            var (go, talker) = Npc(Say(0, "zamkniete"), Ask(1, "TAK", "NIE"));
            var door = Add<SzemraneDzwi>(go, "dialogueManager", talker, "anim", go.AddComponent<Animator>());
            go.SetActive(true);
            Make<LoadGameData>();
            // The frame after LoadGameData is made lets the loaded state reach the door before it
            // is returned.
            EngineHost.Frame();
            return door;
        }
        var talker = Door(false).GetComponent<DialogueManager>();
        // Without the key the door offers dialogue 0. Picking up MazowszeKey switches it to 1 at
        // once, and a reload keeps that.
        Assert.Equal(0, talker.GetNextDialogueID());
        Pickable(Item.MazowszeKey, main: false).PickUpItem();
        Assert.Equal(1, talker.GetNextDialogueID());
        var door = Door(true);
        talker = door.GetComponent<DialogueManager>();
        Assert.Equal(1, talker.GetNextDialogueID());
        talker.StartDialogue(1);
        // Answering TAK sets Open. OnAnimationEnd is called where the opening clip would end and
        // removes the door, and a further reload finds the door already gone.
        Finish("TAK");
        Assert.True(door.GetComponent<Animator>().GetBool("Open"));
        door.OnAnimationEnd();
        EngineHost.Frame();
        Assert.True(door == null);
        Assert.True(Door(true) == null);
    }

    [Fact]
    public void PaintingTheWall()
    {
        Achievements("Artysta Polski proszę państwa");
        // Owning Farba makes the wall offer the painting dialogue 1.
        GameData.Instance.items.Add(Item.Farba);
        CyckiNaScianie Wall()
        {
            var (go, talker) = Npc(Say(0, "sciana"), Ask(1, "TAK", "NIE"));
            var drawing = new GameObject("Rysunek");
            drawing.SetActive(false);
            var wall = Add<CyckiNaScianie>(go, "rysunek", drawing, "dialogueManager", talker);
            go.SetActive(true);
            return wall;
        }
        var wall = Wall();
        var talker = wall.GetComponent<DialogueManager>();
        Assert.Equal(1, talker.GetNextDialogueID());
        talker.StartDialogue(1);
        Finish("TAK");
        // After TAK the drawing shows, the achievement is stored and the wall's dialogue is
        // blocked. A second wall built afterwards starts in that same state with no dialogue
        // played.
        Assert.True(((GameObject)Field(wall, "rysunek")).activeSelf);
        Assert.True(Done("Artysta Polski proszę państwa"));
        Assert.True((bool)Field(talker, "DialogueBlocked"));

        var again = Wall();
        Assert.True(((GameObject)Field(again, "rysunek")).activeSelf);
        Assert.True((bool)Field(again.GetComponent<DialogueManager>(), "DialogueBlocked"));
    }

    [Fact]
    public void TakingTheRedRoad()
    {
        // Owning Czaszka makes the holder offer dialogue 1.
        GameData.Instance.items.Add(Item.Czaszka);
        var (go, talker) = Npc(Say(0, "czaszka"), Ask(1, "TAK", "NIE"));
        var road = new GameObject("Droga");
        Add<CzaszkaHolder>(go, "dialogueManager", talker, "Droga", road);
        go.SetActive(true);
        Assert.Equal(1, talker.GetNextDialogueID());
        talker.StartDialogue(1);
        Finish("TAK");
        // TAK sets RedRoad, destroys the Droga object and plays the Czerwony clip.
        Assert.True(GameData.Instance.RedRoad);
        Assert.True(road == null);
        Assert.True(Playing("Czerwony"));
    }

    [Fact]
    public void TheDeskMovesOnOnlyAfterTak()
    {
        // Dialogue 0 is the question and 1 the follow-up. NIE leaves the next ID at 0 so the
        // question comes again; only TAK advances to 1.
        var (go, talker) = Npc(Ask(0, "TAK", "NIE"), Say(1, "biurko"));
        go.AddComponent<BiurkoPremiera>();
        EngineHost.SetField(go.GetComponent<BiurkoPremiera>(), "dialogueManager", talker);
        go.SetActive(true);
        EngineHost.Frame();
        talker.StartDialogue(0);
        Finish("NIE");
        Assert.Equal(0, talker.GetNextDialogueID());
        talker.StartDialogue(0);
        Finish("TAK");
        Assert.Equal(1, talker.GetNextDialogueID());
    }

    [Fact]
    public void TheBlockerGoesWithTheBuba()
    {
        // The blocker stays while StalowaBuba is not owned and is destroyed within a frame of
        // picking it up. A blocker made afterwards removes itself on its first frame.
        var blocker = Make<DamianBlocker>();
        EngineHost.Frame();
        Pickable(Item.StalowaBuba).PickUpItem();
        EngineHost.Frame();
        Assert.True(blocker == null);
        blocker = Make<DamianBlocker>();
        EngineHost.Frame();
        Assert.True(blocker == null);
    }

    [Fact]
    public void TheCakeEndsTheGameOnTak()
    {
        // The cake offers only the question. NIE keeps the light on, while TAK turns it off and
        // loads the Credits scene.
        var (go, talker) = Npc(Ask(0, "TAK", "NIE"));
        var light = new GameObject("Light");
        Add<Tort>(go, "dialogueManager", talker, "Light", light);
        go.SetActive(true);
        EngineHost.Frame();
        talker.StartDialogue(0);
        Finish("NIE");
        Assert.True(light.activeSelf);
        talker.StartDialogue(0);
        Finish("TAK");
        Assert.False(light.activeSelf);
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
    }
}
