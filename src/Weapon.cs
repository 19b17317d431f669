using UnityEngine;

/// <summary>
/// An enemy's weapon; its owner's stats give the damage.
/// </summary>
public class Weapon : MonoBehaviour
{
    public EnemyStats stats;
}
