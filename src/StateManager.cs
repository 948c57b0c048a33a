/*
 * Lazily created singleton that keeps one GameState per State key and forwards Update and Draw to
 * the current one. Most transitions only change the current key, but StartGame and FinishGame also
 * initialize their target. A state must be registered with AddGameState before it becomes current,
 * or the dictionary lookup throws; the starting key is State's default value.
 */
using System.Collections.Generic;
using SwinginBeats.States;

public class StateManager
{
    private static StateManager _instance;
    private State _currentState;

    public static StateManager Instance => _instance ??= new StateManager();

    /// <summary>
    /// Registering the same key again replaces the earlier instance.
    /// </summary>
    private readonly Dictionary<State, GameState> _stateInstances = new Dictionary<State, GameState>();

    private StateManager() {}

    public void Update(float deltaTime)
    {
        _stateInstances[_currentState].Update(deltaTime);
    }

    public void Draw(SFML.Graphics.RenderWindow window)
    {
        // The cursor is hidden only during gameplay and set again on every frame, so leaving Game
        // restores it.
        if(_currentState == State.Game)
            window.SetMouseCursorVisible(false);
        else
            window.SetMouseCursorVisible(true);
        _stateInstances[_currentState].Draw(window);
    }

    public void AddGameState(State name, GameState state)
    {
        _stateInstances[name] = state;
    }

    private void SetState(State state)
    {
        _currentState = state;
    }

    public void StartGame()
    {
        // The game is re-initialized on each start, so each start begins fresh. The switch comes
        // first, so an Initialize that sends the player back to the song menu keeps that state.
        _currentState = State.Game;
        _stateInstances[State.Game].Initialize();
    }

    public void FinishGame(List<BeatBar> players, Song song)
    {
        // The cast needs a Finished instance under this key; Initialize runs before UpdateScore so
        // the new scores go into the freshly initialized state, which becomes current only
        // afterwards.
        Finished state = (Finished)_stateInstances[State.Finished];
        state.Initialize();
        state.UpdateScore(players, song);
        _currentState = State.Finished;
    }

    public void PauseGame()
    {
        _currentState = State.Pause;
    }

    public void ContinueGame()
    {
        _currentState = State.Game;
    }

    public void SongMenu()
    {
        SetState(State.SongMenu);
    }

    public void Menu()
    {
        SetState(State.Menu);
    }

    public void Info()
    {
        SetState(State.Info);
    }
}
