// Job 14: the contest (ContestTime.Awake fetching the end, GameCore.Startup.cs Start setting ShowingContest,
// GameCore.DeathAndCollisions.cs continueResurrection showing the offer, ContestButtonTweener, ContestPage, Countdown).
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks that a good contest answer brings the offer after a death, with its page and countdown,
/// and that a missing or bad answer brings no offer.
/// </summary>
public class ContestTests : GameTest
{
    /// <summary>
    /// Set only by Serve; null when a test uses NoContest or ContestServer.
    /// </summary>
    HttpListener bad;

    /// <summary>
    /// A returning player with 20 plays launches against url and dies; the 2 s wait lets the menu
    /// bring up its offer.
    /// </summary>
    void DeathAfterLaunch(string url)
    {
        Returning(20);
        Launch(url);
        TapAndDie();
        Wait(2f);
    }

    [Fact]
    public void OfferAfterDeathOpensThePageWithTheCountdownAndCloseGoesBack()
    {
        DeathAfterLaunch(ContestServer.Start(7));
        Assert.True(Shown("ContestOffer"));
        Assert.Equal("Appears", Scene.Find("ContestOffer").GetComponent<Animator>().currentState);
        Assert.False(Shown("Help"));

        Click("ContestOffer");
        Wait(0.5f);
        Assert.True(Shown("ContestPage") && Shown("Dollars"));
        Assert.False(Shown("Logo"));
        Assert.Equal("6 Days", TextOf("CountdownDays"));   // 7 days less the seconds played
        Assert.StartsWith("23:59:", TextOf("CountdownTime"));

        Click("Close");
        Assert.False(Shown("ContestPage"));
        Assert.True(Shown("Logo") && Shown("Help"));
    }

    // No server, or one that answers something else than {"end":"<date>"}: no contest.
    [Theory]
    [InlineData(null, 0)]
    [InlineData("{\"end\":\"soon\"}", 200)]
    [InlineData("<html>busy</html>", 200)]
    [InlineData("{\"end\":\"2030-01-01T00:00:00Z\"}", 500)]
    public void NoContestWithoutAGoodAnswer(string body, int status)
    {
        // A null body means the address where nothing answers, so the failed-connection case is
        // tested too.
        DeathAfterLaunch(body == null ? NoContest : Serve(body, status));
        Assert.False(ContestTime.IsConnected());
        Assert.False(Shown("ContestOffer"));
        Assert.True(Shown("Help"));
    }

    // A local server answering every request with that body and status.
    string Serve(string body, int status)
    {
        // Port 0 lets the system pick a free port; the probe is stopped so HttpListener can bind
        // that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        bad = new HttpListener();
        bad.Prefixes.Add(url);
        bad.Start();
        // The loop keeps this local reference, so it serves this listener even if bad is set
        // again.
        HttpListener http = bad;
        Task.Run(async () =>
        {
            while (http.IsListening)
            {
                HttpListenerContext context;
                // Closing the listener makes GetContextAsync throw, which ends the loop.
                try { context = await http.GetContextAsync(); } catch (Exception) { return; }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        });
        return url;
    }

    public override void Dispose()
    {
        // Closes this test's server before the base Dispose unloads the scene and checks for
        // engine exceptions.
        bad?.Close();
        base.Dispose();
    }
}
