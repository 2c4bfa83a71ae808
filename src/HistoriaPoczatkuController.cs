/*
 * Plays the story clip named by HistoriaName over silence, and loads NextSceneName when
 * animationEnd is called; an empty name leaves the scene unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HistoriaPoczatkuController : MonoBehaviour
{
    [SerializeField]
    string HistoriaName;
    [SerializeField]
    string NextSceneName;

    void Start()
    {
        AudioManager.instance.StopAllSounds();
        AudioManager.instance.PlaySound(HistoriaName);
    }
    public void animationEnd()
    {
        if (!string.IsNullOrEmpty(NextSceneName))
        {
            SceneManager.LoadScene(NextSceneName);
        }
    }
}
