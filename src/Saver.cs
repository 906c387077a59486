using System;
using UnityEngine;

/// <summary>
/// The player's saved values and the rules read with them.
/// </summary>
public static class Saver
{
    /// <summary>
    /// Name of the checkpoint being fought; null outside one.
    /// </summary>
    public static string Checkpoint;

    /// <summary>
    /// True on the first launch only.
    /// </summary>
    public static bool GetFirstJoin()
    {
        if (PlayerPrefs.GetInt("FirstJoin") == 1)
        {
            return false;
        }
        PlayerPrefs.SetInt("FirstJoin", 1);
        return true;
    }

    /// <summary>
    /// The local clock, in Unix seconds.
    /// </summary>
    public static long GetNowTime()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// A study time of CollegeInfo, given in minutes, as seconds.
    /// </summary>
    public static long GetCollegeTime(int minutes)
    {
        return minutes * 60L;
    }

    public static int GetRes(int id)
    {
        return PlayerPrefs.GetInt("Res" + id);
    }

    public static void SetRes(int id, int num)
    {
        PlayerPrefs.SetInt("Res" + id, num);
    }

    /// <summary>
    /// Camps 1 to 4 each restrain the next (4 restrains 1), and 5 and 6 restrain each other. Kind 1 gives
    /// the damage factor (1.3 when the attacker restrains the target, else 1), kind 2 the hit bonus (15,
    /// else 0).
    /// </summary>
    public static double isRestrain(int attCamp, int camp, int kind)
    {
        bool restrains = (attCamp >= 1 && attCamp <= 4 && camp == attCamp % 4 + 1) || (attCamp == 5 && camp == 6) || (attCamp == 6 && camp == 5);
        if (kind == 1)
        {
            return restrains ? 1.3 : 1;
        }
        return restrains ? 15 : 0;
    }
}
