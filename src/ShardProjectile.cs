/*
 * Shard that waits, skipping Projectile's Update and FixedUpdate, until Luch is called. Luch also
 * detaches it from its parent, so it stops following the boss.
 */
using UnityEngine;

public class ShardProjectile : Projectile
{
    bool Gooing;

    public void Luch()
    {
        Gooing = true;
        transform.parent = null;
    }

    protected override void FixedUpdate()
    {
        if(Gooing)
        {
            base.FixedUpdate();
        }
    }

    protected override void Update()
    {
        if(Gooing)
        {
            base.Update();
        }
    }
}
