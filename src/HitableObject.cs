/*
 * Gives an object a hit flash. OnHit builds a temporary copy of the object's sprite and of its
 * direct children's sprites. The copies are drawn as solid silhouettes in OnHitColor above
 * ordinary sprites. A private component fades and enlarges the copy until it destroys itself.
 */
using UnityEngine;

public class HitableObject : MonoBehaviour
{
    [SerializeField] private Color OnHitColor = new Color(1, 0.5f, 0, 1);
    public virtual void OnHit()
    {
        GameObject HitImageObject = new GameObject();
        HitImageObject.transform.position = transform.position;
        HitImageObject.transform.rotation = transform.rotation;
        // The copy is a root object, so the original's world scale becomes its local scale and it
        // matches on screen.
        HitImageObject.transform.localScale = transform.lossyScale;
        HitImageObject.AddComponent<TakeDamageAnimationObject>().SetUp(OnHitColor);

        if (TryGetComponent(out SpriteRenderer ownRenderer))
        {
            SpriteRenderer spriteRenderer = HitImageObject.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = ownRenderer.sprite;
            spriteRenderer.ToSolidColor(OnHitColor);
            // The new renderer starts at order 0, so the flash sits at 1000 whatever order the
            // source used.
            spriteRenderer.sortingOrder += 1000;
        }

        // Only direct children are copied; deeper descendants are left out of the flash.
        foreach (Transform child in transform)
        {
            if (child.TryGetComponent(out SpriteRenderer ChildRenderer))
            {
                Transform childParent = new GameObject().transform;
                childParent.parent = HitImageObject.transform;
                childParent.localPosition = child.localPosition;
                childParent.localRotation = child.localRotation;

                SpriteRenderer spriteRenderer = childParent.gameObject.AddComponent<SpriteRenderer>();
                spriteRenderer.sprite = ChildRenderer.sprite;
                spriteRenderer.ToSolidColor(OnHitColor);
                spriteRenderer.sortingOrder += 1000;
            }
        }
    }

    private class TakeDamageAnimationObject : MonoBehaviour
    {
        private Color ActualColor = new Color(1, 0, 0, 1);
        private Color StartColor;

        public void SetUp(Color BlowColor)
        {
            ActualColor = BlowColor;
            StartColor = BlowColor;
        }

        private void Update()
        {
            // This alpha drops by 3 per second and only times the destruction; with the default
            // colour's alpha of 1 the effect lasts about a third of a second.
            ActualColor -= new Color(0, 0, 0, 3) * Time.deltaTime;

            if (ActualColor.a <= 0)
            {
                Destroy(gameObject);
            }

            if (TryGetComponent(out SpriteRenderer renderer))
            {
                // Channels below 1 rise at ten times their gap from 1 per second, while alpha
                // falls by 10 per second. Example: green 0.5 rises by 5 per second, so the
                // silhouette whitens and turns transparent within about 0.1 second.
                renderer.color -= new Color(StartColor.r - 1, StartColor.g - 1, StartColor.b - 1, 1) * 10f * Time.deltaTime;
                transform.localScale += new Vector3(1, 1, 1) * Time.deltaTime;
            }

            foreach (Transform child in transform)
            {
                if (child.TryGetComponent(out SpriteRenderer childRenderer))
                {
                    childRenderer.color -= new Color(StartColor.r - 1, StartColor.g - 1, StartColor.b - 1, 1) * 10f * Time.deltaTime;
                    // Children grow by 10 per second in their local scale, while the root grows by
                    // only 1.
                    child.localScale += new Vector3(10, 10, 10) * Time.deltaTime;
                }
            }
        }
    }
}
