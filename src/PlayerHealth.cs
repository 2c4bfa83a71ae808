/*
 * Player health starts at 5 and adds invincibility on top of HealthObject. After a normal hit the
 * player is immune for 1.2 seconds. A parried hit deals zero damage, notifies PlayerParry and
 * gives only 0.1 seconds of immunity. Death loads the Death scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerHealth : HealthObject
{
    private int StartHP = 5;

    #region Inwincibility
    private const float InvincibilityTime = 1.2f;
    private const float parryInvincibilityTime = 0.1f;
    private float InvincibilityTimer;
    #endregion

    #region Properties
    public static PlayerHealth Instance { get; private set; }



    #endregion

    private void Awake()
    {
        Instance = this;
        HP = StartHP;
    }

    protected virtual void Update()
    {
        if (InvincibilityTimer > 0)
        {
            InvincibilityTimer -= Time.deltaTime;
        }
    }

    public override void OnTakeDamage(int damage, GameObject damageDealer, bool CanBeParried = true)
    {
        if (InvincibilityTimer <= 0)
        {
            // Hits that cannot be parried bypass the parry even while Parrying is true. On a
            // parry, the base call still runs, but with zero damage.
            if (!PlayerParry.instance.Parrying || !CanBeParried)
            {
                InvincibilityTimer = InvincibilityTime;
            }
            else
            {
                damage = 0;
                PlayerParry.instance.AtackParried(damageDealer);
                InvincibilityTimer = parryInvincibilityTime;
            }


            base.OnTakeDamage(damage, damageDealer, CanBeParried);
        }
    }

    protected override void Death()
    {
        Debug.Log("Death");
        SceneManager.LoadScene("Death");
    }

}
