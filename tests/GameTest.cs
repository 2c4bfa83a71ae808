using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays Unity's part for the tests: a clean game, a data folder, and scene objects built as a scene holds them.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dir = Directory.CreateTempSubdirectory("game").FullName;

    protected GameTest()
    {
        EngineHost.End();
        Application.persistentDataPath = dir;
        GameData.Instance = new GameData();
        SaveData.instance = new SaveData();
        UnityEngine.Random.InitState(1);
        typeof(OsiagnieciaPanel).GetField("Osiagniecia", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(SettingsPanel).GetProperty("MusicVolume").SetValue(null, 0.6f);
        typeof(SettingsPanel).GetProperty("SFXVolume").SetValue(null, 0.5f);
    }

    public void Dispose()
    {
        EngineHost.End();
        Directory.Delete(dir, true);
    }

    /// <summary>An inactive object: add components, set their fields, then SetActive(true) as loading a scene does.</summary>
    protected static GameObject Obj(string name = "obj", Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.SetActive(false);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    /// <summary>Adds a component and sets its serialised fields from name, value pairs.</summary>
    protected static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    /// <summary>A new active object holding one set-up component.</summary>
    protected static T Make<T>(params object[] fields) where T : Component
    {
        var go = Obj(typeof(T).Name);
        var c = Add<T>(go, fields);
        go.SetActive(true);
        return c;
    }

    /// <summary>An AudioManager with a one-second source for each name.</summary>
    protected static AudioManager Audio(params string[] names)
    {
        var go = Obj("Audio");
        var manager = go.AddComponent<AudioManager>();
        var list = (IList)Field(manager, "sounds");
        Type soundType = list.GetType().GetGenericArguments()[0];
        foreach (var name in names)
        {
            var source = go.AddComponent<AudioSource>();
            source.clip = AudioClip.Create(name, 44100, 1, 44100, false);
            var sound = Activator.CreateInstance(soundType, true);
            soundType.GetField("clip").SetValue(sound, source);
            soundType.GetField("name").SetValue(sound, name);
            list.Add(sound);
        }
        go.SetActive(true);
        return manager;
    }

    protected static AudioSource Source(string name) =>
        ((Dictionary<string, AudioSource>)Field(AudioManager.instance, "AudioSourceName"))[name];

    protected static bool Playing(string name) => Source(name).isPlaying;

    protected static object Field(object target, string name)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
        }
        throw new MissingFieldException(name);
    }

    /// <summary>Repeats the step until done, failing with the message after 300 tries.</summary>
    protected static void Until(Func<bool> done, Action step, string what)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < 300, what);
            step();
        }
    }

    /// <summary>Presses a key for one frame, then lets it go.</summary>
    protected static void Press(KeyCode key)
    {
        Input.Press(key);
        EngineHost.Frame();
        Input.Release(key);
    }

    /// <summary>The live objects of that name (clones keep their prefab's name).</summary>
    protected static List<GameObject> Named(string name) => EngineHost.SceneObjects.Where(g => g.name == name).ToList();

    protected static bool Flashing() => EngineHost.SceneObjects.Any(g => g.GetComponent<MonoBehaviour>()?.GetType().Name == "TakeDamageAnimationObject");

    /// <summary>An inactive boss object: a body standing on a floor, a collider and an animator.</summary>
    protected static GameObject BossObject(string name, float x, float y = 0)
    {
        var go = Obj(name);
        go.transform.position = new Vector3(x, y);
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        go.AddComponent<Animator>();
        return go;
    }

    protected static BattleController Battle(params GameObject[] blocks) =>
        Make<BattleController>("BossNameText", Make<TextMeshProUGUI>(), "FightBlockList", blocks.ToList());

    /// <summary>A child at a local position.</summary>
    protected static Transform Child(GameObject parent, string name, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y);
        return go.transform;
    }

    protected static GameObject Prefab(string name, bool collider = false)
    {
        var go = EngineHost.Prefab(name);
        if (collider) go.AddComponent<BoxCollider2D>();
        return go;
    }

    /// <summary>A target where the boss stands: the slash takes 1 HP from it and dashes the boss about 2 units along its facing.</summary>
    protected static HealthObject SlashAndDash(Component boss, Action slash)
    {
        var target = Make<HealthObject>("HP", 50);
        target.gameObject.AddComponent<BoxCollider2D>();
        target.transform.position = boss.transform.position;
        float x = boss.transform.position.x;
        slash();
        EngineHost.Run(0.6f);
        Assert.Equal(49, target.GetHP());
        Assert.InRange(Math.Abs(boss.transform.position.x - x), 1.8f, 2.2f);
        return target;
    }

    /// <summary>The secret technique: two attacks 0.52 s (or the gap) apart, then a parried hit from the dealer (needs its two items).</summary>
    protected static void SecretTechnique(GameObject dealer, float gap = 0.52f)
    {
        Press(KeyCode.Mouse0);
        EngineHost.Run(gap);
        Press(KeyCode.Mouse0);
        Input.Press(KeyCode.Mouse1);
        EngineHost.Frame();
        PlayerHealth.Instance.OnTakeDamage(1, dealer);
        Input.Release(KeyCode.Mouse1);
    }

    protected string SavedText(string file) => File.ReadAllText(Path.Combine(dir, file));

    /// <summary>The achievements panel with an entry for each name, its entries cloned from a prefab.</summary>
    protected static OsiagnieciaPanel Achievements(params string[] names)
    {
        var entry = EngineHost.Prefab("Entry");
        var check = new GameObject("Check");
        check.transform.parent = entry.transform;
        var mono = Add<OsiagniecieMono>(entry, "NameTekst", entry.AddComponent<TextMeshProUGUI>(),
            "DescriptionTekst", entry.AddComponent<TextMeshProUGUI>(), "CheckMark", check);
        var list = names.Select(n => new OsiagnieciaPanel.Osiagniecie { name = n, description = n + "!" }).ToList();
        return Make<OsiagnieciaPanel>("osiagnieciaBase", list, "OsiagnieciePrefab", mono, "Panel", new GameObject("Panel"),
            "UkonczonoTekst", Make<TextMeshProUGUI>(), "StronyTekst", Make<TextMeshProUGUI>(), "OsiagnieciaContainer", new GameObject("Container").transform);
    }

    protected static bool Done(string name) => SaveData.instance.DoneAchievements.Contains(name);

    /// <summary>The shared dialogue box, with three option slots.</summary>
    protected static DialogueField DialogueUI()
    {
        var go = Obj("DialogueField");
        var field = Add<DialogueField>(go, "SpeekerNameText", Make<TextMeshProUGUI>(), "Text", Make<TextMeshProUGUI>(), "OptionText", Make<TextMeshProUGUI>(),
            "OptionsTextList", new List<TextMeshProUGUI> { Make<TextMeshProUGUI>(), Make<TextMeshProUGUI>(), Make<TextMeshProUGUI>() });
        go.SetActive(true);
        return field;
    }

    protected static Dialogue Say(int id, params string[] lines) =>
        new Dialogue { id = id, Content = lines.Select(l => new DialogueLog { SpeekerName = "Ktos", Content = l }).ToList() };

    /// <summary>A dialogue of one option line offering the given keys.</summary>
    protected static Dialogue Ask(int id, params string[] keys) => new Dialogue
    {
        id = id,
        Content = new List<DialogueLog> { new DialogueLog { SpeekerName = "Ktos", Content = "?", Options = new DialogueOptions
            { OptionText = "?", Options = keys.Select(k => new DialogueOption { OptionText = k.ToLower(), OptionKey = k }).ToList() } } }
    };

    /// <summary>A DialogueManager on the object, with its dialogues and a hidden interact prompt.</summary>
    protected static DialogueManager Talker(GameObject go, params Dialogue[] dialogues)
    {
        var prompt = new GameObject("Prompt");
        prompt.SetActive(false);
        return Add<DialogueManager>(go, "dialogueList", dialogues.ToList(), "InteractButton", prompt);
    }

    /// <summary>An item lying in the world, with its hidden prompt and pick-up particle prefab.</summary>
    protected static PickableItem Pickable(Item item, bool main = true, float x = 0)
    {
        var go = Obj(item.ToString());
        go.transform.position = new Vector3(x, 0);
        var prompt = new GameObject("Prompt");
        prompt.SetActive(false);
        var pickable = Add<PickableItem>(go, "item", item, "IsMainItem", main, "InteractButton", prompt, "PickUpParticlePrefab", EngineHost.Prefab("Particle").transform);
        go.SetActive(true);
        return pickable;
    }

    /// <summary>Plays the running dialogue to its end as a player would, picking the given answer on option lines.</summary>
    protected static void Finish(string answer = null)
    {
        var field = DialogueField.Instance;
        for (int i = 0; i < 3000 && field.gameObject.activeSelf; i++)
        {
            if ((bool)Field(field, "OptionsMenu"))
            {
                var log = ((Dialogue)Field(field, "AcctualDialogue")).Content[(int)Field(field, "AcctualText")];
                int want = log.Options.Options.FindIndex(o => o.OptionKey == answer);
                Until(() => (int)Field(field, "AcctualChossenOption") == want, () => Press(KeyCode.S), "no option " + answer);
                Press(KeyCode.E);
            }
            else if ((bool)Field(field, "WaitingForConfrim")) Press(KeyCode.E);
            else EngineHost.Frame();
        }
    }

    /// <summary>The player as the Game scene holds it, standing on a floor (Y frozen) at the given place.</summary>
    protected static GameObject Player(float x = 0, float y = 0)
    {
        var go = Obj("Player", tag: "Player");
        go.transform.position = new Vector3(x, y);
        var rb = go.AddComponent<Rigidbody2D>();
        rb.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        var body = go.AddComponent<BoxCollider2D>();
        var climb = go.AddComponent<BoxCollider2D>();
        var anim = go.AddComponent<Animator>();
        var ground = Obj("GroundDetect", go.transform);
        ground.AddComponent<BoxCollider2D>().isTrigger = true;
        ground.SetActive(true);
        var point = Obj("AtackPoint", go.transform);
        point.transform.localPosition = new Vector3(1, 0);
        GameObject trail = Obj("DashTrail", go.transform), charge = Obj("Charge", go.transform);
        var movement = Add<PlayerMovment>(go, "rb", rb, "PlayerGroundDetect", Add<PlayerGroundDetect>(ground, "normalCollider", body, "climbCollider", climb),
            "HeteroseksualizmFightPosition", new Vector2(100, 50), "LoveComeBackPosition", new Vector2(200, 0));
        var atack = Add<PlayerAtack>(go, "atackPoint", point.transform, "atackSize", new Vector2(1, 1));
        go.AddComponent<PlayerParry>();
        go.AddComponent<PlayerHealth>();
        Add<PlayerSzemraneTechniki>(go, "SlashPoint", point.transform, "SlashSize", new Vector2(1, 1), "VisualEffect", EngineHost.Prefab("SlashEffect"));
        Add<PlayerAnimations>(go, "anim", anim, "PlayerZBuba", new RuntimeAnimatorController(), "PlayerBezBuby", new RuntimeAnimatorController(),
            "playerMovment", movement, "PlayerAtack", atack, "ParryParticlePrefab", EngineHost.Prefab("ParryParticle").transform, "ParryParticlePoint", point.transform,
            "DashTrial", trail, "EliminateLauraParticle", charge, "EliminateLauraBoomPrefab", EngineHost.Prefab("Boom").transform);
        go.SetActive(true);
        return go;
    }

    protected static Collider2D Body(GameObject go) => go.GetComponent<Collider2D>();

    /// <summary>The host's contact: the named message with the other collider (or a Collision2D) sent to the object.</summary>
    protected static void Touch(Component target, GameObject other, string message = "OnTriggerEnter2D") =>
        target.gameObject.SendMessage(message, message.StartsWith("OnCollision") ? new Collision2D(Body(other)) : (object)Body(other));

    protected static CameraController CameraRig()
    {
        var go = Obj("Camera");
        go.AddComponent<Camera>();
        var cam = go.AddComponent<CameraController>();
        go.SetActive(true);
        return cam;
    }

    /// <summary>A room: a BoxArea over the given box, registered with the camera at its Start.</summary>
    protected static BoxArea Room(float x, float y, float width, float height, bool save = true)
    {
        var go = Obj("Room");
        go.transform.position = new Vector3(x, y);
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        var room = Add<BoxArea>(go, "SavePositionOnEnter", save);
        go.SetActive(true);
        return room;
    }
}
