/*
 * Toggles a character stats panel whenever the input action named Stats is performed. Each toggle
 * refills the panel's text fields from the shared player data and asks the WeaponPanel on the same
 * object to refresh. Awake resolves the action, Start builds and subscribes the handler, and
 * OnDestroy removes that same delegate.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;

public class CharacterPanel : MonoBehaviour
{
    private PlayerInput playerInput;
    private InputAction openCharacterPanel;
    /// <summary>
    /// Kept in a field so OnDestroy can unsubscribe the exact delegate Start added, since a new
    /// lambda would not match it.
    /// </summary>
    private System.Action<InputAction.CallbackContext> togglePanel;

    [SerializeField]
    private GameObject characterPanel;

    [SerializeField]
    private TextMeshProUGUI damageMultiplier;
    [SerializeField]
    private TextMeshProUGUI attackSpeedMultiplier;
    [SerializeField]
    private TextMeshProUGUI movementSpeed;
    [SerializeField]
    private TextMeshProUGUI jumpPower;
    [SerializeField]
    private TextMeshProUGUI levitationPower;
    [SerializeField]
    private TextMeshProUGUI maxHealth;
    [SerializeField]
    private TextMeshProUGUI maxMana;

    private void Awake() {
        playerInput = GetComponent<PlayerInput>();
        openCharacterPanel = playerInput.actions["Stats"];
    }

    private void Start() {
        togglePanel = _ => { 
            characterPanel.SetActive(!characterPanel.activeSelf);

            // Texts are refilled on both opening and closing, so they are current whenever the
            // panel becomes visible.
            UpdateCharacterPanel();
            // Runs after the toggle so the weapon panel reads the new active state; it needs a
            // WeaponPanel on this same GameObject.
            GetComponent<WeaponPanel>().RefreshWeaponPanel();
        };
        openCharacterPanel.performed += togglePanel;
    }

    // The action asset outlives the scene, so the handler goes with this panel.
    private void OnDestroy() {
        openCharacterPanel.performed -= togglePanel;
    }

    private void UpdateCharacterPanel() {
        // Values are shown with default ToString formatting and no rounding.
        PlayerData playerData = DataManager.Instance.PlayerData;

        damageMultiplier.text = playerData.damageMultiplier.ToString();
        attackSpeedMultiplier.text = playerData.attackSpeedMultiplier.ToString();
        movementSpeed.text = playerData.movementSpeed.ToString();
        jumpPower.text = playerData.jumpPower.ToString();
        levitationPower.text = playerData.levitationPower.ToString();
        maxHealth.text = playerData.maxHealth.ToString();
        maxMana.text = playerData.maxMana.ToString();
    }
}
