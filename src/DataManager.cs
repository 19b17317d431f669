/// <summary>
/// Holds the player's data for the whole run, across scene loads.
/// </summary>
public class DataManager
{
    public static DataManager Instance { get; } = new();

    public PlayerData PlayerData { get; } = new();
}
