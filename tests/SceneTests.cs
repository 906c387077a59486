/*
 * Checks how Game switches scenes through the MVC events it sends. Two stub controllers record the
 * SceneIndex of each SceneArgs they get and are registered under E_ExitScene and E_OpenLoadingAdd
 * in the constructor. The tests cover a single load, whose scene becomes active one frame later,
 * and a battle scene loaded beside it and then unloaded. The last test checks that ClearMapNumData
 * zeroes the map counters in resources, in memory and in the database.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests : GameTest
{
    class ExitScene : Controller
    {
        /// <summary>
        /// Controllers are registered by type, not by instance, so the test reads what they
        /// received through a static list.
        /// </summary>
        public static List<int> Scenes = new List<int>();

        public override void Execute(object data)
        {
            Scenes.Add(((SceneArgs)data).SceneIndex);
        }
    }

    class OpenLoadingAdd : Controller
    {
        public static List<int> Scenes = new List<int>();

        public override void Execute(object data)
        {
            Scenes.Add(((SceneArgs)data).SceneIndex);
        }
    }

    public SceneTests()
    {
        MVC.RegisterController("E_ExitScene", typeof(ExitScene));
        MVC.RegisterController("E_OpenLoadingAdd", typeof(OpenLoadingAdd));
        // The static lists outlive each test, so they are emptied for every new one.
        ExitScene.Scenes.Clear();
        OpenLoadingAdd.Scenes.Clear();
    }

    [Fact]
    public void LoadSceneReleasesTheLoadingObjectsAndLoadsTheSceneAlone()
    {
        // This is the scene being left, which the exit event is expected to report.
        int left = SceneManager.GetActiveScene().buildIndex;
        GameObject cached = new GameObject("cached");
        UILoading.LoadGameObject.Add(cached);

        // The exit event, emptying UILoading.LoadGameObject and deactivating its objects all
        // happen at once; the new scene becomes active only after the next frame.
        game.LoadScene(2);
        Assert.Equal(new[] { left }, ExitScene.Scenes);
        Assert.Empty(UILoading.LoadGameObject);
        Assert.False(cached.activeSelf);

        EngineHost.RunFrame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(new[] { 2 }, OpenLoadingAdd.Scenes);
        // Unloading the only scene leaves no active scene, so its build index is -1.
        SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
        Assert.Equal(-1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void BattleLoadsBesideTheSceneBeforeAndEndAddictiveUnloadsIt()
    {
        game.LoadScene(2);
        EngineHost.RunFrame();
        List<PlayHero> heroes = new List<PlayHero> { new PlayHero() };
        List<List<PlayHero>> waves = Enumerable.Range(0, 3).Select(i => new List<PlayHero> { new PlayHero() }).ToList();
        List<List<fAward>> rewards = Enumerable.Range(0, 3).Select(i => new List<fAward> { new fAward() }).ToList();
        // The stored waves and rewards are expected to be the ones given, less the first.
        List<List<PlayHero>> lastWaves = waves.Skip(1).ToList();
        List<List<fAward>> lastRewards = rewards.Skip(1).ToList();

        game.LoadAdditive(3, heroes, waves, rewards, 4, 1);
        Assert.Same(heroes, FightUtil.MyHeros);
        Assert.Equal(lastWaves, FightUtil.MonsterHeros);
        Assert.Equal(lastRewards, DataTools.reward);
        Assert.Equal(4, DataTools.custom2);
        Assert.Equal(1, DataTools.fightIndex);

        EngineHost.RunFrame();
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        // Cleared so that the only exit recorded is the one from endAdditive.
        ExitScene.Scenes.Clear();
        game.endAdditive();
        Assert.Equal(new[] { 3 }, ExitScene.Scenes);
        // After the battle scene is unloaded, the scene loaded before it is active again.
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ClearMapNumDataZeroesEveryMapCounter()
    {
        string[] tables = { "equipment", "HeroesPieces", "SureHeroesPieces" };
        foreach (int[] ids in game.StaticData.resId.Values)
        {
            Saver.SetRes(ids[0], 5);
            Saver.SetRes(ids[1], 6);
        }
        foreach (string table in tables)
        {
            // Sets MapNum to 7 and MapDNum to 8 on every row with an ID above 0, so a skipped row
            // would show.
            game.Create.ModifySQL(table, new[] { "MapNum", "MapDNum" }, new[] { "7", "8" }, "ID", ">", "0");
        }

        game.ClearMapNumData();
        // The checks are made after one second of engine time.
        EngineHost.RunFor(1);
        Assert.All(game.StaticData.resId.Values.SelectMany(ids => ids), id => Assert.Equal(0, Saver.GetRes(id)));
        IEnumerable<SQLMapNumArgs> rows = game.Create.SQLequipment.Values.Concat(game.Create.SQLHeroesPieces.Values).Concat(game.Create.SQLSureHeroesPieces.Values);
        Assert.All(rows, row => Assert.Equal(new[] { 0, 0 }, new[] { row.MapNum, row.MapDNum }));
        foreach (string table in tables)
        {
            // The database is checked as well as the cached rows.
            Assert.Equal(0, Scalar("SELECT COUNT(*) FROM " + table + " WHERE MapNum <> 0 OR MapDNum <> 0"));
        }
    }
}
