/*
 * Starts the game on an empty save folder and checks that the first launch creates the database,
 * loads each table with one entry per row, and grants the listed starting resources. A second Game
 * on the same folder, with ComeIn7 set, must keep the amounts unchanged and reset ComeIn1 to
 * ComeIn7 to 0.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartUpTests : GameTest
{
    [Fact]
    public void FirstLaunchSetsUpThePlayerAndASecondAddsNothing()
    {
        Assert.True(game.isLoadOk);
        Assert.All(new object[] { game.ObjectPool, game.Sound, game.StaticData, game.Atlas, game.Create, game.ResourcesTime, game.cacheUtil }, Assert.NotNull);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "idlesHero.db")));
        Assert.Equal(Scalar("SELECT COUNT(*) FROM College"), game.Create.SQLCollege.Count);
        Assert.Equal(Scalar("SELECT COUNT(*) FROM achievement"), game.Create.SQLAchi.Count);
        Assert.Equal(Scalar("SELECT COUNT(*) FROM SevenActivity"), game.Create.SQLSevenActivity.Count);
        Assert.Equal(Scalar("SELECT COUNT(*) FROM equipment"), game.Create.SQLequipment.Count);
        Assert.Equal(Scalar("SELECT COUNT(*) FROM HeroesPieces"), game.Create.SQLHeroesPieces.Count);
        Assert.Equal(Scalar("SELECT COUNT(*) FROM SureHeroesPieces"), game.Create.SQLSureHeroesPieces.Count);
        Assert.NotEmpty(game.Create.SQLCollege);

        string[] keys = { "S_Coins", "S_Food", "S_Iron", "S_War1", "S_War2", "S_Diamond", "S_OrdinaryVolume", "S_HighVolume", "S_Soul", "S_Wishing", "S_RollBack", "S_Seer" };
        int[] amounts = { 15000, 1000, 1000, 300, 300, 210, 0, 0, 0, 0, 0, 0 };
        // The first six keys start with set amounts, and the last six start at 0.
        Assert.Equal(amounts, System.Array.ConvertAll(keys, PlayerPrefs.GetInt));

        // Set so that the loop below shows the second launch resets it.
        PlayerPrefs.SetInt("ComeIn7", 1);
        UnityEngine.Object.Destroy(game.gameObject);
        // persistentDataPath is unchanged, so this launch finds the database and prefs left by the
        // first.
        Game second = new GameObject("Game").AddComponent<Game>();
        EngineHost.RunFrame();
        Assert.Equal(amounts, System.Array.ConvertAll(keys, PlayerPrefs.GetInt));
        for (int i = 1; i <= 7; i++)
        {
            Assert.Equal(0, PlayerPrefs.GetInt("ComeIn" + i));
        }
        // Dispose destroys only the first game, so the second is destroyed here.
        UnityEngine.Object.Destroy(second.gameObject);
    }
}
