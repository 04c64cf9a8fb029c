/// <summary>
/// Bar and part, handle or safe ranges, that a card effect changes.
/// </summary>
public enum AffectedBarOptions
{
    Bar1Handle,
    Bar2Handle,
    Bar3Handle,
    Bar1Areas,
    Bar2Areas,
    Bar3Areas
}
