/*
 * Animation events swap the logo text in turn. While the save flag pierd is false, Napis4 plays a
 * sound and quits the application once that sound ends, after setting the flag, so End only loads
 * the main menu once pierd is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MadeBy : MonoBehaviour
{
    [SerializeField] private TextMeshPro napis;

    public void Napis1()
    {
        AudioManager.instance.PlaySound("EntranceLogo");
        napis.text = "Ko";
    }

    public void Napis2()
    {
        napis.text = "Brabefen";
    }

    public void Napis3()
    {
        napis.text = "LanbeZa";
    }

    public void Napis4()
    {
        napis.fontStyle = FontStyles.Bold | FontStyles.Italic;
        if (!SaveData.instance.pierd)
        {
            AudioManager.instance.PlaySound("Pierd", () =>
            {
                SaveData.instance.pierd = true;
                Application.Quit();
            });
        }

    }

    public void End()
    {
        if (SaveData.instance.pierd)
        {
            SceneManager.LoadScene("MainMenu");
        }
    }
}
