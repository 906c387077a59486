using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// E_ReduceResource: takes each amount off the player's resource kept under its key (a negative amount
/// adds), then sends eventName with the same args when it is not empty.
/// </summary>
public class ReduceResourceCommand : Controller
{
    public override void Execute(object data)
    {
        ReduceResourceArgs args = (ReduceResourceArgs)data;
        foreach (KeyValuePair<string, int> res in args.resNum)
        {
            PlayerPrefs.SetInt(res.Key, PlayerPrefs.GetInt(res.Key) - res.Value);
        }
        if (!string.IsNullOrEmpty(args.eventName))
        {
            MVC.SendEvent(args.eventName, args);
        }
    }
}

public class ReduceResourceArgs
{
    public int id;
    public string eventName;
    public Dictionary<string, int> resNum;
}
