/*
 * Holds the logic objects of the cards now in a hand.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hand : MonoBehaviour
{
    public List<CardLogic> CardsInHand = new List<CardLogic>();
}
