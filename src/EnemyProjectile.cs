using UnityEngine;

/// <summary>
/// A projectile fired by an enemy; its owner's stats give the damage.
/// </summary>
public class EnemyProjectile : MonoBehaviour
{
    public EnemyStats Stats { get; set; }
}
