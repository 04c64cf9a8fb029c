/// <summary>
/// Previews moving the player's position on a bar handle without applying it. Options other than
/// the three handle values are skipped, but completion is still signaled.
/// </summary>
public class PreviewHandleCommand : Command
{
    private int _numberOfSteps;
    private AffectedBarOptions _targetBar;

    public PreviewHandleCommand(int numberOfSteps, AffectedBarOptions targetBar)
    {
        _numberOfSteps = numberOfSteps;
        _targetBar = targetBar;
    }

    public override void StartCommandExecution()
    {
        if (isTargetValid())
        {
            Enemy.Instance.PreviewPlayerPosition(_numberOfSteps, _targetBar);
        }

        CommandExecutionComplete();
    }

    private bool isTargetValid()
    {
        // Same filter as AffectHandleCommand: only the three handle options pass.
        return _targetBar == AffectedBarOptions.Bar1Handle
            || _targetBar == AffectedBarOptions.Bar2Handle
            || _targetBar == AffectedBarOptions.Bar3Handle;
    }
}
