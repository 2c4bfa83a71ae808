/*
 * Opens and closes a settings panel and keeps static music and SFX volumes in step with two
 * sliders, telling the audio manager on each change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour
{
    [SerializeField] private GameObject Panel;

    [SerializeField] private Slider MusicSlider;
    [SerializeField] private Slider SFXSlider;
    /// <summary>
    /// Static, so the values outlive scene loads and are put back into the sliders in Awake.
    /// </summary>
    public static float MusicVolume { get; private set; } = 0.6f;
    public static float SFXVolume { get; private set; } = 1f;
    void Update()
    {
        // Escape closes the panel only while it is shown.
        if (Input.GetKeyDown(KeyCode.Escape) && Panel.activeInHierarchy)
        {
            Close();
        }
    }

    public void Open()
    {
        Panel.SetActive(true);
    }

    public void Close()
    {
        Panel.SetActive(false);
    }

    private void Awake()
    {
        // Set before the listeners are added, so these first assignments do not reach
        // AudioManager.
        MusicSlider.value = MusicVolume;
        SFXSlider.value = SFXVolume;
        MusicSlider.onValueChanged.AddListener((value) =>
        {
            MusicVolume = MusicSlider.value;
            AudioManager.instance.UpdateVolume();
        });
        SFXSlider.onValueChanged.AddListener((value) =>
        {
            SFXVolume = SFXSlider.value;
            AudioManager.instance.UpdateVolume();
        });
    }
}
