/*
 * Straight-flying projectile that moves along its facing in FixedUpdate and hurts the player on
 * contact. It is destroyed on hitting any solid collider or when its lifetime runs out, and
 * subclasses can override each of these reactions.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    protected float speed = 8;
    protected float LifeTime = 5;

    public virtual void OnParried()
    {
        Destroy(gameObject);
    }

    public void SetUp(float speed = 8, float LifeTime = 5)
    {
        this.speed = speed;
        this.LifeTime = LifeTime;
    }

    protected virtual void FixedUpdate()
    {
        // Example: speed 4 moves it 4 units per second along transform.right.
        transform.position += transform.right * speed * Time.fixedDeltaTime;
    }

    protected virtual void Update()
    {
        if (LifeTime > 0)
        {
            LifeTime -= Time.deltaTime;

            if(LifeTime <= 0)
            {
                OnLifeTimeEnd();
            }
        }
    }

    protected virtual void OnLifeTimeEnd()
    {
        Destroy(gameObject);
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            OnHitPlayer(collision);
        }
        
        // Both checks run, so a solid Player collider is damaged and then destroys the projectile;
        // non-player trigger colliders are passed through.
        if(!collision.isTrigger)
        {
            OnHitNotTriggerObject(collision);
        }
    }

    protected virtual void OnHitPlayer(Collider2D PlayerCollider)
    {
        PlayerCollider.GetComponent<HealthObject>().OnTakeDamage(1, gameObject);
    }

    protected virtual void OnHitNotTriggerObject(Collider2D Collider)
    {
        Destroy(gameObject);
    }
}
