/// <summary>
/// Lists the kinds of object the game distinguishes, four in all.
/// </summary>
public enum ObjectType { 
    Stationary,
    Movable,
    Destroyable,
    FallDoor
}
