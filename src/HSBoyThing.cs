/*
 * A projectile from the boss's spawn pairs. When its trigger meets an HSGirlThing, it fires a beam
 * straight down from the contact point. The beam damages players along the way, draws a particle
 * and a line, and then destroys both projectiles.
 */
using UnityEngine;

public class HSBoyThing : Projectile
{
    [SerializeField] private Transform ShootParticlePrefab;
    [SerializeField] private Transform ShootLinePrefab;

    private void Start()
    {
        SetUp(Random.Range(4f, 5f), 20);
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        if (collision.TryGetComponent<HSGirlThing>(out _))
        {
            var ShootPoint = collision.ClosestPoint(transform.position);
            // No distance is passed, so the ray has no length limit; if nothing solid is met, the
            // line still ends 20 units below the contact point.
            var Hits = Physics2D.RaycastAll(ShootPoint, Vector2.down);
            Vector2 LastPoint = ShootPoint + Vector2.down * 20;
            foreach(var hit in Hits)
            {
                if (hit.collider.CompareTag("Player"))
                {
                    hit.collider.GetComponent<HealthObject>().OnTakeDamage(1, gameObject);
                }
                // The Player check comes first, so a solid player is both damaged and made the
                // beam's end. Triggers and this projectile's own collider let the beam pass.
                if(!hit.collider.isTrigger && hit.collider.gameObject != gameObject)
                {
                    LastPoint = hit.point;
                    break;
                }
            }

            Instantiate(ShootParticlePrefab).SetPositionAndRotation(ShootPoint, Quaternion.Euler(0, 0, -90));
            var Line = Instantiate(ShootLinePrefab);
            Line.position = ShootPoint;
            // The line object sits at ShootPoint, so its second point is given as an offset from
            // there.
            Line.GetComponent<LineRenderer>().SetPosition(1, LastPoint - ShootPoint);

            Destroy(collision.gameObject);
            Destroy(gameObject);
        }
    }

    protected override void OnHitNotTriggerObject(Collider2D Collider)
    {
    }
}
