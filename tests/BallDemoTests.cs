// The paid-ball demo (job 10): the try offer after the due death, the attempts, the buy offers and the
// last chance.
using System.Collections;
using UnityEngine;
using Xunit;

public class BallDemoTests : RingTest
{
    // Saved progress in the middle of a demo of SPECTRA (23), GRAPE (3) being the ball before it.
    static void InDemo(int attempts)
    {
        Returning(9);
        PlayerPrefs.SetInt("UsingPaidBallDemo", 1);
        PlayerPrefs.SetInt("DemoBallIndex", 23);
        PlayerPrefs.SetInt("PaidBallAttempts", attempts);
        PlayerPrefs.SetInt("SelectedBall", 23);
        PlayerPrefs.SetInt("PrePaidBallIndex", 3);
        PlayerPrefs.SetInt("GRAPE", 1);
    }

    // Job 10: the death on play 8 offers a paid ball to try; trying it plays with it for 4 attempts.
    [Fact]
    public void TryingThePaidBallOfferedAfterTheDueDeath()
    {
        Returning(8);
        Launch();
        Die();
        int ball = BallDemo.BallIndex;
        Assert.InRange(ball, 20, 27);
        Assert.Equal("I'M " + GameCore.BallNames[ball], TextOf("BallDemo"));
        Assert.Equal("4 ATTEMPTS", TextOf("TryAttempts"));
        Assert.False(Shown("Shop"));
        Wait(0.5f);
        Click("BallDemo/Try");
        Wait(1.5f);
        Assert.Equal(GameCore.BallNames[ball], Scene.ActiveBall.name);
        Assert.True(Saved("SelectedBall", ball));
        Assert.True(Saved("PaidBallAttempts", 4));
        Assert.True(Saved("UsingPaidBallDemo", 1));
        Assert.True(Saved("DemoBallIndex", ball));
        Assert.False(Saved("REDDIE", 1));
        Assert.True(Shown("Shop")); // the menu is back
    }

    // BallDemo.show: the one paid ball still closed is offered again, even right after its last offer.
    [Fact]
    public void TheLastClosedPaidBallIsOfferedAgain()
    {
        Returning(8);
        for (int i = 20; i < 28; i++)
            if (i != 23) PlayerPrefs.SetInt(GameCore.BallNames[i], 1);
        Launch();
        BallDemo.BallIndex = 23;   // offered last time
        Die();
        Assert.Equal(23, BallDemo.BallIndex);
        Assert.Equal("I'M SPECTRA", TextOf("BallDemo"));
    }

    // BallDemo.cancel: refusing the offer keeps the ball and grants no attempts.
    [Fact]
    public void CancellingTheOfferKeepsTheBall()
    {
        Returning(8);
        Launch();
        Die();
        Wait(0.5f);
        Click("BallDemo/Cancel");
        Wait(1.5f);
        Assert.Equal("REDDIE", Scene.ActiveBall.name);
        Assert.False(Saved("UsingPaidBallDemo", 1));
        Assert.Equal("PaidBallRejected", Scene.SoundManager.PaidBallRejected.played[^1]);
        Assert.True(Shown("Shop")); // the menu is back
    }

    // resurrectAfterSeconds: the try offer is due where (plays + 12) % 20 == 0 and no demo runs; during
    // a demo each death spends an attempt and the buy offer comes when the attempts left are even.
    [Theory]
    [InlineData(8, 0, "BallDemo")]
    [InlineData(18, 0, null)]
    [InlineData(18, 3, "BallDemoBuy")]
    [InlineData(8, 2, null)]
    public void WhenAnOfferIsDue(int plays, int attempts, string offer)
    {
        if (attempts > 0)
            InDemo(attempts);
        Returning(plays);
        Launch();
        Die();
        Assert.Equal(offer == "BallDemo", Shown("BallDemo/Try"));
        Assert.Equal(offer == "BallDemoBuy", Shown("BallDemoBuy/Buy"));
        if (attempts > 0)
            Assert.True(Saved("PaidBallAttempts", attempts - 1));
        if (offer == "BallDemoBuy")
        {
            Assert.Equal("BUY IT NOW", TextOf("BallDemoBuy"));
            Assert.Equal("$0.99", TextOf("BuyPrice"));
            Assert.False(Shown("LastChance"));
        }
    }

    // resurrectAfterSeconds: no offer without 2 prices or without a paid ball left to open.
    [Theory]
    [InlineData("offline", false)]
    [InlineData("one price", false)]
    [InlineData("two prices", true)]
    [InlineData("all paid balls open", false)]
    public void NoOfferWithoutPricesOrBalls(string setup, bool offered)
    {
        Returning(8);
        UnityEngine.Purchasing.StubStore.Offline = setup == "offline";
        if (setup == "all paid balls open")
            for (int i = 20; i < 28; i++)
                PlayerPrefs.SetInt(GameCore.BallNames[i], 1);
        Launch();
        if (setup.EndsWith("price") || setup.EndsWith("prices"))
            GameCore.Prices = setup == "one price"
                ? new Hashtable { { "spin_goldy", "$1.99" } }
                : new Hashtable { { "spin_goldy", "$1.99" }, { "spin_strong", "$1.99" } };
        Die();
        Assert.Equal(offered, Shown("BallDemo"));
        Assert.Equal("REDDIE", Scene.ActiveBall.name);
    }

    // BallDemoBuy: when the attempts run out, the last-chance offer ends the demo; cancelling it goes
    // back to the ball played before the demo.
    [Fact]
    public void LastChanceOfferAndBackToThePreviousBall()
    {
        InDemo(1);
        Launch();
        Assert.Equal("SPECTRA", Scene.ActiveBall.name);
        Die();
        Assert.Equal("LAST CHANCE", TextOf("LastChance"));
        Assert.Equal("GET IT NOW", TextOf("BallDemoBuy"));
        Assert.Equal("$0.99", TextOf("BuyPrice"));
        Assert.True(Saved("UsingPaidBallDemo", 0));
        Assert.True(Saved("DemoBallIndex", -1));
        Wait(0.5f);
        Click("BallDemoBuy/Cancel");
        Wait(1.5f);
        Assert.Equal("GRAPE", Scene.ActiveBall.name);
        Assert.True(Saved("SelectedBall", 3));
        Assert.False(Shown("LastChance"));
        Assert.False(Saved("SPECTRA", 1));
    }

    // stopBallSelection and updateBallSelection during a demo: the demo ball stays selectable in the
    // ring; choosing another ball leaves 1 attempt and makes that ball the one to go back to.
    [Fact]
    public void ChoosingAnotherBallDuringADemo()
    {
        InDemo(3);
        Launch();
        OpenShop();
        Drag(132); // SPECTRA's neighbour HOTTIE: to buy
        Assert.True(Shown("BuyBall"));
        Drag(-132); // SPECTRA, in its demo
        Assert.False(Shown("BuyBall"));
        Assert.True(Shown("SelectBall"));
        Assert.False(Shown("Slot23/SelectedBall/UI_Lock2"));
        Assert.True(Shown("Slot22/SelectedBall/UI_Lock2"));
        Drag(-924); // REDDIE
        Click("SelectBall");
        Wait(1);
        Assert.Equal("REDDIE", Scene.ActiveBall.name);
        Assert.True(Saved("PaidBallAttempts", 1));
        Assert.True(Saved("PrePaidBallIndex", 0));
    }
}
