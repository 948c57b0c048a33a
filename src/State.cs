namespace SwinginBeats.States
{
    /// <summary>
    /// The screens StateManager switches between; Info, the default, is the first one shown.
    /// </summary>
    public enum State
    {
        Info,
        Game,
        Menu,
        SongMenu,
        Pause,
        Finished
    }
}
