/*
 * Escape toggles the pause panel, and losing application focus opens it. Opening sets
 * Time.timeScale to 0; closing, or going back to the menu, restores it to 1, since the global time
 * scale would otherwise stay frozen in the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PausePanel : MonoBehaviour
{
    [SerializeField] private GameObject panel;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (panel.activeInHierarchy)
            {
                Close();
            }
            else
            {
                Open();
            }
        }
    }

    public void Open()
    {
        panel.SetActive(true);
        Time.timeScale = 0f;
    }

    public void Close()
    {
        panel.SetActive(false);
        Time.timeScale = 1f;
    }

    public void MainMenu()
    {
        AudioManager.instance.StopAllSounds();

        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }

    public void WyjdzZGry()
    {
        Application.Quit();
    }

    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            Open();
        }
    }
}
