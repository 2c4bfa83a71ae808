/*
 * Turret enemy that, while the player is in range, turns toward them and fires a projectile from
 * shootPoint at a fixed interval.
 */
using UnityEngine;

public class Dzialko : Enemy
{
    [SerializeField] private Transform shootPoint;
    [SerializeField] private Projectile ProjectilePrefab;

    private float FireRate = 0.3f;
    private float TurningSpeed = 2;

    private bool atacking;
    private float timer;

    public override void OnPlayerExitRange()
    {
        atacking = false;
    }

    public override void Trigger()
    {
        atacking = true;
    }

    private void Update()
    {
        if (atacking)
        {
            Vector2 direction = (PlayerMovment.Instance.transform.position - transform.position).normalized;
            // Each frame the facing moves a share of Time.deltaTime * TurningSpeed of the way
            // toward the player, so aim lags a moving target.
            transform.right = Vector3.Lerp(transform.right, direction, Time.deltaTime * TurningSpeed);

            if (timer <= 0)
            {
                Shoot();
                // FireRate is shots per second: 1 / 0.3 gives one shot about every 3.3 seconds,
                // and a shot fires immediately whenever the timer is already at zero.
                timer = 1 / FireRate;
            }
            else
            {
                timer -= Time.deltaTime;
            }
        }
    }

    private void Shoot()
    {
        Projectile proj = Instantiate(ProjectilePrefab);
        proj.transform.position = shootPoint.position;
        proj.transform.rotation = transform.rotation;

        // Speed 4 and lifetime 10 replace the projectile defaults, and it flies along the turret's
        // current facing.
        proj.SetUp(4, 10);
    }

    public override void OnParried()
    {
        
    }
}
