/*
 * Holds the card objects a player draws from and shuffles them once in Awake. The constructors
 * copy another deck's list; the second one also leaves out the cards currently in a hand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Deck : MonoBehaviour
{
    public List<CardObject> Cards = new List<CardObject>();


    public Deck(Deck otherDeck)
    {
        Cards = new List<CardObject>(otherDeck.Cards);
    }

    public Deck(Deck originalDeck, Hand currentHand)
    {
        Cards = new List<CardObject>(originalDeck.Cards);
        foreach (CardLogic cl in currentHand.CardsInHand)
        {
            bool found = false;
            // Stops at the first match, so each hand card removes one deck copy; for example, two
            // copies in the deck and one in hand leaves one.
            for (int i = 0; !found && i < Cards.Count; ++i)
            {
                if (Cards[i] == cl.CardObject)
                {
                    Cards.RemoveAt(i);
                    found = true;
                }
            }
        }
    }

    // the deck should be shuffled at the start
    void Awake() {
        ShuffleDeck();
    }


    public void ShuffleDeck()
    {
        // Replaces the list with a new shuffled one rather than reordering the existing list.
        Cards = ThesisExtensions.Shuffle<CardObject>(Cards).ToList<CardObject>();
    }    
}
