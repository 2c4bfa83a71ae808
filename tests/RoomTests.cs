/*
 * Drives the room, camera, fade and dialogue components through the test host and checks what they
 * do frame by frame. Rooms are built as boxes with a centre and a size, and the camera's target is
 * clamped so its view stays inside the room the player is touching. BoxRules pins down the
 * geometry behind that clamping. The dialogue test goes from the trigger prompt through typed
 * lines and a choice menu to blocking, and it relies on state that carries over from one
 * conversation to the next.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

public class RoomTests : GameTest
{
    [Fact]
    public void CameraFollowsThePlayerInsideTheCurrentRoom()
    {
        Audio();
        var player = Player(35, 0);
        var cam = CameraRig();
        var first = Room(0, 0, 20, 10);
        var second = Room(40, 0, 40, 20);
        var tree = Obj("Tree", second.transform);
        EngineHost.Frame();
        // Rooms get ids in the order they are created, starting at 0.
        Assert.Equal((0, 1), (first.id, second.id));

        // Entering a room moves the camera's box to that room's centre at once, but the camera
        // itself only eases toward it, so after one frame x lies strictly between the start and
        // 40.
        Touch(second, player);
        Assert.True(tree.activeSelf);
        Assert.Equal(new Vector2(40, 0), cam.GetCurretBoxPosition());
        EngineHost.Frame();
        Assert.InRange(cam.transform.position.x, 0.1f, 20f);

        // After the teleport call, the next room touch snaps the camera straight to the room
        // centre instead of easing there.
        cam.PlayerIsGooingToTeleport();
        Touch(second, player);
        Assert.Equal(new Vector3(40, 0), cam.transform.position);
        EngineHost.Run(3);
        // With the player at x 35, deep inside the second room (which spans 20 to 60), the camera
        // settles on the player.
        Assert.Equal(35, cam.transform.position.x, 1);
        player.transform.position = new Vector3(22, 0);
        EngineHost.Run(3);
        // At x 22 the camera stops short of the player: 20 is the room's left edge (centre 40
        // minus half of width 40), and the extra 80/9, about 8.89, keeps the camera's view inside
        // the room, like FindClossestPositionInside in BoxRules.
        Assert.Equal(20 + 80f / 9, cam.transform.position.x, 1);

        // Leaving a room does not deactivate its children by itself; the tree only turns off once
        // another room is entered after a teleport.
        Touch(second, player, "OnTriggerExit2D");
        EngineHost.Frame();
        Assert.True(tree.activeSelf);
        cam.PlayerIsGooingToTeleport();
        Touch(first, player);
        EngineHost.Frame();
        Assert.False(tree.activeSelf);

        // After the scene reloads, ids start again at 0 and the lookup finds the new room rather
        // than a stale one.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
        EngineHost.Frame();
        Player();
        CameraRig();
        var again = Room(0, 0, 20, 10);
        EngineHost.Frame();
        Assert.Same(again, BoxArea.FindBoxAreaWithID(0));
    }

    [Fact]
    public void BoxRules()
    {
        // A box with centre (5,5) and size 10 spans 0 to 10 on each axis, and its edges count as
        // inside.
        var box = new Box(0, new Vector3(5, 5), new Vector3(10, 10));
        Assert.True(box.IsInBox(new Vector3(10, 0)));
        Assert.False(box.IsInBox(new Vector3(10.1f, 5)));
        // A box at 11 with size 2 spans 10 to 12 and touches the edge at 10, which counts as a
        // collision; shifted to 11.1 it no longer overlaps.
        Assert.True(new Box(0, new Vector3(11, 5), new Vector3(2, 2)).IsColliding(box));
        Assert.False(new Box(0, new Vector3(11.1f, 5), new Vector3(2, 2)).IsColliding(box));
        Assert.True(new Box(0, new Vector3(9, 5), new Vector3(2, 2)).IsInside(box));
        Assert.False(new Box(0, new Vector3(9.5f, 5), new Vector3(2, 2)).IsInside(box));
        // Clamping keeps the half-size clear of the edge: centre 9.5 with half-size 1 goes back to
        // 10 − 1 = 9, and a box at the origin moves to (1,1).
        Assert.Equal(new Vector2(9, 5), new Box(0, new Vector3(9.5f, 5), new Vector3(2, 2)).FindClossestPositionInside(box));
        Assert.Equal(new Vector2(1, 1), new Box(0, Vector3.zero, new Vector3(2, 2)).FindClossestPositionInside(box));
        // A box larger than the container (half-size 6 against 0..10) gets lower bound 0 + 6 = 6
        // and upper bound 10 − 6 = 4; the result is 6, so the lower bound wins.
        Assert.Equal(new Vector2(6, 6), new Box(0, new Vector3(9, 9), new Vector3(12, 12)).FindClossestPositionInside(box));
    }

    [Fact]
    public void FadeSetsItsTriggerAndTheEndEventCallsBack()
    {
        var anim = Make<Animator>();
        var fade = Make<CameraAnimator>("anim", anim);
        bool ended = false;
        // The trigger is set right away, but the callback waits for the animation's end event.
        fade.StartAnimation(CameraAnimator.Animations.EndWhite, () => ended = true);
        Assert.True(anim.GetBool("EndWhite"));
        Assert.False(ended);
        fade.OnEndWhiteAnimEnd();
        Assert.True(ended);
    }

    [Fact]
    public void DialogueRunsLineByLineWithAChoice()
    {
        var player = Player();
        var field = DialogueUI();
        var npc = Obj("Npc");
        npc.AddComponent<BoxCollider2D>().isTrigger = true;
        var talker = Talker(npc, Say(0, "ab", "c"), Ask(1, "TAK", "NIE"), Say(2, "z"));
        var prompt = (GameObject)Field(talker, "InteractButton");
        // The prompt shows its key on this text, and touching the NPC fills it in.
        Add<DialogueStartButton>(prompt, "KeyText", Make<TextMeshPro>());
        npc.SetActive(true);
        var ended = new List<int>();
        string chosen = null;
        talker.OnDialogueEnd += ended.Add;
        talker.OnOptionChossen += (id, key) => chosen = key;
        var text = (TextMeshProUGUI)Field(field, "Text");
        var options = (List<TextMeshProUGUI>)Field(field, "OptionsTextList");

        Touch(npc.GetComponent<Interactable>(), player);
        Assert.True(prompt.activeSelf);
        Assert.Equal("E", ((TextMeshPro)Field(prompt.GetComponent<DialogueStartButton>(), "KeyText")).text);
        Press(KeyCode.E);
        Assert.True(field.gameObject.activeSelf);
        // Lines are typed in one character every two frames: "a" after two frames, "ab" after
        // four.
        EngineHost.Frames(2);
        Assert.Equal("a", text.text);
        EngineHost.Frames(2);
        Assert.Equal("ab", text.text);
        // Pressing E once a line is complete moves on to the next line of the same dialogue.
        Press(KeyCode.E);
        EngineHost.Frames(2);
        Assert.Equal("c", text.text);
        Finish();
        Assert.Equal(new[] { 0 }, ended);
        // Finishing dialogue 0 reports its id to OnDialogueEnd and moves on to dialogue 1.
        Assert.Equal(1, talker.GetNextDialogueID());

        talker.StartDialogue(1);
        EngineHost.Frames(3);
        Press(KeyCode.E);
        // Options are shown in lowercase, with "-> " in front of the selected one.
        Assert.Equal("-> tak", options[0].text);
        Press(KeyCode.S);
        Assert.Equal("-> nie", options[1].text);
        // S from the last option wraps to the first, and W from the first wraps to the last.
        Press(KeyCode.S);
        Assert.Equal("-> tak", options[0].text);
        Press(KeyCode.W);
        Assert.Equal(("tak", "-> nie"), (options[0].text, options[1].text));
        Press(KeyCode.E);
        // The chosen key is reported in its original case, and the choice moves on to dialogue 2.
        Assert.Equal("NIE", chosen);
        Assert.Equal(2, talker.GetNextDialogueID());

        // While blocked, StartDialogue does nothing; an id with no dialogue leaves the field
        // hidden as well.
        talker.BlockDialogue();
        talker.StartDialogue(2);
        Assert.False(field.gameObject.activeSelf);
        talker.UnBlockDialogue();
        talker.StartDialogue(7);
        Assert.False(field.gameObject.activeSelf);

        var key = (TextMeshPro)Field(prompt.GetComponent<DialogueStartButton>(), "KeyText");
        key.text = "";
        // Each touch writes the key text again and undoes the prompt's rotation, so it reads "E"
        // facing forward even after being flipped.
        prompt.transform.rotation = Quaternion.Euler(0, 180, 0);
        Touch(npc.GetComponent<Interactable>(), player);
        Assert.Equal(("E", 1f), (key.text, prompt.transform.right.x));
    }
}
