/*
 * Marks a trigger region as a camera area: each instance registers its collider's box with the
 * CameraController under a free id, switches its child objects on when the player enters, and
 * raises a static event with its save-position flag. After the player leaves, it checks every
 * frame and switches its children off only once the camera's box no longer overlaps its own.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class BoxArea : MonoBehaviour
{
    public int id {  get; private set; }
    private Box Box;

    private BoxCollider2D boxCollider;

    [SerializeField] private bool SavePositionOnEnter = true;

    private bool WaitingForCamera;

    private static List<BoxArea> boxAreas = new();
    public delegate void PlayerEnterBoxAreaDelegate(BoxArea boxArea, bool SavePositionOnEnter);

    public static event PlayerEnterBoxAreaDelegate OnPlayerEnteredBoxArea;
    private void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        // Forced to a trigger so the player passes through and the trigger enter and exit
        // callbacks fire.
        boxCollider.isTrigger = true;
        // Instances are added here and removed in OnDestroy, so the list holds live areas only.
        boxAreas.Add(this);

        Box = boxCollider.ToBox();
    }
    private void Start()
    {
        id = CameraController.instance.BoxListFreeID;
        Box.id = id;
        CameraController.instance.AddBox(Box);
    }
    private void Update()
    {
        if (WaitingForCamera)
        {
            if (!CameraController.instance.GetCameraBox().IsColliding(Box))
            {
                WaitingForCamera = false;
                CameraExitArea();
            }
        }
    }
    private void CameraExitArea()
    {
        foreach (Transform child in transform)
            child.gameObject.SetActive(false);

    }

    /// <summary>
    /// Linear search over live areas that returns the first area with a matching id, or null.
    /// Before Start runs, an area's id is still 0.
    /// </summary>
    public static BoxArea FindBoxAreaWithID(int id)
    {
        foreach(BoxArea boxArea in boxAreas)
        {
            if (boxArea.id == id)
                return boxArea;
        }
        return null;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player")) PlayerEnteredArea();
    }

    private void PlayerEnteredArea()
    {
        foreach (Transform child in transform)
            child.gameObject.SetActive(true);
        
        OnPlayerEnteredBoxArea?.Invoke(this, SavePositionOnEnter);
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player")) PlayerExitArea();
    }

    private void PlayerExitArea()
    {
        WaitingForCamera = true;
    }

    private void OnDestroy()
    {
        boxAreas.Remove(this);
    }
}
