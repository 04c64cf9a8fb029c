/// <summary>
/// Applies a card's step change to the enemy attack pattern on one bar, then signals completion.
/// Handle targets skip the change, but completion is still signaled.
/// </summary>
public class AffectAreaCommand : Command
{
    private int _amountOfSteps;
    private AffectedBarOptions _affectedBar;

    public AffectAreaCommand(int amountOfSteps, AffectedBarOptions affectedBar)
    {
        _amountOfSteps = amountOfSteps;
        _affectedBar = affectedBar;
    }

    public override void StartCommandExecution()
    {
        if (isTargetValid())
        {
            //call the function that we want to execute
            Enemy.Instance.ChangeAttackPattern(_amountOfSteps, _affectedBar);
        }

        CommandExecutionComplete();
    }

    private bool isTargetValid()
    {
        // Accepts every option except the three handle values, so handle targets go to
        // AffectHandleCommand instead.
        return _affectedBar != AffectedBarOptions.Bar1Handle
            && _affectedBar != AffectedBarOptions.Bar2Handle
            && _affectedBar != AffectedBarOptions.Bar3Handle;
    }
}
