// The start: does Unity's part for the main menu. It builds the MainMenu scene when it loads,
// runs frames and clicks the buttons a player would.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Saves go under the first argument, or else a save folder in the working directory; the path is
// made absolute so every later read names the same folder.
Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
Directory.CreateDirectory(Application.persistentDataPath);

Button kontynuuj = null, nowaGra = null;
SceneManager.sceneLoaded += (scene, mode) =>
{
    if (scene.name != "MainMenu") return;

    var audio = new GameObject("AudioManager");
    // Kept inactive until the sound entry is in the private sounds list, so AudioManager's Awake
    // and OnEnable see it when the object is activated below.
    audio.SetActive(false);
    var manager = audio.AddComponent<AudioManager>();
    var source = audio.AddComponent<AudioSource>();
    source.clip = AudioClip.Create("MainMenuOST", 44100 * 60, 1, 44100, false);
    var sounds = (System.Collections.IList)typeof(AudioManager).GetField("sounds", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(manager);
    var sound = Activator.CreateInstance(sounds.GetType().GetGenericArguments()[0], true);
    EngineHost.SetField(sound, "name", "MainMenuOST");
    EngineHost.SetField(sound, "clip", source);
    sounds.Add(sound);
    audio.SetActive(true);

    new GameObject("Save").AddComponent<Save>();

    kontynuuj = new GameObject("Kontynuuj").AddComponent<Button>();
    nowaGra = new GameObject("Nowa gra").AddComponent<Button>();
    var wyjdz = new GameObject("Wyjdz").AddComponent<Button>();
    var menu = new GameObject("MainMenu");
    // Inactive while the three buttons go into its private fields, so MainMenu's Awake and
    // OnEnable run with them already set.
    menu.SetActive(false);
    var mainMenu = menu.AddComponent<MainMenu>();
    EngineHost.SetField(mainMenu, "kontynuuj", kontynuuj);
    EngineHost.SetField(mainMenu, "nowaGra", nowaGra);
    EngineHost.SetField(mainMenu, "wyjdzZGry", wyjdz);
    menu.SetActive(true);
};

SceneManager.LoadScene("MainMenu");
EngineHost.Frames(3);
Console.WriteLine($"Scene: {SceneManager.GetActiveScene().name}");
Console.WriteLine($"Kontynuuj can be clicked: {kontynuuj.interactable}");

if (kontynuuj.interactable)
{
    Console.WriteLine("Clicking Kontynuuj");
    kontynuuj.onClick.Invoke();
}
else
{
    Console.WriteLine("Clicking Nowa gra");
    nowaGra.onClick.Invoke();
}
EngineHost.Frames(3);
Console.WriteLine($"Scene: {SceneManager.GetActiveScene().name}");
// ReadAllText throws if the click wrote no GameData.json.
Console.WriteLine("GameData.json: " + File.ReadAllText(Path.Combine(Application.persistentDataPath, "GameData.json")));
