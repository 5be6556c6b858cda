// Job 2 (a round) and job 3 (new record indicator), with the rules they rest on: which start a touch
// makes, direction switches, score from distance, coins and the bank, trampolines, piece weights.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    static void Until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
            EngineLoop.Step(1f / 60f);
        Assert.True(done(), "timed out");
    }

    static bool Dead => Core<bool>("Dead");

    // GameCore.PlayAndAchievements updateInput/startAlternativeTutorial, DeathAndCollisions OnTriggerEnter/die/continueResurrection, IntroAndUpdate updateScore.
    [Fact]
    public void NewPlayersRoundCollectsBouncesDiesAndTheMenuReturnsSaved()
    {
        Launch();
        Press(360, 300);
        Assert.True(Shown("AltTutorialHint"));
        Release();
        float startZ = Active.transform.position.z;
        Wait(1.5f);
        Assert.Equal(startZ, Active.transform.position.z); // the tutorial's slow start holds the ball

        Until(() => Dead, 10);
        Assert.Equal("1", TextOf("ScoreCounter"));
        Assert.Equal("3", TextOf("CoinCounter"));
        Assert.Contains("Bounce", Scene.SoundManager.MoveDirSwitch.played); // over the trampoline, alive
        Assert.Empty(Scene.SoundManager.NewRecord.played); // no record while the best is 0

        Until(() => Shown("TapToStart"), 5);
        Assert.Equal("1", TextOf("BestScoreValue"));
        Assert.Equal("TIMES PLAYED: 1", TextOf("TimesPlayed"));
        Assert.Equal("3", TextOf("CoinCounter"));
        Assert.Equal(3, PlayerPrefs.GetInt("Bank"));
        Assert.Equal(1, PlayerPrefs.GetInt("BestScoreValue"));
        Assert.Equal(1, PlayerPrefs.GetInt("TimesPlayedValue"));
        Assert.Equal(Core<Color[]>("FogColors")[PlayerPrefs.GetInt("CurrentEnvColorIndex", -1)], Scene.MainCamera.backgroundColor);
        Wait(0.5f);
        Assert.False(Shown("WhiteScreen"));   // faded out, it lets taps through
    }

    // GameCore.IntroAndUpdate updateScore (record branch), DeathAndCollisions die (Stat_BeatenRecords) and continueResurrection (best).
    [Fact]
    public void PassingTheBestShowsTheRecordIndicator()
    {
        Returning(3, best: 3);
        Launch();
        for (int k = 0; !Shown("BestIndicator"); k++)
        {
            Assert.True(k < 60 && !Dead, "no record");
            if (k % 2 == 0) Press(); else Release(); // zigzag near the top of the tutorial track
            Wait(0.15f);
        }
        Assert.Equal("4", TextOf("ScoreCounter"));
        Assert.Equal("BEST!", TextOf("BestIndicator"));
        Assert.Equal("", TextOf("BestIndicatorGoal"));
        Assert.Equal(new[] { "NewRecord" }, Scene.SoundManager.NewRecord.played);

        Release();
        Until(() => Shown("TapToStart"), 15);
        Assert.True(PlayerPrefs.GetInt("BestScoreValue") >= 4);
        Assert.Equal(1, PlayerPrefs.GetInt("Stat_BeatenRecords"));
    }

    // GameCore.PlayAndAchievements updateInput: the alternative tutorial while (!shown || plays < 3) && best < 25, else the
    // slowed start at time scale 0.69.
    [Theory]
    [InlineData(2, 1, 0, true)]
    [InlineData(5, 0, 0, true)]
    [InlineData(5, 1, 0, false)]
    [InlineData(1, 0, 30, false)]
    public void WhichStartATouchMakes(int plays, int shown, int best, bool tutorial)
    {
        PlayerPrefs.SetInt("TimesPlayedValue", plays);
        PlayerPrefs.SetInt("bTutorialHasBeenShown", shown);
        PlayerPrefs.SetInt("BestScoreValue", best);
        Launch();
        Press(360, 700); // upper half: nothing
        Release();
        Assert.False(Shown("ScoreCounter"));
        Press(360, 300);
        Assert.Equal(tutorial, Shown("AltTutorialHint"));
        Assert.True(Shown("ScoreCounter"));
        if (!tutorial)
            Assert.Equal(0.69f, Time.timeScale, 2);
    }

    // GameCore.DeathAndCollisions onDirectionSwitch via updateInput's hold/release branches.
    [Fact]
    public void HoldingAndReleasingSwitchDirection()
    {
        Returning(20);
        Launch();
        Press();
        Wait(0.2f);
        var right = Active.transform.Find("SprayRight").GetComponent<ParticleSystem>();
        var left = Active.transform.Find("SprayLeft").GetComponent<ParticleSystem>();
        var sound = Scene.SoundManager.MoveDirSwitch;
        float angle = Active.transform.eulerAngles.z;
        Assert.True(right.isPlaying && !left.isPlaying);
        Assert.Equal(new[] { "MoveLeft" }, sound.played);
        Assert.True(angle > 0f && angle < 90f); // held: turning counter-clockwise
        Transform splashes = Scene.SplashManager.transform;
        Assert.Equal(1, Enumerable.Range(0, splashes.childCount).Count(i => splashes.GetChild(i).gameObject.activeSelf));

        Release();
        Wait(0.2f);
        Assert.True(left.isPlaying);
        Assert.Equal(new[] { "MoveLeft", "MoveRight" }, sound.played);
        Assert.True(Active.transform.eulerAngles.z < angle);
    }

    // GameCore.IntroAndUpdate updateScore: (int)(distance / 1.5); 5.9 (+ one frame's 0.035) gives 3, not 4 (rounded) or 2 (/2).
    [Fact]
    public void ScoreIsDistanceOverOnePointFiveTruncated()
    {
        Returning(20);
        Launch();
        Press();
        Release();
        SetCore("SessionDistance", 5.9f);
        Wait(1f / 60f);
        Assert.Equal("3", TextOf("ScoreCounter"));
    }

    // GameCore.DeathAndCollisions OnTriggerEnter (coins), continueResurrection (CollectedCoins shown again), LevelManager.reset.
    [Fact]
    public void CoinsAddToTheBankAndComeBackForTheNextRound()
    {
        Returning(1);
        PlayerPrefs.SetInt("Bank", 40);
        Launch();
        Assert.Equal("40", TextOf("CoinCounter"));
        for (int round = 1; round <= 2; round++)
        {
            for (int tap = 0; !Shown("ScoreCounter"); tap++) // tap again until input is back
            {
                Assert.True(tap < 20);
                Release();
                Wait(0.2f);
                Press();
            }
            Release();
            Until(() => Dead, 12);
            Until(() => Shown("TapToStart"), 5);
            Assert.Equal((40 + 3 * round).ToString(), TextOf("CoinCounter"));
        }
        Assert.Equal(46, PlayerPrefs.GetInt("Bank"));
    }

    // GameCore.DeathAndCollisions OnTriggerEnter: "Tramp" bounces (collider off 0.5 s), any other trigger kills, none before a round.
    [Fact]
    public void TrampolineBouncesObstacleKills()
    {
        Returning(20);
        Launch();
        GameCore ball = Active;
        Collider tramp = Scene.Walk().First(g => g.name == "Trampoline").GetComponent<Collider>();
        Collider obstacle = Scene.Walk().First(g => g.name == "Obstacle").GetComponent<Collider>();
        Call(ball, "OnTriggerEnter", obstacle);
        Assert.False(Dead); // not in a round yet

        Press();
        Call(ball, "OnTriggerEnter", tramp);
        Wait(0.1f);
        Assert.False(Dead);
        Assert.False(ball.GetComponent<Collider>().enabled);
        Assert.True(ball.transform.Find("PlayerBallPivot").Find("PlayerBall").localPosition.y > 1f);
        Assert.True(tramp.transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
        Wait(0.7f); // 0.5 s of game time at the start's time scale 0.69
        Assert.True(ball.GetComponent<Collider>().enabled);

        Call(ball, "OnTriggerEnter", obstacle);
        Assert.True(Dead);
    }

    // GameCore.Startup Start loads "W"+i (10 where missing) into LevelManager.ChangingWeights; LevelManager draws by them.
    [Fact]
    public void SavedWeightsAreLoadedAndDrawnBy()
    {
        Returning(20);
        for (int i = 0; i < 6; i++)
            PlayerPrefs.SetFloat("W" + i, i == 4 ? 1000f : 1f);
        Launch();
        Assert.Equal(1000f, LevelManager.ChangingWeights[4]);
        Assert.Equal(10f, LevelManager.ChangingWeights[61]);
        Assert.Equal(-1f, Scene.LevelManager.ChangingPieces[4].transform.position.z); // the first piece
    }

    // LevelManager.registerDeath (from GameCore.DeathAndCollisions die): the piece died in loses 1, not below 1, saved "W"+index.
    [Theory]
    [InlineData(5f, 4f)]
    [InlineData(1f, 1f)]
    [InlineData(0f, 9f)] // 0: nothing saved, so 10
    public void DeathLowersThePiecesWeight(float saved, float expected)
    {
        Returning(20);
        if (saved > 0)
            for (int i = 0; i < 6; i++)
                PlayerPrefs.SetFloat("W" + i, saved);
        Launch();
        Press();
        Release();
        Until(() => Dead, 12);
        float z = Active.transform.position.z;
        GameObject[] pieces = Scene.LevelManager.ChangingPieces;
        int died = Array.FindIndex(pieces, p => p.activeSelf && p.transform.position.z <= z && z < p.transform.position.z + 10f);
        Assert.Equal(expected, PlayerPrefs.GetFloat("W" + died, -1f));
        Assert.Equal(expected, LevelManager.ChangingWeights[died]);
        for (int i = 0; i < pieces.Length; i++)
            if (i != died)
                Assert.Equal(saved > 0 ? saved : -1f, PlayerPrefs.GetFloat("W" + i, -1f));
    }
}
