using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// A card's hand slot and visual state. The draw order follows the slot, so the fanned cards overlap
/// in slot order. Only a card in the Hand state can be previewed.
/// </summary>
public class CardLocation : MonoBehaviour
{
    // Above any slot, so a card brought to front covers every hand card.
    private const int FrontSortingOrder = 100;

    public int Slot;

    private VisualStates _visualState = VisualStates.Transition;

    public VisualStates VisualState
    {
        get => _visualState;
        set
        {
            _visualState = value;
            GetComponent<HoverPreview>().ThisPreviewEnabled = value == VisualStates.Hand;
        }
    }

    public void SetHandSortingOrder()
    {
        GetComponent<SortingGroup>().sortingOrder = Slot;
    }

    public void BringToFront()
    {
        GetComponent<SortingGroup>().sortingOrder = FrontSortingOrder;
    }
}
