using System;
using System.Collections.Generic;

/// <summary>
/// A card in play. Each one takes a new ID and is registered in CardsCreatedThisGame under it. The
/// effect is made from the ICardEffect class that CardObject.CardEffect names; an empty name or one
/// that names no such class leaves Effect null.
/// </summary>
public class CardLogic : IIdentifiable
{
    public static Dictionary<int, CardLogic> CardsCreatedThisGame = new Dictionary<int, CardLogic>();

    public Player Owner;
    public CardObject CardObject;
    public ICardEffect Effect;

    private int _uniqueCardID;

    public int ID { get { return _uniqueCardID; } }

    public CardLogic(CardObject cardObject)
    {
        CardObject = cardObject;
        _uniqueCardID = IDFactory.GetUniqueID();
        if (!string.IsNullOrEmpty(cardObject.CardEffect))
        {
            Type effectType = Type.GetType(cardObject.CardEffect);
            if (effectType != null && typeof(ICardEffect).IsAssignableFrom(effectType))
            {
                Effect = (ICardEffect)Activator.CreateInstance(effectType);
            }
        }
        CardsCreatedThisGame.Add(_uniqueCardID, this);
    }
}
