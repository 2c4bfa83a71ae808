/*
 * Reacts to the dialogue choice after this boss. An option key equal to "TAK" in any letter case
 * awards an achievement and loads the HistoriaMilosci scene. Any other key awards a different
 * achievement, plays a sound and runs a white camera transition, raising the static OnLoveAbadon
 * between the two halves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Love : MonoBehaviour
{
    [SerializeField] private DialogueManager dialogueManager;
    public static event System.Action OnLoveAbadon;

    private void Awake()
    {
        dialogueManager.OnOptionChossen += DialogueManager_OnOptionChossen;
    }

    private void DialogueManager_OnOptionChossen(int DialogueId, string OptionKey)
    {
        if (OptionKey.ToUpper() == "TAK")
        {
            OsiagnieciaPanel.GetAchievement("Miłość heteroseksualna");
            SceneManager.LoadScene("HistoriaMilosci");
        }
        else
        {
            OsiagnieciaPanel.GetAchievement("Gej gejem musi pozostać");
            AudioManager.instance.PlaySound("NIE");
            CameraAnimator.instance.StartAnimation(CameraAnimator.Animations.EndWhite, () =>
            {
                OnLoveAbadon?.Invoke();
                CameraAnimator.instance.StartAnimation(CameraAnimator.Animations.BeginWhite, () => { });
            });
        }
    }

    private void OnDestroy()
    {
        // Pairs with the subscription in Awake, so a destroyed instance no longer receives the
        // manager's events.
        dialogueManager.OnOptionChossen -= DialogueManager_OnOptionChossen;
    }
}
