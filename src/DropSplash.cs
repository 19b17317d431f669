using UnityEngine;

/// <summary>
/// A pool left by a drop; it hurts the player on every step he stands in it.
/// </summary>
public class DropSplash : MonoBehaviour
{
    public float damage;
}
