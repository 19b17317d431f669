/*
 * Overlay that shows player and weapon stats in the Level scene and is toggled by the Stats input
 * action. The handler added in Start only flips a flag. On every physics step, FixedUpdate
 * rewrites all texts from DataManager's PlayerData and the serialized weapon stats, then sets both
 * panels' visibility from that flag. Outside the scene named Level, both methods return early and
 * the panels are never touched.
 */
using UnityEngine;
using TMPro;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class PlayerUI : MonoBehaviour
{
    [SerializeField]
    private PrimaryStats weaponStats;
    [SerializeField]
    private GameObject playerStatsPanel;
    [SerializeField]
    private TextMeshProUGUI playerDamage;
    [SerializeField]
    private TextMeshProUGUI playerAttackSpeed;
    [SerializeField]
    private TextMeshProUGUI playerMovementSpeed;
    [SerializeField]
    private TextMeshProUGUI playerJumpPower;
    [SerializeField]
    private TextMeshProUGUI playerLevitationPower;
    [SerializeField]
    private GameObject weaponStatsPanel;
    [SerializeField]
    private TextMeshProUGUI weaponName;
    [SerializeField]
    private TextMeshProUGUI weaponDamage;
    [SerializeField]
    private TextMeshProUGUI weaponAttackSpeed;
    [SerializeField]
    private TextMeshProUGUI weaponProjectileSpeed;

    private PlayerInput playerInput;
    private InputAction showStats;
    /// <summary>
    /// Starts hidden; only the Stats handler inverts it.
    /// </summary>
    private bool areShown = false;

    private void Awake() {
        playerInput = GetComponent<PlayerInput>();

        showStats = playerInput.actions["Stats"];
    }

    private void OnEnable() {
        showStats.Enable();
    }

    private void OnDisable() {
        showStats.Disable();
    }

    private void Start() {
        // Outside Level no handler is added, so the flag stays false in other scenes.
        if (SceneManager.GetActiveScene().name != "Level") { return; }

        showStats.performed += _ => { areShown = !areShown; }; 
    }

    private void FixedUpdate() {
        if (SceneManager.GetActiveScene().name != "Level") { return; }
        
        // Texts are rewritten even while the panels are hidden, so they are current the moment
        // areShown turns true.
        playerDamage.text = "Damage: " + DataManager.Instance.PlayerData.damageMultiplier.ToString();
        playerAttackSpeed.text = "Atack Speed: " + DataManager.Instance.PlayerData.attackSpeedMultiplier.ToString();
        playerMovementSpeed.text = "Movement Speed: " + DataManager.Instance.PlayerData.movementSpeed.ToString();
        playerJumpPower.text = "Jump Power: " + DataManager.Instance.PlayerData.jumpPower.ToString();
        playerLevitationPower.text = "Levitation Power: " + DataManager.Instance.PlayerData.levitationPower.ToString();
        
        weaponName.text = "Weapon: " + weaponStats.itemName;
        weaponDamage.text = "Damage: " + weaponStats.damage.ToString();
        weaponAttackSpeed.text = "Atack Speed: " + weaponStats.attackSpeed.ToString();
        weaponProjectileSpeed.text = "Proj Speed: " + weaponStats.projectileSpeed.ToString();

        playerStatsPanel.SetActive(areShown);
        // The weapon panel needs both the flag and hasWeapon, so without a weapon only the player
        // panel shows.
        weaponStatsPanel.SetActive(areShown && weaponStats.hasWeapon);
    }
}
