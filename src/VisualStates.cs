/// <summary>
/// Where a card is shown; only Hand cards can be dragged.
/// </summary>
public enum VisualStates
{
    Transition,
    Hand
}
