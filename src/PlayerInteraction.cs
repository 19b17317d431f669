/*
 * Handles weapon pickups and barrel interactions. Touching an Item copies its stats into the
 * PrimaryStats asset, scaled by player, level and random factors, and shows the matching staff
 * model. Drop clears the stats and hides every staff. Entering a barrel's trigger makes it the
 * active object; the prompt image follows it on each physics step, and Interact forwards to that
 * barrel. The asset is written in place, so any other component holding the same asset sees every
 * change.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class PlayerInteraction : MonoBehaviour
{
    // Components
    private PlayerInput playerInput;
    private InputAction interact;
    private InputAction drop;

    /// <summary>
    /// Holds only the last barrel entered; leaving some other trigger does not clear it.
    /// </summary>
    private GameObject activeObject = null;

    [SerializeField] private Image interactionImage;

    [SerializeField] private WeaponPanel weaponPanel;

    [SerializeField] private PrimaryStats primaryItem = null;
    [SerializeField] private GameObject staff1;
    [SerializeField] private GameObject staff2;
    [SerializeField] private GameObject staff3;

    private void Awake()
    {
        playerInput = GetComponent<PlayerInput>();

        interact = playerInput.actions["Interact"];
        drop = playerInput.actions["Drop"];
    }

    private void OnEnable()
    {
        interact.Enable();
        drop.Enable();
    }

    private void OnDisable()
    {
        interact.Disable();
        drop.Disable();
    }

    private void Start()
    {
        // Current Instance danger!
        primaryItem.hasWeapon = false;
        // Resetting in Start leaves the player unarmed, whatever the asset held before.
        primaryItem.itemName = string.Empty;
        primaryItem.damage = 0;
        primaryItem.attackSpeed = 0;
        primaryItem.projectileSpeed = 0;

        interact.performed += Interact;
        drop.performed += DropPrimary;
    }

    // The action asset outlives the scene, so the handlers go with this component.
    private void OnDestroy()
    {
        interact.performed -= Interact;
        drop.performed -= DropPrimary;
    }

    private void FixedUpdate()
    {
        // Switch Image
        interactionImage.gameObject.SetActive(activeObject != null);
    }

    private void Interact(InputAction.CallbackContext _)
    {
        if (activeObject == null)
            return;

        if (activeObject.CompareTag("Barrel"))
        {
            activeObject.GetComponent<Barrel>().Interact();
        }
    }

    private void PickUpPrimary(GameObject pickedItem)
    {
        // Holding a weapon blocks pickups, so a second item stays in place until Drop.
        if (primaryItem.hasWeapon)
            return;

        // Both factors lie between 1 and 1.5; projectile speed gets no random factor.
        float damageRandomFactor = Random.Range(1f, 1.5f);
        float attackSpeedRandomFactor = Random.Range(1f, 1.5f);

        LevelManager.WeaponMultiplier(out float damageMultiplier, out float attackSpeedMultiplier, out float projectileSpeedMultiplier);

        // Pickup item stats and alter for different player modifications + some randomness
        PrimaryStats newStats = pickedItem.GetComponent<Item>().itemStats;
        primaryItem.hasWeapon = newStats.hasWeapon;
        primaryItem.itemName = newStats.itemName;
        // Example: base damage 10, player multiplier 1, random factor 1.2 and level multiplier 1.5
        // give 18.
        primaryItem.damage = newStats.damage * DataManager.Instance.PlayerData.damageMultiplier * damageRandomFactor * damageMultiplier;
        primaryItem.attackSpeed = newStats.attackSpeed * DataManager.Instance.PlayerData.attackSpeedMultiplier * attackSpeedRandomFactor * attackSpeedMultiplier;
        primaryItem.projectileSpeed = newStats.projectileSpeed * projectileSpeedMultiplier;

        Destroy(pickedItem);

        // ACHTUNG KACKE!!!
        if (primaryItem.itemName == "Staff_1")
        {
            staff1.SetActive(true);
        }
        else if (primaryItem.itemName == "Staff_2")
        {
            staff2.SetActive(true);
        }
        else if (primaryItem.itemName == "Staff_3")
        {
            staff3.SetActive(true);
        }
        else
        {
            Debug.Log("ERROR: Unknown item name.");
        }

        if (weaponPanel != null)
        {
            weaponPanel.RefreshWeaponPanel();
        }
    }

    private void DropPrimary(InputAction.CallbackContext _)
    {
        if (staff1 != null) staff1.SetActive(false);
        if (staff2 != null) staff2.SetActive(false);
        if (staff3 != null) staff3.SetActive(false);

        primaryItem.hasWeapon = false;
        primaryItem.itemName = string.Empty;
        primaryItem.damage = 0;
        primaryItem.attackSpeed = 0;
        primaryItem.projectileSpeed = 0;

        if (weaponPanel != null)
        {
            weaponPanel.RefreshWeaponPanel();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Barrel"))
        {
            activeObject = other.gameObject;
        }
        else if (other.gameObject.CompareTag("Item"))
        {
            PickUpPrimary(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == activeObject)
        {
            activeObject = null;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Pickup also runs on stay, so an item already overlapping when the weapon is dropped is
        // taken on the next physics step.
        if (other.gameObject.CompareTag("Item"))
        {
            PickUpPrimary(other.gameObject);
        }
    }
}
