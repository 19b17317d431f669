/*
 * Tracks player health, starting from the stored maximum. Damage comes from tagged triggers:
 * projectiles, enemy weapons, enemy projectiles, and drop splashes on every physics step while
 * they overlap. Each hit is scaled by the level multiplier and a possible critical, and health
 * reaching zero calls GameOverManager.GameOver.
 */
using UnityEngine;

public class PlayerHit : MonoBehaviour
{
    [SerializeField] private float minDamageSpeed;
    
    // Varibales
    public float health;

    private void Start()
    {
        health = DataManager.Instance.PlayerData.maxHealth;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DamageProjectile"))
        {
            // Projectiles below the speed threshold neither hurt the player nor get destroyed.
            if (other.GetComponent<Rigidbody>().velocity.magnitude < minDamageSpeed)
            {
                Debug.Log("Low speed. No damage taken.");
                return;
            }

            DamageInfo info = other.GetComponent<DamageInfo>();
            GetHit(info.damage, info.objectName);

            Destroy(other.gameObject);
        }
        else if (other.CompareTag("EnemyWeapon"))
        {
            EnemyStats enemyStats = other.GetComponent<Weapon>().stats;
            // The attacker name used in the log depends on the current view.
            GetHit(enemyStats.damage, FlipManager.flipped ? enemyStats.flippedEnemyName : enemyStats.normalEnemyName);
        }
        else if (other.CompareTag("EnemyProjectile"))
        {
            EnemyStats enemyStats = other.GetComponent<EnemyProjectile>().Stats;
            GetHit(enemyStats.damage, FlipManager.flipped ? enemyStats.flippedEnemyName : enemyStats.normalEnemyName);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("DropSplash"))
        {
            GetHit(other.GetComponent<DropSplash>().damage, other.tag);
        }
    }

    private void GetHit(float damageBase, string objName)
    {
        // Example: base damage 10 and a multiplier of 1.5 give 15, or 45 on a critical.
        float damageTaken = damageBase * LevelManager.EnemyDamageMultiplier();
        damageTaken *= (Random.Range(0, 10) == 0) ? 3f : 1f; // Critical hit. 10 percent chance to deal 3x damage.
        Debug.Log("Damage taken: " + damageTaken.ToString() + ". From: " + objName + ".");

        health -= damageTaken;

        if (health <= 0) 
            GameOverManager.GameOver();
    }
}
