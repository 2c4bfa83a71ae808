/*
 * Teleports the player to Destination on interaction, flagging the camera first so the next room
 * entry snaps the view instead of gliding.
 */
using UnityEngine;

public class Dzwi : Interactable
{
    [SerializeField]
    Transform Destination;

    protected override void Interact()
    {
        AudioManager.instance.PlaySound("teleport");
        CameraController.instance.PlayerIsGooingToTeleport();
        PlayerMovment.Instance.transform.position = Destination.position;
    }
}
