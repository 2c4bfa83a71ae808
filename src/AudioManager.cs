/*
 * Keeps one AudioManager alive across scenes and plays named AudioSources from an inspector list.
 * Each playback's volume is scaled by the music or effects setting. Awake builds the name lookup.
 * PlaySound records each playback in a pending list, and Update polls that list every frame. When
 * a source has stopped, Update restores its unscaled volume and fires the optional callback. Names
 * containing "OST" count as music and all others as sound effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance {  get; private set; }

    [SerializeField] private List<Sound> sounds = new List<Sound>();
    private Dictionary<string, AudioSource> AudioSourceName = new Dictionary<string, AudioSource>();
    private List<OnSoundEndEventData> SoundsEndEventList = new List<OnSoundEndEventData>();
    
    [Serializable]
    class Sound
    {
        public AudioSource clip;
        public string name;
    }

    class OnSoundEndEventData
    {
        public string name;
        public AudioSource audioSource;
        public Action OnSoundEnd;
        public float volume;
    }

    private void Awake()
    {
        // A later instance destroys itself, so the first one, kept by DontDestroyOnLoad, stays the
        // only one.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        foreach (Sound sound in sounds)
        {
            // Dictionary.Add throws on a repeated key, so each entry in sounds needs a distinct
            // name.
            AudioSourceName.Add(sound.name, sound.clip);
        }
    }

    public void UpdateVolume()
    {
        foreach (var sound in SoundsEndEventList)
        {
            if (sound.audioSource.isPlaying)
            {
                // The stored volume is the unscaled base, so calling this again does not compound
                // the scaling; only sources still playing are touched.
                sound.audioSource.volume = sound.volume * (sound.name.Contains("OST") ? SettingsPanel.MusicVolume : SettingsPanel.SFXVolume);
            }
        }
    }

    private void Update()
    {
        foreach (OnSoundEndEventData soundEndEvent in SoundsEndEventList)
        {
            if (!soundEndEvent.audioSource.isPlaying)
            {
                soundEndEvent.audioSource.volume = soundEndEvent.volume;
                soundEndEvent.OnSoundEnd?.Invoke();
                // Removing from the list invalidates the foreach enumerator, so the loop stops
                // after one finished entry and any others wait for later frames.
                SoundsEndEventList.Remove(soundEndEvent);
                break;
            }
        }
    }

    public void PlaySound(string name)
    {
        // An empty callback sends both overloads through the same pending-list path.
        PlaySound(name, () => { });
    }

    public void PlaySound(string name, Action onEnd)
    {
        AudioSource audio;
        if (AudioSourceName.TryGetValue(name, out audio))
        {
            // The unscaled volume is stored before scaling, so it can be restored; a replay takes
            // it from the entry the source already has.
            float volume = SoundsEndEventList.Find(s => s.audioSource == audio)?.volume ?? audio.volume;
            audio.Play();
            // Example: a base volume of 0.8 with MusicVolume 0.5 plays an OST at 0.4, and Update
            // later puts the source back to 0.8.
            audio.volume = volume * (name.Contains("OST") ? SettingsPanel.MusicVolume : SettingsPanel.SFXVolume);
            SoundsEndEventList.Add(new OnSoundEndEventData { name = name, audioSource = audio, OnSoundEnd = onEnd, volume = volume });
        }
    }

    public void StopSound(string name)
    {
        AudioSource audio;
        if (AudioSourceName.TryGetValue(name, out audio))
        {
            // Once stopped, the source's pending entry is seen as finished on the next Update, so
            // its onEnd callback still runs.
            audio.Stop();
        }
    }

    public void StopAllSounds() 
    {
        foreach (var pair in AudioSourceName)
        {
            pair.Value.Stop();
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        UpdateVolume();
    }
}
