/*
 * Runs the player's parry window. With item StalowaBuba and an expired cooldown, pressing the
 * parry key sets Parrying for up to 0.5 s. Releasing the key, or the timer running out, ends it
 * and starts a 0.5 s cooldown. PlayerHealth calls AtackParried when a hit lands during the window,
 * which notifies the attacker and ends the parry.
 */
using System;
using UnityEngine;

public class PlayerParry : MonoBehaviour
{
    private float parryTimer;
    private float parryCooldownTimer;

    private const float parryTime = 0.5f;
    private const float parryCooldownTime = 0.5f;


    public static event Action<bool> ParryingChanged;
    public static event Action OnAtackParried;

    public static PlayerParry instance { get; private set; }

    public bool Parrying { get; private set; }

    private void Awake()
    {
        instance = this;
    }



    private void Update()
    {
        if (CanParry())
        {
            HandleParry();
        }
        if (Parrying)
        {
            HandleParryCancel();
        }

        parryCooldownTimer -= Time.deltaTime;


        if (parryTimer > 0)
        {
            parryTimer -= Time.deltaTime;

            if(parryTimer <= 0f)
            {
                ParryCancel();
            }
        }
    }

    private void HandleParry()
    {
        if (Input.GetKeyDown(Settings.Parry))
        {
            Parrying = true;
            parryTimer = parryTime;
            ParryingChanged?.Invoke(Parrying);
        }
    }
    private void HandleParryCancel()
    {
        if (Input.GetKeyUp(Settings.Parry))
        {
            ParryCancel();
        }
    }

    private void ParryCancel()
    {
        Parrying = false;
        parryTimer = 0;
        parryCooldownTimer = parryCooldownTime;
        ParryingChanged?.Invoke(Parrying);
    }

    private bool CanParry()
    {
        return GameData.Instance.items.Contains(Item.StalowaBuba) && parryCooldownTimer <= 0 && !Parrying;
    }

    public void AtackParried(GameObject damageDealer)
    {
        // The dealer may carry several of these components; each one found is told.
        if (damageDealer.TryGetComponent(out Projectile projectile))
        {
            projectile.OnParried();
        }
        if (damageDealer.TryGetComponent(out Enemy enemy))
        {
            enemy.OnParried();
        }
        if (damageDealer.TryGetComponent(out Boss boss))
        {
            boss.OnParried();
        }
        // A successful parry ends the window without ParryCancel, so no cooldown starts and a new
        // press can parry again at once.
        parryTimer = 0;
        Parrying = false;
        AudioManager.instance.PlaySound("hit");
        ParryingChanged?.Invoke(false);

        OnAtackParried?.Invoke();
    }


}
