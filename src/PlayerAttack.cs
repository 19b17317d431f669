/*
 * Fires projectiles from the player toward the mouse pointer, using stats read from a PrimaryStats
 * asset. Presses that arrive during the cooldown are queued up to maxBufferSize. Update then
 * retries one queued attack per frame until the cooldown coroutine sets canAttack again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerAttack : MonoBehaviour
{
    private PlayerInput playerInput;
    
    private InputAction mousePosition;
    private InputAction attack;
    private System.Action<InputAction.CallbackContext> onAttack;

    [SerializeField] private GameObject projectilePrefab;
    [SerializeField] private PrimaryStats primaryItem;

    private int maxBufferSize;
    private int attackBuffer = 0;

    private void Awake()
    {
        playerInput = GetComponent<PlayerInput>();

        mousePosition = playerInput.actions["MousePosition"];
        attack = playerInput.actions["Attack"];
    }

    private void OnEnable()
    {
        attack.Enable();
    }

    private void OnDisable()
    {
        attack.Disable();
    }

    private void Start()
    {
        // Computed once from the attack speed held at Start and capped at 5: attack speed 4 gives
        // 3, and attack speed 10 gives 5.
        maxBufferSize = (int)Mathf.Min(1 + primaryItem.attackSpeed / 2, 5);
        onAttack = _ => Attack();
        attack.performed += onAttack;
    }

    // The action asset outlives the scene, so the handler goes with this component.
    private void OnDestroy()
    {
        attack.performed -= onAttack;
    }

    private void Update()
    {
        // A retry that still meets the cooldown is queued again by Attack, so the buffer keeps its
        // count until a shot can fire.
        if (attackBuffer > 0)
        {
            attackBuffer--;
            Attack();
        }
    }

    private void Attack()
    {
        // Without a weapon, presses are dropped rather than buffered.
        if (!primaryItem.hasWeapon)
            return;

        if (!canAttack)
        {
            if (attackBuffer < maxBufferSize)
            {
                attackBuffer++;
            }
            return;
        }

        Vector3 attackDirection = GetAttackDirection();
        Vector3 instantiatePosition = transform.position + Vector3.up;

        GameObject projectile = Instantiate(projectilePrefab, transform);
        projectile.transform.position = instantiatePosition;
        // Launch speed is 0.18 times the item's projectile speed, along the unit aim direction.
        projectile.GetComponent<Rigidbody>().velocity = 0.18f * primaryItem.projectileSpeed * attackDirection;
        projectile.GetComponent<Projectile>().damage = primaryItem.damage;

        canAttack = false;
        StartCoroutine(ResetAttackBool());
    }

    private bool canAttack = true;
    private IEnumerator ResetAttackBool()
    {
        // The cooldown is the inverse of attack speed; for example, 2 attacks per second waits 0.5
        // s.
        yield return new WaitForSeconds(1 / primaryItem.attackSpeed);
        canAttack = true;
    }

    private Vector3 GetAttackDirection()
    {
        Camera playerCamera = FindObjectOfType<Camera>();
        // Offset of the pointer from the screen centre of the first camera found; in the flipped
        // view the vertical part of this offset aims up instead of forward.
        Vector2 relativePosition = mousePosition.ReadValue<Vector2>() - new Vector2(playerCamera.pixelWidth / 2, playerCamera.pixelHeight / 2);

        Vector3 direction = Vector3.zero;
        direction += relativePosition.x * Vector3.right;

        if (!FlipManager.flipped)
        {
            direction += relativePosition.y * Vector3.forward;
        }
        else
        {
            direction += relativePosition.y * Vector3.up;
        }
        
        return direction.normalized;
    }
}
