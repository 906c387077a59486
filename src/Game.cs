/*
 * Keeps the game's root object alive across scenes and drives its shared clock. Start resets the
 * ComeIn preference flags, registers the startup command and begins a one-second coroutine that
 * advances SysTime and checks college study timers and activity windows. When the app resumes,
 * SysTime and ResourcesTime.GameResourcesTime are refreshed from a web Date header on a Loom
 * background thread. That write holds a lock on ResourcesTime, which the tick also takes. Scene
 * changes go through events: LoadScene and LoadAdditive send E_OpenLoading, OnLevelFinishedLoading
 * makes the loaded scene active, and endAdditive exits and unloads whichever scene is active.
 */
using Fenvevex.Game;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// 游戏实例
/// </summary>
[RequireComponent(typeof(ObjectPool))]
[RequireComponent(typeof(Sound))]
[RequireComponent(typeof(StaticData))]
[RequireComponent(typeof(Create))]
[RequireComponent(typeof(ResourcesTime))]
[RequireComponent(typeof(Atlas))]
public class Game : ApplicationBase<Game>
{
    /// <summary>
    /// 游戏渠道
    /// </summary>
    [HideInInspector]
    public int chanle = 1;

    //--------------------------------------------
    [HideInInspector]
    public ObjectPool ObjectPool;
    [HideInInspector]
    public Sound Sound;
    [HideInInspector]
    public StaticData StaticData;
    [HideInInspector]
    public Atlas Atlas;
    [HideInInspector]
    public Create Create;
    [HideInInspector]
    public ResourcesTime ResourcesTime;
    /// <summary>
    /// Unix seconds of the current clock; it stays 0 until LoadTime sets it, and the tick only
    /// advances it once it is positive.
    /// </summary>
    [HideInInspector]
    public long SysTime;
    public bool IsOpenSchool;
    public bool IsOpenUIheroPlay;
    public GameState state;
    public CacheUtil cacheUtil;
    public YunbuUtil yunbuUtil;
    public int comeIn2, comeIn3;
    public bool isLoadOk;
    /// <summary>
    /// Handle of the running UpdSysTime loop, kept so LoadTime can stop it before starting a new
    /// one and only one ticker runs.
    /// </summary>
    private Coroutine sysTimeCoroutine;
    void Start()
    {
        // Resets ComeIn1 through ComeIn7 to 0 on every launch; the bound 8 is exclusive.
        for (int i = 1; i < 8; i++)
        {
            PlayerPrefs.SetInt("ComeIn" + i, 0);
        }
        BaseGame.Instance.DbPath = "idlesHero.db";

        // Scales the drag threshold with screen density, one pixel per 24 dpi rounded up: 480 dpi
        // gives 20 pixels. Screen.dpi is 0 when Unity cannot read it, which leaves a threshold of
        // 0.
        int pixelDistance = (int)Mathf.Ceil(Screen.dpi / 24f);
        UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold = pixelDistance;

        Loom.Initialize();
        Application.targetFrameRate = 60;
        // The object survives scene loads, so the sceneLoaded handler and the clock coroutine keep
        // running across LoadScene calls.
        DontDestroyOnLoad(gameObject);
        RegisterController("E_StartUp", typeof(StartUpCommand));
        SendEvent("E_StartUp", null);

        // On first join a single E_ReduceResource event is sent with negative amounts for coins,
        // food, iron, both war resources and diamonds, and 0 for the six others; the id -1 and
        // empty eventName are passed as given.
        if (Saver.GetFirstJoin())
        {
            ReduceResourceArgs args = new ReduceResourceArgs()
            {
                id = -1,
                eventName = string.Empty
            };
            args.resNum = new Dictionary<string, int>();
            args.resNum.Add("S_Coins", -15000);
            args.resNum.Add("S_Food", -1000);
            args.resNum.Add("S_Iron", -1000);
            args.resNum.Add("S_War1", -300);
            args.resNum.Add("S_War2", -300);
            args.resNum.Add("S_Diamond", -210);
            args.resNum.Add("S_OrdinaryVolume", 0);
            args.resNum.Add("S_HighVolume", 0);
            args.resNum.Add("S_Soul", 0);
            args.resNum.Add("S_Wishing", 0);
            args.resNum.Add("S_RollBack", 0);
            args.resNum.Add("S_Seer", 0);
            SendEvent("E_ReduceResource", args);
        }

        sysTimeCoroutine = StartCoroutine(UpdSysTime());
    }

    /// <summary>
    /// 程序暂停回调
    /// </summary>
    /// <param name="pause"></param>
    void OnApplicationPause(bool pause)
    {
        // Unity calls this with true on pause and false on resume; the work is deferred to a
        // coroutine so it can wait for the end of the frame.
        StartCoroutine(LoadTime(pause));
    }
	
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static sceneLoaded event from
        // holding a handler for a disabled or destroyed object.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }
	
    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }
	
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Makes the newly loaded scene active, which endAdditive relies on to unload the battle
        // scene.
        SceneManager.SetActiveScene(scene);
        SceneArgs args = new SceneArgs();
        args.SceneIndex = scene.buildIndex;
        SendEvent("E_OpenLoadingAdd", args);
    }

    public void LoadScene(int level)
    {
        // Every object recorded in UILoading.LoadGameObject is handed back to cacheUtil under its
        // own name, then the list is cleared so the next load starts empty.
        for (int i = 0; i < UILoading.LoadGameObject.Count; i++)
        {
            Singleton<Game>.Instance.cacheUtil.DelGameObject(UILoading.LoadGameObject[i].name, UILoading.LoadGameObject[i]);
        }
        UILoading.LoadGameObject.Clear();

        SceneArgs args1 = new SceneArgs();
        args1.SceneIndex = SceneManager.GetActiveScene().buildIndex;
        // E_ExitScene carries the build index of the scene being left, read before the new load is
        // requested.
        SendEvent("E_ExitScene", args1);

        SceneArgs args = new SceneArgs();
        args.SceneIndex = level;
        args.load = LoadSceneMode.Single;
        SendEvent("E_OpenLoading", args);
    }

    /// <summary>
    /// Stores the battle inputs in static fields, then drops the first fightIndex waves. Example:
    /// five monster waves with matching rewards and fightIndex 2 leave waves three to five in both
    /// lists. fightIndex must not exceed either list's length, since each pass reads element 0,
    /// which throws on an empty list.
    /// </summary>
    public void LoadAdditive(int level, List<PlayHero> heros, List<List<PlayHero>> MonsterData, List<List<fAward>> reward, int custom2, int fightIndex)
    {
        FightUtil.MyHeros = heros;
        FightUtil.MonsterHeros = MonsterData;
        if (DataTools.reward != null)
        {
            DataTools.reward = null;
        }
        // The reward list is rebuilt from an array of the caller's outer list, so removing waves
        // below does not shorten the caller's reward list; the inner lists are still the same
        // objects.
        DataTools.reward = new List<List<fAward>>(reward.ToArray());
        DataTools.custom2 = custom2;
        DataTools.fightIndex = fightIndex;
        for (int i = 0; i < DataTools.fightIndex; i++)
        {
            FightUtil.MonsterHeros.Remove(FightUtil.MonsterHeros[0]);
            DataTools.reward.Remove(DataTools.reward[0]);
        }
        SceneArgs args = new SceneArgs();
        args.SceneIndex = level;
        args.load = LoadSceneMode.Additive;
        SendEvent("E_OpenLoading", args);

    }

    /// <summary>
    /// E_ExitScene is sent before the unload starts and reports the same active-scene build index
    /// that is then unloaded.
    /// </summary>
    public void endAdditive()
    {
        SceneArgs args = new SceneArgs();
        args.SceneIndex = SceneManager.GetActiveScene().buildIndex;
        SendEvent("E_ExitScene", args);
        SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
    }

    /// <summary>
    /// 每秒更新一次的东东
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdSysTime()
    {
        // Loops for the component's lifetime. Each pass advances the clock, runs both checks and
        // then waits one second of scaled time, so Time.timeScale changes the rate.
        while (true)
        {
            // Locked because LoadTime's background task writes SysTime under the same lock.
            lock (ResourcesTime)
            {
                if (SysTime > 0)
                {
                    SysTime = SysTime + 1;
                }
            }
            UpdateCollege();
            GeneralActivity();
            yield return new WaitForSeconds(1f);
        }

    }

    /// <summary>
    /// Finishes at most one college study per tick, and does nothing while IsOpenSchool is set.
    /// SchStudyIds holds the studying college ids joined by '_', and empty or '0' entries are
    /// skipped. For each id, the time elapsed since SchStartTime_&lt;id&gt; is compared with the
    /// duration Saver.GetCollegeTime gives for the StudyTime entry at that college's level. When
    /// none remains, the id's keys are deleted and the list is rewritten without it. The
    /// achievement, seven-day activity and college rows are then updated.
    /// </summary>
    void UpdateCollege()
    {
        if (StaticData != null && !IsOpenSchool)
        {
            string[] ids = PlayerPrefs.GetString("SchStudyIds", string.Empty).Split('_');
            for (int i = 0; i < ids.Length; i++)
            {
                if (!ids[i].Equals(string.Empty) && !ids[i].Equals("0"))
                {
                    long studyStartTime = Convert.ToInt64(PlayerPrefs.GetString("SchStartTime_" + ids[i], "0"));
                    long elapsedTime = Singleton<Game>.Instance.ResourcesTime.GameResourcesTime - studyStartTime;
                    CollegeInfo info = StaticData.CollegeInfo[int.Parse(ids[i])];

                    long time = Saver.GetCollegeTime(info.StudyTime[Singleton<Game>.Instance.Create.SQLCollege[info.id].lv]);
                    // Example: a start of 1000, a clock of 1600 and a duration of 500 give
                    // remainTime -100, so the study completes on this tick.
                    long remainTime = (time - elapsedTime);
                    if (remainTime <= 0)
                    {
                        PlayerPrefs.DeleteKey("SchStartTime_" + info.id);
                        PlayerPrefs.DeleteKey("SchStudyLock" + info.type);
                        PlayerPrefs.DeleteKey("SchStudyIds");
                        string str = string.Empty;
                        // Rebuilds the list without the finished id: '3_7_9' with 7 finished
                        // becomes '3_9', and a sole entry becomes an empty string.
                        for (int j = 0; j < ids.Length; j++)
                        {
                            if (!ids[j].Equals(info.id + string.Empty))
                            {
                                if (str.Equals(string.Empty))
                                {
                                    str = ids[j];
                                }
                                else
                                {
                                    str = str + "_" + ids[j];
                                }
                            }
                        }
                        PlayerPrefs.SetString("SchStudyIds", str);

                        SQLCollegeArgs college = Singleton<Game>.Instance.Create.SQLCollege[info.id];

                        // Row ID 10 of the achievement table is read from SQLAchi index 9, and its
                        // cached count plus one is written back.
                        Singleton<Game>.Instance.Create.ModifySQL("achievement", new string[] { "num" }, new string[] { (Singleton<Game>.Instance.Create.SQLAchi[9].num + 1) + string.Empty }, "ID", "=", "10");

                        SQLSevenActivity sa = Singleton<Game>.Instance.Create.SQLSevenActivity[1];
                        Singleton<Game>.Instance.Create.ModifySQL("SevenActivity", new string[] { "StudySkill" }, new string[] { sa.studySkill + 1 + string.Empty }, "ID", "=", 1 + string.Empty);

                        // research is set to 1 and the level becomes the cached SQLCollege level
                        // plus one.
                        Singleton<Game>.Instance.Create.ModifySQL("College", new string[] { "research", "lv" }, new string[] { "1", (college.lv + 1) + "" }, "ID", "=", Convert.ToString(info.id));
                        MVC.SendEvent("EB_SchoolUpdLeaderRed", null);
                        // Stops after one completion because ids still holds the old list; any
                        // other finished study is handled on a later tick.
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans activity groups 1 to 4 each second. In each group, the first entry whose
    /// IsStar&lt;id&gt; preference equals 1 writes its start and end as 'seconds|wheel' into
    /// startTime and endTime. A later group with a started entry overwrites an earlier one, so the
    /// highest such group wins.
    /// </summary>
    void GeneralActivity()
    {
        if (StaticData != null)
        {
            for (int i = 1; i < 5; i++)
            {
                if (Singleton<Game>.Instance.StaticData.GeneralActivitiesInfo.ContainsKey(i))
                {
                    List<GeneralActivitiesInfo> list = Singleton<Game>.Instance.StaticData.GeneralActivitiesInfo[i];
                    foreach (GeneralActivitiesInfo data in list)
                    {
                        if (PlayerPrefs.GetInt("IsStar" + data.id)==1)
                        {
                            PlayerPrefs.SetString("endTime", string.Empty + TimeToInt(data.endTime) + "|" + data.wheel);
                            PlayerPrefs.SetString("startTime", string.Empty + TimeToInt(data.startTime) + "|" + data.wheel);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parses a date string, treats it as local time, converts it to UTC and returns whole seconds
    /// since the Unix epoch; an empty string returns 0. A string that Convert.ToDateTime cannot
    /// parse throws FormatException to the caller.
    /// </summary>
    long TimeToInt(string endTime)
    {
        if (!endTime.Equals(string.Empty) || endTime != string.Empty)
        {
            string time = Convert.ToDateTime(endTime).ToString("yyyy-MM-dd HH:mm:ss");
            System.DateTime timeStamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            TimeSpan toNow = Convert.ToDateTime(time).ToUniversalTime() - timeStamp;
            return Convert.ToInt64(toNow.TotalSeconds);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Starts the reset as a coroutine and returns at once, before any counters are cleared.
    /// </summary>
    public void ClearMapNumData()
    {
        StartCoroutine(ClearMapNum());
    }

    IEnumerator LoadTime(bool pause)
    {
        yield return new WaitForEndOfFrame();
        // The network sync runs only on resume and once isLoadOk is set; on pause only the tick is
        // restarted below.
        if (!pause && isLoadOk)
        {
            // The blocking request runs on a background thread so its timeout of up to three
            // seconds does not stall the frame.
            Loom.RunAsync(() =>
            {
                long time = 0;
                System.Net.WebRequest wr = null;
                System.Net.WebResponse ws = null;
                System.Net.WebHeaderCollection wHeader = null;
                string webTime = string.Empty;
                try
                {
                    wr = WebRequest.Create("http://www.baidu.com");
                    wr.Timeout = 3000;
                    wr.Credentials = CredentialCache.DefaultCredentials;
                    ws = wr.GetResponse();
                    wHeader = ws.Headers;

                    foreach (var key in wHeader.AllKeys)
                    {
                        if (key == "Date")
                        {
                            webTime = wHeader[key];
                        }
                    }
                    // If no Date header was found, webTime is empty and this conversion throws,
                    // which is caught below and leaves time at 0.
                    webTime = Convert.ToDateTime(webTime).ToString("yyyy-MM-dd HH:mm:ss");
                    System.DateTime timeStamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    TimeSpan toNow = Convert.ToDateTime(webTime).ToUniversalTime() - timeStamp;
                    time = Convert.ToInt64(toNow.TotalSeconds);
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (wr != null)
                    {
                        wr.Abort();
                    }
                    if (ws != null)
                    {
                        ws.Close();
                    }
                    if (wHeader != null)
                    {
                        wHeader.Clear();
                    }
                }
                // Any failure leaves time at 0, so the locally saved clock from Saver.GetNowTime
                // is used instead.
                if (time == 0)
                {
                    time = Saver.GetNowTime();
                }
                // The clocks are also written by the one-second ticks on the main thread.
                lock (Singleton<Game>.Instance.ResourcesTime)
                {
                    SysTime = time;
                    Singleton<Game>.Instance.ResourcesTime.GameResourcesTime = SysTime;
                }
            });
        }

        // Restarts the ticker on every pause and resume, stopping the old loop first so two loops
        // never each advance SysTime once a second.
        if (sysTimeCoroutine != null)
        {
            StopCoroutine(sysTimeCoroutine);
        }
        sysTimeCoroutine = StartCoroutine(UpdSysTime());
    }

    /// <summary>
    /// Zeroes both saved counters per resource (resId entries 0 and 1), writing only those not
    /// already 0. It then clears MapNum and MapDNum in equipment, HeroesPieces and
    /// SureHeroesPieces, one row per frame. The pieces tables are addressed by IDs 1 to Count, so
    /// their IDs are expected to run contiguously from 1.
    /// </summary>
    IEnumerator ClearMapNum()
    {
        yield return new WaitForEndOfFrame();
        foreach (int k in Singleton<Game>.Instance.StaticData.ResourcesInfo.Keys)
        {
            int ZresLogin = Saver.GetRes(Singleton<Game>.Instance.StaticData.resId[Singleton<Game>.Instance.StaticData.ResourcesInfo[k].englishName][0]);
            if (ZresLogin != 0)
            {
                Saver.SetRes(Singleton<Game>.Instance.StaticData.resId[Singleton<Game>.Instance.StaticData.ResourcesInfo[k].englishName][0], 0);
            }
            int FresLogin = Saver.GetRes(Singleton<Game>.Instance.StaticData.resId[Singleton<Game>.Instance.StaticData.ResourcesInfo[k].englishName][1]);
            if (FresLogin != 0)
            {
                Saver.SetRes(Singleton<Game>.Instance.StaticData.resId[Singleton<Game>.Instance.StaticData.ResourcesInfo[k].englishName][1], 0);
            }

        }
        foreach (int k in Singleton<Game>.Instance.Create.SQLequipment.Keys)
        {
            Singleton<Game>.Instance.Create.ModifySQL("equipment", new string[] { "MapNum", "MapDNum" }, new string[] { "0", "0" }, "ID", "=", string.Empty + k);
            yield return new WaitForEndOfFrame();
        }
        for (int k = 0; k < Singleton<Game>.Instance.Create.SQLHeroesPieces.Count; k++)
        {
            Singleton<Game>.Instance.Create.ModifySQL("HeroesPieces", new string[] { "MapNum", "MapDNum" }, new string[] { "0", "0" }, "ID", "=", string.Empty + (k + 1));
            yield return new WaitForEndOfFrame();
        }
        for (int k = 0; k < Singleton<Game>.Instance.Create.SQLSureHeroesPieces.Count; k++)
        {
            Singleton<Game>.Instance.Create.ModifySQL("SureHeroesPieces", new string[] { "MapNum", "MapDNum" }, new string[] { "0", "0" }, "ID", "=", string.Empty + (k + 1));
            yield return new WaitForEndOfFrame();
        }
    }
}
