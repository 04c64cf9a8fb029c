/// <summary>
/// A character adds nothing beyond the integer ID of IIdentifiable.
/// </summary>
public interface ICharacter : IIdentifiable
{
}
