/*
 * Moves, turns and animates the player by applying forces to its Rigidbody, in one of two modes
 * chosen by FlipManager.flipped. The normal mode pushes in the XZ plane. The flipped mode pushes
 * only along X and adds levitation, a downward pull and a buffered jump. Perspective events
 * reposition the player and swap its constraints. Portal triggers drive level generation, the
 * scene change and the flag that CanFlip returns.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    private PlayerInput playerInput;

    private InputAction moveDirection;
    private InputAction mousePosition;
    private InputAction levitate;
    private InputAction jump;

    private Rigidbody rb;
    private Animator animator;
    private bool applyLevitation;
    /// <summary>
    /// Jump buffer counted in physics steps; it is set on a press and decremented on every
    /// FixedUpdate.
    /// </summary>
    private int applyJump;

    [SerializeField] private Camera playerCamera;

    private bool canFlip = false;

    private void Awake()
    {
        playerInput = GetComponent<PlayerInput>();

        moveDirection = playerInput.actions["Movement"];
        mousePosition = playerInput.actions["MousePosition"];
        levitate = playerInput.actions["Levitate"];
        jump = playerInput.actions["Jump"];
    }

    private void OnEnable()
    {
        PortalSpawner.OnEntryPortalCreated += MoveToPortal;
        FlipManager.OnPerspectiveChanged += FlipPlayer;
        levitate.Enable();
        jump.Enable();
    }

    private void OnDisable()
    {
        PortalSpawner.OnEntryPortalCreated -= MoveToPortal;
        FlipManager.OnPerspectiveChanged -= FlipPlayer;
        levitate.Disable();
        jump.Disable();
    }

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();

        levitate.performed += _ => applyLevitation = true;
        levitate.canceled += _ => applyLevitation = false;

        // A press stays usable for about ten physics steps, so a jump pressed just before landing
        // still fires once the player is grounded.
        jump.performed += _ => applyJump = 10;
    }

    private void FixedUpdate()
    {
        LookAt();

        // The force is speed × 1.2 along the normalized input, so diagonal input is no stronger
        // than straight input.
        const float maxMagnitude = 1.2f;

        ForceMode mode = ForceMode.Force;
        float xMovement = moveDirection.ReadValue<Vector2>().x;
        float yMovement = moveDirection.ReadValue<Vector2>().y;
        float speed = DataManager.Instance.PlayerData.movementSpeed;

        if (!FlipManager.flipped)
        {
            rb.AddForce((speed * maxMagnitude) * (Vector3.right * xMovement + Vector3.forward * yMovement).normalized, mode);
        }
        else
        {
            rb.AddForce((speed * maxMagnitude) * ((Vector3.right * xMovement)).normalized, mode);

            if (applyLevitation)
            {
                rb.AddForce((DataManager.Instance.PlayerData.levitationPower * 1.5f) * Vector3.up, mode);
            }
            else if(!(IsGrounded() && Math.Abs(moveDirection.ReadValue<Vector2>().x) > 0.1f))
            {
                rb.AddForce(100 * Vector3.down, mode);
            }

            if (applyJump > 0 && IsGrounded())
            {
                rb.AddForce((DataManager.Instance.PlayerData.jumpPower * 20) * Vector3.up, mode);
                applyJump = 0;
            }
        }

        applyJump--;

        Vector2 animationDirection = GetAnimationDirection();
        animator.SetFloat("SpeedX", animationDirection.x);
        animator.SetFloat("SpeedY", animationDirection.y);
    }

    private void LookAt()
    {
        Vector2 relativePosition = GetMousePosition();

        Vector3 direction = Vector3.zero;
        direction += relativePosition.x * Vector3.right;
        direction += relativePosition.y * Vector3.forward;

        // Turns the player toward the pointer's offset from the screen centre, laid onto the XZ
        // plane.
        rb.rotation = Quaternion.LookRotation(direction, Vector3.up);
    }

    private void FlipPlayer(bool flipped)
    {
        if (flipped)
        {
            transform.position = Utils.FlipPosition(transform.position, false);
            // Zeroing the Z velocity matches the flipped mode, where the movement forces act only
            // along X and Y.
            rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, 0);
            rb.constraints = Utils.GetFlippedConstraints();
        }
        else
        {
            transform.position = Utils.NormalizePosition(transform.position, -5);
            rb.constraints = Utils.GetNormalizedConstraints();
        }
    }

    private void MoveToPortal(PortalSpawner.Portal portal)
    {
        Debug.Log("Moving player to entry portal ...");
        transform.position = portal.position;
    }

    private void OnTriggerEnter(Collider other)
    {
        // The exit portal starts the next level only in the normal view.
        if (other.CompareTag("LeavePortal") && !FlipManager.flipped)
        {
            canFlip = false;
            StartCoroutine(GeneratorManager.GenerateNextLevel());
        }
        else if (other.CompareTag("EntryPortal") && canFlip)
        {
            canFlip = false;
        }
        else if (other.CompareTag("TavernPortal"))
        {
            canFlip = false;
            Debug.Log("Changing scene ... (Level)");
            SceneManager.LoadScene("Level");
        }
    }
    private void OnTriggerExit(Collider other)
    {
        // Flipping becomes allowed only after the player walks out of the entry portal; the portal
        // branches in OnTriggerEnter clear the flag.
        if (other.CompareTag("EntryPortal"))
        {
            canFlip = true;
        }
    }

    private bool IsGrounded()
    {
        // The ray starts half a unit above the pivot and runs one unit down, so only Wall or
        // Object surfaces within half a unit below the pivot count as ground.
        if (Physics.Raycast(new Ray(transform.position + 0.5f * Vector3.up, Vector3.down), out RaycastHit hit, 1) &&
            (hit.collider.CompareTag("Wall") || hit.collider.CompareTag("Object")))
        {
            return true;
        }

        return false;
    }

    private Vector2 GetMousePosition()
    {
        return mousePosition.ReadValue<Vector2>() - new Vector2(playerCamera.pixelWidth / 2, playerCamera.pixelHeight / 2);
    }

    private Vector2 GetAnimationDirection()
    {
        // Slow movement, or levitating in the flipped view, returns a zero vector.
        if (rb.velocity.magnitude < 0.5f || (applyLevitation && FlipManager.flipped))
        {
            return Vector2.zero;
        }

        float playerRotation = Mathf.Atan2(transform.forward.x, transform.forward.z) * Mathf.Rad2Deg;
        // Rotates the velocity into the player's facing frame: facing +X and moving +X gives (0,
        // 1), which is forward.
        Vector3 relativeAnimationDirection = Quaternion.Euler(0, -playerRotation, 0) * rb.velocity;
        Vector2 animationDirection = new(relativeAnimationDirection.x, relativeAnimationDirection.z);

        return animationDirection.normalized;
    }

    public bool CanFlip()
    {
        return canFlip;
    }
}
