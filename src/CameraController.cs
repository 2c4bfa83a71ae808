/*
 * Moves the camera each frame toward the player while keeping its view rectangle inside the
 * current room box, and snaps it straight to a new box when a jump has been flagged. BoxListFreeID
 * equals the list count, so a box created with that id and passed to AddBox lands at the index
 * equal to its id. Entering a BoxArea switches the current box. The Teleport flag, set by a loaded
 * save, a battle start, a love event or a door, makes that switch move the camera at once instead
 * of gliding.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private float CameraSpeed = 5f;
    public static CameraController instance { get; private set; }

    /// <summary>
    /// Equals the count, so the next box added sits at this index; CurrentBox relies on ids
    /// matching list indexes.
    /// </summary>
    public int BoxListFreeID { get => BoxList.Count; }
    public void AddBox(Box box) => BoxList.Add(box);
    List<Box> BoxList = new List<Box>();
    int CurrentBoxId;
    /// <summary>
    /// Indexes the list directly, so it throws if no box at CurrentBoxId has been added.
    /// </summary>
    Box CurrentBox { get => BoxList[CurrentBoxId]; }

    Transform Player;

    Vector2 CameraSize;

    /// <summary>
    /// Set by events that move the player abruptly; consumed and cleared by the next BoxArea entry.
    /// </summary>
    bool Teleport;

    private void Awake()
    {
        instance = this;
        BoxArea.OnPlayerEnteredBoxArea += BoxArea_OnPlayerEnteredBoxArea;
        Laura.StartBattle += Laura_StartBattle;
        Love.OnLoveAbadon += Love_OnLoveAbadon;
        LoadGameData.OnLoadGameData += LoadGameData_OnLoadGameData;
    }

    private void LoadGameData_OnLoadGameData()
    {
        Teleport = true;
    }

    private void Love_OnLoveAbadon()
    {
        Teleport = true;
    }

    private void Laura_StartBattle() 
    {
        Teleport = true;
    }

    public void PlayerIsGooingToTeleport()
    {
        Teleport = true;
    }

    private void BoxArea_OnPlayerEnteredBoxArea(BoxArea boxArea, bool SavePositionOnEnter)
    {
        CurrentBoxId = boxArea.id;
        if (Teleport)
        {
            // Jumps straight to the box position instead of lerping, so the camera does not sweep
            // across the level; clearing the flag lets later room changes glide again.
            transform.position = CurrentBox.position;
            Teleport = false;
        }
    }

    private void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player").transform;  
        // Orthographic size is half the view height, so a size of 5 gives a view 10 high and about
        // 17.8 wide at the fixed 16:9 ratio, whatever the real screen shape.
        float Height = GetComponent<Camera>().orthographicSize * 2;
        float AspectRatio = 16f/9f;
        CameraSize = new Vector2(Height * AspectRatio, Height);
    }

    private void Update()
    {
        Vector3 TargetPosition = Player.position;

        Box CameraBox = GetCameraBox();

        // When the view would extend past the room box, the target is replaced by the nearest
        // position that keeps the view inside it.
        if (!CameraBox.IsInside(CurrentBox))
        {
            TargetPosition = CameraBox.FindClossestPositionInside(CurrentBox, TargetPosition);
        }

        // Keeps the camera 10 units back along z from the 2D scene.
        Vector3 CameraOffset = new Vector3(0, 0, -10);
        // Covers deltaTime*5 of the remaining distance each frame, about 8% at 60 fps, so the
        // camera eases in; Lerp clamps the fraction at 1.
        transform.position = Vector3.Lerp(transform.position, TargetPosition + CameraOffset, Time.deltaTime * CameraSpeed);
    }
    public Box GetCameraBox()
    {
        // Id 0 marks a temporary box describing the camera's current view.
        return new Box(0, transform.position, CameraSize);
    }
    public bool IsInsideCurretBox(Box box)
    {
        return box.IsInside(CurrentBox);
    }
    public Vector2 FindClossestPositionInsideCurretBox(Box box, Vector2 position)
    {
        return box.FindClossestPositionInside(CurrentBox, position);
    }
    public Vector2 FindClossestPositionInsideCurretBox(Box box)
    {
        return box.FindClossestPositionInside(CurrentBox);
    }

    public Vector2 GetCurretBoxPosition()
    {
        return CurrentBox.position;
    }

    private void OnDestroy()
    {
        BoxArea.OnPlayerEnteredBoxArea -= BoxArea_OnPlayerEnteredBoxArea;
        Laura.StartBattle -= Laura_StartBattle;
        Love.OnLoveAbadon -= Love_OnLoveAbadon;
        LoadGameData.OnLoadGameData -= LoadGameData_OnLoadGameData;
    }
}
