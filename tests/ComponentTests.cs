// Job 17: the small behaviours, each on an object of its own, run by the player loop; CurrencyCodeMapper.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds a bare GameObject with one component under test, drives it with simulated
/// touches, direct calls or elapsed game time, and then asserts what the component left on its
/// transform, image, material, texts or camera. Make is the shared builder, and the waits and
/// touches come from GameTest. The last test calls CurrencyCodeMapper's static lookups directly and
/// creates no object.
/// </summary>
public class ComponentTests : GameTest
{
    /// <summary>
    /// The object is named after T and always gets a RectTransform, because RectTransform is passed
    /// to the GameObject constructor. The extra types are added before T, so they already exist
    /// when T is added.
    /// </summary>
    static T Make<T>(params Type[] more) where T : Component
    {
        var go = new GameObject(typeof(T).Name, typeof(RectTransform));
        foreach (Type t in more) go.AddComponent(t);
        return (T)go.AddComponent(typeof(T));
    }

    [Fact]
    public void ButtonShineSweepsForASecondThenRestsTwo()
    {
        var shine = Make<ButtonShine>(typeof(Image));
        // The material is assigned after the component was added, and every read below goes to
        // this new material, so the test passes only if the shine writes to the image's current
        // material.
        var material = shine.GetComponent<Image>().material = new Material();
        Wait(0.5f);
        // At 0.5 s into a sweep from -3 to 2 over one second the position is -3 + 5 × 0.5 = -0.5.
        Assert.Equal(-0.5f, material.GetFloat("_ShinePos"), 2);   // -3 to 2 over the second
        Wait(0.6f);
        // At 1.1 s the sweep is over; 2.6 s still falls in the two-second rest from 1 to 3, and
        // 3.4 s falls in the next sweep.
        float rest = material.GetFloat("_ShinePos");
        Wait(1.5f);
        Assert.Equal(rest, material.GetFloat("_ShinePos"));
        Wait(0.8f);
        Assert.NotEqual(rest, material.GetFloat("_ShinePos"));
    }

    // A ball 5 ahead of the main camera; a touch dragged 50 px up spins it 5 degrees a frame while
    // held, then 3, 1 and stops. A touch beside it spins nothing.
    [Theory]
    [InlineData(360f, 640f, 5f, 9f)]
    [InlineData(40f, 40f, 0f, 0f)]
    public void DragRotatorSpinsWithTheDragThenSlowsDown(float x, float y, float held, float after)
    {
        // Camera.main finds a camera by the MainCamera tag. The camera stays at the origin, so the
        // ball at z 5 is straight ahead of it, under the screen point 360, 640.
        var camera = new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
        var ball = Make<DragRotator>(typeof(Collider));
        ball.transform.position = new Vector3(0f, 0f, 5f);
        Press(x, y);
        Press(x, y + 50f);
        Assert.Equal(held, ball.transform.eulerAngles.x, 3);
        Release();
        Wait(0.5f);
        // 9 is the 5 degrees while held plus 3 and 1 as the spin slows. A vertical drag turns the
        // ball about x.
        Assert.Equal(after, ball.transform.eulerAngles.x, 3);
    }

    [Fact]
    public void FixGlobalRotationKeepsItsWorldRotation()
    {
        var parent = new GameObject("Parent");
        var fixedOne = Make<FixGlobalRotation>();
        fixedOne.transform.SetParent(parent.transform, false);
        fixedOne.transform.eulerAngles = new Vector3(0f, 0f, 30f);
        // The component runs once with the 30 degrees in place before the parent turns.
        Wait(0.1f);
        parent.transform.Rotate(new Vector3(10f, 0f, 45f));
        Wait(0.1f);
        // Unity's == on Vector3 allows a tiny difference, which covers rounding in the corrected
        // angles.
        Assert.True(fixedOne.transform.eulerAngles == new Vector3(0f, 0f, 30f));
    }

    [Fact]
    public void GUIParticleCameraIsOnWhileAnySystemPlaysOrShowsParticles()
    {
        var controller = Make<GUIParticlesController>();
        var camera = new GameObject("ParticleCamera", typeof(Camera));
        var particles = new GameObject("Particles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        controller.ParticleCamera = camera.GetComponent<Camera>();
        // The idle system is never played, so the camera can only be switched on by the second
        // one.
        controller.ParticleSystems = new[] { new GameObject("Idle", typeof(ParticleSystem)).GetComponent<ParticleSystem>(), particles };
        Wait(0.1f);
        Assert.False(camera.activeSelf);
        particles.Play();
        Wait(0.5f);
        Assert.True(camera.activeSelf);
        particles.Stop();
        Wait(0.5f);
        Assert.True(camera.activeSelf);   // its particles live 1 s
        Wait(1f);
        // 1.5 s after Stop, the particles with their 1 s lifetime are gone, so nothing plays or
        // shows.
        Assert.False(camera.activeSelf);
    }

    [Fact]
    public void ShakerShakesAroundItsRestThenPutsItBack()
    {
        var shaker = Make<Shaker>();
        var rest = new Vector3(5f, 6f, 7f);
        shaker.transform.localPosition = rest;
        shaker.startShaking();
        bool moved = false;
        for (int i = 0; i < 20; i++)
        {
            EngineLoop.Step(1f / 60f);
            Vector3 off = shaker.transform.localPosition - rest;
            // Each frame the offset stays within Amount on x and y, and z never moves.
            Assert.True(Math.Abs(off.x) <= shaker.Amount && Math.Abs(off.y) <= shaker.Amount && off.z == 0f);
            moved |= off != Vector3.zero;
        }
        Assert.True(moved);
        shaker.stopShaking();
        Wait(0.1f);
        // Assert.Equal compares exactly, so stopping must restore the rest position itself rather
        // than ease toward it.
        Assert.Equal(rest, shaker.transform.localPosition);
    }

    /// <summary>
    /// 93784.5 s is 86400 + 7200 + 180 + 4.5. After the 0.1 s wait, 4.4 s are left in the last
    /// minute, which shows as 04.
    /// </summary>
    [Theory]
    [InlineData(93784.5, "1 Days", "02:03:04")]   // 1 d 2 h 3 min 4 s ahead (and a half)
    [InlineData(-10.0, "0 Days", "00:00:00")]     // passed
    [InlineData(null, "0 Days", "00:00:00")]      // no target
    public void CountdownShowsDaysThenHoursMinutesSeconds(double? ahead, string days, string time)
    {
        var countdown = Make<Countdown>();
        countdown.text = Make<Text>();
        countdown.minutesHours = Make<Text>();
        if (ahead != null) countdown.SetTargetDate(DateTime.UtcNow.AddSeconds(ahead.Value));
        Wait(0.1f);
        Assert.Equal((days, time), (countdown.text.text, countdown.minutesHours.text));
    }

    [Fact]
    public void BubbleThoughtsImageSwitcherShowsAndPulsesItsHints()
    {
        var bubble = Make<BubbleThoughtsImageSwitcher>(typeof(Image));
        bubble.Share = new Sprite();
        bubble.RateUs = new Sprite();
        Image image = bubble.GetComponent<Image>();
        // The object starts inactive so the test shows that switchToShare activates it.
        bubble.gameObject.SetActive(false);

        bubble.switchToShare(Color.red);
        Assert.True(bubble.gameObject.activeSelf);
        Assert.Same(bubble.Share, image.overrideSprite);
        Wait(0.5f);
        Assert.Equal(0f, image.color.a, 1);
        Wait(0.5f);
        // The pulse fades alpha to 0 by 0.5 s and back to 1 by 1 s, keeping the red passed in.
        Assert.Equal((1f, 0f, 1f), (image.color.r, image.color.g, (float)Math.Round(image.color.a, 2)));   // and back in

        bubble.stopAnimation();
        Assert.False(bubble.gameObject.activeSelf);
        bubble.switchToRateUs(new Color(0f, 0f, 1f));
        Assert.Same(bubble.RateUs, image.overrideSprite);
        // The blue passed in is ignored: 236, 151, 0 out of 255 is used instead.
        Assert.Equal(new Color(236f / 255f, 151f / 255f, 0f, 1f), image.color);   // always orange
    }

    [Fact]
    public void GiftColorSwitcherSkinsTheIconByGiftType()
    {
        var icon = Make<GiftColorSwitcher>(typeof(Image));
        icon.VideoAds = new Sprite();
        icon.RateUsIcon = new Sprite();
        Image image = icon.GetComponent<Image>();
        // Converting Color32 to Color divides each channel by 255, so 68 becomes about 0.267.
        var red = (Color)new Color32(255, 68, 68, 255);
        Wait(0.1f);

        icon.updateSkin(new Color(0f, 0f, 1f), GiftBubbleLabelAnimator.TOKEN_VIDEO);
        Assert.Same(icon.VideoAds, image.overrideSprite);
        // Video ads start from this fixed red whatever colour is passed.
        Assert.Equal(red, image.color);
        Wait(0.5f);
        Assert.NotEqual(red, image.color);   // pulsing to blue

        icon.updateSkin(new Color(0f, 0f, 1f), GiftBubbleLabelAnimator.TOKEN_RATEUS);
        // After 0.6 s the image is still white, so the pulse begun for video ads no longer changes
        // the colour.
        Wait(0.6f);
        Assert.Same(icon.RateUsIcon, image.overrideSprite);
        Assert.Equal(Color.white, image.color);   // no pulse

        icon.updateSkin(new Color(0f, 1f, 0f), GiftBubbleLabelAnimator.TOKEN_FREEGIFT);
        // A free gift clears the override sprite and takes the colour passed in, unchanged.
        Assert.Null(image.overrideSprite);
        Assert.Equal(new Color(0f, 1f, 0f), image.color);
    }

    [Fact]
    public void GiftBubbleLabelTypesThePromptWhileTheGiftIsOffered()
    {
        // Make adds the animator first, so the Text does not yet exist when the animator is added;
        // the wait lets a frame run before the loop starts.
        var label = Make<Text>(typeof(GiftBubbleLabelAnimator));
        var typer = label.GetComponent<GiftBubbleLabelAnimator>();
        Wait(0.1f);
        GameCore.bOfferingGift = true;
        string word = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.FreeGift);

        typer.startLoop(GiftBubbleLabelAnimator.TOKEN_FREEGIFT);
        // The first letter appears at once, the second at 0.2 s, so 0.3 s shows two.
        Assert.Equal(word.Substring(0, 1), label.text);
        Wait(0.3f);
        Assert.Equal(word.Substring(0, 2), label.text);   // a letter each 0.2 s
        // Integer division: a 9-letter word gives 198 / 9 = 22, while a 4-letter word gives 49,
        // capped at 41.
        Assert.Equal(Math.Min(198 / word.Length, 41), label.fontSize);
        Assert.Equal((Color)new Color32(255, 66, 66, 255), label.color);

        typer.startLoop(GiftBubbleLabelAnimator.TOKEN_FREEGIFT);   // again while typing: the same loop goes on
        Wait(0.2f);
        // The loop was not restarted: at 0.5 s in, letters have appeared at 0, 0.2 and 0.4 s.
        Assert.Equal(word.Substring(0, 3), label.text);
        typer.stopLoop();
        Wait(1f);
        Assert.Equal(word.Substring(0, 3), label.text);

        typer.startLoop(GiftBubbleLabelAnimator.TOKEN_FREEGIFT);   // a new loop after the stop
        Wait(0.3f);
        // After stopLoop, a new loop types from the first letter again.
        Assert.Equal(word.Substring(0, 2), label.text);
        GameCore.bOfferingGift = false;   // stops mid-word
        Wait(2f);
        // Clearing bOfferingGift freezes the text mid-word with no further letters.
        Assert.Equal(word.Substring(0, 2), label.text);
    }

    [Fact]
    public void CurrencyCodeMapperLooksUpSymbols()
    {
        Assert.Equal("$", CurrencyCodeMapper.GetSymbol("USD"));
        Assert.Equal("€", CurrencyCodeMapper.GetSymbol("EUR"));
        Assert.True(CurrencyCodeMapper.TryGetCurrencySymbol("GBP", out string pound));
        Assert.Equal("£", pound);
        Assert.False(CurrencyCodeMapper.TryGetCurrencySymbol("XYZ", out string none));
        Assert.Null(none);
        // GetSymbol throws on an unknown code, while TryGetCurrencySymbol returns false with a
        // null symbol.
        Assert.Throws<KeyNotFoundException>(() => CurrencyCodeMapper.GetSymbol("XYZ"));
    }
}
