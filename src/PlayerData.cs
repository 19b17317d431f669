/// <summary>
/// The player's stats; the values given here are a new player's.
/// </summary>
public class PlayerData
{
    public float damageMultiplier = 1f;
    public float attackSpeedMultiplier = 1f;
    public float movementSpeed = 50f;
    public float jumpPower = 100f;
    public float levitationPower = 40f;
    public float maxHealth = 100f;
    public float maxMana = 100f;
    public int points;
}
