/*
 * Shows the equipped weapon's stats alongside the character panel. RefreshWeaponPanel is called
 * when that panel toggles. Without a weapon it hides the weapon panel; otherwise it matches the
 * panel's visibility to the character panel and fills the texts only when visible.
 */
using UnityEngine;
using TMPro;

public class WeaponPanel : MonoBehaviour
{
    [SerializeField]
    private PrimaryStats weaponStats;
    [SerializeField]
    private GameObject weaponPanel;

    [SerializeField]
    private TextMeshProUGUI weaponName;
    [SerializeField]
    private TextMeshProUGUI weaponDamage;
    [SerializeField]
    private TextMeshProUGUI weaponAttackSpeed;
    [SerializeField]
    private TextMeshProUGUI weaponProjectilespeed;
    [SerializeField]
    private GameObject characterPanel;

    public void RefreshWeaponPanel() {
        if (!weaponStats.hasWeapon) {
            weaponPanel.SetActive(false);
            return;
        }

        // Visibility follows the character panel, so closing that panel also hides this one.
        weaponPanel.SetActive(characterPanel.activeSelf);
        if (characterPanel.activeSelf) {
            UpdateWeaponPanel();
        }
    }

    private void UpdateWeaponPanel() {
        weaponName.text = weaponStats.itemName;
        // Stats are rounded to whole numbers, and Mathf.RoundToInt rounds halves to even, so a
        // damage of 12.5 shows 12.
        weaponDamage.text = Mathf.RoundToInt(weaponStats.damage).ToString();
        weaponAttackSpeed.text = Mathf.RoundToInt(weaponStats.attackSpeed).ToString();
        weaponProjectilespeed.text = Mathf.RoundToInt(weaponStats.projectileSpeed).ToString();
    }
}
