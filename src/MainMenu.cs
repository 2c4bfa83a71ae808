/*
 * Wires the main menu buttons. Continue is only enabled, and only acts, when
 * GameData.Instance.grano is set. New game marks the data as played and saves before loading the
 * intro scene, and quit closes the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private Button kontynuuj;
    [SerializeField] private Button nowaGra;
    [SerializeField] private Button wyjdzZGry;

    private void Start()
    {
        AudioManager.instance.PlaySound("MainMenuOST");

        kontynuuj.interactable = GameData.Instance.grano;

        kontynuuj.onClick.AddListener(() =>
        {
            Kontynuuj();
        });

        nowaGra.onClick.AddListener(() =>
        {
            NowaGra();
        });

        wyjdzZGry.onClick.AddListener(() =>
        {
            WyjdzZGry();
        });

    }

    public void Kontynuuj()
    {
        if (!GameData.Instance.grano)
        {
            return;
        }
        AudioManager.instance.StopAllSounds();

        SceneManager.LoadScene("Game");
    }

    public void NowaGra()
    {
        // New data is only created when a run already exists; otherwise the existing instance is
        // kept and just marked as played.
        if (GameData.Instance.grano)
        {
            GameData.Instance = new();
        }

        GameData.Instance.grano = true;
        Save.SaveFile();

        AudioManager.instance.StopAllSounds();

        SceneManager.LoadScene("HistoriaPoczatku");
    }

    public void WyjdzZGry()
    {
        Application.Quit();
    }
}
