/// <summary>
/// Ends the match: stops the enemy timer, switches to the game-over pitch, tells GameOverManager
/// whether the player won, then signals completion.
/// </summary>
public class GameOverCommand : Command
{
    private bool _didPlayerWin;

    public GameOverCommand(bool didPlayerWin)
    {
        _didPlayerWin = didPlayerWin;
    }

    public override void StartCommandExecution()
    {
        Enemy.Instance.TimerIsRunning = false;
        Enemy.Instance.GameOverPitch();
        GameOverManager.Instance.GameOver(_didPlayerWin);

        CommandExecutionComplete();
    }
}
