using SFML.Graphics;

/// <summary>
/// Abstract class for different game states
/// </summary>
public abstract class GameState : GameObject
{
    /// <summary>
    /// Called on each entry to a state, so any reset of per-run data belongs here.
    /// </summary>
    public abstract void Initialize();
}
