// Job 5: gift offers after a round and taking them, with the offer choice and the payouts.
using System;
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
using Xunit;

public class GiftTests : GameTest
{
    // Saved progress as "Key=value ..." over a player with 20 plays and the tutorial seen.
    static void Saved(string prefs)
    {
        Returning(20);
        foreach (string pair in prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split('=');
            if (int.TryParse(kv[1], out int n)) PlayerPrefs.SetInt(kv[0], n);
            else PlayerPrefs.SetString(kv[0], kv[1]);
        }
    }

    // Plays a round (the ball left alone) until the menu is back after death; the draws after death
    // (track, colour, chance of a gift) come from the given seed.
    void Round(int seed = 1)
    {
        Press();
        Release();
        for (int i = 0; i < 1200 && !Core<bool>("Dead"); i++)
            Wait(1f / 60f);
        UnityEngine.Random.InitState(seed);
        for (int i = 0; i < 300 && !Shown("TapToStart"); i++)
            Wait(1f / 60f);
        Assert.True(Shown("TapToStart"));
    }

    Image Icon => Scene.Find("GiftSpinner").GetComponent<Image>();

    // The typing label, watched for 4 s: it types both words letter by letter, and nothing else.
    void Types(string first, string second)
    {
        var texts = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 240; i++, Wait(1f / 60f))
            texts.Add(TextOf("GiftLabel"));
        Assert.Contains(first.Substring(0, 2), texts); // letter by letter
        Assert.Contains(first, texts);
        Assert.Contains(second, texts);
        Assert.All(texts, t => Assert.True(first.StartsWith(t) || second.StartsWith(t), t));
    }

    // GameCore.DeathAndCollisions continueResurrection (free gift branch), GameCore.GiftsAndTutorial offerGift/onGiftClick,
    // GiftBubbleLabelAnimator, GiftColorSwitcher.
    [Fact]
    public void FirstFreeGiftIsOfferedAfterARoundAndPays1000()
    {
        Saved("Bank=40 TimesTillAd=2");
        Launch();
        Round();
        Assert.True(Shown("GiftBubble"));
        Assert.Null(Icon.overrideSprite); // the free gift's own icon, in the structure colour
        Assert.Equal(Core<Color[]>("StructureColors")[Core<int>("CurrentEnvColorIndex")], Icon.color);
        Types("FREE", "GIFT");

        Click("GiftBubble");
        Assert.Equal("+1000", TextOf("GiftLabel"));
        Wait(3.5f);
        Assert.Equal("1040", TextOf("CoinCounter"));
        Assert.False(Shown("GiftBubble"));
        Assert.Equal(1040, PlayerPrefs.GetInt("Bank"));
        Assert.Equal(0, PlayerPrefs.GetInt("bItsFirstGiftEver", 1));
        Assert.Equal(1, PlayerPrefs.GetInt("Stat_AmountOfGiftsReceived"));
    }

    // GameCore.DeathAndCollisions continueResurrection (buy-ball branch), GameCore.GiftsAndTutorial openNewBall, GameCore.BubblesShareAndMenu showBallName.
    [Fact]
    public void With1000CoinsANewBallIsOpenedAndMadeActive()
    {
        Saved("Bank=1000");
        Launch();
        Round();
        Assert.Equal("NewBallIcon", Icon.overrideSprite.name);
        Types("NEW", "BALL");

        Click("GiftBubble");
        Assert.Equal("WOW!", TextOf("GiftLabel"));
        Wait(2f);
        int index = PlayerPrefs.GetInt("SelectedBall");
        string name = GameCore.BallNames[index];
        Assert.InRange(index, 1, 19);
        Assert.Equal(1, PlayerPrefs.GetInt(name));
        Assert.Equal(name, Scene.ActiveBall.name);
        Assert.Equal("I'M " + name, TextOf("SpeechBubbleText"));
        Assert.Equal("0", TextOf("CoinCounter"));
        Assert.Equal(0, PlayerPrefs.GetInt("Bank"));
        Assert.True(Shown("TapToStart"));
    }

    // GameCore.DeathAndCollisions continueResurrection: which offer follows a round (the seed sets the chance draw:
    // 43.3 with seed 1, 18.1 with 3, 5.4 with 4). Icons from GiftColorSwitcher.updateSkin.
    [Theory]
    [InlineData("", 1, "VideoAds", "")]                                     // video ready, countdown at 0
    [InlineData("bRefusedWatchingVideo=1", 1, "free", "interstitial")]      // refused video: an interstitial, then the first gift
    [InlineData("TimesTillAd=2 bItsFirstGiftEver=0 PlayerLikesTheGame=YES TimesPlayedValue=19", 1, "RateUsIcon", "")]
    [InlineData("TimesTillAd=2 bItsFirstGiftEver=0 PlayerLikesTheGame=YES TimesPlayedValue=19", 4, "free", "")] // 8% chance first
    [InlineData("TimesTillAd=2 bItsFirstGiftEver=0 PlayerLikesTheGame=NO", 3, null, "")]
    [InlineData("TimesTillAd=2 bItsFirstGiftEver=0 TimesVideoNotAvailable=2", 3, "free", "")]   // 3rd round without video: 20%
    [InlineData("Bank=1000 TimesPlayedValue=1", 1, "NewBallIcon", "")]      // a new ball needs only the coins
    [InlineData("TimesPlayedValue=1", 1, null, "")]                         // no gift before the 3rd play
    public void OfferAfterARound(string prefs, int seed, string icon, string ads)
    {
        Saved(prefs);
        Launch();
        Round(seed);
        Assert.Equal(icon != null, Shown("GiftBubble"));
        if (icon != null)
            Assert.Equal(icon, Icon.overrideSprite?.name ?? "free");
        Assert.Equal(ads, string.Join(",", HeyzapAds.ShownAds));
    }

    // GameCore.GiftsAndTutorial onGiftClick: first non-video gift 1000, rate-us 500 (and the store page), later free
    // gifts 50 or 75, video 100 to 300 (an ad shown, the first-gift flag kept).
    [Theory]
    [InlineData(2, 1, "1000")]
    [InlineData(2, 0, "50 75")]
    [InlineData(3, 1, "500")]
    [InlineData(1, 1, "100 150 200 250 300")]
    public void GiftPayouts(int token, int firstGift, string bonuses)
    {
        Saved("Bank=40 bItsFirstGiftEver=" + firstGift);
        Launch();
        Call(Active, "offerGift", token);
        Wait(0.1f);
        Click("GiftBubble");
        string label = TextOf("GiftLabel");
        Assert.StartsWith("+", label);
        int bonus = int.Parse(label.Substring(1));
        Assert.Contains(bonus.ToString(), bonuses.Split(' '));
        Wait(3.5f);
        Assert.Equal((40 + bonus).ToString(), TextOf("CoinCounter"));
        Assert.Equal(token == 1 ? 1 : 0, PlayerPrefs.GetInt("bItsFirstGiftEver"));
        Assert.Equal(40 + bonus, PlayerPrefs.GetInt("Bank"));
        if (token == 1)
            Assert.Equal(new[] { "incentivized" }, HeyzapAds.ShownAds);
        Assert.Equal(token == 3 ? "market://details?id=com.telbetor.spingame" : null, Application.lastOpenedURL);
        Assert.Equal(token == 3 ? 1 : 0, PlayerPrefs.GetInt("bRateUsHasBeenClicked"));
    }

    // GameCore.GiftsAndTutorial openNewBall: the ball comes from the locked free balls; the last one reports the
    // all-free-balls award; the bank keeps what is over 1000.
    [Fact]
    public void NewBallIsTheLockedOneAndTheLastReportsTheAward()
    {
        Saved("Bank=1500");
        for (int i = 1; i < 19; i++)
            PlayerPrefs.SetInt(GameCore.BallNames[i], 1);
        Launch();
        Round();
        Click("GiftBubble");
        Wait(2f);
        Assert.Equal("DIRT", Scene.ActiveBall.name);
        Assert.Equal(1, PlayerPrefs.GetInt("DIRT"));
        Assert.Equal(500, PlayerPrefs.GetInt("Bank"));
        Assert.True(LocalPlayer.Progress.ContainsKey("ACHIEVEMENT_ID_11")); // P_W_EACH_OF_FREE_BALLS
    }
}
