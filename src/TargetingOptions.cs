/// <summary>
/// NoTarget plays with target -1; SpecificTarget passes the player's ID.
/// </summary>
public enum TargetingOptions
{
    NoTarget,
    SpecificTarget
}
