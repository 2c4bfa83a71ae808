/*
 * Ends the game: answering TAK in dialogue 0 turns off Light, plays the teleport sound and loads
 * the Credits scene, which must be in the build's scene list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tort : MonoBehaviour
{
    [SerializeField]
    DialogueManager dialogueManager;
    [SerializeField]
    GameObject Light;

    private void Start()
    {
        dialogueManager.OnOptionChossen += DialogueManager_OnOptionChossen;
    }

    private void DialogueManager_OnOptionChossen(int DialogueId, string OptionKey)
    {
        if (DialogueId == 0 && OptionKey.ToUpper() == "TAK")
        {
            Light.SetActive(false);
            AudioManager.instance.PlaySound("teleport");
            SceneManager.LoadScene("Credits");
        }
    }
}
