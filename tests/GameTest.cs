using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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

    /// <summary>Presses a key for one frame, then lets it go.</summary>
    protected static void Press(KeyCode key)
    {
        Input.Press(key);
        EngineHost.Frame();
        Input.Release(key);
    }

    protected string SavedText(string file) => File.ReadAllText(Path.Combine(dir, file));
}
