/*
 * Sets a slider every frame to the player's current health as a fraction of the maximum health
 * stored in the player data.
 */
using UnityEngine;
using UnityEngine.UI;

public class HP : MonoBehaviour
{
    [SerializeField]
    private Slider slider;
    [SerializeField]
    private GameObject player;

    void Update()
    {
        float playerHealth = player.GetComponent<PlayerHit>().health;
        float playerMaxHealth = DataManager.Instance.PlayerData.maxHealth;
        // For example, health 30 with a maximum of 120 gives 0.25.
        slider.value = playerHealth/playerMaxHealth;
    }
}
