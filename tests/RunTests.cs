using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

public class RunTests : GameTest
{
    readonly ITestOutputHelper o;
    public RunTests(ITestOutputHelper o) { this.o = o; }

    void StartRun()
    {
        Start.Scenes.PassTutorial = true;
        foreach (int id in new[] { 20001, 20002, 20003 }) PlayerPrefs.SetInt(id + "level", 1);
        BootToMenu();
        Click(Pad_GameStart.Instance.MapleStory.gameObject);
        Click(Pad<Pad_Prewarprops>().transform.Find("StartButton").gameObject);
        Assert.True(Until(() => SceneManager.GetActiveScene().name == "Running" && PlayerManager.instance != null, 20));
    }

    [Fact]
    public void Scratch()
    {
        StartRun();
        PlayerManager pm = PlayerManager.instance;
        var eng = typeof(Engine);
        var beh = (System.Collections.IList)eng.GetField("s_behaviours", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Static).GetValue(null);
        var all = eng.GetMethod("AllObjects", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Static);
        for (int i = 0; i < 8; i++)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            Run(1);
            var objs = ((System.Collections.Generic.IEnumerable<GameObject>)all.Invoke(null, new object[] { false })).ToList();
            o.WriteLine($"ms={sw.ElapsedMilliseconds} beh={beh.Count} objs={objs.Count} cols={objs.Sum(g => g.GetComponents<Collider>().Length)} bullets={GlobalData.s_bulletArray.Count} " + string.Join(",", objs.GroupBy(g => g.name).OrderByDescending(g => g.Count()).Take(6).Select(g => g.Key + ":" + g.Count())));
            o.WriteLine($"t={Time.time:F1} pos={pm.transform.position} dist={GlobalData.Distance:F0} coin={GlobalData.Coin} roads={InfiniteObjectGenerator.instance.RoadsPool.Sum(p => p.Value.Count)} hp={string.Join(",", pm.teamInfo.teamCharacterInfo.Select(c => c?.GetHp()))} stop={pm.isStopMove}");
        }
        foreach (var l in Logs.Distinct().Take(60)) o.WriteLine(l);
        foreach (var e in Errors.Take(5)) o.WriteLine("ERR " + e);
    }
}
