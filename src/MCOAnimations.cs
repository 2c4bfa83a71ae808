/*
 * Bridges the boss and its Animator. It turns the boss's StartAtack and SwordPush events into
 * Animator triggers, and its animation-event methods forward straight to the boss methods of the
 * same name.
 */
using UnityEngine;

public class MCOAnimations : MonoBehaviour
{
    [SerializeField] private Animator anim;
    [SerializeField] private MistrzowskiCeglanyObronca mainObject;

    private void Start()
    {
        mainObject.StartAtack += MainObject_StartAtack;
        mainObject.SwordPush += MainObject_SwordPush;
    }

    private void MainObject_SwordPush()
    {
        anim.SetTrigger("SwordPush");
    }

    /// <summary>
    /// SwordPush sets no trigger here, because the separate SwordPush event triggers it once the
    /// boss reaches its jump spot. SwordGoing has no case, because the boss's Update drives it as
    /// movement.
    /// </summary>
    private void MainObject_StartAtack(MistrzowskiCeglanyObronca.AtackType atack)
    {
        switch(atack)
        {
            case MistrzowskiCeglanyObronca.AtackType.FirstPattern:
                anim.SetTrigger("FirstPattern");
                break;
            case MistrzowskiCeglanyObronca.AtackType.SwordThorw:
                anim.SetTrigger("SwordThorw");
                break;
            case MistrzowskiCeglanyObronca.AtackType.BrickThrow:
                anim.SetTrigger("BrickThrow");
                break;
            case MistrzowskiCeglanyObronca.AtackType.SwordPush:
                break;
        }
    }

    public void OnSlash() => mainObject.OnSlash();

    public void OnStartDashing() => mainObject.OnStartDashing();

    public void OnEndDashing() => mainObject.OnEndDashing();

    public void OnThrowSwordUp() => mainObject.OnThrowSwordUp();

    public void OnThrowSword() => mainObject.OnThrowSword();

    public void OnThrowBrick() => mainObject.OnThrowBrick();

    public void OnSwordPush() => mainObject.OnSwordPush();

    public void OnSwordPushingEnd() => mainObject.OnSwordPushingEnd();

    public void OnAtackEnd() => mainObject.OnAtackEnd();
}
