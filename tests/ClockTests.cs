/*
 * Checks the game's per-second tick against what it persists. Each test first lets the clock be
 * set from the time request, then runs engine time and reads PlayerPrefs, the in-memory tables and
 * the database. The study test depends on order: while the school is open, a due study stays
 * queued. Only on the first tick after the school closes is the study completed, and its college
 * level, achievement and seven-day counters are checked both in memory and in SQL.
 */
using System;
using UnityEngine;
using Xunit;

public class ClockTests : GameTest
{
    [Fact]
    public void TickAdvancesTheClockAndCompletesADueStudyOnceTheSchoolIsClosed()
    {
        // Both clocks start at zero, so the start times written below would be wrong until this
        // wait has run.
        WaitForClock();
        long now = Saver.GetNowTime();
        // The worker's write and the restarted tick's first step come in either order, so the clock
        // may be one second ahead.
        Assert.InRange(game.SysTime, now - 2, now + 1);
        CollegeInfo info = game.StaticData.CollegeInfo[1];
        int lv = game.Create.SQLCollege[1].lv;
        int achievement = game.Create.SQLAchi[9].num;
        int studySkill = game.Create.SQLSevenActivity[1].studySkill;
        long resourcesTime = game.ResourcesTime.GameResourcesTime;
        PlayerPrefs.SetString("SchStudyIds", "1_2");
        // Study 1 is marked as started one second more than its converted study time ago, so it is
        // already due; study 2 starts now and stays pending. For example, with a resource time of
        // 1000 and a converted time of 300, study 1 starts at 699.
        PlayerPrefs.SetString("SchStartTime_1", (resourcesTime - Saver.GetCollegeTime(info.StudyTime[lv]) - 1).ToString());
        PlayerPrefs.SetString("SchStartTime_2", resourcesTime.ToString());
        // The lock is keyed by the college type, and completing the study clears it back to 0.
        PlayerPrefs.SetInt("SchStudyLock" + info.type, 1);

        // With the school open, one second only moves both clocks forward by one; the study list
        // stays "1_2".
        game.IsOpenSchool = true;
        long sysTime = game.SysTime;
        EngineHost.RunFor(1);
        Assert.Equal(sysTime + 1, game.SysTime);
        Assert.Equal(resourcesTime + 1, game.ResourcesTime.GameResourcesTime);
        Assert.Equal("1_2", PlayerPrefs.GetString("SchStudyIds", null));

        game.IsOpenSchool = false;
        EngineHost.RunFor(1);
        // Only the completed id is removed from the underscore-separated list, and its start time
        // key is deleted with it.
        Assert.Equal("2", PlayerPrefs.GetString("SchStudyIds", null));
        Assert.Null(PlayerPrefs.GetString("SchStartTime_1", null));
        Assert.NotNull(PlayerPrefs.GetString("SchStartTime_2", null));
        Assert.Equal(0, PlayerPrefs.GetInt("SchStudyLock" + info.type));
        Assert.Equal(lv + 1, game.Create.SQLCollege[1].lv);
        Assert.Equal(lv + 1, Scalar("SELECT lv FROM College WHERE ID = 1"));
        Assert.Equal(1, Scalar("SELECT research FROM College WHERE ID = 1"));
        Assert.Equal(achievement + 1, game.Create.SQLAchi[9].num);
        // The in-memory entry at key 9 is compared with the achievement row whose ID is 10.
        Assert.Equal(achievement + 1, Scalar("SELECT num FROM achievement WHERE ID = 10"));
        Assert.Equal(studySkill + 1, game.Create.SQLSevenActivity[1].studySkill);
        Assert.Equal(studySkill + 1, Scalar("SELECT StudySkill FROM SevenActivity WHERE ID = 1"));
    }

    [Fact]
    public void StarredActivityWritesItsTimesWithItsWheel()
    {
        GeneralActivitiesInfo activity = game.StaticData.GeneralActivitiesInfo[2][0];
        PlayerPrefs.SetInt("IsStar" + activity.id, 1);
        EngineHost.RunFor(1);
        // Each key is expected to hold the Unix seconds of the activity's time, then a pipe, then
        // its wheel.
        Assert.Equal(Unix(activity.startTime) + "|" + activity.wheel, PlayerPrefs.GetString("startTime", null));
        Assert.Equal(Unix(activity.endTime) + "|" + activity.wheel, PlayerPrefs.GetString("endTime", null));
    }

    [Fact]
    public void ResumeResyncsTheClockAndLeavesOneTickRunning()
    {
        WaitForClock();
        // The frame after the pause lets the pause be handled before the clock is overwritten.
        EngineHost.SendApplicationPause(true);
        EngineHost.RunFrame();
        // Setting the clock to 1 makes the resync visible; the loop waits up to 600 frames for it
        // to climb back past 1000.
        game.SysTime = 1;
        EngineHost.SendApplicationPause(false);
        for (int i = 0; i < 600 && game.SysTime < 1000; i++)
        {
            EngineHost.RunFrame();
        }
        long now = Saver.GetNowTime();
        Assert.InRange(game.SysTime, now - 2, now + 1);
        long sysTime = game.SysTime;
        // Two seconds adding exactly two shows that a single tick is running after the resume.
        EngineHost.RunFor(2);
        Assert.Equal(sysTime + 2, game.SysTime);
    }

    static long Unix(string localTime)
    {
        // DateTime.Parse yields an unspecified kind, which the DateTimeOffset constructor reads
        // with the local offset.
        return new DateTimeOffset(DateTime.Parse(localTime)).ToUnixTimeSeconds();
    }
}
