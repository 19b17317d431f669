/*
 * Holds the stats asset that PlayerInteraction copies from when the player touches this pickup.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public PrimaryStats itemStats;
}
