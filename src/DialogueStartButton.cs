/*
 * Shows the interact key's name and resets world rotation to upright whenever enabled.
 */
using TMPro;
using UnityEngine;

public class DialogueStartButton : MonoBehaviour
{
    [SerializeField] private TextMeshPro KeyText;

    private void OnEnable()
    {   
        KeyText.text = Settings.Interact.ToString();
        transform.rotation = Quaternion.identity;
    }
}
