/// <summary>
/// Plays a spell by passing the stored card's ID to the hand of Player.Instance.
/// </summary>
public class PlayASpellCardCommand : Command
{
    private CardLogic card;
    private Player player;

    public PlayASpellCardCommand(Player player, CardLogic card)
    {
        this.card = card;
        this.player = player;
    }

    public override void StartCommandExecution()
    {
        Player.Instance.PArea.PHand.PlayASpellFromHand(card.ID);
    }
}
