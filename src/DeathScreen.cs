/*
 * Saves and starts the death music on load, accepts any key once the opening animation reports
 * done, and reloads the Game scene after the retry animation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathScreen : MonoBehaviour
{
    [SerializeField] private Animator anim;

    private bool CanRetry;
    private void Awake()
    {
        Save.SaveFile();
        AudioManager.instance.StopAllSounds();
        if (GameData.Instance.OnLoadPlayerPosition.x > 490) AudioManager.instance.PlaySound("UdaloSie");
        AudioManager.instance.PlaySound("DeathOST");
    }
    public void OnBeginAnimationEnd()
    {
        CanRetry = true;
    }
    public void OnRetryAnimationEnd()
    {
        SceneManager.LoadScene("Game");
    }
    private void Update()
    {
        if (Input.anyKeyDown && CanRetry)
        {
            anim.SetTrigger("Retry");
            // Cleared at once so a single key press starts the retry only once.
            CanRetry = false;
            AudioManager.instance.StopAllSounds();
            AudioManager.instance.PlaySound("NIE");
        }
    }
}
