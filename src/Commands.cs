/// <summary>
/// Groups the command sets for a bar's left and right lanes.
/// </summary>
public struct Commands
{
    public Command[] LeftCommands { get; set; }

    public Command[] RightCommands { get; set; }

    public Commands(Command[] left, Command[] right)
    {
        LeftCommands = left;
        RightCommands = right;
    }
}
