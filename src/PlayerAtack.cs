/*
 * Performs the player's melee hit. It fires only when the cooldown has run out, a weapon is held
 * and the player is not parrying. The attack key then damages each HealthObject in a box at
 * atackPoint or triggers a HitableObject, restarts the cooldown and raises OnNormalAtack.
 * LosseBuba and GainBuba switch the weapon and raise their events.
 */
using System;
using UnityEngine;

public class PlayerAtack : MonoBehaviour
{
    #region Atack Specification
    private int BubaDamage = 10;
    private float AtackSpeed = 2;
    #endregion

    [SerializeField] private Transform atackPoint;
    [SerializeField] private Vector2 atackSize;
    private float AtackTimer;


    public static PlayerAtack Instance { get; private set; }

    private AtackWeapon weapon = AtackWeapon.Buba;
    

    #region Events

    public event Action OnNormalAtack;

    public event Action OnLostBuba;
    public event Action OnGainBuba;

    #endregion
    private enum AtackWeapon
    {
        None,
        Buba,
        MazowszeZnak,
    }


    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (CanAtack())
        {
            HandleNormalAtack();
        }

        HandleAtackTimer();
    }
    
    private void HandleNormalAtack()
    {
        if (Input.GetKeyDown(Settings.Atack))
        {
            Collider2D[] Hits = Physics2D.OverlapBoxAll(atackPoint.position, atackSize, 0);
            foreach (Collider2D Hit in Hits)
            {
                if (Hit.gameObject == gameObject)
                {
                    continue;
                }
                // A collider with a HealthObject is never also treated as a HitableObject; damage
                // is only dealt while the weapon is Buba, so with MazowszeZnak health objects take
                // nothing.
                if (Hit.TryGetComponent(out HealthObject healthObject))
                {
                    if (weapon == AtackWeapon.Buba)
                    {
                        healthObject.OnTakeDamage(BubaDamage, gameObject, true);
                    }
                    continue;
                }

                if(Hit.TryGetComponent(out HitableObject hitableObject))
                {
                    hitableObject.OnHit();
                    continue;
                }
            }


            // The cooldown in seconds is the reciprocal of attacks per second: an AtackSpeed of 2
            // gives 0.5.
            AtackTimer = 1/AtackSpeed;
            AudioManager.instance.PlaySound("BubaAtack");
            OnNormalAtack?.Invoke();
        }
    }

    private void HandleAtackTimer()
    {
        // Runs every frame, so the timer keeps going negative; CanAtack only checks that it is at
        // most zero.
        AtackTimer -= Time.deltaTime;
    }

    private bool CanAtack()
    {
        return AtackTimer <= 0 && weapon != AtackWeapon.None && !PlayerParry.instance.Parrying;
    }

    public void LosseBuba()
    {
        weapon = AtackWeapon.None;
        OnLostBuba?.Invoke();
    }

    public void GainBuba()
    {
        weapon = AtackWeapon.Buba;
        OnGainBuba?.Invoke();
    }


}
