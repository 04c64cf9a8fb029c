/// <summary>
/// Applies a fixed damage amount to the player singleton, then signals completion through the
/// static Command method.
/// </summary>
public class PlayerTakeDamageCommand : Command
{
    private int _damage;

    public PlayerTakeDamageCommand(int damage)
    {
        _damage = damage;
    }

    public override void StartCommandExecution()
    {
        Player.Instance.TakeDamage(_damage);

        Command.CommandExecutionComplete();
    }
}
