/// <summary>
/// Moves the player's position on a bar handle by a number of steps, then signals completion.
/// Options other than the three handle values are ignored, but completion is still signaled.
/// </summary>
public class AffectHandleCommand : Command
{
    private int _amountOfSteps;
    private AffectedBarOptions _affectedBar;

    public AffectHandleCommand(int amountOfSteps, AffectedBarOptions affectedBar)
    {
        _amountOfSteps = amountOfSteps;
        _affectedBar = affectedBar;
    }

    public override void StartCommandExecution()
    {
        if (isTargetValid())
        {
            Enemy.Instance.ChangePlayerPosition(_amountOfSteps, _affectedBar);
        }

        CommandExecutionComplete();
    }

    private bool isTargetValid()
    {
        // The inverse of the area commands' check: only the three handle options pass.
        return _affectedBar == AffectedBarOptions.Bar1Handle
            || _affectedBar == AffectedBarOptions.Bar2Handle
            || _affectedBar == AffectedBarOptions.Bar3Handle;
    }
}
