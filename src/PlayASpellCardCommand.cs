public class PlayASpellCardCommand : Command
{
    private CardLogic card;
    private Player p;

    public PlayASpellCardCommand(Player p, CardLogic card)
    {
        this.card = card;
        this.p = p;
    }

    public override void StartCommandExecution()
    {
        // The hand looks up the card by its ID and acts on the singleton player.
        Player.Instance.PArea.PHand.PlayASpellFromHand(card.ID);
    }
}
