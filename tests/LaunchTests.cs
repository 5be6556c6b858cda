// Job 1 (launch), with the rules it rests on: the device language, the saved ball, sign-in, the day streak.
using System;
using System.Globalization;
using Heyzap;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
using Xunit;

public class LaunchTests : GameTest
{
    void LaunchIn(string culture, float seconds = 3f)
    {
        CultureInfo before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        try { Launch(seconds: seconds); }
        finally { CultureInfo.CurrentCulture = before; }
    }

    // GameCore.Startup Start (loading, language, sign-in), prepareForMainMenuOnStart; GameCore.IntroAndUpdate showMainMenuOnStart.
    [Fact]
    public void LaunchShowsSavedProgressInTheDeviceLanguageAndOpensInputAfterTheIntro()
    {
        PlayerPrefs.SetInt("Bank", 1234);
        PlayerPrefs.SetInt("BestScoreValue", 42);
        PlayerPrefs.SetInt("TimesPlayedValue", 20);
        PlayerPrefs.SetInt("bTutorialHasBeenShown", 1);
        PlayerPrefs.SetInt("SLIMEY", 1);
        PlayerPrefs.SetString("Awards", "t" + new string('f', 15));
        PlayerPrefs.SetInt("UncheckedAwards", 2);
        PlayerPrefs.SetInt("CurrentEnvColorIndex", 3);
        LaunchIn("fr-FR", 1f);

        Assert.False(Shown("TapToStart")); // the intro plays, input is closed
        Assert.True(Scene.Find("Logo").GetComponent<Text>().color.a < 0.5f);
        Press(360, 300);
        Release();
        Assert.False(Shown("ScoreCounter"));

        Wait(2f);
        Assert.Equal("TOUCHE POUR JOUER", TextOf("TapToStart"));
        Assert.Equal("PARTIES : 20", TextOf("TimesPlayed"));
        Assert.Equal(1f, Scene.Find("Logo").GetComponent<Text>().color.a);
        Assert.Equal("1234", TextOf("CoinCounter"));
        Assert.Equal("42", TextOf("BestScoreValue"));
        Assert.Equal("2", TextOf("AwardsBadgeCount"));
        Assert.Equal((Color)new Color32(58, 255, 196, 255), Scene.MainCamera.backgroundColor);
        bool[] open = Core<bool[]>("BallsOpen"), awards = Core<bool[]>("Achievements");
        Assert.True(open[0] && open[1] && !open[2]);
        Assert.True(awards[0] && !awards[1]);
        Assert.True(HeyzapAds.IsStarted && HZIncentivizedAd.IsAvailable() && HZInterstitialAd.IsAvailable());
        Assert.True(Social.localUser.authenticated);

        Press(360, 300);
        Assert.True(Shown("ScoreCounter"));
    }

    // GameCore.Startup Start: "pt_BR" goes to SetToBrazillianPortugese; a language without texts falls back to English.
    [Theory]
    [InlineData("pt-BR", "TOQUE PARA COMEÇAR")]
    [InlineData("de-DE", "TAP TO START")]
    public void TextsFollowTheDeviceLanguage(string culture, string tapToStart)
    {
        LaunchIn(culture);
        Assert.Equal(tapToStart, TextOf("TapToStart"));
    }

    // GameCore.Startup Start: a saved ball that is open becomes the active one (continueStart deferred to its
    // Start); a locked one falls back to REDDIE.
    [Theory]
    [InlineData(1, "GUMMY")]
    [InlineData(0, "REDDIE")]
    public void SavedBallIsActiveIfOpen(int open, string active)
    {
        PlayerPrefs.SetInt("SelectedBall", 5);
        PlayerPrefs.SetInt("GUMMY", open);
        Launch();
        Assert.Equal(active, Scene.ActiveBall.name);
        Assert.True(Shown("TapToStart"));
    }

    // GameCore.Startup Start: a refused sign-in saves SocialModule 0, and with 0 saved no sign-in is tried.
    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void SignInRefusedOrSwitchedOff(bool refuse, int savedModule)
    {
        PlayerPrefs.SetInt("SocialModule", savedModule);
        LocalPlayer.RefuseSignIn = refuse;
        Launch();
        Assert.False(Social.localUser.authenticated);
        Assert.Equal(0, PlayerPrefs.GetInt("SocialModule", -1));
    }
}
