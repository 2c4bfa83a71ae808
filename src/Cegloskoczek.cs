/*
 * Enemy that walks at a constant horizontal speed and keeps bouncing. Every collision gives an
 * upward impulse and the jump sprite. Non-ground collisions also reverse its direction, and
 * touching the player deals one damage. Its range callbacks do nothing, so the player's position
 * never changes its behaviour.
 */
using UnityEngine;

public class Cegloskoczek : Enemy
{
    [SerializeField] private Sprite BeforeJumpSprite;
    [SerializeField] private Sprite AfterJumpSprite;

    [SerializeField] private SpriteRenderer spriteRenderer;

    [SerializeField] private Rigidbody2D rb;

    private float JumpPower = 8;
    private float MoveDirX = 1;

    private void Update()
    {
        // MoveDirX serves as both direction and speed, giving 1 unit per second; the y velocity is
        // left to gravity and the impulses.
        rb.velocity = new Vector2(MoveDirX, rb.velocity.y);

        // The pre-jump sprite comes back as soon as it starts falling.
        if (rb.velocity.y < 0)
        {
            spriteRenderer.sprite = BeforeJumpSprite;
        }
    }

    public override void OnPlayerExitRange()
    {
        
    }

    public override void Trigger()
    {
        
    }

    private void Turn()
    {
       MoveDirX *= -1;
    }

    public override void OnTakeDamage(int damage, GameObject damageDealer, bool CanBeParried = true)
    {
        base.OnTakeDamage(damage, damageDealer, CanBeParried);
        Turn();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Ground"))
        {
            rb.AddForce(new Vector2(0, JumpPower), ForceMode2D.Impulse);
            spriteRenderer.sprite = AfterJumpSprite;
        }
        else
        {
            // Walls and any other non-ground contact, the player included, also turn it around.
            rb.AddForce(new Vector2(0, JumpPower), ForceMode2D.Impulse);
            spriteRenderer.sprite = AfterJumpSprite;
            Turn();
        }

        if (collision.collider.CompareTag("Player"))
        {
            collision.collider.GetComponent<HealthObject>().OnTakeDamage(1, gameObject);
        }
    }

    public override void OnParried()
    {
        
    }
}
