// Ball selection (jobs 6 and 7): the ring of 30 opened by the shop button, dragging and snapping,
// the labels, choosing a ball, and the Twitter and Facebook balls.
using System;
using UnityEngine;
using Xunit;

/// <summary>What the ball selection, store and demo tests share: the ring, a drag, a round played to death.</summary>
public abstract class RingTest : GameTest
{
    protected void OpenShop()
    {
        Click("Shop");
        Wait(1.5f);
    }

    /// <summary>A finger drags across the ring by dx pixels (right turns it back a ball per 132 px), then lets go.</summary>
    protected static void Drag(float dx)
    {
        float x = 360;
        Press(x, 640);
        int steps = (int)Math.Ceiling(Math.Abs(dx) / 33f);
        for (int i = 0; i < steps; i++)
            Press(x += dx / steps, 640);
        Release();
        Wait(0.5f);
    }

    /// <summary>Starts a round with a tap, leaves the ball alone until it dies, then waits for what follows.</summary>
    protected static void Die()
    {
        TapAndDie();
        Wait(1.6f);
    }

    protected static bool Saved(string key, int value) => PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == value;
}

public class BallSelectionTests : RingTest
{
    // Job 6: the shop button opens the ring; the labels follow the ball in front; an open ball is chosen.
    [Fact]
    public void ChoosingAnotherOpenBallMakesItTheActiveBall()
    {
        PlayerPrefs.SetInt("Bank", 640);
        PlayerPrefs.SetInt("GRAPE", 1);
        Launch();
        OpenShop();
        Assert.Equal("YOU HAVE 6% OF THE BALLS", TextOf("SelectionTitle")); // 2 of 30, rounded down
        Assert.Equal("I'M REDDIE", TextOf("BallName"));
        Assert.True(Shown("SelectionRing"));

        Drag(-132); // SLIMEY, locked
        Assert.Equal("640/1000", TextOf("BallName"));
        Assert.False(Shown("SelectBall"));

        Drag(-264); // GRAPE, open
        Assert.Equal("I'M GRAPE", TextOf("BallName"));
        Click("SelectBall");
        Wait(1);
        Assert.Equal("GRAPE", Scene.ActiveBall.name);
        Assert.Same(Scene.ActiveBall, GameCore.ActiveBall);
        Assert.True(Saved("SelectedBall", 3));
        Assert.False(Shown("SelectionRing"));
        Assert.Equal("TAP TO START", TextOf("TapToStart"));
    }

    // onMouseDown: a second tap on the shop button during the 0.2 s press is let go; the ball is
    // pressed once and gets its size back.
    [Fact]
    public void ASecondShopTapDuringThePressIsIgnored()
    {
        Launch();
        Transform ball = Scene.Find("PlayerBall").transform;
        Vector3 size = ball.localScale;
        Click("Shop");
        Wait(0.1f);
        Click("Shop");
        Wait(1.5f);
        Assert.True(Shown("SelectionRing"));
        Assert.True(size == ball.localScale);
    }

    // Job 7: the Facebook and Twitter buttons open the pages and then balls 29 and 28.
    [Fact]
    public void FacebookAndTwitterButtonsOpenTheirPagesAndBalls()
    {
        Launch();
        OpenShop();
        Drag(132); // FACIE
        Assert.Equal("LIKE US", TextOf("FBShareLabel"));
        Click("FBShare");
        Assert.Equal("https://www.facebook.com/examplestudio", Application.lastOpenedURL);   // no app installed
        Wait(0.6f);
        Assert.True(Saved("FACIE", 1));
        Assert.False(Shown("FBShare"));
        Assert.True(Shown("SelectBall"));
        Assert.Equal("I'M FACIE", TextOf("BallName"));

        Drag(132); // TWITTIE
        Assert.Equal("FOLLOW", TextOf("TwitterLabel"));
        Click("Twitter");
        Assert.Equal("https://www.twitter.com/examplestudio", Application.lastOpenedURL);
        Wait(0.6f);
        Assert.True(Saved("TWITTIE", 1));
        Assert.False(Shown("Twitter"));
        Assert.Equal("I'M TWITTIE", TextOf("BallName"));
        Assert.Equal("YOU HAVE 10% OF THE BALLS", TextOf("SelectionTitle"));
        Click("SelectBall");
        Wait(1);
        Assert.Equal("TWITTIE", Scene.ActiveBall.name);
    }

    // updateBallSelection: on release the ring snaps to the nearest of 30 slots of 12 degrees, 354 degrees
    // and up being slot 0 again; the ball in that slot is the one selected and saved.
    [Theory]
    [InlineData(715f, 0)]  // from GUMMY's 60 degrees to 355: REDDIE, through the wrap at 360
    [InlineData(737f, 29)] // to 353
    [InlineData(-209f, 7)] // to 79
    public void TheRingSnapsToTheNearestBall(float dx, int ball)
    {
        PlayerPrefs.SetInt("SelectedBall", 5);
        PlayerPrefs.SetInt("GUMMY", 1);
        Launch();
        OpenShop();
        Drag(dx);
        float angle = Scene.Find("SelectionRing").transform.eulerAngles.z;
        Assert.Equal(ball * 12f, angle > 354f ? angle - 360f : angle, 2);
        Assert.True(Saved("SelectedBall", ball));
    }

    // updateBallSelection's labels for a locked ball: the coin progress below 1000, "???" from 1000,
    // the name and the buy button for a paid ball; the social buttons only under their own ball.
    [Theory]
    [InlineData(1000, 264f, "???", false, true, false)]
    [InlineData(999, 132f, "999/1000", false, false, true)]
    [InlineData(0, 396f, "I'M BEAUTIFUL", true, false, false)]
    public void ALockedBallsLabel(int bank, float dx, string label, bool buy, bool twitter, bool facebook)
    {
        PlayerPrefs.SetInt("Bank", bank);
        Launch();
        OpenShop();
        Drag(dx);
        Assert.Equal(label, TextOf("BallName"));
        Assert.Equal(buy, Shown("BuyBall"));
        Assert.Equal(twitter, Shown("Twitter"));
        Assert.Equal(facebook, Shown("FBShare"));
        Assert.False(Shown("SelectBall"));
        Assert.Equal(label.EndsWith("/1000"), Shown("BallNameCoinIcon"));
    }
}
