/*
 * Checks the save store, the frame-loop timers and the random helpers directly, without booting a
 * scene. SaveData values are written, the save folder is set up again through Restart and then
 * read back. Timers are driven by fixed Engine ticks from Frames, and MyRand is sampled many times
 * to check its bounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Rules of the save store, the wallet, the frame-loop timers and the random helpers.
public class CoreRulesTests : GameTest
{
    // A new process on the same saves.
    void Restart() => Start.Host.Setup(Save);

    // ---- SaveData ----

    [Fact]
    public void SaveDataKindsSurviveAPlayerPrefsReload()
    {
        // Checked first, so the later HasKey shows the key came from this test's own write.
        Assert.False(SaveData.HasKey("n"));
        SaveData.SetInt("n", -7);
        SaveData.SetBool("b", true);
        SaveData.SetString("s", "你好, world");
        // Sign, a large value and an empty array are stored to check that the array encoding keeps
        // them.
        SaveData.SetIntArray("a", new[] { 3, -1, 20001 });
        SaveData.SetIntArray("empty", new int[0]);
        SaveData.SetDictionary("d", new Dictionary<object, object> { { 13003, 2 }, { 15001, 0 } });

        Restart();

        Assert.True(SaveData.HasKey("n"));
        Assert.Equal(-7, SaveData.GetInt("n"));
        Assert.True(SaveData.GetBool("b"));
        Assert.Equal("你好, world", SaveData.GetString("s"));
        Assert.Equal(new[] { 3, -1, 20001 }, SaveData.GetIntArray("a"));
        Assert.Empty(SaveData.GetIntArray("empty"));
        // Keys are looked up as boxed ints, so they must reload as ints. Values go through
        // Convert.ToInt32, so their reloaded boxed type does not matter.
        Dictionary<object, object> d = SaveData.GetDictionary("d");
        Assert.Equal(2, d.Count);
        Assert.Equal(2, Convert.ToInt32(d[13003]));
        Assert.Equal(0, Convert.ToInt32(d[15001]));
    }

    [Fact]
    public void SaveDataAnswersEmptyForWhatWasNeverSaved()
    {
        // A missing key gives the empty value of its kind: 0, false, the empty string, or an empty
        // array or dictionary.
        Assert.Equal(0, SaveData.GetInt("x"));
        Assert.False(SaveData.GetBool("x"));
        Assert.Equal(string.Empty, SaveData.GetString("x"));
        Assert.Empty(SaveData.GetIntArray("x"));
        Assert.Empty(SaveData.GetDictionary("x"));
    }

    // ---- TimerManager ----

    static void Frames(int count, float dt = 0.1f)
    {
        for (int i = 0; i < count; i++) Engine.Tick(dt);
    }

    [Fact]
    public void OnceTimerFiresAfterItsSecondsOnly()
    {
        int fired = 0;
        int id = TimerManager.CreateTimerEvent(() => fired++, 1f, false);

        // Nine ticks are 0.9 s, so the timer is not yet due, and the remaining time is expected to
        // read 1.
        Frames(9);
        Assert.Equal(0, fired);
        Assert.Equal(1, TimerManager.GetRunTimerEvent(id));
        // Two ticks reach 1.1 s, clear of the 1.0 boundary that summed 0.1f steps may land either
        // side of. A finished once-timer reads -1 and fires no more.
        Frames(2);
        Assert.Equal(1, fired);
        Assert.Equal(-1, TimerManager.GetRunTimerEvent(id));
        Frames(20);
        Assert.Equal(1, fired);
    }

    [Fact]
    public void RepeatingTimerFiresEachIntervalUntilRemoved()
    {
        int fired = 0;
        int id = TimerManager.CreateTimerEvent(() => fired++, 0.5f, true);

        // 26 ticks are 2.6 s, so a 0.5 s repeat fires at 0.5, 1.0, 1.5, 2.0 and 2.5: five times.
        Frames(26);
        Assert.Equal(5, fired);
        TimerManager.RemoveTimerEvent(id);
        Frames(20);
        Assert.Equal(5, fired);
        Assert.Equal(-1, TimerManager.GetRunTimerEvent(id));
    }

    [Fact]
    public void ModifiedTimerRunsForItsNewSecondsAndStopsWithTheGameClock()
    {
        int fired = 0;
        int id = TimerManager.CreateTimerEvent(() => fired++, 2, false);
        Frames(10);
        Assert.Equal(1, TimerManager.GetRunTimerEvent(id));

        // After 1 s of 2 the remaining time is 1. ModifyTimerEvent sets the new remaining seconds,
        // so 1 + 3 reads back as 4.
        TimerManager.ModifyTimerEvent(id, TimerManager.GetRunTimerEvent(id) + 3);
        Assert.Equal(4, TimerManager.GetRunTimerEvent(id));
        // At timeScale 0 the 60 ticks advance nothing, because the timer counts scaled game time.
        Time.timeScale = 0;
        Frames(60);
        Assert.Equal(0, fired);
        Time.timeScale = 1;
        Frames(39);
        Assert.Equal(0, fired);
        Frames(2);
        Assert.Equal(1, fired);
    }

    [Fact]
    public void TimerRemovedInsideItsOwnCallbackDoesNotBreakOthers()
    {
        int a = 0, b = 0, idA = 0;
        // The closure captures idA, so the callback reads the id assigned after CreateTimerEvent
        // returns. On its first firing, A removes itself while the timers are being run.
        idA = TimerManager.CreateTimerEvent(() => { a++; TimerManager.RemoveTimerEvent(idA); }, 0.2f, true);
        TimerManager.CreateTimerEvent(() => b++, 0.2f, true);

        // Ten ticks are 1 s. B fires five times, at 0.2 through 1.0, while A fires only once.
        Frames(10);
        Assert.Equal(1, a);
        Assert.Equal(5, b);
    }

    // ---- MyRand ----

    [Fact]
    public void RandomIndexStaysBelowMaxAndReachesEveryValue()
    {
        HashSet<int> seen = new HashSet<int>();
        for (int i = 0; i < 2000; i++)
        {
            // The upper bound is exclusive, so (0, 3) gives only 0, 1 or 2.
            int v = MyRand.GetRandom(0, 3);
            Assert.InRange(v, 0, 2);
            seen.Add(v);
            Assert.InRange(MyRand.GetRandom(1, 5), 1, 4);
        }
        Assert.Equal(3, seen.Count);
        Assert.Equal(1, MyRand.GetRandom(1, 1));
    }

    [Fact]
    public void PercentAndWeightsKeepTheirBounds()
    {
        int[] weights = { 0, 30, 0, 70 };
        int[] hits = new int[4];
        for (int i = 0; i < 2000; i++)
        {
            // The single-int overload is a percent chance: 0 is never true and 100 always is.
            Assert.False(MyRand.GetRandom(0));
            Assert.True(MyRand.GetRandom(100));
            // The weights sum to 100. The zero-weight slots are never picked, and slot 3 with 70
            // should outnumber slot 1 with 30.
            hits[MyRand.GetRandomWeightArray(weights, 100)]++;
        }
        Assert.Equal(0, hits[0]);
        Assert.Equal(0, hits[2]);
        Assert.True(hits[1] > 0 && hits[3] > hits[1]);
    }
}
