/// <summary>
/// Previews shifting the enemy attack pattern on a bar by a number of steps without applying it.
/// Handle options are skipped, but completion is still signaled.
/// </summary>
public class PreviewAreaCommand : Command
{
    private int _numberOfSteps;
    private AffectedBarOptions _targetBar;

    public PreviewAreaCommand(int numberOfSteps, AffectedBarOptions targetBar)
    {
        _numberOfSteps = numberOfSteps;
        _targetBar = targetBar;
    }

    public override void StartCommandExecution()
    {
        if (isTargetValid())
        {
            Enemy.Instance.PreviewAttackPattern(_numberOfSteps, _targetBar);
        }

        CommandExecutionComplete();
    }

    private bool isTargetValid()
    {
        // Same filter as AffectAreaCommand: every option except the three handles passes.
        return _targetBar != AffectedBarOptions.Bar1Handle
            && _targetBar != AffectedBarOptions.Bar2Handle
            && _targetBar != AffectedBarOptions.Bar3Handle;
    }
}
