using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton for the player side. Its ID comes from IDFactory, shared with other IDs.
/// </summary>
public class Player : MonoBehaviour, ICharacter, IIdentifiable
{

    public static Player Instance
    {
        get; private set;
    }

    //Implement ICharacter
    public int PlayerID;
    public int ID { get { return this.PlayerID; } }


    public PlayerArea PArea;

    public Deck Deck;
    public Deck CurrentDeck;
    public Hand Hand;
    public int HandSize;

    public int MaxHealth = 3;
    public Animator Animator;

    public delegate void VoidWithNoArguments(); // Define the type of events that the event is going to have, with a name, and param count.
    public event VoidWithNoArguments EndTurnEvent; //Create the event "EndTurnEvent" that can have methodas added to it with the type "VoidWithNoArguments"
    //We will be able to add all the functions that have the signature VoidWithNoArguments to the event, so that all those functions get executed when the event happens.
    //This is called "listening" or "subscribing" to an event.
    int _health = 0;
    //health property
    public int Health
    {
        get
        {
            return this._health;
        }
        set
        {
            bool hurt = value < this._health;
            this._health = value;
            this.PArea.HealthVisual.UpdateHealth(this._health, this.MaxHealth);
            if (value <= 0)
            {
                Die();
            }
            else if (hurt)
            {
                Animator.SetTrigger("IsHurt");
            }
        }
    }

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        this.PlayerID = IDFactory.GetUniqueID();
        Reset();
    }

    /// <summary>
    /// Unity also calls a method named Reset in the editor when the component is reset. It rebuilds
    /// CurrentDeck from Deck, shuffles it and restores full health.
    /// </summary>
    private void Reset()
    {
        this.CurrentDeck.Cards = new Deck(this.Deck).Cards;
        this.CurrentDeck.ShuffleDeck();

        this.Health = this.MaxHealth;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void OnTurnStart()
    {
    }

    public void OnTurnEnd()
    {
        if (this.EndTurnEvent != null) //Checks if there are no listeners to the event. This means that there are no functions on the event and you should not run it.
        {
            this.EndTurnEvent.Invoke(); //Activates all the methods that are saved in the event and uses the parameters needed. 
            //In this case there are no parameters because its a function with the "VoidWithoutArguments" signature.
        }//else, there is nothings that needs to run when the event is called and in this situation we don't use it.

        Debug.Log("End of the turn");
    }

    public void DrawStartHand()
    {
        // Hover previews are blocked for one second while the hand is dealt.
        StartCoroutine("StartDrawBlockPreviews");
        for (int i = 0; i < this.HandSize; i++)
        {
            DrawACard();
        }
    }

    public void DrawACard(bool fast = false)
    {
        // When the draw pile is empty, it is rebuilt from Deck together with Hand and reshuffled
        // before drawing.
        if (this.CurrentDeck.Cards.Count <= 0)
        {
            this.CurrentDeck.Cards = new Deck(this.Deck, Hand).Cards;
            this.CurrentDeck.ShuffleDeck();
        }
        // Draws only while a hand slot is free. oldCount is the slot index the new card takes.
        if (this.Hand.CardsInHand.Count < this.PArea.PHand.Slots.Children.Length)
        {
            int oldCount = this.Hand.CardsInHand.Count;

            CardLogic newCard = new CardLogic(this.CurrentDeck.Cards[0]);
            newCard.Owner = this; //Set the owner to this
            this.Hand.CardsInHand.Add(newCard);
            this.CurrentDeck.Cards.RemoveAt(0);
            new DrawACardCommand(this.Hand.CardsInHand[oldCount], this, oldCount, fast, true).AddToQueue(); 
        }
    }

    public void PlayASpellFromHand(int SpellCardUniqueID, int TargetUniqueID)
    {
        Animator.SetTrigger("IsChanting");
        // A negative ID means no target, and the player's own ID targets the player. Any other ID
        // plays nothing, though the chant trigger has already fired.
        if (TargetUniqueID < 0)
        {
            this.PlayASpellFromHand(CardLogic.CardsCreatedThisGame[SpellCardUniqueID], null);
        }
        else if (TargetUniqueID == this.ID)
        {
            this.PlayASpellFromHand(CardLogic.CardsCreatedThisGame[SpellCardUniqueID], this);
        }
    }

    /// <summary>
    /// The effect is applied before the command is queued. The card then leaves the hand and a
    /// replacement is drawn.
    /// </summary>
    public void PlayASpellFromHand(CardLogic playedCard, ICharacter target)
    {
        if (playedCard.Effect != null)
        {
            playedCard.Effect.Activate(playedCard.CardObject.EffectAmounts);
        }
        else
        {
            Debug.LogWarning("No effect found on card " + playedCard.CardObject.name);
        }

        new PlayASpellCardCommand(this, playedCard).AddToQueue();
        this.Hand.CardsInHand.Remove(playedCard);
        this.DrawACard();
    }

    public void PreviewCardEffect(int SpellCardUniqueID, bool showPreview)
    {
        CardLogic card = CardLogic.CardsCreatedThisGame[SpellCardUniqueID];
        if (card.Effect != null)
        {
            if (showPreview)
                card.Effect.Preview(card.CardObject.EffectAmounts);
            else
                Enemy.Instance.StopPreviews();
        }
    }

    #region Health Related Methods

    public void TakeDamage(int damage = 1)
    {
        Health -= damage;
    }

    public void Die()
    {
        Animator.SetBool("IsDead", true);
        PArea.ControlsON = false;
        new GameOverCommand(false).AddToQueue();
    }

    #endregion

    private IEnumerator StartDrawBlockPreviews()
    {
        HoverPreview.AllPreviewsEnabled = false;
        yield return new WaitForSeconds(1f);
        HoverPreview.AllPreviewsEnabled = true;
    }

    /// <summary>
    /// The hand is emptied at once. The redraw waits 2.5 s with startDelay, otherwise 1.5 s.
    /// Non-null newCards replace the cards of Deck before dealing.
    /// </summary>
    public void DiscardHandAndRedraw(bool startDelay, List<CardObject> newCards = null)
    {
        Instance.PArea.PHand.BurnCardsInHand(startDelay);
        this.Hand.CardsInHand.Clear();
        StartCoroutine(RedrawHandOnDeckChange(startDelay, newCards));
    }

    private IEnumerator RedrawHandOnDeckChange(bool startDelay, List<CardObject> newCards)
    {
        if (startDelay)
        {
            yield return new WaitForSeconds(2.5f);
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }
        if (newCards != null)
        {
            this.Deck.Cards = newCards;
            this.CurrentDeck.Cards = new Deck(Instance.Deck).Cards;
            this.CurrentDeck.ShuffleDeck();
        }
        DrawStartHand();
    }


}
