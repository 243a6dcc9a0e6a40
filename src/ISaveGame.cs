/// <summary>
/// Marks a class that SaveGameManager writes and reads.
/// </summary>
public interface ISaveGame
{
}
