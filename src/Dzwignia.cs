/*
 * Lever hit through HitableObject.OnHit. A hit only sets a flag, and each player attack event
 * clears it, so an attack counts only if OnHit arrived since the previous attack event. A normal
 * attack after a hit plays a strike animation. A PlayerSzemraneTechniki attack after a hit flips
 * the lever, sets GameData.SuperCegla to false and raises DzwigniaPociagnieta. Loading saved data
 * with SuperCegla false restores the flipped look without raising the event.
 */
using UnityEngine;

public class Dzwignia : HitableObject
{
    [SerializeField] Animator anim;

    bool Hited;
    /// <summary>
    /// Once true, no attack reacts again.
    /// </summary>
    bool Activated;
    public static event System.Action DzwigniaPociagnieta;

    private void Awake()
    {
        LoadGameData.OnLoadGameData += LoadGameData_OnLoadGameData;
    }

    private void LoadGameData_OnLoadGameData()
    {
        if (!GameData.Instance.SuperCegla)
        {
            Activated = true;
            anim.SetTrigger("Przelacz");
        }
    }

    private void Start()
    {
        PlayerSzemraneTechniki.OnSzemraneTechnikiAtack += PlayerSzemraneTechniki_OnSzemraneTechnikiAtack;
        PlayerAtack.Instance.OnNormalAtack += Instance_OnNormalAtack;
    }

    private void Instance_OnNormalAtack()
    {
        if (Hited && !Activated)
        {
            anim.SetTrigger("Uderz");
        }
        Hited = false;
    }

    private void PlayerSzemraneTechniki_OnSzemraneTechnikiAtack()
    {
        if (Hited && !Activated)
        {
            anim.SetTrigger("Przelacz");
            GameData.Instance.SuperCegla = false;
            Activated = true; 
            // Listeners such as CeglaWCeglojemniku react here; on load they rely on their own load
            // handler instead.
            DzwigniaPociagnieta?.Invoke();
        }
        Hited = false;
    }

    public override void OnHit()
    {
        base.OnHit();
        Hited = true;
    }

    private void OnDestroy()
    {
        LoadGameData.OnLoadGameData -= LoadGameData_OnLoadGameData;
        PlayerSzemraneTechniki.OnSzemraneTechnikiAtack -= PlayerSzemraneTechniki_OnSzemraneTechnikiAtack;
        PlayerAtack.Instance.OnNormalAtack -= Instance_OnNormalAtack;
    }
}
