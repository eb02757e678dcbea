//Side a troop belongs to
public enum Allegiance
{
    Player = 0,
    Enemy1 = 1,
    Enemy2 = 2,
    /// <summary>
    /// Null is an ordinary enum value meaning no side, not a C# null.
    /// </summary>
    Null = 3
}
