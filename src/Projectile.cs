/*
 * Removes the player's projectile after 150 physics steps or when it touches a Wall collider;
 * damage is only stored here.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float damage;

    private float ttl = 150;

    private void FixedUpdate()
    {
        if (ttl <= 0)
        {
           Destroy(gameObject);
        }
        ttl--;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Wall"))
        {
            Destroy(gameObject);
        }       
    }
}
