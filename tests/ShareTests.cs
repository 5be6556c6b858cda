// Job 12: sharing the score (GameCore.BubblesShareAndMenu.cs onShareScoreClick, ShareAndroid); job 15: the snapshot
// preview after death (GameCore.DeathAndCollisions.cs continueResurrection, the screenshot taken in die()).
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests that play one short round and then check the death screen's share button and snapshot
/// preview: the screenshot saved as a PNG at the screen's size, the Android chooser intent wrapping
/// a SEND intent with the score text and the file, the share award counted once, and the preview's
/// animation, image, sound and timing. Each test first sets its state through PlayerPrefs and a
/// fixed random seed, then plays the round with PlayRound and steps the engine.
/// </summary>
public class ShareTests : GameTest
{
    /// <summary>
    /// The leading space keeps this apart from the question mark that ends the expected share
    /// message.
    /// </summary>
    const string Store = " https://play.google.com/store/apps/details?id=com.telbetor.spingame";

    // A returning player's round: a tap, the ball left alone dies with 10 points.
    void PlayRound(float after)
    {
        Returning(20);
        Launch();
        TapAndDie();
        Wait(after);
    }

    /// <summary>
    /// Joins four bytes, most significant first; in a PNG the 8-byte signature plus the IHDR length
    /// and type fields put the width at offset 16 and the height at 20, so bytes 00 00 02 D0 give
    /// 720.
    /// </summary>
    static int BigEndian(byte[] b, int at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];

    [Fact]
    public void ShareScoreSavesTheScreenshotAsPngAndSendsItWithTheScore()
    {
        PlayRound(3f);
        Click("ShareScore");

        string path = DataPath + "/Screenshot.png";
        byte[] png = File.ReadAllBytes(path);
        // Only the first four bytes of the PNG signature are compared.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
        Assert.Equal((720, 1280), (BigEndian(png, 16), BigEndian(png, 20)));   // the screen, from IHDR

        AndroidJavaObject chooser = AndroidJavaObject.LastStartedIntent;
        Assert.Equal("android.intent.action.CHOOSER", chooser.Action);
        var send = (AndroidJavaObject)chooser.Extras["android.intent.extra.INTENT"];
        Assert.Equal("android.intent.action.SEND", send.Action);
        Assert.Equal("image/*", send.Type);
        Assert.Equal("OMG! I scored 10 points in #Spin ! Can you beat my score?" + Store, send.Extras["android.intent.extra.TEXT"]);
        // The file travels as a file URI wrapped in its own Java object, not as a plain string.
        Assert.Equal("file://" + path, ((AndroidJavaObject)send.Extras["android.intent.extra.STREAM"]).Value);

        Assert.Equal(100, LocalPlayer.Progress["ACHIEVEMENT_ID_09"]);   // SHARE_SCORE
    }

    [Fact]
    public void SharingAgainCountsTheAwardOnce()
    {
        PlayRound(3f);
        Click("ShareScore");
        // The badge text after the first share is the baseline that the second share must leave
        // unchanged.
        string badge = TextOf("AwardsBadgeCount");
        Click("ShareScore");
        Assert.Equal(badge, TextOf("AwardsBadgeCount"));
        Assert.Equal(1, UnityEngine.Analytics.Analytics.events.Count(e => e.name == "Achievement Unlocked" && (int)e.data["ID"] == AwardsClass.SHARE_SCORE));
    }

    // No gift offer (it holds the preview back); seed 4 draws a preview (40% of deaths get one).
    void DeathWithPreview()
    {
        PlayerPrefs.SetInt("bItsFirstGiftEver", 0);
        PlayerPrefs.SetInt("TimesTillAd", 5);
        UnityEngine.Random.InitState(4);
        PlayRound(0f);
        // Steps at most 180 frames of 1/60 s (3 s) and stops at the first frame the preview shows,
        // so the later waits count from its appearance.
        for (int i = 0; i < 180 && !Shown("SnapshotPreview"); i++) EngineLoop.Step(1f / 60f);
    }

    [Fact]
    public void SnapshotPreviewPopsOutAfterDeathWithTheScreenshotThenGoes()
    {
        DeathWithPreview();
        Assert.True(Shown("SnapshotPreview"));
        Assert.Equal("Snapshot Pop Out", Scene.Find("SnapshotPreview").GetComponent<Animator>().currentState);
        RawImage image = Scene.Find("SnapshotImage").GetComponent<RawImage>();
        Assert.Equal((720, 1280), (image.texture.width, image.texture.height));
        // 720 / 1280 gives 0.5625, compared to 4 decimal places.
        Assert.Equal(720f / 1280f, image.uvRect.height, 4);
        Assert.False(Shown("SnapshotNew") || Shown("SnapshotCheck"));
        Assert.Contains("PhotoTaken", Scene.SoundManager.PhotoTaken.played);

        Wait(2.5f);
        Assert.False(Shown("SnapshotPreview"));
    }

    [Fact]
    public void PressDuringThePreviewOnlyHurriesIt()
    {
        DeathWithPreview();
        Wait(1f);                       // input is back after 0.7 s
        Press();
        // While held, the press only doubles the animator's speed.
        Assert.Equal(2f, Scene.Find("SnapshotPreview").GetComponent<Animator>().speed);
        Wait(0.2f);
        Assert.False(Shown("ScoreCounter"));   // no round
        Release();
        Wait(1.5f);                     // the preview has gone
        // Once the preview has gone, the same press starts a round.
        Press();
        Wait(0.2f);
        Assert.True(Shown("ScoreCounter"));
    }
}
