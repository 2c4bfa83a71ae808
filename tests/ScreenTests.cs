/*
 * Runs the menu and transition screens: splash, settings, pause, story, credits, death and restart
 * choice. Each test builds one component, triggers it by keys, animation-end calls or focus, and
 * checks the sound, the scene that loads next, and what was saved. Scene names come from the
 * active scene, and the value is null while nothing has loaded yet.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void SplashShowsTheCaptionsAndQuitsAfterTheFirstRunSound()
    {
        // Each caption call sets the text and some of them start a sound.
        Audio("EntranceLogo", "Pierd");
        var napis = Make<TextMeshPro>();
        var madeBy = Make<MadeBy>("napis", napis);
        madeBy.Napis1();
        Assert.Equal("Ko", napis.text);
        Assert.True(Playing("EntranceLogo"));
        madeBy.Napis2();
        Assert.Equal("Brabefen", napis.text);
        madeBy.Napis3();
        Assert.Equal("LanbeZa", napis.text);
        madeBy.Napis4();
        Assert.Equal(FontStyles.Bold | FontStyles.Italic, napis.fontStyle);
        Assert.True(Playing("Pierd"));
        // On the first run, End loads no scene; after about a second it sets pierd and quits the
        // application instead.
        madeBy.End();
        EngineHost.Frame();
        Assert.Null(Scene);

        EngineHost.Run(1.1f);
        Assert.True(SaveData.instance.pierd);
        Assert.True(Application.hasQuit);
        // Once pierd is set, End goes to MainMenu.
        madeBy.End();
        EngineHost.Frame();
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void SplashAfterTheFirstRunPlaysNoSound()
    {
        Audio("Pierd");
        SaveData.instance.pierd = true;
        // With pierd already true, the last caption plays no sound.
        Make<MadeBy>("napis", Make<TextMeshPro>()).Napis4();
        Assert.False(Playing("Pierd"));
    }

    [Fact]
    public void SlidersSetTheVolumeOfWhatIsPlaying()
    {
        Audio("MusicOST", "Boom");
        var panel = new GameObject("Panel");
        Slider music = Make<Slider>(), sfx = Make<Slider>();
        var settings = Make<SettingsPanel>("Panel", panel, "MusicSlider", music, "SFXSlider", sfx);
        // The music slider starts at 0.6.
        Assert.Equal(0.6f, music.value);
        AudioManager.instance.PlaySound("MusicOST");
        AudioManager.instance.PlaySound("Boom");

        // Slider changes apply straight away to sources that are already playing, and the music
        // value is also kept in the static MusicVolume.
        music.value = 0.5f;
        sfx.value = 0.25f;
        Assert.Equal(0.5f, Source("MusicOST").volume);
        Assert.Equal(0.25f, Source("Boom").volume);
        Assert.Equal(0.5f, SettingsPanel.MusicVolume);

        settings.Close();
        Assert.False(panel.activeSelf);
        settings.Open();
        Assert.True(panel.activeSelf);
        Press(KeyCode.Escape);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeUntilClosed()
    {
        Audio();
        Make<Save>();
        var panel = new GameObject("Panel");
        panel.SetActive(false);
        var pause = Make<PausePanel>("panel", panel);
        Press(KeyCode.Escape);
        Assert.True(panel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Press(KeyCode.Escape);
        Assert.False(panel.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // Losing focus opens the pause panel.
        EngineHost.Focus(false);
        Assert.True(panel.activeSelf);
        pause.WyjdzZGry();
        Assert.True(Application.hasQuit && SavedText("GameData.json").Length > 0);
        // Leaving to the menu puts the time scale back to 1 before the scene changes.
        pause.MainMenu();
        Assert.Equal(1f, Time.timeScale);
        EngineHost.Frame();
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void StoryPlaysItsSoundAndLoadsTheNextScene()
    {
        Audio("MainMenuOST", "Historia");
        AudioManager.instance.PlaySound("MainMenuOST");
        var story = Make<HistoriaPoczatkuController>("HistoriaName", "Historia", "NextSceneName", "Game");
        // On its first frame the story stops the menu music and plays the sound named by
        // HistoriaName.
        EngineHost.Frame();
        Assert.False(Playing("MainMenuOST"));
        Assert.True(Playing("Historia"));
        story.animationEnd();
        EngineHost.Frame();
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void StoryWithNoNextSceneStays()
    {
        Audio();
        // An empty NextSceneName means the animation end loads nothing.
        Make<HistoriaPoczatkuController>("HistoriaName", "", "NextSceneName", "").animationEnd();
        EngineHost.Frame();
        Assert.Null(Scene);
    }

    [Fact]
    public void CreditsResetTheGameAfterTheAnimation()
    {
        Make<Save>();
        Achievements("A więc UDK");
        GameData.Instance.items.Add(Item.Farba);
        var text = new GameObject("Text");
        text.SetActive(false);
        var credits = Make<Credits>("DowolnyKlawiszTekst", text);
        // Keys are ignored until the credits animation has ended.
        Press(KeyCode.Space);
        Assert.Null(Scene);

        credits.onAnimationEnd();
        Assert.True(text.activeSelf);
        // The key after the animation ends keeps the finished achievements, shows all of them,
        // clears the game data's items, and goes to MainMenu.
        Press(KeyCode.Space);
        Assert.Equal("MainMenu", Scene);
        var save = JsonUtility.FromJson<SaveData>(SavedText("SaveData.json"));
        Assert.True(save.ShowAllAchievements);
        Assert.Contains("A więc UDK", save.DoneAchievements);
        Assert.Empty(JsonUtility.FromJson<GameData>(SavedText("GameData.json")).items);
    }

    [Fact]
    public void DeathScreenSavesThenRetriesOnce()
    {
        Make<Save>();
        Audio("DeathOST", "UdaloSie", "NIE");
        // With this position, the death screen also plays UdaloSie; the next test, using default
        // data, plays none.
        GameData.Instance.OnLoadPlayerPosition = new Vector2(500, 0);
        var anim = Make<Animator>();
        var death = Make<DeathScreen>("anim", anim);
        Assert.Contains("\"x\":500", SavedText("GameData.json"));
        Assert.True(Playing("DeathOST"));
        Assert.True(Playing("UdaloSie"));

        // Space does nothing until the opening animation has ended.
        Press(KeyCode.Space);
        Assert.False(anim.GetBool("Retry"));
        death.OnBeginAnimationEnd();
        Press(KeyCode.Space);
        Assert.True(anim.GetBool("Retry"));
        Assert.True(Playing("NIE"));
        Assert.False(Playing("DeathOST"));
        // With the trigger cleared, another Space does not set it again, so a retry starts only
        // once.
        anim.ResetTrigger("Retry");
        Press(KeyCode.Space);
        Assert.False(anim.GetBool("Retry"));

        death.OnRetryAnimationEnd();
        EngineHost.Frame();
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void DeathBeforeTheEndPlaysNoUdaloSie()
    {
        Make<Save>();
        Audio("DeathOST", "UdaloSie");
        Make<DeathScreen>("anim", Make<Animator>());
        Assert.False(Playing("UdaloSie"));
    }

    [Fact]
    public void RestartChoice()
    {
        Make<Save>();
        Audio("NIE");
        GameData.Instance.grano = true;
        var wybor = Make<Wybor>();
        // Nie plays a sound and reloads the game; Tak clears grano in the saved data and goes to
        // the main menu.
        wybor.Nie();
        Assert.True(Playing("NIE"));
        EngineHost.Frame();
        Assert.Equal("Game", Scene);

        wybor = Make<Wybor>();
        wybor.Tak();
        EngineHost.Frame();
        Assert.Equal("MainMenu", Scene);
        Assert.False(JsonUtility.FromJson<GameData>(SavedText("GameData.json")).grano);
    }
}
