namespace Fenvevex.Game
{
    /// <summary>
    /// Settings shared by the game: DbPath is the save database's file name under persistentDataPath.
    /// </summary>
    public class BaseGame
    {
        public static BaseGame Instance = new BaseGame();

        public string DbPath;
    }
}
