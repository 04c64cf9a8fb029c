/*
 * Manages the on-screen hand of cards. It creates card objects from card data, keeps them in an
 * ordered list, and tweens each card to the slot transform with the same index in Slots. Every add
 * or remove first recomputes a horizontal offset that centres the occupied slots, then re-places
 * all cards. Cards in the Transition state keep their own running animation, but they still get
 * their slot index and sorting order. Drawing a card reports command completion only after its
 * animation ends. Playing a spell reports completion at once, then animates, dissolves and
 * destroys the card.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Utilities;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

public class HandVisual : MonoBehaviour
{
    public SameDistanceChildren Slots;

    [Header("Animation Times")] 
        public float CardAnimationTime = 0.3f;
        public float CardRotationTime = 0.2f;
        public float RearrangeSlotsAnimationTime = 0.2f;
        public float PlayedCardPreviewTime = 0.5f;

    [Header("Other values")] 
        public float PlayedCardPreviewScale = 2f;
        public float HandArcAngle = 10f;
        
    [Header("Transform References")]
        public Transform DeckTransform;
        public Transform OtherCardDrawSourceTransform;
        public Transform PlayPreviewSpotTransform;

    [Header("Prefabs")]
        public GameObject CardNoTargetPrefab;
        public GameObject CardTargetPrefab;
        
        
    /// <summary>
    /// Half the local x span between the first and last occupied slot. It is added to every card's
    /// target x and applied to the Slots container, so UpdateHandOffset must run before
    /// PlaceCardsOnNewSlots.
    /// </summary>
    private float _currentHandOffset;
    /// <summary>
    /// A card's index in this list is its slot index, and index 0 holds the most recently added
    /// card.
    /// </summary>
    private List<GameObject> _cardsInHand = new List<GameObject>();

    
    public void AddCard(GameObject card)
    {
        // Inserting at the front shifts every existing card up one slot and gives the new card
        // slot 0, which GivePlayerACard relies on. The hand cannot hold more cards than
        // Slots.Children has entries, or the slot lookups index out of range.
        _cardsInHand.Insert(0,card);
        card.transform.SetParent(transform);
        UpdateHandOffset();
        PlaceCardsOnNewSlots();
    }
    

    public void RemoveCard(GameObject card)
    {
        // If the card is not in the list, Remove returns false and the hand is still re-laid out.
        _cardsInHand.Remove(card);
        UpdateHandOffset();
        PlaceCardsOnNewSlots();
    }

    public void RemoveCardAtIndex(int index)
    {
        // The index must be within the list, or RemoveAt throws before any re-layout.
        _cardsInHand.RemoveAt(index);
        UpdateHandOffset();
        PlaceCardsOnNewSlots();
    }

    public GameObject GetCardAtIndex(int index)
    {
        return _cardsInHand[index];
    }

    private void UpdateHandOffset()
    {
        if (_cardsInHand.Count > 0)
        {
            // For example, with slot 0 at local x 30 and the last occupied slot at x 10, the
            // offset is (30 - 10) / 2 = 10.
            _currentHandOffset = (Slots.Children[0].transform.localPosition.x - Slots.Children[_cardsInHand.Count - 1].transform.localPosition.x) / 2;
        }
        else
        {
            _currentHandOffset = 0;
        }
        // The slot container is tweened by the same offset over the rearrange time that the cards
        // use.
        Slots.transform.DOLocalMoveX(_currentHandOffset, RearrangeSlotsAnimationTime);
    }
    
    
    
    public void PlaceCardsOnNewSlots()
    {
        foreach (var card in _cardsInHand)
        {
            var location = card.GetComponent<CardLocation>();
            // Cards still being drawn or played are not tweened here, so their own sequence is not
            // overridden.
            if (location.VisualState != VisualStates.Transition)
            {                
                var targetPosition = Slots.Children[_cardsInHand.IndexOf(card)].transform.localPosition +
                                     new Vector3(_currentHandOffset, 0, 0);

                // The rotation to the slot's angle and the move to the slot run together from time
                // 0 with the same duration.
                var sequence = DOTween.Sequence();
                sequence.Insert(0, card.transform.DORotate(Slots.Children[_cardsInHand.IndexOf(card)].localEulerAngles,
                    RearrangeSlotsAnimationTime));
                sequence.Insert(0, card.transform.DOLocalMove(targetPosition, RearrangeSlotsAnimationTime));
            }
            
            // Slot index and sorting order are set for every card, including those in Transition.
            location.Slot = _cardsInHand.IndexOf(card);
            location.SetHandSortingOrder();
        }
    }
    
    /// <summary>
    /// Spawns the card 0.3 units toward negative z from the given position, choosing the targeting
    /// prefab only for SpecificTarget cards. cardAsset must be assigned before ReadCardFromAsset,
    /// so the visuals are filled from this card's data.
    /// </summary>
    private GameObject CreateACardAtPosition(CardObject cardObject, Vector3 position, Vector3 eulerAngles)
    {
        GameObject cardVisual;
        if (cardObject.Target == TargetingOptions.SpecificTarget)
        {
            cardVisual = Instantiate(CardTargetPrefab, position + new Vector3(0f,0f, -0.3f), Quaternion.Euler(eulerAngles));
            cardVisual.GetComponentInChildren<DragCardTarget>().Target = cardObject.Target; // correctly sets the target mode on a card from the prefab depending on what specs it carries
        }
        else 
        {
            cardVisual = Instantiate(CardNoTargetPrefab, position + new Vector3(0f,0f, -0.3f),
                Quaternion.Euler(eulerAngles));
        }
        
        CardManager cm = cardVisual.GetComponent<CardManager>();
        cm.cardAsset = cardObject;
        cm.ReadCardFromAsset();
        return cardVisual;
    }

    public void GivePlayerACard(CardObject cardObject, int UniqueID, bool fromDeck = true)
    {
        GameObject card;
        if (fromDeck)
        {
            // The -179 y rotation makes the new card start turned away.
            card = CreateACardAtPosition(cardObject, DeckTransform.position, new Vector3(0, -179,0));
        }
        else
        {
            card = CreateACardAtPosition(cardObject, OtherCardDrawSourceTransform.position, new Vector3(0, -179,0));
        }

        // Adding the card re-lays the others while this card is still off in its spawn spot.
        AddCard(card);

        CardLocation cardLocation = card.GetComponent<CardLocation>();
        cardLocation.Slot = 0;
        // Transition makes PlaceCardsOnNewSlots leave this card to the sequence below until
        // ChangeCardStatusToInHand runs.
        cardLocation.VisualState = VisualStates.Transition;
        cardLocation.BringToFront();

        IDHolder id = card.AddComponent<IDHolder>();
        // This ID is what PlayASpellFromHand(int) later resolves through
        // IDHolder.GetGameObjectWithID.
        id.UniqueID = UniqueID;

        // Phase one, over CardAnimationTime, moves this hand object to local z -0.3 and turns the
        // card to zero rotation. Phase two starts at CardAnimationTime and moves the card to slot
        // 0 plus the offset while rotating it to the slot's angle. With the default 0.3 the whole
        // draw takes 0.6 seconds.
        var sequence = DOTween.Sequence();
        sequence.Insert(0, gameObject.transform.DOLocalMoveZ(-0.3f, CardAnimationTime).SetEase(Ease.InCirc));
        sequence.Insert(0, card.transform.DORotate(Vector3.zero, CardAnimationTime).SetEase(Ease.InCirc));
        sequence.Insert(CardAnimationTime, card.transform
            .DOLocalMove(Slots.Children[0].transform.localPosition + new Vector3(_currentHandOffset, 0, 0),
                CardAnimationTime).SetEase(Ease.OutCirc));
        sequence.Insert(CardAnimationTime, card.transform.DORotate(Slots.Children[_cardsInHand.IndexOf(card)].localEulerAngles,
            CardAnimationTime).SetEase(Ease.OutCirc));
        // Completion is reported only after both phases, so the next command waits for the draw to
        // finish.
        sequence.OnComplete(() => ChangeCardStatusToInHand(card, cardLocation));
    }

    private void ChangeCardStatusToInHand(GameObject card, CardLocation cardLocation)
    {
        // Switching to Hand lets later re-layouts move this card again.
        cardLocation.VisualState = VisualStates.Hand;
        cardLocation.SetHandSortingOrder();
        Command.CommandExecutionComplete();
        
    }

    public void PlayASpellFromHand(int CardID)
    {
        GameObject cardVisual = IDHolder.GetGameObjectWithID(CardID); // Get the visual object from the ID

        PlayASpellFromHand(cardVisual);
    }
    
    public void PlayASpellFromHand(GameObject CardVisual)
    {
        // Completion is reported before any animation, so the next command can start while the
        // card is still being shown.
        Command.CommandExecutionComplete();
        
        CardVisual.GetComponent<CardLocation>().VisualState = VisualStates.Transition;
        // Removing the card makes the remaining cards close the gap. Unparenting it afterwards
        // frees it from the hand's transform during its flight.
        RemoveCard(CardVisual);
        
        // Animation here:
        CardVisual.transform.SetParent(null);

        // The move, rotation and scale all start at 0, so the sequence first lasts
        // CardAnimationTime. The dissolve is appended after that, taking EffectFactor from 0 to 1
        // over PlayedCardPreviewTime, and then the card is destroyed. With the defaults this is
        // 0.3 + 0.5 = 0.8 seconds.
        var sequence = DOTween.Sequence();
        // card moves to the middle and there is stays for some time before dissolving
        sequence.Append(CardVisual.transform.DOMove(PlayPreviewSpotTransform.position,
            CardAnimationTime));
        sequence.Insert(0, CardVisual.transform.DORotate(Vector3.zero, CardRotationTime)); // card rotates until the noon around the y axis
        sequence.Insert(0, CardVisual.transform.DOScale(PlayedCardPreviewScale, CardAnimationTime)); //card scales up
            sequence.Append(DOTween.To(x => CardVisual.GetComponent<CardDissolve>().EffectFactor = x,
            0f, 1f, PlayedCardPreviewTime));
            sequence.OnComplete(() => Object.Destroy(CardVisual));
    }

    public void BurnCardsInHand(bool shortAnimation = false)
    {
        foreach (var card in _cardsInHand)
        {
            // Each tween captures its own card, dissolves it over 1 second (short) or 2 seconds,
            // and then destroys it.
            DOTween.To(x => card.GetComponent<CardDissolve>().EffectFactor = x, 0f, 1f, shortAnimation ? 1f : 2f).OnComplete(() => 
                Object.Destroy(card));
        }
        // The list is emptied at once, while the cards are still dissolving, and the offset and
        // Slots position are left as they were.
        _cardsInHand.Clear();
    }
}
