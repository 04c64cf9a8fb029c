/// <summary>
/// Starts a new enemy turn unless the game is over, and signals completion in both cases.
/// </summary>
public class NextTurnCommand : Command
{
    public NextTurnCommand()
    {
    }

    public override void StartCommandExecution()
    {
        if (!GameOverManager.Instance.GameIsOver)
        {
            Enemy.Instance.NewTurn();
        }
        CommandExecutionComplete();
    }

}
