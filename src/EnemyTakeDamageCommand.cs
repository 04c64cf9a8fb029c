/// <summary>
/// Applies a fixed damage amount to the enemy singleton, then signals completion through the static
/// Command method.
/// </summary>
public class EnemyTakeDamageCommand : Command
{
    private int _damage;

    public EnemyTakeDamageCommand(int damage)
    {
        _damage = damage;
    }

    public override void StartCommandExecution()
    {
        Enemy.Instance.TakeDamage(_damage);

        Command.CommandExecutionComplete();
    }
}
