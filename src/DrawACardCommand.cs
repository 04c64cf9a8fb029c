/// <summary>
/// Draws a card by decrementing the deck count on Player.Instance and passing the card's object, ID
/// and fromDeck flag to the hand's GivePlayerACard.
/// </summary>
public class DrawACardCommand : Command
{
    Player _player;
    int _handPos;
    CardLogic _cardLogic;
    bool _fast;

    int _id;
    bool _fromDeck;

    public DrawACardCommand(CardLogic cardLogic, Player player, int positionInHand, bool fast, bool fromDeck)
    {
        _cardLogic = cardLogic;
        _player = player;
        _handPos = positionInHand;
        _fast = fast;

        _fromDeck = fromDeck;
    }

    public override void StartCommandExecution()
    {
        Player.Instance.PArea.PDeck.CardsInDeck--;
        Player.Instance.PArea.PHand.GivePlayerACard(_cardLogic.CardObject, _cardLogic.ID, _fromDeck);
    }


}
