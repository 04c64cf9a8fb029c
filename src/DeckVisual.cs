using UnityEngine;

/// <summary>
/// The draw pile on the table. CardsInDeck is the count it shows, one less for every card drawn.
/// </summary>
public class DeckVisual : MonoBehaviour
{
    public int CardsInDeck;
}
