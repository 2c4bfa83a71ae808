/*
 * Waits for the credits animation to call onAnimationEnd, which shows the prompt; then any key
 * press turns on showing all achievements, resets the run data, grants an achievement, saves and
 * loads the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Credits : MonoBehaviour
{
    [SerializeField] private GameObject DowolnyKlawiszTekst;
    private bool ClickToContinue;

    public void onAnimationEnd()
    {
        DowolnyKlawiszTekst.SetActive(true);
        ClickToContinue = true;
    }

    private void Update()
    {
        if(ClickToContinue && Input.anyKeyDown)
        {
            SaveData.instance.ShowAllAchievements = true;
            GameData.Instance = new();
            OsiagnieciaPanel.GetAchievement("A więc UDK");
            Save.SaveFile();
            SceneManager.LoadScene("MainMenu");
        }
    }
}
