/// <summary>
/// Gives a read-only integer ID; ICharacter builds on it.
/// </summary>
public interface IIdentifiable
{
    int ID { get; }
}
