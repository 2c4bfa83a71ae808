using UnityEngine;

public static class Extentions
{
    public static Box ToBox(this BoxCollider2D collider)
    {
        // Offset and size are scaled per axis by lossyScale; rotation is ignored, so rotated
        // colliders give a wrong box.
        Vector2 scaledOffset = collider.offset * collider.transform.lossyScale;
        Vector2 realPosition = (Vector2)collider.transform.position + scaledOffset;
        Vector2 realSize = collider.size * collider.transform.lossyScale;

        // id is always 0 for boxes built from colliders.
        return new Box(0, realPosition, realSize);
    }

    public static void ToSolidColor(this SpriteRenderer spriteRenderer)
    {
        // Drawing the sprite with the text shader paints every opaque pixel in the renderer
        // colour, giving a flat silhouette.
        // Accessing material instantiates a per-renderer copy, so other sprites are unaffected.
        spriteRenderer.material.shader = Shader.Find("GUI/Text Shader");
    }

    public static void ToSolidColor(this SpriteRenderer spriteRenderer, Color color)
    {
        spriteRenderer.ToSolidColor();
        spriteRenderer.color = color;
    }

    public static void BackToNormalColor(this SpriteRenderer spriteRenderer)
    {
        spriteRenderer.material.shader = Shader.Find("Sprites/Default");
    }

    public static void BackToNormalColor(this SpriteRenderer spriteRenderer, Color color)
    {
        spriteRenderer.BackToNormalColor();
        spriteRenderer.color = color;
    }

    public static int DirX(this Transform transform)
    {
        // Returns 1 or -1 for facing; when right.x is 0 the division gives NaN.
        return Mathf.RoundToInt(transform.right.x / Mathf.Abs(transform.right.x));
    }
}
