/*
 * Handles a session's start, per-frame input, ball turning and forward motion, the alternative
 * tutorial and achievement unlocks on GameCore. A press in the lower half of the screen starts
 * play, a tutorial or the alternative tutorial. After that, holding or releasing the button flips
 * bMovingClockwise, and updateRotationSpeed ramps RotationSpeed toward the matching limit.
 * updateTransform then applies that speed and MovementSpeed, scaled by frame time. Time.timeScale
 * is driven by LeanTween value tweens kept in TimeScaleTween and SpeedUpTween.
 * reportAchievementProgress marks achievements locally, saves them as a t/f string and unlocks the
 * all-achievements entry once every other one is set.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Heyzap;
using LitJson;
using Moments;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public partial class GameCore : MonoBehaviour
{
    /// <summary>
    /// Resets per-session state, hides the menu and fades in the score UI. The promo lock, ad pause
    /// and recorder disabling happen before the ball-selection check, so they apply even when that
    /// check returns early.
    /// </summary>
    private void startGame(bool bIsTutorial = false)
    {
        TelbetorPromo.LockTelbetorPromo();
        Heyzap.HeyzapAds.PauseExpensiveWork();

        m_readyToShareGif = false;
        m_recorder = Camera.main.GetComponent<Recorder>();
        m_recorder.enabled = false;

        if (bBallSelectionMode) return;

        if (SnapshotPreview.gameObject.activeSelf)
        {
            Animator anim = SnapshotPreview.gameObject.GetComponent<Animator>();
            // Jumps the snapshot preview animation forward to at least this fixed time and doubles
            // its speed, so it finishes quickly once play begins.
            anim.SetTime(Math.Max(anim.GetTime(), 0.887640449));
            anim.speed = 2f;
        }

        TimeInMenu = 0;

        ContestOffer.SetActive(false);
        SoundManager.Instance.GiftLoop.Stop();
        SoundManager.Instance.NewBallLoop.Stop();

        bOweAGift = false;

        bGameStarted = true;
        bCanFinishSelection = false;
        TimeSinceDirSwitch = 0;

        hideMainMenu();
        // Starting a game means any pending gift offer was ignored, so the offer is logged with
        // Taken set to false and a label matching the OwesSomeGift token.
        string unlockType = "Unknown";
        CheckMark.gameObject.SetActive(false);
        if (OwesSomeGift == GiftBubbleLabelAnimator.TOKEN_FREEGIFT)
        {
            unlockType = "Free";
        }
        if (OwesSomeGift == GiftBubbleLabelAnimator.TOKEN_BUYBALL)
        {
            unlockType = "Open Ball";
            MissedBallUnlocked += 1;
        }
        if (OwesSomeGift == GiftBubbleLabelAnimator.TOKEN_RATEUS)
        {
            unlockType = "Rate Us";
        }
        if (OwesSomeGift == GiftBubbleLabelAnimator.TOKEN_VIDEO)
        {
            unlockType = "Video";
        }
        var eventDataDictionary = new Dictionary<string, object>()
        {
            {"Type", unlockType },
            {"Taken", false }
        };
        Analytics.CustomEvent("Gift Offer", eventDataDictionary);

        // Skipping a video offer zeroes TimesTillAd and records the refusal, and both values are
        // saved when saves are enabled.
        if (OwesSomeGift == GiftBubbleLabelAnimator.TOKEN_VIDEO)
        {
            bRefusedWatchingVideo = true;
            GameCore.TimesTillAd = 0;
            if (bSavesEnabled) PlayerPrefs.SetInt("bRefusedWatchingVideo", bRefusedWatchingVideo ? 1 : 0);
            if (bSavesEnabled) PlayerPrefs.SetInt("TimesTillAd", GameCore.TimesTillAd);
        }

        bHasBeatenTheRecord = false;
        OwesSomeGift = GiftBubbleLabelAnimator.TOKEN_NULL;
        
        if (SelectionHintCo != null)
        {
            StopCoroutine(SelectionHintCo);
            SelectionHintCo = null;
        }

        if (SpeechBubble.activeSelf)
        {
            SpeechBubbleState = string.Empty;
            // The thought animation is stopped only after the shrink tween completes, so the
            // bubble does not freeze mid-shrink. When the bubble is hidden, it is stopped at once.
            LeanTween.scale(SpeechBubble, Vector3.zero, .2f).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
            {
                SpeechBubble.transform.GetChild(2).GetComponent<BubbleThoughtsImageSwitcher>().stopAnimation();
                SpeechBubble.SetActive(false);
            });
        }
        else
        {
            SpeechBubble.transform.GetChild(2).GetComponent<BubbleThoughtsImageSwitcher>().stopAnimation();
        }

        if (GiftBubble.activeSelf)
        {
            // Cancelling running tweens first keeps an earlier appear or bounce tween from
            // fighting the shrink below.
            LeanTween.cancel(GiftBubble);
            CoinCounter.text = CoinBalance.ToString();
            LeanTween.scale(GiftBubble, Vector3.zero, .2f).setOnComplete(() =>
            {
                GiftBubble.transform.GetChild(0).gameObject.GetComponent<GiftBubbleLabelAnimator>().stopLoop();
                GiftBubble.SetActive(false);
            });
        }

        bOfferingGift = false;

        ScoreCounter.gameObject.SetActive(!bIsTutorial);

        // The score starts fully transparent and fades to opaque over 0.4 s after a 0.5 s delay.
        Color fadeColor = Color.white;
        fadeColor.a = 0f;
        ScoreCounter.color = fadeColor;

        // During the alternative tutorial, startAlternativeTutorial starts the main music itself
        // after its own delay.
        if ( !bIsTutorial && !bAlternativeTutorialIsGoing )
        {
            SoundManager.Instance.startMain();
        }

        SessionTime = 0f;
        ScoreValue = 0;
        ScoreCounter.text = "0";
        LeanTween.textAlpha(ScoreCounter.rectTransform, 1f, 0.4f).setDelay(0.5f);

        Text bestScoreText = BestIndicatorGoal.GetComponent<Text>();
        if (!bAlternativeTutorialIsGoing)
        {
            fadeColor = Color.white;
            fadeColor.a = 0f;
            bestScoreText.color = fadeColor;
            LeanTween.textAlpha(bestScoreText.rectTransform, 1f, 0.4f).setDelay(0.5f);
            // A best score of "0" is shown as an empty label.
            bestScoreText.text = (BestScoreValue.text == "0") ? string.Empty : BestScoreValue.text;
        }
        else
        {
            bestScoreText.text = string.Empty;
        }
    }

    /// <summary>
    /// Reads the primary mouse button or touch each frame. The early returns block input while the
    /// promo shows, while a UI element is selected before the game starts, and while a ball press
    /// or GIF creation is in progress.
    /// </summary>
    private void updateInput()
    {
        if (TelbetorPromo.IsTelbetorPromoShowing())
        {
            return;
        }

        if (EventSystem.current.currentSelectedGameObject != null && !bGameStarted)
        {
            return;
        }

        if (bBallPressed || m_gifCreationInProgress)
        {
            return;
        }


        bool bMousePressed = Input.GetMouseButton(0);
        bool bTouchInput = false;

        if (bMousePressed)
        {
            if (bAlternativeControls)
            {
                if (!bHolding)
                {
                    bHolding = true;
                    LastMousePositionX = Input.mousePosition.x;
                }

                // Alternative controls steer by horizontal drag. Dragging 30 px right gives delta
                // 0.36, and DirectionAngle drops by 0.36 (clamped to [-1, 1]). diff is then +0.36,
                // which exceeds 0.25 and selects clockwise. A 30 px drag left gives -0.36 and
                // counterclockwise. Moves of 20 px or less (diff within ±0.24) never change
                // direction.
                float Xpos = Input.mousePosition.x;
                float DeltaX = Xpos - LastMousePositionX;

                LastMousePositionX = Xpos;

                float sign = Mathf.Sign(DeltaX);
                float delta = Mathf.Abs(DeltaX) * 0.012f;
                float newDirAngle = Mathf.Clamp(DirectionAngle - delta * sign, -1, 1);

                float diff = DirectionAngle - newDirAngle;
                DirectionAngle = newDirAngle;

                if (bGameStarted && bAlternativeControls)
                {
                    if (diff < -0.25f)
                    {
                        if (bMovingClockwise)
                        {
                            onDirectionSwitch();
                        }
                        bMovingClockwise = false;
                    }
                    if (diff > 0.25f)
                    {
                        if (!bMovingClockwise)
                        {
                            onDirectionSwitch();
                        }
                        bMovingClockwise = true;
                    }
                }
            }

            // The first press while the snapshot preview is open only fast-forwards the preview.
            // InputLockdownBySnapshot then swallows input until the button is released, because
            // the release branch clears it.
            if (!InputLockdownBySnapshot && SnapshotPreview.gameObject.activeSelf)
            {
                InputLockdownBySnapshot = true;

                Animator anim = SnapshotPreview.gameObject.GetComponent<Animator>();
                anim.SetTime(Math.Max(anim.GetTime(), 0.887640449));
                anim.speed = 2f;

                return;
            }
            else if (InputLockdownBySnapshot)
            {
                return;
            }

            // Unity's mouse y starts at the bottom, so only presses in the lower half of the
            // screen can start a game. bTouchInput is false here, so the y check alone decides.
            if (Input.mousePosition.y < Screen.height / 2f || bTouchInput)
            {
                if (!bGameStarted)
                {
                    if ( bAlternativeControls)
                    {
                        startGame();
                    }
                    else if (bAlternativeTutorial)
                    {

                        // The alternative tutorial runs when it has not been shown yet or fewer
                        // than 3 games were played, and only while the best score is below 25.
                        // int.Parse needs BestScoreValue.text to hold a plain integer.
                        if ( bTutorialHasBeenShown == false || GameCore.TimesPlayedValue < 3)
                        {
                            if (int.Parse(BestScoreValue.text) < 25)
                            {
                                startAlternativeTutorial();
                                return;
                            }
                        }

                        startGame();

                        // Play begins slowed to 0.69 and returns to normal over 38 s. It then
                        // creeps up to 1.4 over 200 s. setIgnoreTimeScale makes these durations
                        // real seconds, even though the tween itself changes timeScale.
                        Time.timeScale = 0.69f;
                        TimeScaleTween = LeanTween.value(gameObject, delegate (float value)
                        {
                            Time.timeScale = value;
                        }, 0.69f, 1.0f, 38.0f).setEase(LeanTweenType.notUsed).setIgnoreTimeScale(true).setOnComplete(() =>
                        {
                        TimeScaleTween = LeanTween.value(gameObject, delegate (float value)
                        {
                            Time.timeScale = value;
                        }, 1.0f, 1.4f, 200.0f).setEase(LeanTweenType.notUsed).setIgnoreTimeScale(true);
                        });
                    }
                    else if (bTutorialHasBeenShown == false)
                    {
                        startTutorial();
                    }
                    else
                    {
                        startGame();
                    }


                    return;
                }
            }

            // In default controls, holding the button means counterclockwise and releasing means
            // clockwise. onDirectionSwitch fires only on an actual change, not on every frame.
            if (bGameStarted && bAlternativeControls == false)
            {
                if (bMovingClockwise)
                {
                    onDirectionSwitch();
                }
                bMovingClockwise = false;
            }
        }
        else
        {
            InputLockdownBySnapshot = false;
            if (bGameStarted && bAlternativeControls == false)
            {
                if (bMovingClockwise == false)
                {
                    onDirectionSwitch();
                }
                bMovingClockwise = true;
            }
        }
    }

    /// <summary>
    /// MovementSpeed 0.1 gives a limit of 5.05. Each call moves RotationSpeed 0.8 toward -limit
    /// when clockwise and toward +limit otherwise. The last step can pass the limit by under 0.8,
    /// and the next call's else branch sets it to exactly the limit. Alternative controls use the
    /// full limit with no ramp.
    /// </summary>
    private void updateRotationSpeed()
    {
        MaxRotationSpeed = MovementSpeed * 50.5f;
        if (bAlternativeControls)
        {
            RotationSpeed = MaxRotationSpeed;
            return;
        }

        if (bMovingClockwise)
        {
            if (RotationSpeed > -MaxRotationSpeed)
            {
                RotationSpeed -= 0.8f;
            }
            else
            {
                RotationSpeed = -MaxRotationSpeed;
            }
        }
        else if (RotationSpeed < MaxRotationSpeed)
        {
            RotationSpeed += 0.8f;
        }
        else
        {
            RotationSpeed = MaxRotationSpeed;
        }
    }

    /// <summary>
    /// The guard makes repeated calls harmless. bAlternativeTutorialIsGoing is set before
    /// startGame, so startGame skips starting the music and clears the best-score label.
    /// </summary>
    public void startAlternativeTutorial()
    {
        if (bAlternativeTutorialIsGoing)
        {
            return;
        }

        bMayMove = false;

        // Resets the level only when tutorial mode is newly switched on, so an existing tutorial
        // layout is not rebuilt.
        if (LevelManager.bTutorialMode == false)
        {
            LevelManager.bTutorialMode = true;
            LevelManager.Instance.reset();
        }

        // Movement stays locked for the 2 s delay. Time then goes from 0.28 to 0.4 over 5 s, from
        // 0.4 to 1 over 33 s, and finally to 1.4 over 200 s. All values are in real seconds.
        LeanTween.delayedCall(2.0f, () =>
        {
            bMayMove = true;
            SoundManager.Instance.startMain();
            MovementSpeed = 0.05f;

        Time.timeScale = 0.28f;
        TimeScaleTween = LeanTween.value(gameObject, delegate (float value)
        {
            Time.timeScale = value;
        }, 0.28f, 0.4f, 5.0f).setEase(LeanTweenType.easeInQuad).setIgnoreTimeScale(true);

            SpeedUpTween = LeanTween.value(gameObject, delegate (float value)
            {
                Time.timeScale = value;
            }, 0.4f, 1f, 33.0f).setIgnoreTimeScale(true).setDelay(5f).setOnComplete(() =>
            {
                TimeScaleTween = LeanTween.value(gameObject, delegate (float value)
                {
                    Time.timeScale = value;
                }, 1.0f, 1.4f, 200.0f).setEase(LeanTweenType.notUsed).setIgnoreTimeScale(true);
            });
        });

        // Parenting the hand to the active ball makes it follow the ball as it moves.
        AltTutorialHand.transform.SetParent(ActiveBall.transform);
        AltTutorialHand.SetActive(true);
        bAlternativeTutorialIsGoing = true;
        bTutorialHasBeenShown = true;
        if (bSavesEnabled) PlayerPrefs.SetInt("bTutorialHasBeenShown", bTutorialHasBeenShown ? 1 : 0);
        startGame();

        Text TutorialHintText = AltTutorialHint.GetComponent<Text>();
        TutorialHintText.text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.AlternativeTutorial);
        Color fadeColor = Color.white;
        fadeColor.a = 0f;
        TutorialHintText.color = fadeColor;
        AltTutorialHint.SetActive(true);
        // The hint fades in after 0.3 s, then pulses between full and 0.1 alpha. After 8 s it
        // fades out, and the hand plays its disappearance. Half a second later the hand is reset
        // to its appearance state and hidden, ready for next time.
        LeanTween.delayedCall(0.3f, () =>
        {
            LeanTween.textAlpha(TutorialHintText.rectTransform, 1.0f, 0.2f).setOnComplete(() =>
            {
                LeanTween.textAlpha(TutorialHintText.rectTransform, 0.1f, 0.2f).setLoopPingPong(-1).setIgnoreTimeScale(true);
            }).setIgnoreTimeScale(true);

            LeanTween.value(AltTutorialHint, 0.0f, 1.0f, 8.0f).setOnComplete(() =>
            {
                LeanTween.textAlpha(TutorialHintText.rectTransform, 0.0f, 0.2f).setOnComplete(() =>
                {
                    Animator tutorialHandController = AltTutorialHand.GetComponent<Animator>();
                    tutorialHandController.Play("Disappearance");
                    LeanTween.delayedCall(0.5f, () =>
                    {
                        tutorialHandController.Play("Appearance");
                        AltTutorialHand.SetActive(false);
                    }).setIgnoreTimeScale(true);
                    AltTutorialHint.SetActive(false);
                }).setIgnoreTimeScale(true);
            }).setIgnoreTimeScale(true);
        }).setIgnoreTimeScale(true);

        
    }

    /// <summary>
    /// dtMul measures the frame against 1/60 s, so at 60 fps it is 1. It is capped at 2, so at 20
    /// fps (dt 0.05 would give 3) objects move slower in real time instead of jumping. With
    /// MovementSpeed 0.05 at 30 fps, the ball advances 0.1 and spins 400 × 0.05 × 2 = 40 degrees.
    /// </summary>
    private void updateTransform()
    {


        float dtMul = Time.deltaTime / 0.016666668f;
        dtMul = Mathf.Min(dtMul, 2.0f);
        float moveDist = MovementSpeed * dtMul;

        BallRotation.x += 400.0f * MovementSpeed * dtMul;
        m_playerBallTransform.localEulerAngles = BallRotation;

        transform.Translate(new Vector3(0f, 0f, moveDist));
        SessionDistance += moveDist;

        // The orbit axis passes through the current z, so RotationSpeed only circles the object
        // around the track's centre line.
        transform.RotateAround(new Vector3(0f, 0f, transform.localPosition.z), Vector3.forward, RotationSpeed * dtMul);

        // The ground keeps its original x and y and only follows the object's z.
        Vector3 groundPosition = GroundOriginalPosition;
        groundPosition.z = transform.position.z;
        GroundTransform.position = groundPosition;

    }

    /// <summary>
    /// Nothing is recorded while the user is not signed in or in the editor, because those returns
    /// come before the flag is set. A later call can unlock the achievement again.
    /// </summary>
    public void reportAchievementProgress(int index)
    {
        if ( Application.platform == RuntimePlatform.IPhonePlayer && bDeviceIsCracked )
        {
            return;
        }

        if (Achievements[index] == false)
        {
            if (bDebugLog) Debug.Log("Achievement Unlocked. ID: " + index.ToString());
            
            if (Social.localUser.authenticated == false || Application.isEditor)
            {
                return;
            }

            if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
            {
                GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(GooglePlayAchievementIDs[index], 100.0f, (bool success) =>
                {

                });
            }

            Achievements[index] = true;
            registerUncheckedAward();
            // Saves one character per achievement. For example, [true, false, true, true, false]
            // is stored as "tfttf".
            string newSavedAchievements = "";
            for (int i = 0; i < Achievements.Length; ++i)
            {
                newSavedAchievements += Achievements[i] ? 't' : 'f';
            }
            PlayerPrefs.SetString("Awards", newSavedAchievements);

            var eventDataDictionary = new Dictionary<string, object>()
            {
                {"ID", index }
            };
            Analytics.CustomEvent("Achievement Unlocked", eventDataDictionary);

            int totalUnlockedAchievements = 0;
            for (int i = 0; i < Achievements.Length; ++i )
            {
                totalUnlockedAchievements += Achievements[i] ? 1 : 0;
            }
            // When every achievement except one is unlocked and that one is ALL_ACHIEVEMENTS, the
            // recursive call unlocks it. The index check stops this from recursing on itself.
            if (totalUnlockedAchievements == (Achievements.Length - 1) && index != AwardsClass.ALL_ACHIEVEMENTS)
            {
                reportAchievementProgress(AwardsClass.ALL_ACHIEVEMENTS);
            }
        }
    }

    private void Awake()
    {
        // The static bAwakeDone flag makes this run once per process, even if GameCore is created
        // again. Fewer than 4 recorded plays, for example 3, turn tutorial mode on.
        if (GameCore.bAwakeDone == false && bSavesEnabled == true)
        {
            TimesPlayedValue = PlayerPrefs.GetInt("TimesPlayedValue", 0);

            if (GameCore.TimesPlayedValue < 4)
            {
                LevelManager.bTutorialMode = true;
            }
            else
            {
                LevelManager.bTutorialMode = false;
            }
            GameCore.bAwakeDone = true;
        }
        
    }

    private void setUpRecording()
    {
    }

    /// <summary>
    /// The flag is only ever set to true here. A later call with false leaves it unchanged.
    /// </summary>
    public void OnReadyForRecording(bool enabled)
    {
        
        if (enabled)
        {
            bEveryplaySupported = true;
        }
    }
}
