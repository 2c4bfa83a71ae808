/*
 * Fits the BoxCollider2D to the sprite's drawn size in Awake, trimmed inward by the four margins.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(SpriteRenderer))]
public class TiledSpriteBoxCollider : MonoBehaviour
{
    [SerializeField] private float top = 0.3f;
    [SerializeField] private float bottom;
    [SerializeField] private float right;
    [SerializeField] private float left;

    private void Awake()
    {
        BoxCollider2D boxColider = GetComponent<BoxCollider2D>();
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();

        boxColider.size = new Vector2(sprite.size.x - left - right, sprite.size.y - top - bottom);
        // The centre shifts by half of each margin difference. Example: top 0.3 with the other
        // margins 0 on a sprite 2 high gives height 1.7 and a y offset of -0.15.
        boxColider.offset = new Vector2(left / 2 - right / 2, bottom / 2 - top / 2);
    }
}
