/// <summary>
/// The level being played, and how the staffs found on it and the enemies' damage grow with it.
/// </summary>
public static class LevelManager
{
    public static int levelNumber;

    /// <summary>
    /// Multipliers for a staff found on this level: 1 on level 1, and a little more on each level
    /// after it.
    /// </summary>
    public static void WeaponMultiplier(out float damage, out float attackSpeed, out float projectileSpeed)
    {
        damage = 1f + 0.1f * (levelNumber - 1);
        attackSpeed = 1f + 0.05f * (levelNumber - 1);
        projectileSpeed = 1f + 0.05f * (levelNumber - 1);
    }

    public static float EnemyDamageMultiplier()
    {
        return 1f + 0.2f * (levelNumber - 1);
    }
}
