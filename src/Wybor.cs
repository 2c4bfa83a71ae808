/*
 * Button handlers: Tak resets and saves game data, then loads MainMenu; Nie plays a sound and
 * loads Game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Wybor : MonoBehaviour
{
    public void Tak()
    {
        GameData.Instance = new GameData();
        Save.SaveFile();
        SceneManager.LoadScene("MainMenu");
    }

    public void Nie()
    {
        AudioManager.instance.PlaySound("NIE");
        SceneManager.LoadScene("Game");
    }
}
