/*
 * Builds a scene from a GameData with a load position of (20, 1) and SuperCegla false, then checks
 * that LoadGameData's first frame starts NormalOST, places the player there, sets Przelacz on the
 * Dzwignia and Wygas on the CeglaWCeglojemniku, and that touching the room moves the camera.
 */
using UnityEngine;
using Xunit;

public class LoadGameTests : GameTest
{
    [Fact]
    public void GameSceneStartRestoresTheSave()
    {
        GameData.Instance = new GameData { OnLoadPlayerPosition = new Vector2(20, 1), SuperCegla = false };
        Audio("NormalOST");
        var player = Player();
        var cam = CameraRig();
        var room = Room(20, 0, 40, 20);
        var lever = Make<Animator>();
        Make<Dzwignia>("anim", lever);
        var brick = Make<Animator>();
        Make<CeglaWCeglojemniku>("anim", brick);
        Make<LoadGameData>();

        EngineHost.Frame();
        Assert.True(Playing("NormalOST"));
        Assert.Equal(new Vector3(20, 1), player.transform.position);
        Assert.True(lever.GetBool("Przelacz"));
        Assert.True(brick.GetBool("Wygas"));

        Touch(room, player);
        Assert.Equal(new Vector3(20, 0), cam.transform.position);
    }
}
