/*
 * Moves the player through a small state machine. Only the Free state allows walking, jumping and
 * starting a dash. Static events from dialogue, boss fights, item pickups, room changes and
 * cutscenes switch the state, ending any active dash first. In BetweenRooms the player is drawn
 * into the current camera box before control returns. Handlers are removed in OnDestroy because
 * the static events would otherwise keep calling a destroyed object.
 */
using System;
using UnityEngine;
using static BoxArea;

public class PlayerMovment : MonoBehaviour
{
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private PlayerGroundDetect PlayerGroundDetect;

    #region Other Movments Settings
    [SerializeField] private Vector2 HeteroseksualizmFightPosition;
    [SerializeField] private Vector2 LoveComeBackPosition;

    #endregion

    /// <summary>
    /// Signed speed factor from -1 to 1 that ramps with acceleration; horizontal velocity is this
    /// value times speed.
    /// </summary>
    private float MoveVector = 0f;

    #region Movment Settings
    private float speed = 5f;
    private float accelerationAmount = 4f;
    private float jumpPower = 8f;
    private float DashSpeed = 30f;
    #endregion

    #region Dash Cooldown

    private const float DashCoolDownTime = 0.5f;
    private float DashCoolDownTimer;

    private const float DashTime = 0.1f;
    private float DashTimer;

    /// <summary>
    /// Set by the last room entry and read once the player is inside the new box, to decide whether
    /// to store the load position.
    /// </summary>
    private bool SavePositionOnEnterBoxArea = false;
    #endregion
    #region Events
    public event Action OnStartMoving;
    public event Action OnStopMoving;

    public event Action<bool> Dashing;


    #endregion

    #region Properties
    public static PlayerMovment Instance { get; private set; }

    private MoveState moveState = MoveState.Free;
    private enum MoveState
    {
        Free,
        CutSceen,
        Dialogue,
        BetweenRooms,
        BattleCry,
        PickedItem,
        Dashing
    }
    #endregion

    public void StartCutScene()
    {
        // EndDash zeroes velocity, starts the cooldown and raises Dashing(false); switching state
        // without it would skip all three.
        if(moveState == MoveState.Dashing)
        {
            EndDash();
        }
        moveState = MoveState.CutSceen;
    }

    public void EndCutScene()
    {
        // Only leaves CutSceen; any other state set in the meantime is kept.
        if (moveState == MoveState.CutSceen)
        {
            moveState = MoveState.Free;
        }
    }

    private void Awake()
    {
        Instance = this;
        BoxArea.OnPlayerEnteredBoxArea += BoxArea_OnPlayerEnteredBoxArea;
        DialogueManager.OnAnyDialogueStart += DialogueManager_OnAnyDialogueStart;
        DialogueManager.OnAnyDialogueEnd += DialogueManager_OnAnyDialogueEnd;

        BattleController.OnBossFightStart += BattleController_OnBossFightStart;
        BattleController.OnBattleCryEnd += BattleController_OnBattleCryEnd;

        PickableItem.OnMainItemPickUp += PickableItem_OnMainItemPickUp;
        MainItemUI.OnShowingEnd += MainItemUI_OnShowingEnd;

        Laura.StartBattle += Laura_StartBattle;
        Love.OnLoveAbadon += Love_OnLoveAbadon;

        PlayerAnimations.OnEliminateLauraEnd += PlayerAnimations_OnEliminateLauraEnd;

        LoadGameData.OnLoadGameData += LoadGameData_OnLoadGameData;
    }

    private void LoadGameData_OnLoadGameData()
    {
        transform.position = GameData.Instance.OnLoadPlayerPosition;
    }

    private void PlayerAnimations_OnEliminateLauraEnd()
    {
        moveState = MoveState.Free;
    }

    private void Love_OnLoveAbadon()
    {
        transform.position = LoveComeBackPosition;
        transform.rotation = Quaternion.Euler(transform.rotation.x, 0f, transform.rotation.z);
        if (moveState == MoveState.Dashing)
        {
            EndDash();
        }
        moveState = MoveState.CutSceen;
    }

    private void Laura_StartBattle()
    {
        transform.position = HeteroseksualizmFightPosition;
    }

    private void MainItemUI_OnShowingEnd()
    {
        if(moveState == MoveState.PickedItem)
        {
            moveState = MoveState.Free;
        }
    }

    private void PickableItem_OnMainItemPickUp(Item PickedItem)
    {

        if (moveState == MoveState.Dashing)
        {
            EndDash();
        }
        moveState = MoveState.PickedItem;
    }

    private void BattleController_OnBattleCryEnd()
    {
        if(moveState == MoveState.BattleCry)
        moveState = MoveState.Free;

    }

    private void BattleController_OnBossFightStart()
    {
        if (moveState == MoveState.Dashing)
        {
            EndDash();
        }
        moveState = MoveState.BattleCry;
    }

    private void DialogueManager_OnAnyDialogueEnd(object sender, int e)
    {
        if(moveState == MoveState.Dialogue)
        {
            moveState = MoveState.Free;
        }
    }

    private void DialogueManager_OnAnyDialogueStart(object sender, int e)
    {
        if (moveState == MoveState.Dashing)
        {
            EndDash();
        }
        moveState = MoveState.Dialogue;
    }

    private void BoxArea_OnPlayerEnteredBoxArea(BoxArea boxArea, bool SavePositionOnEnter)
    {
        if (moveState == MoveState.Dashing)
        {
            EndDash();
        }
        // A room change does not interrupt a cutscene, but the save flag is still recorded.
        if (moveState != MoveState.CutSceen)
        {
            moveState = MoveState.BetweenRooms;
        }
        SavePositionOnEnterBoxArea = SavePositionOnEnter;
    }

    private void Update()
    {
        if (CanMove())
        {
            HandleBasicMovment();
        }

        if (CanJump())
        {
            HandleJump();
        }
        else
        {
            HandleJumpCancel();
        }

        // HandleDash must also run while dashing, because CanDash is then false: CanMove needs
        // Free. The cooldown counts down on every frame where no dash can start or run.
        if (CanDash() || moveState == MoveState.Dashing)
        {
            HandleDash();
        }
        else
        {
            DashCoolDownTimer -= Time.deltaTime;
        }

        if(moveState == MoveState.BetweenRooms)
        {
            HandleBetweenRoomsMovement();
        }
    }

    private void HandleBasicMovment()
    {
        if (Input.GetKey(KeyCode.D))
        {
            // OnStartMoving fires only when starting from exactly zero, which is the value a full
            // stop leaves.
            if (MoveVector == 0f)
            {
                OnStartMoving?.Invoke();
            }

            // Accelerates by 4 per second, so from rest full speed 1 takes about 0.25 s; it can
            // overshoot by one frame's step before the else clamps it.
            if (MoveVector < 1f)
            {
                MoveVector += accelerationAmount * Time.deltaTime;
            }
            else
            {
                MoveVector = 1f;
            }


            transform.rotation = Quaternion.Euler(transform.rotation.x, 0f, transform.rotation.z);
        }
        else if (Input.GetKey(KeyCode.A))
        {
            if (MoveVector == 0f)
            {
                OnStartMoving?.Invoke();
            }

            if (MoveVector > -1f)
            {
                MoveVector -= accelerationAmount * Time.deltaTime;
            }
            else
            {
                MoveVector = -1f;
            }


            transform.rotation = Quaternion.Euler(transform.rotation.x, 180f, transform.rotation.z);
        }
        else
        {
            if (MoveVector != 0)
            {
                // Decelerates at the same rate by subtracting the sign of MoveVector. Within one
                // frame's step of zero it snaps to 0, and OnStopMoving is raised on every idle
                // frame, not only once.
                MoveVector -= ((MoveVector) / Mathf.Abs(MoveVector)) * accelerationAmount * Time.deltaTime;
            }

            if (Mathf.Abs(MoveVector) < accelerationAmount * Time.deltaTime)
            {
                MoveVector = 0;
                OnStopMoving?.Invoke();
            }
        }

        // Only horizontal velocity is set, so gravity and jumps keep their vertical speed.
        rb.velocity = new Vector2(MoveVector * speed, rb.velocity.y);

    }

    private void HandleJump()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            rb.velocity = new Vector2(rb.velocity.x, jumpPower);
        }
    }

    private void HandleJumpCancel()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            // Releasing space shortens a jump: upward speed above 1 becomes 1, and speed between 0
            // and 1 becomes 0; falling is untouched. This runs only when CanJump is false.
            if (rb.velocity.y > 1f)
            {
                rb.velocity = new Vector2(rb.velocity.x, 1f);
            }
            else if (rb.velocity.y > 0f)
            {
                rb.velocity = new Vector2(rb.velocity.x, 0f);
            }
        }
    }

    private void HandleBetweenRoomsMovement()
    {
        var box = GetComponent<BoxCollider2D>().ToBox();
        if (!CameraController.instance.IsInsideCurretBox(box))
        {
            // While outside the current camera box, the player is moved toward the closest point
            // inside it, pushed one unit further along the direction to the box position. The Lerp
            // with Time.deltaTime covers a fraction of the remaining distance each frame.
            Vector2 direction = (CameraController.instance.GetCurretBoxPosition() - (Vector2)transform.position).normalized;

            Vector2 toPos = CameraController.instance.FindClossestPositionInsideCurretBox(box) + direction;

            transform.position = Vector3.Lerp(transform.position, toPos, Time.deltaTime);
            return;
        }
        // Once the player is inside, control returns and the position is stored for loading only
        // if the entered area asked for it; clearing the flag makes this happen once.
        moveState = MoveState.Free;
        if(SavePositionOnEnterBoxArea)
        GameData.Instance.OnLoadPlayerPosition = transform.position;
        SavePositionOnEnterBoxArea = false;
    }

    private void HandleDash()
    {
        if (moveState == MoveState.Dashing)
        {
            // The dash zeroes vertical velocity, so gravity has no effect; at 30 units per second
            // for 0.1 s it covers about 3 units in the facing direction.
            rb.velocity = new Vector2(DashSpeed * transform.DirX(), 0);
            DashTimer -= Time.deltaTime;
            if (DashTimer <= 0)
            {
                EndDash();
            }
        }
        else if (Input.GetKeyDown(Settings.Dash))
        {
            // This branch is only reached through CanDash, so it needs the Free state, item
            // SilnaWola and an expired cooldown.
            moveState = MoveState.Dashing;
            DashTimer = DashTime;
            Dashing?.Invoke(true);
        }
    }

    private void EndDash()
    {
        // Ending a dash always leaves the player in Free, even when a caller sets another state
        // right after.
        rb.velocity = Vector2.zero;
        moveState = MoveState.Free;
        DashCoolDownTimer = DashCoolDownTime;
        Dashing?.Invoke(false);
    }

    #region Can Dash and Move

    public bool CanDash()
    {
        return CanMove() && GameData.Instance.items.Contains(Item.SilnaWola) && DashCoolDownTimer <= 0;
    }

    public bool CanMove()
    {
        return moveState == MoveState.Free;
    }

    public bool CanJump()
    {
        return CanMove() && PlayerGroundDetect.OnGround;
    }

    #endregion
    private void OnDestroy()
    {
        BoxArea.OnPlayerEnteredBoxArea -= BoxArea_OnPlayerEnteredBoxArea;

        DialogueManager.OnAnyDialogueStart -= DialogueManager_OnAnyDialogueStart;
        DialogueManager.OnAnyDialogueEnd -= DialogueManager_OnAnyDialogueEnd;

        BattleController.OnBossFightStart -= BattleController_OnBossFightStart;
        BattleController.OnBattleCryEnd -= BattleController_OnBattleCryEnd;

        PickableItem.OnMainItemPickUp -= PickableItem_OnMainItemPickUp;
        MainItemUI.OnShowingEnd -= MainItemUI_OnShowingEnd;

        Laura.StartBattle -= Laura_StartBattle;
        Love.OnLoveAbadon -= Love_OnLoveAbadon;

        PlayerAnimations.OnEliminateLauraEnd -= PlayerAnimations_OnEliminateLauraEnd;

        LoadGameData.OnLoadGameData -= LoadGameData_OnLoadGameData;
    }

}
