/*
 * Base for things the player uses by key. Entering the trigger while CanInteract is true shows the
 * prompt, and leaving hides it. Pressing Settings.Interact while the prompt is active calls
 * Interact.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public abstract class Interactable : MonoBehaviour
{
    [SerializeField] private GameObject InteractButton;
    protected abstract void Interact();

    protected virtual void Update()
    {
        // The prompt's active state doubles as the in-range flag, so after one use the player must
        // leave and re-enter before it appears again.
        if(InteractButton.activeInHierarchy && CanInteract() && Input.GetKeyDown(Settings.Interact))
        {
            Interact();
            HideButton();
        }
    }

    protected virtual bool CanInteract()
    {
        return true;
    }

    private void ShowButton()
    {
        InteractButton.SetActive(true);
    }

    private void HideButton()
    {
        InteractButton.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && CanInteract())
        {
            ShowButton();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            HideButton();
        }
    }
}
