/*
 * Hittable object with hit points. Every hit plays the flash effect. If CanTakeDamage allows it,
 * the hit also plays a sound and subtracts damage, and the object dies at zero or below.
 */
using System;
using UnityEngine;

public class HealthObject : HitableObject
{
    [SerializeField] protected int HP;

    public event Action<int> OnTakeDamageEvent;
    public event Action OnDeathEvent;

    public virtual void OnTakeDamage(int damage, GameObject damageDealer, bool CanBeParried = true)
    {
        OnHit();

        if(CanTakeDamage())
        {
            AudioManager.instance.PlaySound("hit2");
            HP -= damage;

            if (HP <= 0)
            {
                Death();
            }
        }

        // The event fires with the damage even when CanTakeDamage blocked it, so listeners see
        // every hit.
        OnTakeDamageEvent?.Invoke(damage);
    }

    protected virtual void Death()
    {
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so death listeners can still use the
        // object.
        OnDeathEvent?.Invoke();
    }

    protected virtual bool CanTakeDamage()
    {
        return true;
    }

    public int GetHP()
    {
        return HP;
    }
}
