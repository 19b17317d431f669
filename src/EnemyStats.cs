using UnityEngine;

[CreateAssetMenu(fileName = "EnemyStats", menuName = "ScriptableObjects/EnemyStats")]
public class EnemyStats : ScriptableObject
{
    public float damage;
    /// <summary>
    /// The enemy's name in the top-down and in the side view.
    /// </summary>
    public string normalEnemyName;
    public string flippedEnemyName;
}
