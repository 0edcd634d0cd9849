/// <summary>
/// Names shared across the game.
/// </summary>
public class MyGlobals
{
    /// <summary>
    /// The Easy Save file that holds GlobalsSingleton.
    /// </summary>
    public const string SaveSlot = "GlobalsSingleton.txt";
}
