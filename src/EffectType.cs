/// <summary>
/// One member per card effect class.
/// </summary>
public enum EffectType
{
    BarHandle,
    BarArea
}
