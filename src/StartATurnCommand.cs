/// <summary>
/// A command with no state and no StartCommandExecution override of its own.
/// </summary>
public class StartATurnCommand : Command
{
    public StartATurnCommand()
    {
    }

}
