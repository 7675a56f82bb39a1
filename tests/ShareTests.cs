/*
 * Checks the share pad when it is opened from a run's results and from the nest's photo pad.
 * ShareSdk.Sent records every share sent, and Servers.Face records the face-detection requests.
 * ShareFromTheResults and TakeAPhoto take a test to the point where it shares or checks the photo.
 * The tests then assert on the platform, text and image sent, on the reward paid, and on the log
 * lines NetManager writes for a photo with no face.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 25-26: share, photo and face detection.
public class ShareTests : GameTest
{

    /// <summary>
    /// xUnit builds a new instance for each test, so the shares recorded are cleared before every
    /// test, and the Single() asserts see only that test's share.
    /// </summary>
    public ShareTests() { ShareSdk.Sent.Clear(); }

    /// <summary>
    /// Picks the share pad that is active in the hierarchy; Single() fails if there is none or more
    /// than one.
    /// </summary>
    static Pad_Share OpenShare() => Object.FindObjectsOfType<Pad_Share>().Single(p => p.gameObject.activeInHierarchy);

    // A run of more than three minutes, its first kills scored; its results screen opens the share pad.
    Pad_Share ShareFromTheResults()
    {
        StartRun();
        Assert.True(Until(() => GlobalData.LastScore > 0, 5));
        GlobalData.PlayTime = 200;
        Pad_Calc results = Pad_GamePlay.Instance.UI_Calc;
        results.ShowPad(true);                                 // as the run's end shows it
        Run(0.5f);
        // The share button's reward background shows only while the share reward has not been
        // taken.
        Assert.Equal(!Player.hasShareReward, Find(results.share_button, "ItemBackGround").activeSelf);
        Click(results.share_button.gameObject);
        Run(0.1f);
        return OpenShare();
    }

    [Fact]
    public void TheScoreSharePaysTheShareRewardTheFirstTime()
    {
        Pad_Share share = ShareFromTheResults();
        int coin = Player.coin, diamond = Player.diamond;
        Click(share.shareToFriend.gameObject);
        // Single() also proves exactly one share was sent.
        Assert.Equal(UMPlatform.WEIXIN, ShareSdk.Sent.Single().platform);
        Assert.Contains("达到" + GlobalData.LastScore + "分", ShareSdk.Sent.Single().text);
        Assert.True(share.ShareSuccessObj.activeSelf);
        Assert.Equal((coin + 500, diamond + 20), (Player.coin, Player.diamond));   // reward 118002
        Assert.False(Pad_GamePlay.Instance.UI_Calc.share_button.gameObject.activeSelf);
        Click(share.shareOK.gameObject);
        Run(0.1f);
        // Unity's == reports a destroyed object as null, so this asserts that OK destroyed the
        // pad.
        Assert.True(share == null);
        Assert.True(Player.hasShareReward);
        NoExceptions();
    }

    [Fact]
    public void ASecondSharePaysNothing()
    {
        Player.SetShareReward(true);                           // an earlier share took the reward
        Pad_Share share = ShareFromTheResults();
        int coin = Player.coin, diamond = Player.diamond;
        Click(share.shareToFriendCircle.gameObject);
        Assert.Equal(UMPlatform.WEIXIN_CIRCLE, ShareSdk.Sent.Single().platform);
        // ShareSuccessObj1 is the success message that pays nothing; the rewarding ShareSuccessObj
        // stays hidden.
        Assert.True(share.ShareSuccessObj1.activeSelf && !share.ShareSuccessObj.activeSelf);
        Assert.Equal((coin, diamond), (Player.coin, Player.diamond));
        NoExceptions();
    }

    // The nest's photo button, with the first hero hatched, then the shutter.
    Pad_TakePhoto TakeAPhoto()
    {
        // The key joins the hero id 20001 with "level".
        PlayerPrefs.SetInt("20001level", 1);
        BootToMenu();
        Click(Pad_GameStart.Instance.InsectNest.gameObject);
        Run(0.1f);
        Click(Pad<Pad_Nest>().btn_TakePhoto.gameObject);
        Run(0.1f);
        Pad_TakePhoto pad = Pad<Pad_TakePhoto>();
        // The pattern binds camera only when the texture is a WebCamTexture, so the assert also
        // checks that the camera feed is playing.
        Assert.True(pad.IsShow() && pad.cameraImage.texture is WebCamTexture camera && camera.isPlaying);
        Assert.Equal("model_xiaohong(Clone)", pad.modelParent.GetChild(0).name);
        Click(pad.btn_TakePhoto.gameObject);
        Run(0.1f);
        return pad;
    }

    [Fact]
    public void APhotoIsSavedSentToFaceDetectionAndShared()
    {
        // The list is cleared under the same lock it is read under below.
        lock (Servers.Face.Requests) Servers.Face.Requests.Clear();
        Pad_TakePhoto pad = TakeAPhoto();
        // The photo is written to the SDphoto folder under the save path.
        Assert.Equal(Path.Combine(Save, "SDphoto"), Path.GetDirectoryName(Pad_TakePhoto.thisSavaPath));
        Assert.True(File.Exists(Pad_TakePhoto.thisSavaPath));
        Assert.True(pad.Btn_Rephoto.gameObject.activeSelf && pad.btn_Save.gameObject.activeSelf);

        // The camera's frames are blank: the service finds no face in the photo, and NetManager says so.
        Assert.True(Until(() => Logs.Contains("未识别的脸")));
        // Exactly one request was made, to the detect path.
        lock (Servers.Face.Requests) Assert.Equal(new[] { "facepp/v3/detect" }, Servers.Face.Requests);

        int coin = Player.coin;
        Click(pad.Btn_Rephoto.gameObject);
        Run(0.1f);
        Pad_Share share = OpenShare();
        Assert.Equal(ShareKind.SHARE_PICTURE, Pad_Share.s_shareKind);
        Click(share.shareToFriend.gameObject);
        // The picture share sends the saved photo's path with empty text.
        Assert.Equal((UMPlatform.WEIXIN, "", Pad_TakePhoto.thisSavaPath), ShareSdk.Sent.Single());
        Assert.True(share.ShareSuccessObj1.activeSelf);
        Assert.Equal(coin, Player.coin);                       // a photo share pays nothing
        Click(share.shareOK1.gameObject);
        Click(pad.btn_Save.gameObject);                        // back to the camera, which has the close button
        Assert.True(pad.btn_TakePhoto.gameObject.activeSelf);
        Click(pad.btn_Close.gameObject);
        Assert.False(pad.IsShow());
        NoExceptions();
    }

    [Fact]
    public void AFailedFaceRequestCountsAsNoFace()
    {
        // detectUrl is changed before the photo is taken, so the detection request goes to the
        // missing path.
        HttpTools.detectUrl = Servers.FaceUrl.Replace("/detect", "/missing");   // the service answers 404
        TakeAPhoto();
        Assert.True(Until(() => Logs.Contains("未识别的脸")));
        // The 404 is logged, and the run still ends with the same no-face message.
        Assert.Contains("404 Not Found", Logs);
        NoExceptions();
    }
}
