using System;
using System.IO;
using System.Net;
using Dapper;
using Microsoft.Data.Sqlite;
using UnityEngine;

// The engine, the game and their settings are static, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on an empty save folder, runs its first frame, and destroys it at
/// the end with its save folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly Game game;

    protected GameTest()
    {
        // The time request goes through this machine, where nothing answers, so it fails at once and
        // the clock takes the local time; a slow request would otherwise finish in a later test.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        game = new GameObject("Game").AddComponent<Game>();
        EngineHost.RunFrame();
    }

    /// <summary>
    /// Runs frames until the time request, made off the main thread, has set both clocks.
    /// </summary>
    protected void WaitForClock()
    {
        for (int i = 0; i < 600 && (game.SysTime == 0 || game.ResourcesTime.GameResourcesTime == 0); i++)
        {
            EngineHost.RunFrame();
        }
    }

    protected long Scalar(string sql)
    {
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(Application.persistentDataPath, "idlesHero.db")))
        {
            return connection.ExecuteScalar<long>(sql);
        }
    }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(game.gameObject);
        Directory.Delete(Application.persistentDataPath, true);
    }
}
