using UnityEngine;

/// <summary>
/// What a DamageProjectile deals when it hits the player fast enough.
/// </summary>
public class DamageInfo : MonoBehaviour
{
    public float damage;
    public string objectName;
}
