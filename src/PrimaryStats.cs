/*
 * Weapon stats asset; PlayerInteraction overwrites one at runtime and PlayerAttack fires using
 * one.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PrimaryStats", menuName = "ScriptableObjects/PrimaryStats")]
public class PrimaryStats : ScriptableObject
{
    public bool hasWeapon;
    public string itemName;
    public float damage;
    public float attackSpeed;
    public float projectileSpeed;
}
