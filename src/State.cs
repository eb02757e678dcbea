//States a troop can be in
public enum State
{
    /// <summary>
    /// Engaged blocks new orders in PlayerController.MoveTroop.
    /// </summary>
    Idle = 0,
    Selected = 1,
    Engaged = 2
}
