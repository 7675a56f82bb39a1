/*
 * Boots the game to its title screen and checks the title animation and menu, the version-update
 * pad, and the gift-pack index chosen by province. Each test sets its inputs on Servers,
 * Start.Scenes or the current culture before BootToTitle, so boot reads them. It then steps frames
 * with Run or Until, clicks objects, and asserts on scene objects, music and logged lines. Every
 * test ends with NoExceptions.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GameEvent;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 1-3: boot and title screen, version check and update, gift-pack index by province.
public class BootTests : GameTest
{
    /// <summary>
    /// The clip name on the AudioManager's first AudioSource stands for the music now playing.
    /// </summary>
    static string Music => AudioManager.Instance.GetComponents<AudioSource>()[0].clip.name;

    [Fact]
    public void TitlePulsesThenAClickFadesItAndSlidesTheMenuIn()
    {
        BootToTitle();
        Assert.Equal(5, DataBase.Instance.HeroDatas.Length);
        Assert.Equal("music_fengmian", Music);
        GameStartScripts title = Object.FindObjectOfType<GameStartScripts>();
        Transform play = title.canvasGameobject.Find("Pad_GameStart/Icon_Play");
        Run(0.1f);
        // After 0.1 s the first title image has grown past 1.05 in scale, while the play icon
        // still waits off to the side at x 1080.
        Assert.True(title.start_image_array[0].rectTransform.localScale.x > 1.05f);
        Assert.Equal(1080, play.localPosition.x, 1);

        Click(GameObject.Find("GameStartButton"));
        Assert.True(Until(() => GameStartScripts.isMoveOne, 10));
        Assert.True(title.tilteImage.color.a <= 0);
        Assert.Equal("music_zhujiemian", Music);
        Run(2);
        Assert.Equal(0, play.localPosition.x, 1);

        // A later return to the menu skips the title.
        SceneManager.LoadScene("GameStart");
        Run(0.5f);
        Assert.False(Object.FindObjectOfType<GameStartScripts>());
        Assert.Equal("music_zhujiemian", Music);

        // Two restarts later, downloads still have one listener.
        RestartToTitle();
        RestartToTitle();
        // Reads EventDispatcher's private static listener table by reflection; after three boots,
        // the ADD_DOWNLOAD_FILE delegate must hold exactly one target.
        var listeners = (Dictionary<string, System.Delegate>)typeof(EventDispatcher).GetField("s_listeners", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.Single(listeners[EventConst.ADD_DOWNLOAD_FILE].GetInvocationList());
        NoExceptions();
    }

    [Fact]
    public void ANewerServerVersionOpensTheUpdatePadWhoseButtonsDownloadOrQuit()
    {
        // Set before boot so the version check sees 1.3, newer than the client.
        Servers.Game.Version = "1.3";
        BootToTitle();
        Pad_VersionUpdate pad = Pad<Pad_VersionUpdate>();
        Assert.True(Until(() => pad.IsShow()));
        Assert.Equal("最新版本：1.3", pad.newVersion.text);

        Click(pad.btn_Update.gameObject);
        Assert.True(pad.updatingWindow.activeSelf);
        Assert.True(pad.overText.gameObject.activeSelf);

        Click(pad.btn_Cancel.gameObject);
        Assert.True(Engine.QuitRequested);
        NoExceptions();
    }

    [Theory]
    [InlineData("127.0.0.1", "1.0", "")]
    [InlineData("127.0.0.2", "1.0", "")]        // nothing listens there
    [InlineData("127.0.0.1", "0.95", "de-DE")]  // older, on a device whose decimal mark is a comma
    public void AnEqualOrOlderVersionOrNoServerOpensNothing(string serverHost, string version, string culture)
    {
        Start.Scenes.ServerHost = serverHost;
        Servers.Game.Version = version;
        // An empty name selects the invariant culture; de-DE writes decimals with a comma, so a
        // culture-bound parse of "0.95" would go astray.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        BootToTitle();
        // Waits for a line naming WhenRetCheckVersion or msgid:1004, then runs one more second, so
        // that a late reaction would still show before the asserts that no pad opened and no quit
        // was asked.
        Assert.True(Until(() => Logs.Any(l => l.Contains("WhenRetCheckVersion") || l.Contains("msgid:1004"))));
        Run(1);
        Assert.False(Pad<Pad_VersionUpdate>().IsShow());
        Assert.False(Engine.QuitRequested);
        NoExceptions();
    }

    [Theory]
    [InlineData("广东省", 2)]
    [InlineData("火星", 3)]      // unknown: the default
    public void TheLocatedProvinceChoosesTheGiftPackIndex(string province, int index)
    {
        Servers.Location.Province = province;
        BootToTitle();
        Assert.True(Until(() => Logs.Any(l => l.StartsWith("package_index"))));
        // The same index must reach both the global attributes and the gift-pack pad.
        Assert.Equal(index, GameAttribute.gameAttribute.packageIndex);
        Assert.Equal(index, Pad<Pad_Package>().packageIndex);
        NoExceptions();
    }
}
