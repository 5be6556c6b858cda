// The store (jobs 8 and 9): buying a paid ball from the ring, "no internet", restoring purchases, and
// the Purchaser's prices and answers.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests : RingTest
{
    // Job 8: the price is shown; the store answers unpaid (failure sound, the button works again);
    // once a test approves payments, the ball is opened and ads are off.
    [Fact]
    public void BuyingAPaidBall()
    {
        Launch();
        OpenShop();
        Drag(396); // BEAUTIFUL
        Assert.Equal("$2.99", TextOf("BuyBallPrice"));
        Assert.Equal("REMOVES ADS", TextOf("BuyBallRemovesAds"));

        Click("BuyBall");
        Wait(0.2f);
        Assert.Equal(new[] { "FailedToBuy" }, AudioSource.playedAtPoint);
        Assert.False(PlayerPrefs.HasKey("BEAUTIFUL"));
        Assert.True(Shown("BuyBall"));

        StubStore.ApprovePayments = true;
        Click("BuyBall");
        Wait(0.2f);
        Assert.Equal("Bought", AudioSource.playedAtPoint.Last());
        Assert.True(Saved("BEAUTIFUL", 1));
        Assert.True(Saved("AdsEnabled", 0));
        Assert.False(Shown("BuyBall"));
        Assert.Equal("YOU HAVE 6% OF THE BALLS", TextOf("SelectionTitle"));
        Click("SelectBall");
        Wait(1);
        Assert.Equal("BEAUTIFUL", Scene.ActiveBall.name);
    }

    // updateBallSelection and buyBall without prices: "no internet" on the button, which only plays
    // the failure sound and does not ask the store.
    [Fact]
    public void NoPricesShowNoInternet()
    {
        StubStore.Offline = true;
        Launch();
        OpenShop();
        Drag(396);
        Assert.Equal("BUY", TextOf("BuyBallPrice"));
        Assert.Equal("NO INTERNET", TextOf("BuyBallRemovesAds"));
        Click("BuyBall");
        Wait(0.2f);
        Assert.Equal(new[] { "FailedToBuy" }, AudioSource.playedAtPoint);
        Assert.Null(Scene.Purchaser.OnPurchaseFailedCallback);
        Assert.True(Shown("BuyBall"));
    }

    // Job 9: restoring opens the owned ball in front (and saves it) and turns ads off. The scene never
    // shows the Restore button (GameCore.Startup.cs Start and startBallSelection hide it), so its wired click runs.
    [Fact]
    public void RestorePurchases()
    {
        StubStore.MarkOwned("spin_goldy");
        Launch();
        OpenShop();
        Drag(660); // GOLDY
        Assert.True(Shown("BuyBall"));
        Scene.All.First(go => go.name == "Restore").GetComponent<Button>().onClick.Invoke();
        Wait(0.2f);
        Assert.Equal(new[] { "Bought" }, AudioSource.playedAtPoint);
        Assert.True(Saved("GOLDY", 1));
        Assert.True(Saved("AdsEnabled", 0));
        Assert.False(Shown("BuyBall"));
        Assert.True(Shown("SelectBall"));
        Assert.Equal("YOU HAVE 6% OF THE BALLS", TextOf("SelectionTitle"));
    }

    // Purchaser.OnInitialized: display price (symbol, then the invariant price), bare price and ISO code,
    // whatever the device's culture.
    [Fact]
    public void PricesFromTheStore()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Launch();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(8, GameCore.Prices.Count);
        Assert.Equal("$0.99", GameCore.Prices["spin_mrpoopie"]);
        Assert.Equal("$1.99", GameCore.Prices["spin_goldy"]);
        Assert.Equal("1.99", GameCore.PricesInts["spin_goldy"]);
        Assert.Equal("USD", GameCore.Currencies["spin_goldy"]);
    }

    // Purchaser.BuyProductID: exactly one answer; failed when unpaid, for an unknown product, or while
    // the store is not ready.
    [Theory]
    [InlineData("spin_goldy", false, true, "complete spin_goldy")]
    [InlineData("spin_goldy", false, false, "failed spin_goldy")]
    [InlineData("spin_nothing", false, true, "failed spin_nothing")]
    [InlineData("spin_goldy", true, true, "failed spin_goldy")]
    public void PurchaserAnswers(string product, bool offline, bool approve, string answer)
    {
        StubStore.Offline = offline;
        Launch();
        StubStore.ApprovePayments = approve;
        var answers = new List<string>();
        Scene.Purchaser.OnPurchaseCompleteCallback = id => answers.Add("complete " + id);
        Scene.Purchaser.OnPurchaseFailedCallback = id => answers.Add("failed " + id);
        Scene.Purchaser.BuyProductID(product);
        Wait(0.1f);
        Assert.Equal(new[] { answer }, answers);
    }
}
