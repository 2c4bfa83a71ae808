/*
 * Connects CeglanyObronca to its Animator. StartAtack sets the "Atack" trigger for normal attacks
 * and "Dash" for dash attacks, with none for jump attacks. A jump attack gets its trigger only
 * when JumpAtackSlash fires on landing. The public methods pass calls straight to the boss
 * handlers of the same name.
 */
using UnityEngine;

public class CeglanyObroncaAnimations : MonoBehaviour
{
    [SerializeField] Animator anim;
    [SerializeField] CeglanyObronca MainObject;

    private void Start()
    {
        MainObject.StartAtack += MainObject_StartAtack;
        MainObject.JumpAtackSlash += MainObject_JumpAtackSlash;
    }

    private void MainObject_JumpAtackSlash()
    {
        // The jump attack's landing slash reuses the normal attack trigger.
        anim.SetTrigger("Atack");
    }

    private void MainObject_StartAtack(CeglanyObronca.AtackType atack)
    {
        if (atack == CeglanyObronca.AtackType.NormalAtack)
        {
            anim.SetTrigger("Atack");
        }
        else if(atack == CeglanyObronca.AtackType.DashAtack)
        {
            anim.SetTrigger("Dash");
        }
    }

    public void OnNormalAtackSlash()
    {
        MainObject.OnNormalAtackSlash();
    }

    public void OnAtackEnd()
    {
        MainObject.OnAtackEnd();
    }

    public void OnDashingEnd()
    {
        MainObject.OnDashingEnd();
    }

    public void OnDashingStart()
    {
        MainObject.OnDashingStart();
    }
}
