// Job 4: the classic tutorial (bAlternativeTutorial off), its steps, its skip button, and the help button.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using Xunit;

public class TutorialTests : GameTest
{
    // GameCore.GiftsAndTutorial startTutorial/nextTutorialStep/stopTutorial, GameCore.cs updateTutorial, GameCore.DeathAndCollisions continueResurrection.
    [Fact]
    public void ClassicTutorialFollowsTheArrowsAndCanBeSkipped()
    {
        SetCore("bAlternativeTutorial", false);
        Launch();
        Press(360, 300); // a new player: the tutorial, no score
        Assert.True(Shown("TutorialInstruction") && Shown("TutorialHold"));
        Assert.False(Shown("ScoreCounter"));

        Wait(0.5f); // step 1 (hold) done, step 2 wants a release
        Assert.True(Shown("TutorialDirection"));
        Assert.Equal("RELEASE", TextOf("TutorialChangingDir"));
        Assert.False(Shown("TutorialSkip"));
        Release();
        Wait(0.6f);
        Assert.Equal("TAP AND HOLD", TextOf("TutorialChangingDir"));
        Press();
        Wait(0.5f); // step 4: the skip button
        Click("TutorialSkip");
        Release();

        Wait(2f);
        Assert.True(Shown("TapToStart"));
        Assert.False(Shown("TutorialInstruction"));
        Assert.Equal("THIS GAME WILL DRIVE YOU CRAZY!", TextOf("TimesPlayed")); // a tutorial is not a play
        Assert.Equal(0, PlayerPrefs.GetInt("TimesPlayedValue", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("bTutorialHasBeenShown"));
        Assert.True(LocalPlayer.Progress.ContainsKey("ACHIEVEMENT_ID_01")); // FINISH_TUTORIAL
    }

    // GameCore.cs updateTutorial pauses the steps while the direction is wrong; step 13 ends it by itself.
    [Fact]
    public void TutorialWaitsForThePlayerAndEndsByItself()
    {
        SetCore("bAlternativeTutorial", false);
        PlayerPrefs.SetInt("TimesPlayedValue", 5);
        Launch();
        Press(360, 300);
        Release(); // step 1 wants a hold
        Wait(0.3f);
        float z = Active.transform.position.z;
        Wait(1f);
        Assert.Equal(z, Active.transform.position.z);
        Assert.Equal("TAP AND HOLD", TextOf("TutorialChangingDir"));

        for (int i = 0; i < 1200 && !Shown("TapToStart"); i++)
        {
            if (!Shown("TutorialDirection"))
                Wait(1f / 60f);
            else if (TextOf("TutorialChangingDir") == "RELEASE")
                Release();
            else
                Press();
        }
        Assert.True(Shown("TapToStart"));
        Assert.Equal("TIMES PLAYED: 5", TextOf("TimesPlayed"));
        Assert.Equal(1, PlayerPrefs.GetInt("bTutorialHasBeenShown"));
        Assert.Equal(13, Core<int>("TutorialStepIndex")); // every step was run
    }

    // HelpTrigger.OnHelpTrigger: enabled after the intro; starts the tutorial that is selected.
    [Theory]
    [InlineData(false, "TutorialInstruction")]
    [InlineData(true, "AltTutorialHint")]
    public void HelpButtonStartsTheCurrentTutorial(bool alternative, string shown)
    {
        SetCore("bAlternativeTutorial", alternative);
        PlayerPrefs.SetInt("TimesPlayedValue", 20);
        PlayerPrefs.SetInt("bTutorialHasBeenShown", 1);
        Launch(seconds: 1f);
        Assert.NotNull(Scene.Click("Help")); // disabled during the intro
        Wait(2f);
        Click("Help");
        Assert.True(Shown(shown));
        Assert.Equal(new[] { "ButtonClick" }, Scene.SoundManager.GUISource.played);
    }
}
