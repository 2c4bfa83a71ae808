/*
 * Fades a black overlay in as the player walks right from StartPosX toward EndPosX, with alpha
 * rising linearly and capped at 0.965.
 */
using UnityEngine;

public class LastRoomBlack : MonoBehaviour
{
    [SerializeField]
    float StartPosX;
    [SerializeField]
    float EndPosX;

    [SerializeField]
    SpriteRenderer Renderer;

    float length { get => Mathf.Abs(EndPosX - StartPosX); }

    private void Update()
    {
        Vector3 PlayerPos = PlayerMovment.Instance.transform.position;
        if (PlayerPos.x >= StartPosX)
        {
            // With start 0 and end 10, a player at x 4 gives alpha 0.4; beyond EndPosX the value
            // passes 1 until the cap below applies.
            Renderer.color = new Color(0, 0, 0, (PlayerPos.x - StartPosX) / length);
        }
        else
        {
            Renderer.color = new Color(0, 0, 0, 0);
        }

        if (Renderer.color.a > 0.965f)
        {
            Renderer.color = new Color(0, 0, 0, 0.965f);
        }
    }
}
