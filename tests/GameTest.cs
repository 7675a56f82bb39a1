using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Start;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One engine, one set of servers: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game for each test: its own save folder, the start program's scenes, frames on the real loop.</summary>
public abstract class GameTest : IDisposable
{
    protected static readonly Servers Servers = Servers.Current ?? Servers.Start();
    protected readonly string Save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> Errors = new List<string>();
    protected readonly List<string> Logs = new List<string>();

    protected GameTest()
    {
        Debug.Writer = TextWriter.Null;
        Application.logMessageReceived += OnLog;
        Servers.Game.Version = "1.0";
        Servers.Location.Province = "北京市";
        lock (Servers.Game.Requests) Servers.Game.Requests.Clear();
        Start.Scenes.ServerHost = Start.Servers.Host;
        Start.Scenes.PassTutorial = false;
        Host.Setup(Save);
    }

    void OnLog(string message, string stack, LogType type)
    {
        Logs.Add(message);
        if (type == LogType.Exception) Errors.Add(message + "\n" + stack);
    }

    public virtual void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Engine.Reset();
        try { Directory.Delete(Save, true); } catch (IOException) { }
    }

    /// <summary>Frames of 1/30 s until the condition holds, for the game time given and at least 5 s of the clock
    /// (the clock runs a little between frames, so that the servers' replies can arrive).</summary>
    protected bool Until(Func<bool> condition, float seconds = 10)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        for (float t = 0; t < seconds || clock.ElapsedMilliseconds < 5000; t += 1f / 30)
        {
            if (condition()) return true;
            Engine.Tick(1f / 30);
            Thread.Sleep(1);
        }
        return condition();
    }
    protected void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 1f / 30) Engine.Tick(1f / 30);
    }

    /// <summary>Starts the game as a player does and waits on the main menu's title screen.</summary>
    protected void BootToTitle()
    {
        Host.Boot();
        WaitForTitle();
    }
    /// <summary>Quits and starts the game again on the same saves.</summary>
    protected void RestartToTitle()
    {
        Host.Restart();
        WaitForTitle();
    }
    void WaitForTitle()
    {
        Assert.True(Until(() => Scene == "GameStart" && Pad_GameStart.Instance != null));
    }

    /// <summary>Boots, then taps the start button and waits for the menu.</summary>
    protected void BootToMenu()
    {
        BootToTitle();
        Click(GameObject.Find("GameStartButton"));
        Assert.True(Until(() => GameStartScripts.isMoveOne, 10));
    }

    protected static PlayerManager Team => PlayerManager.instance;
    protected static CharacterInfos[] Heroes => Team.teamInfo.teamCharacterInfo;
    protected static PlayerData Player => PlayerData.GetInstance();
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameObject Find(Component pad, string path) => pad.transform.Find(path).gameObject;
    protected static string Hud(string path) => Pad_GamePlay.Instance.transform.Find(path).GetComponent<Text>().text;

    /// <summary>From the menu into the Running scene: the tutorial passed, the team's three heroes hatched at the level.</summary>
    protected void StartRun(int level = 1)
    {
        Start.Scenes.PassTutorial = true;
        foreach (int id in new[] { 20001, 20002, 20003 }) PlayerPrefs.SetInt(id + "level", level);
        BootToMenu();
        Assert.True(Until(() => GameAttribute.gameAttribute.packageIndex == 0));
        Click(Pad_GameStart.Instance.MapleStory.gameObject);
        Click(Find(Pad<Pad_Prewarprops>(), "StartButton"));
        Assert.True(Until(() => Scene == "Running" && PlayerManager.instance != null, 20));
    }

    /// <summary>A channel that charges: only tests put it in (SDKManager.billing).</summary>
    protected class PaidBilling : ChannelBilling
    {
        public override void Pay(string productId, int price, string orderId, Action<bool> done) => done(true);
    }

    protected static void Click(GameObject go) => ExecuteEvents.Click(go);
    protected static T Pad<T>() where T : PadBase => (T)UIManager.Instance.GetPad(typeof(T).Name);
    protected void NoExceptions() => Assert.True(Errors.Count == 0, string.Join("\n\n", Errors));
}
