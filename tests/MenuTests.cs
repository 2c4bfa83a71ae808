/*
 * Covers the main menu. OpenMainMenu subscribes to sceneLoaded so that each load of MainMenu
 * builds its music, a Save and three buttons. The tests then click the buttons and check the
 * active scene, the music, whether continue is interactable, and the GameData written as JSON.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Reassigned by the sceneLoaded handler on every MainMenu load, so after a reload these fields
    /// point at the new buttons.
    /// </summary>
    Button kontynuuj, nowaGra, wyjdz;

    /// <summary>Builds the MainMenu scene whenever it loads, as the example does.</summary>
    void OpenMainMenu()
    {
        // The handler stays subscribed for the whole test, so a later LoadScene of MainMenu builds
        // a fresh menu; scenes with other names are ignored.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name != "MainMenu") return;
            Audio("MainMenuOST");
            Make<Save>();
            kontynuuj = Make<Button>();
            nowaGra = Make<Button>();
            wyjdz = Make<Button>();
            Make<MainMenu>("kontynuuj", kontynuuj, "nowaGra", nowaGra, "wyjdzZGry", wyjdz);
        };
        SceneManager.LoadScene("MainMenu");
        EngineHost.Frames(2);
    }

    [Fact]
    public void NewGameSavesAndStartsTheStory()
    {
        OpenMainMenu();
        Assert.True(Playing("MainMenuOST"));
        // With no save file the continue button starts non-interactable.
        Assert.False(kontynuuj.interactable);

        nowaGra.onClick.Invoke();
        EngineHost.Frame();

        Assert.Equal("HistoriaPoczatku", SceneManager.GetActiveScene().name);
        Assert.True(JsonUtility.FromJson<GameData>(SavedText("GameData.json")).grano);
        Assert.False(Playing("MainMenuOST"));
    }

    [Fact]
    public void ContinueLoadsTheGameOnlyWhenAGameWasPlayed()
    {
        OpenMainMenu();
        // Clicking the disabled continue leaves MainMenu as the active scene.
        kontynuuj.onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        // Writing a save with grano true and reloading the menu makes continue interactable, and
        // clicking it then loads Game.
        File.WriteAllText(Path.Combine(dir, "GameData.json"), JsonUtility.ToJson(new GameData { grano = true }));
        SceneManager.LoadScene("MainMenu");
        EngineHost.Frames(2);
        Assert.True(kontynuuj.interactable);
        kontynuuj.onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NewGameAfterAPlayedGameStartsFreshData()
    {
        GameData.Instance = new GameData { grano = true, RedRoad = true };
        File.WriteAllText(Path.Combine(dir, "GameData.json"), JsonUtility.ToJson(GameData.Instance));
        OpenMainMenu();
        nowaGra.onClick.Invoke();
        EngineHost.Frame();
        // New game writes grano true but resets RedRoad, so the file holds fresh data rather than
        // the earlier run.
        var saved = JsonUtility.FromJson<GameData>(SavedText("GameData.json"));
        Assert.True(saved.grano);
        Assert.False(saved.RedRoad);
    }

    [Fact]
    public void ExitQuitsAndQuittingSaves()
    {
        OpenMainMenu();
        GameData.Instance.items.Add(Item.Farba);
        wyjdz.onClick.Invoke();
        // Exit sets hasQuit, and quitting writes the item added just before into the save.
        Assert.True(Application.hasQuit);
        Assert.Equal(new[] { Item.Farba }, JsonUtility.FromJson<GameData>(SavedText("GameData.json")).items);
    }
}
