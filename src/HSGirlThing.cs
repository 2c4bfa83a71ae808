/*
 * A passive partner for HSBoyThing; its empty override makes solid hits do nothing.
 */
using UnityEngine;

public class HSGirlThing : Projectile 
{
    private void Start()
    {
        SetUp(Random.Range(4f, 5f), 20);
    }

    protected override void OnHitNotTriggerObject(Collider2D Collider)
    {
    }
}
