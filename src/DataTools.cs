using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// What the battle scene is handed, and the translations of Resources/Data/Language.json.
/// </summary>
public static class DataTools
{
    public static List<List<fAward>> reward;
    public static int custom2;
    public static int fightIndex;
    static Dictionary<string, string> language;

    /// <summary>
    /// The translation of the key; an unknown key gives the key.
    /// </summary>
    public static string GetLanguage(string key)
    {
        if (language == null)
        {
            TextAsset data = Resources.Load("Data/Language", typeof(TextAsset)) as TextAsset;
            language = JsonConvert.DeserializeObject<Dictionary<string, string>>(data.text);
        }
        string text;
        return language.TryGetValue(key, out text) ? text : key;
    }
}
