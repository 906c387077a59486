// The host's part, played here as the Unity engine would: it sets the save folder, creates the Game
// object, runs frames for the seconds given (default 3), printing Game.SysTime each second, and saves
// PlayerPrefs at the end.
using System;
using System.IO;
using System.Net;
using UnityEngine;

Application.persistentDataPath = Path.Combine(Environment.CurrentDirectory, "save");
// The time request goes through this machine, where nothing answers, so the clock takes the local time
// at once instead of asking the web host that the code names.
WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
int seconds = args.Length > 0 ? int.Parse(args[0]) : 3;
Game game = new GameObject("Game").AddComponent<Game>();
for (int i = 1; i <= seconds; i++)
{
    EngineHost.RunFor(1);
    Console.WriteLine("SysTime " + game.SysTime);
}
PlayerPrefs.Save();
