// Job 13: the like-page button, the mute toggle, the like-the-game poll (GameCore.SelectionColorsAndResurrection.cs
// resurrectAfterSeconds, LikeTheGamePoll); job 15: the speech bubbles (GameCore.BubblesShareAndMenu.cs); job 16: quit
// (GameCore.Startup.cs OnApplicationQuit).
using System.Reflection;
using IAPC.Android.Core;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    // A tap; the ball left alone dies.
    static void Round(float after)
    {
        TapAndDie();
        Wait(after);
    }

    [Fact]
    public void LikePageMuteAndThePollAfterThe15thPlay()
    {
        Returning(15);
        Launch();
        Click("KetchFB");
        Assert.StartsWith("https://www.facebook.com/", Application.lastOpenedURL);   // no app: the web page
        AndroidJavaObject.InstalledPackages.Add("com.facebook.katana");
        Click("KetchFB");
        Assert.Equal("fb://page/000000000000000", Application.lastOpenedURL);   // the app
        Click("Speaker");
        Assert.True(AudioListener.pause);
        Click("Speaker");
        Assert.False(AudioListener.pause);

        Round(3f);
        Assert.True(Shown("LikeTheGamePoll"));
        Assert.NotEqual("TIMES PLAYED: 16", TextOf("TimesPlayed"));   // the menu waits for the answer
        Click("Yes");
        Wait(1f);
        Assert.False(Shown("LikeTheGamePoll"));
        Assert.Equal("YES", PlayerPrefs.GetString("PlayerLikesTheGame"));
        Assert.Equal("TIMES PLAYED: 16", TextOf("TimesPlayed"));
    }

    // Not on another play, and not once answered (the saved answer is kept).
    [Theory]
    [InlineData(14, null, "Undefined")]
    [InlineData(15, "YES", "YES")]
    [InlineData(15, "NO", "NO")]
    public void NoPollOnOtherPlaysOrOnceAnswered(int played, string saved, string kept)
    {
        Returning(played);
        if (saved != null) PlayerPrefs.SetString("PlayerLikesTheGame", saved);
        Launch();
        Round(3f);
        Assert.False(Shown("LikeTheGamePoll"));
        Assert.Equal("TIMES PLAYED: " + (played + 1), TextOf("TimesPlayed"));
        Assert.Equal(kept, PlayerPrefs.GetString("PlayerLikesTheGame"));
    }

    // Holding, then releasing, switches direction twice: sprays always, their sounds only unmuted.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void MutedDirectionSwitchesSpraySilently(bool muted)
    {
        Returning(20);
        Launch();
        if (muted) Click("Speaker");
        Press();
        Wait(0.2f);
        Release();
        Transform ball = Scene.Balls[0].transform;
        Assert.True(ball.Find("SprayRight").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(ball.Find("SprayLeft").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(muted ? new string[0] : new[] { "MoveLeft", "MoveRight" }, Scene.SoundManager.MoveDirSwitch.played);
    }

    [Fact]
    public void ANewBallFromTheGiftSaysItsName()
    {
        Returning(20);
        PlayerPrefs.SetInt("Bank", 1000);
        Launch();
        Round(4f);
        Click("GiftBubble");
        Wait(1.2f);
        Assert.NotEqual("REDDIE", Scene.ActiveBall.name);
        Assert.Equal("I'M " + Scene.ActiveBall.name, TextOf("SpeechBubbleText"));
        Wait(2.5f);
        Assert.False(Shown("SpeechBubble"));
    }

    // Nothing in the game starts the selection hint or puts the bubble in its rate-us state; both are
    // driven here through their own members.
    [Fact]
    public void SelectionHintThenThankYouOnTheRateUsBubble()
    {
        Launch();
        SetCore("bBallSelectionHintShown", false);
        Active.startCoShowBallSelectionHint();
        Assert.Equal("HEY! :D", TextOf("SpeechBubbleText"));
        Wait(2.4f);
        Assert.Equal("TOUCH\nME!", TextOf("SpeechBubbleText"));

        SetCore("SpeechBubbleState", "RATEUS");
        Click("SpeechBubble");
        Assert.Equal("THANK YOU!", TextOf("SpeechBubbleText"));
    }

    [Fact]
    public void QuitRestoresColourZeroAndDisposesTheStore()
    {
        PlayerPrefs.SetInt("CurrentEnvColorIndex", 3);
        IAPCross.Instance.IsDisposed = false;
        Launch();
        Assert.Equal((Color)new Color32(58, 255, 196, 255), RenderSettings.fogColor);

        EngineLoop.Quit();
        var zero = new Color(58f / 255f, 206f / 255f, 1f);
        Assert.Equal(zero, RenderSettings.fogColor);
        Assert.Equal(zero, Scene.MainCamera.backgroundColor);
        Assert.Equal((Color)new Color32(0, 20, 154, 255), Active.StructureMat.color);
        Assert.Equal(zero, ((Material)Scene.Reddie.GetType().GetField("HoleMaterial", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Scene.Reddie)).GetColor("_OutlineColor"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentEnvColorIndex"));
        Assert.True(IAPCross.Instance.IsDisposed);
    }
}
