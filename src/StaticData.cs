using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's fixed tables, read from Resources/Data/StaticData.json.
/// </summary>
public class StaticData : MonoBehaviour
{
    public Dictionary<int, CollegeInfo> CollegeInfo;
    /// <summary>
    /// Activities by category.
    /// </summary>
    public Dictionary<int, List<GeneralActivitiesInfo>> GeneralActivitiesInfo;
    public Dictionary<int, ResourcesInfo> ResourcesInfo;
    /// <summary>
    /// A resource's englishName gives the ids of its two map counters.
    /// </summary>
    public Dictionary<string, int[]> resId;

    public void LoadData()
    {
        TextAsset data = Resources.Load("Data/StaticData", typeof(TextAsset)) as TextAsset;
        JsonConvert.PopulateObject(data.text, this);
    }
}

public class CollegeInfo
{
    public int id;
    public int type;
    /// <summary>
    /// Minutes a study takes, by the college's level.
    /// </summary>
    public int[] StudyTime;
}

public class GeneralActivitiesInfo
{
    public int id;
    public string startTime;
    public string endTime;
    public int wheel;
}

public class ResourcesInfo
{
    public string englishName;
}
