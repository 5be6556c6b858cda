/*
 * Handles the player's death, the return to the main menu afterwards, and the ball's trigger
 * contacts. While a run is going, OnTriggerEnter collects coins, bounces the ball off trampolines
 * and calls die for any other trigger. die stops the run, plays death effects, schedules a
 * screenshot for the snapshot preview, records stats and analytics, then calls
 * resurrectAfterSeconds. continueResurrection resets the level and ball, rebuilds the menu, saves
 * counters to PlayerPrefs when saves are enabled, and picks at most one ad or gift path. Through
 * delayed LeanTween calls it ends in onResurrectionEnd, which may re-enable input.
 * onDirectionSwitch adds squash tweens, spray and sound to each change of direction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.Purchasing;
using System.Runtime.InteropServices;
using UnityEngine.Analytics;
using System;
using System.Collections.Generic;
using Heyzap;

public partial class GameCore : MonoBehaviour
{
	private void continueResurrection ()
	{
		Dead = false;
		m_sharingGif = false;
		// The poll answer is stored as a string and compared against "YES" further down to decide
		// the rate-us offer.
		PlayerLikesTheGame = LikeTheGamePoll.GetResult ();

		if (bSavesEnabled) {
			PlayerPrefs.SetString ("PlayerLikesTheGame", PlayerLikesTheGame);
		}

		// The achievement needs a score of at least 10 with no coin picked up during the run,
		// which is what an empty CollectedCoins list means here.
		if (CollectedCoins.Count == 0 && ScoreValue >= 10) {
			reportAchievementProgress (AwardsClass.GET_10_WO_PICKING);
		}

		// Coins taken during the run were only deactivated in OnTriggerEnter, so they are switched
		// back on before the list is cleared and the level resets.
		for (int i = 0; i < CollectedCoins.Count; i++) {
			CollectedCoins [i].SetActive (true);
		}
		CollectedCoins.Clear ();
		
		// Tutorial mode is chosen for fewer than 4 plays and a best score under 30, e.g. 3 plays
		// with best 25. BestScoreValue.text must hold an integer, or int.Parse throws a
		// FormatException.
		if (TimesPlayedValue < 4 && int.Parse (BestScoreValue.text) < 30) {
			LevelManager.bTutorialMode = true;
			LevelManager.Instance.reset ();
		} else {
			LevelManager.bTutorialMode = false;
			LevelManager.Instance.reset ();
		}

		bMovingClockwise = true;
		MovementSpeed = 0.05f;
		PlayerBall.transform.localEulerAngles = Vector3.zero;

		CoinCounter.gameObject.SetActive (true);
		
		// Pins the coin counter to top-center, 35 units below the top edge.
		CoinCounter.rectTransform.anchorMin = new Vector2 (0.5f, 1f);
		CoinCounter.rectTransform.anchorMax = new Vector2 (0.5f, 1f);
		CoinCounter.rectTransform.anchoredPosition = new Vector2 (0f, -35f);
		CoinCounter.rectTransform.pivot = new Vector2 (0.5f, 0.5f);
		ScoreCounter.gameObject.SetActive (false);

		LeanTween.cancel (BestIndicator);

		TutorialDirection.SetActive (false);
		TutorialHold.SetActive (false);
		TutorialChangingDir.SetActive (false);
		TutorialSkip.SetActive (false);
		TutorialInstruction.SetActive (false);
		BestIndicator.SetActive (false);
		
		PlayerBall.SetActive (true);
		PlayerBallShadow.SetActive (true);
		TillNewBall.SetActive (true);

		LeanTween.textAlpha (Logo.GetComponent<Text> ().rectTransform, 1f, 0.1f);

		LeanTween.textAlpha (BestScoreLabel.GetComponent<Text> ().rectTransform, 1f, 0.1f);
		LeanTween.textAlpha (BestScoreValue.GetComponent<Text> ().rectTransform, 1f, 0.1f);

		LeanTween.textAlpha (TapToStart.GetComponent<Text> ().rectTransform, 1f, 0.1f);
		Color newc = TapToStart.color;
		newc.a = 1f;
		TapToStart.color = newc;

		fadeTapToStartOut ();

		TimesPlayed.gameObject.SetActive (true);
		Logo.SetActive (true);

		HelpButton.SetActive (true);
		SpeakerButton.SetActive (true);
		// These two buttons stay hidden while bDeviceIsCracked is set; the other menu buttons are
		// always shown.
		Awards.gameObject.SetActive (!bDeviceIsCracked);
		Leaderboard.gameObject.SetActive (!bDeviceIsCracked);
		ShopButton.gameObject.SetActive (true);
		KetchFB.gameObject.SetActive (true);
		TapToStart.gameObject.SetActive (true);

		bInMainMenu = true;
		
		Awards.gameObject.transform.GetChild (2).localScale = Vector3.one;
		LeanTween.scale (HelpButton, Vector3.one, 0.25f).setEase (LeanTweenType.easeOutQuad);
		LeanTween.scale (SpeakerButton, Vector3.one, 0.25f).setEase (LeanTweenType.easeOutQuad);

		HelpButton.GetComponent<Button> ().enabled = true;
		SpeakerButton.GetComponent<Button> ().enabled = true;

		ActiveBall.GetComponent<GameCore> ().switchToColor (UnityEngine.Random.Range (0, 7));
		LeanTween.textAlpha (Awards.transform.GetChild (0).gameObject.GetComponent<Text> ().rectTransform, 1f, 0.1f);
		LeanTween.textAlpha (Leaderboard.transform.GetChild (0).gameObject.GetComponent<Text> ().rectTransform, 1f, 0.1f);
		LeanTween.textAlpha (KetchFB.transform.GetChild (0).gameObject.GetComponent<Text> ().rectTransform, 1f, 0.1f);
		LeanTween.textAlpha (ShopButton.transform.GetChild (0).gameObject.GetComponent<Text> ().rectTransform, 1f, 0.1f);

		Image AwardsImg = Awards.gameObject.GetComponent<Image> ();
		Image LeaderboardImg = Leaderboard.gameObject.GetComponent<Image> ();
		Image KetchImg = KetchFB.gameObject.GetComponent<Image> ();
		Image ShopImg = ShopButton.gameObject.GetComponent<Image> ();

		GiftBubble.SetActive (false);
		// One tween fades all four button images from alpha 0 to 1 over 0.3 s. Each step copies
		// the Awards image color, so all four also take its RGB.
		LeanTween.value (gameObject, (float value) => {
			Color tmpc = AwardsImg.color;
			tmpc.a = value;
			AwardsImg.color = tmpc;
			LeaderboardImg.color = tmpc;
			KetchImg.color = tmpc;
			ShopImg.color = tmpc;
		}, 0f, 1f, 0.3f);

		Awards.enabled = true;
		Leaderboard.enabled = true;

		ShopButton.enabled = true;
		KetchFB.enabled = true;
		
		// A run that ended the tutorial does not count as a play. Otherwise the count is
		// pre-incremented and saved, and the achievements fire only on exactly 100 and 1000 plays.
		if (bTutorialWasGoing) {
			if (TimesPlayedValue == 0) {
				TimesPlayed.text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.WillDriveYou);
			} else {
				TimesPlayed.text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.TimesPlayed) + TimesPlayedValue.ToString ();
			}
		} else { 
			TimesPlayed.text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.TimesPlayed) + (++TimesPlayedValue).ToString ();
			if (bSavesEnabled) {
				PlayerPrefs.SetInt ("TimesPlayedValue", TimesPlayedValue);
			}
			
			if (TimesPlayedValue == 100) {
				reportAchievementProgress (AwardsClass.PLAY_100_TIMES);
			}
			if (TimesPlayedValue == 1000) {
				reportAchievementProgress (AwardsClass.PLAY_1000_TIMES);
			}
		}
		
		bool InterstitialWasShownAfterDeath = false;
		
		//Offering
		if (CoinBalance >= 1000 && BallsToOpen.Count > 0 && !bUsingPaidBallDemo) {
			{
				// TimesTillAd counts deaths down toward an ad and is clamped so it never goes
				// below 0.
				TimesTillAd--;
				if (TimesTillAd < 0) {
					TimesTillAd = 0;
				}
				
				if (bSavesEnabled) {
					PlayerPrefs.SetInt ("TimesTillAd", TimesTillAd);
				}
			}
			
			// Once MissedBallUnlocked passes 4 and ads are enabled, the counter is reset to 0
			// whether or not an interstitial was actually available.
			if (MissedBallUnlocked > 4 && bAdsEnabled) {
				if (HZInterstitialAd.IsAvailable () && !bUsingPaidBallDemo) {
					Dictionary<string, object> analyticsParameters = new Dictionary<string, object> {
						{ "Refused Watching Video",  false }};
					Analytics.CustomEvent ("Interstitial Shown", analyticsParameters);

					// Game time, all tweens and audio are frozen before the interstitial shows.
					// Fetch is called straight after Show to queue the next ad.
					Time.timeScale = 0f;
					LeanTween.pauseAll ();
					AudioListener.pause = true;
					HZInterstitialAd.Show ();
					HZInterstitialAd.Fetch ();
					InterstitialWasShownAfterDeath = true;
				}
				MissedBallUnlocked = 0;
			}
			
			offerGift (GiftBubbleLabelAnimator.TOKEN_BUYBALL);
		} else if (BallsToOpen.Count > 0) {
			bool OfferingVideo = false;
			bool VideoCounted = false;
			
			// Ad cadence: after the first two plays, TimesTillAd falls by one per death. With the
			// value 3 it runs 3, 2, 1, 0, and at 0 an offer is tried. If an interstitial is shown,
			// the counter goes back to 3.
			if (TimesPlayedValue > 2) {
				if (TimesTillAd == 0) {
					// If the player has not refused a video, the rewarded video is preferred.
					// Offering it also resets the not-available streak, and VideoCounted stops the
					// streak being bumped below.
					if (!bRefusedWatchingVideo) {
						if (HZIncentivizedAd.IsAvailable ()) {
							OfferingVideo = true;
							offerGift (GiftBubbleLabelAnimator.TOKEN_VIDEO);
							TimesVideoNotAvailable = 0;
							if (bSavesEnabled) {
								PlayerPrefs.SetInt ("TimesVideoNotAvailable", TimesVideoNotAvailable);
							}
							VideoCounted = true;
						} else if (HZInterstitialAd.IsAvailable ()) {
							// Fallback when no video is ready: show an interstitial, clear the
							// refusal flag and restart the countdown.
							TimesTillAd = 3;
							bRefusedWatchingVideo = false;
							
							if (bSavesEnabled) {
								PlayerPrefs.SetInt ("bRefusedWatchingVideo", bRefusedWatchingVideo ? 1 : 0);
							}
							if (bSavesEnabled) {
								PlayerPrefs.SetInt ("TimesTillAd", TimesTillAd);
							}
							
							if (!bUsingPaidBallDemo && bAdsEnabled) {
								Dictionary<string, object> analyticsParameters = new Dictionary<string, object> {
									{ "Refused Watching Video",  false }};
								Analytics.CustomEvent ("Interstitial Shown", analyticsParameters);

								Time.timeScale = 0f;
								LeanTween.pauseAll ();
								AudioListener.pause = true;
								HZInterstitialAd.Show ();
								HZInterstitialAd.Fetch ();

								InterstitialWasShownAfterDeath = true;
							}
						} else if (bAdsEnabled) {
							Analytics.CustomEvent ("No Ads Available");
							HZInterstitialAd.Fetch ();
						}
					} else {
						// After a refused video, only interstitials are tried. The analytics event
						// records the refusal as true.
						if (HZInterstitialAd.IsAvailable ()) {
							TimesTillAd = 3;
							bRefusedWatchingVideo = false;
							
							if (bSavesEnabled) {
								PlayerPrefs.SetInt ("bRefusedWatchingVideo", bRefusedWatchingVideo ? 1 : 0);
							}
							if (bSavesEnabled) {
								PlayerPrefs.SetInt ("TimesTillAd", TimesTillAd);
							}
							
							if (!bUsingPaidBallDemo && bAdsEnabled) {
								InterstitialWasShownAfterDeath = true;
								
								Time.timeScale = 0f;
								LeanTween.pauseAll ();
								AudioListener.pause = true;
								HZInterstitialAd.Show ();
								HZInterstitialAd.Fetch ();
	
								Dictionary<string, object> analyticsParameters = new Dictionary<string, object> {
									{ "Refused Watching Video",  true }};
								Analytics.CustomEvent ("Interstitial Shown", analyticsParameters);
							}
						} else {
							if (bDebugLog) {
								Debug.Log ("Interstitial is Not Available (video ads ignored)");
							}
							Analytics.CustomEvent ("No Ads Available");
						}
					}
				} else {
					TimesTillAd--;
					if (TimesTillAd < 0) {
						TimesTillAd = 0;
					}

					if (bSavesEnabled) {
						PlayerPrefs.SetInt ("TimesTillAd", TimesTillAd);
					}
				}
			}
			
			// Each death without a video offer counts toward TimesVideoNotAvailable. From 3 such
			// deaths in a row, the free-gift chance rises from 8 to 20 percent.
			if (!OfferingVideo) {
				if (!VideoCounted) {//video was counted during if (TimesTillAd == 0)
					TimesVideoNotAvailable++;
					if (bSavesEnabled) {
						PlayerPrefs.SetInt ("TimesVideoNotAvailable", TimesVideoNotAvailable);
					}
					
					if (TimesVideoNotAvailable >= 3) {
						ChanceOfFreeGift = 20f;
					} else {
						ChanceOfFreeGift = 8f;
					}
				}
				
				// The first free gift ever is guaranteed once the player has more than two plays,
				// with no random roll.
				if (TimesPlayedValue > 2 && bItsFirstGiftEver) {
					offerGift (GiftBubbleLabelAnimator.TOKEN_FREEGIFT);
				}
				
				if (!bItsFirstGiftEver) {
					// Random.Range(0f,100f) is compared with the percentage, so 20 gives about a 1
					// in 5 chance. If the roll fails, rate-us is offered on every fourth play
					// count (4, 8, 12...) to players who answered YES and never clicked it.
					if (UnityEngine.Random.Range (0f, 100f) < ChanceOfFreeGift) {
						offerGift (GiftBubbleLabelAnimator.TOKEN_FREEGIFT);
					} else if (PlayerLikesTheGame == "YES" && !bRateUsHasBeenClicked && TimesPlayedValue % 4 == 0) {
						offerGift (GiftBubbleLabelAnimator.TOKEN_RATEUS);
					}
				}
			}
		}

		// Pressed colors and the play-count text follow the current environment color.
		ColorBlock CB = Awards.colors;
		CB.pressedColor = StructureColors [CurrentEnvColorIndex];
		Awards.colors = CB;
		Leaderboard.colors = CB;
		ShopButton.colors = CB;
		KetchFB.colors = CB;
		
		TimesPlayed.color = StructureColors [CurrentEnvColorIndex];
			
		// The new best is the larger of the stored best and the run's score, e.g. best 12 and
		// score 15 give 15. It is written back to the label and saved.
		int CurBest = int.Parse (BestScoreValue.text);
		int CurScore = int.Parse (ScoreCounter.text);
		int nBestScore = Mathf.Max (CurScore, CurBest);
		
		BestScoreValue.text = nBestScore.ToString ();

		if (bSavesEnabled) {
			PlayerPrefs.SetInt ("BestScoreValue", nBestScore);
		}
		
		if (BestScoreValue.text != "0" && !Dead) {
			BestScore.SetActive (true);
			
			Image shareScoreImage = ShareScore.gameObject.GetComponent<Image> ();
			Color c = shareScoreImage.color;
			c.a = 1f;
			shareScoreImage.color = c;
		} else {
			BestScore.SetActive (false);
		}
		
		// Starts an endless breathing loop that ping-pongs the pivot's Y scale to 91% over 0.8 s.
		// onDirectionSwitch cancels it with LeanTween.cancel.
		LeanTween.scaleY (PlayerBallPivot, PlayerBallPivot.transform.localScale.y * 0.91f, 0.8f).setEase (LeanTweenType.easeInOutQuad).setLoopPingPong ();
		PlayerBall.transform.localScale = new Vector3 (0.9848126f, 0.9848126f, 0.9848126f);
		
		GameObject Trail = gameObject.transform.FindChild ("PlayerTrailGenerator").gameObject;
		
		// TrailActiveState: 0 means no trail was found, 1 active, -1 inactive. The trail is
		// switched off while the ball is moved back to its start pose and SplashManager resets,
		// then restored to its earlier state.
		int TrailActiveState = 0;
		if (Trail != null) {
			TrailActiveState = Trail.activeSelf ? 1 : -1;
			Trail.SetActive (false);
		}
		
		transform.localPosition = new Vector3 (0f, 0.5431f, -0.652f);
		transform.eulerAngles = Vector3.zero;
		
		SplashManager.reset ();
		
		if (Trail != null && TrailActiveState != 0) {
			Trail.SetActive (TrailActiveState == 1);
		}
		
		if (ShowingContest) {
			ContestOffer.gameObject.SetActive (true);
			ContestOffer.gameObject.GetComponent<ContestButtonTweener> ().Show ();
			HelpButton.SetActive (false);
		}
		
		System.GC.Collect ();
		
		// A delay of 0, so the block runs on the next LeanTween update and not inline.
		LeanTween.delayedCall (0f, () => {
			fadeOut ();
			
			if (BestScoreValue.text != "0") {
				BestScoreLabel.GetComponent<Text> ().rectTransform.anchoredPosition = new Vector2 (-18f, BestScoreLabel.GetComponent<Text> ().rectTransform.anchoredPosition.y);
				BestScoreLabel.transform.GetChild (0).gameObject.SetActive (true);
			}
            // Do not show snapshot panel in tutorial mode or while a gift is offered
			if (UnityEngine.Random.value < 0.4f && !bTutorialWasGoing && !bOfferingGift) {
				SnapshotPreview.gameObject.SetActive (true);
				Animator an = SnapshotPreview.GetComponent<Animator> ();
				an.speed = 1f;
				an.Play ("Snapshot Pop Out");
				
				if (SnapshotImage == null) {
					SnapshotImage = SnapshotPreview.transform.GetChild (0).GetComponent<RawImage> ();
				}
				
				// Children 0 and 2 of the snapshot image are hidden each time the preview opens.
				GameObject nf = SnapshotImage.transform.GetChild (0).gameObject;
				nf.SetActive (false);
				GameObject ch = SnapshotImage.transform.GetChild (2).gameObject;
				ch.SetActive (false);
				
				SoundManager.Instance.PhotoTaken.transform.position = ActiveBall.transform.position;
				SoundManager.Instance.PhotoTaken.Play ();

				// Delays are taken relative to this block's 0.3 s offset. The share button pulses
				// once at 1.45 s, and the preview closes at 2.35 s.
				LeanTween.delayedCall (1.75f - 0.3f, () => {
					LeanTween.scale (ShareScore.gameObject, new Vector3 (1.3f, 1.3f, 1.3f), 0.3f).setEase (LeanTweenType.easeInOutQuad).setLoopPingPong (1);
				});
				
				LeanTween.delayedCall (2.65f - 0.3f, () => {
					SnapshotPreview.gameObject.SetActive (false);
				});
			}
			
			// Input handling resumes 0.7 s after this block runs.
			LeanTween.delayedCall (1f - 0.3f, onResurrectionEnd);
		}
		);
	}

	private void onResurrectionEnd ()
	{
		//Allow input
		updateLeaderboardStatus ();
		
		bHolding = false;
		bResurrecting = false;

		if (bDebugLog) {
			Debug.Log ("onResurrectionEnd ()");
		}

		// While a gift is on offer, input stays disabled after die turned it off.
		if (!bOfferingGift) {
			bInputAllowed = true;
			if (bDebugLog) {
				Debug.Log ("InputAllowed: True 1600");
			}
		}
		bTutorialWasGoing = false;
	}

	private void updateLeaderboardStatus ()
	{
	}
	
	public void die ()
	{
		// Dead, the distance reset, the ads work and bMayMove run even when no game was started.
		// Only the steps below the bGameStarted check need a running game.
		Dead = true;
		
		SessionDistance = 0f;
		
		clickedOnGiftThisTime = false;

		if (bAdsEnabled) {
			HeyzapAds.ResumeExpensiveWork ();
		}
		
		if (bAdsEnabled) {
			// The banner is shown at the bottom on every death while ads are enabled.
			Heyzap.HZBannerAd.ShowWithOptions (new HZBannerShowOptions { Position = "bottom" });
		}
		
		bMayMove = true;
		
		if (!bGameStarted) {
			return;
		}
		
		if (bAlternativeTutorialIsGoing) {
			this.reportAchievementProgress (AwardsClass.FINISH_TUTORIAL);
		}

		// Cancels running speed-up and time-scale tweens. The time scale goes back to 1 only when
		// a time-scale tween was active.
		if (SpeedUpTween != null) {
			LeanTween.cancel (SpeedUpTween.id);
			SpeedUpTween = null;
		}
				
		if (TimeScaleTween != null) {
			LeanTween.cancel (TimeScaleTween.id);
			TimeScaleTween = null;
			Time.timeScale = 1;
		}
		
		SoundManager.Instance.GUISource.transform.position = ActiveBall.transform.position;
		
		// Some ball indices (20 to 22 and 24 to 26) add one random clip from their own set on top
		// of the common death sound. Index 23 and every other ball play only the common one.
		if (SelectedBallIndex == 20 || (DemoBallIndex == 20 && SelectedBallIndex == 20)) {  					
			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.Death);					
  			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.DeathFart [UnityEngine.Random.Range (0, SoundManager.Instance.DeathFart.Length)]);
		} else if (SelectedBallIndex == 21 || (DemoBallIndex == 21 && SelectedBallIndex == 21)) { 
			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.Death);
  			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.DeathFrosty [UnityEngine.Random.Range (0, SoundManager.Instance.DeathFrosty.Length)]);
		} else if (SelectedBallIndex == 25 || (DemoBallIndex == 25 && SelectedBallIndex == 25)) {
			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.Death);
			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.DeathGoldy [UnityEngine.Random.Range (0, SoundManager.Instance.DeathGoldy.Length)]);
		} else if (SelectedBallIndex == 22 || (DemoBallIndex == 22 && SelectedBallIndex == 22)) {
			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.Death);
			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.DeathHottie [UnityEngine.Random.Range (0, SoundManager.Instance.DeathHottie.Length)]);
		} else if (SelectedBallIndex == 23 || (DemoBallIndex == 23 && SelectedBallIndex == 23)) {
			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.Death);
		} else if (SelectedBallIndex == 26 || (DemoBallIndex == 26 && SelectedBallIndex == 26)) {
			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.Death);
			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.DeathStrong [UnityEngine.Random.Range (0, SoundManager.Instance.DeathStrong.Length)]);
		} else if (SelectedBallIndex == 24 || (DemoBallIndex == 24 && SelectedBallIndex == 24)) {
			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.Death);			
			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.DeathBigBrother [UnityEngine.Random.Range (0, SoundManager.Instance.DeathBigBrother.Length)]);
		} else {
			SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.Death);
		}
		
		SoundManager.Instance.stopMain ();

		// Each capture destroys the previous texture first, so only one screenshot texture is
		// kept. The callback is declared as null before it is set so the lambda can remove itself
		// after the first delivery.
		Action takeScreenshot = () => {
			LeanTween.delayedCall (0.02f, () => {
				if (Screenshot != null) {
					Destroy (Screenshot);
				}
				Screenshot = null;
				Action<Texture2D> callback = null;
				callback = ((Texture2D screenshot) => {
					Screenshot = screenshot;
					if (SnapshotImage == null) {
						SnapshotImage = SnapshotPreview.transform.GetChild (0).GetComponent<RawImage> ();
					}
					SnapshotImage.texture = Screenshot;
					// The V extent is width/height, e.g. 1080x1920 gives 0.5625. This shows a
					// square-ish slice of a portrait screenshot.
					SnapshotImage.uvRect = new Rect (Vector2.zero, new Vector2 (1f, (float)Screen.width / Screen.height));
					SA_Singleton<SA_ScreenShotMaker>.Instance.OnScreenshotReady -= callback;
				}
				);
				SA_Singleton<SA_ScreenShotMaker>.Instance.OnScreenshotReady += callback;
				SA_Singleton<SA_ScreenShotMaker>.Instance.GetScreenshot (Screenshot);
			});
		};
		
		// The capture wait depends on the selected ball, read from ScreenshotDelays by
		// SelectedBallIndex, plus 0.02 s inside takeScreenshot. The array must have an entry for
		// that index.
		LeanTween.delayedCall (ScreenshotDelays [SelectedBallIndex], () => {
			takeScreenshot ();
		});
		
		if (bHasBeatenTheRecord) {
			Stat_BeatenRecords++;
			if (bSavesEnabled) {
				PlayerPrefs.SetInt ("Stat_BeatenRecords", Stat_BeatenRecords);
			}
			// Record achievements fire only on exactly the 1st and 10th beaten record.
			if (Stat_BeatenRecords == 1) {
				reportAchievementProgress (AwardsClass.BEAT_1ST_RECORD);
			}			
			if (Stat_BeatenRecords == 10) {
				reportAchievementProgress (AwardsClass.BEAT_10NTH_RECORD);
			}
		}	

		bGameStarted = false;
		
		PlayerBall.SetActive (false);
		PlayerBallShadow.SetActive (false);
		
		bInputAllowed = false;
		if (bDebugLog) {
			Debug.Log ("InputAllowed: False 1618");
		}

		DeathSpray.Play ();
		SplashManager.spawn (true, false);
		
		LevelManager.Instance.registerDeath ();
		
		GameObject Trail = transform.FindChild ("PlayerTrailGenerator").gameObject;
		if (Trail != null) {
			// The trail is pushed 3 units down for 1.4 s, via an empty value tween whose
			// completion moves it back, while the ball sinks 0.15 along Z over 0.5 s.
			Trail.transform.Translate (new Vector3 (0f, -3f, 0f));
		}
		
		LeanTween.moveZ (gameObject, transform.localPosition.z + 0.15f, 0.5f).setEase (LeanTweenType.easeOutQuad);
		if (Trail != null) {
			LeanTween.value (gameObject, 0f, 1f, 1.4f).setOnComplete (() => {				
				Trail.transform.Translate (new Vector3 (0f, 3f, 0f));				
			});
		}
		
		LastScore = ScoreValue;
		
		// A score of exactly 7 reports its achievement 3 s later instead of during the death
		// effects.
		if (ScoreValue == 7) {
			LeanTween.delayedCall (3f, () => {
				reportAchievementProgress (AwardsClass.GET_7_SCORE);
			});
		}
		
		Dictionary<string, object> analyticsParameters = new Dictionary<string, object> {
			{ "Times Played", TimesPlayedValue },
			{ "Score",ScoreValue },
			{ "Best Score", int.Parse (BestScoreValue.text) },
			{ "Selected Ball", BallNames[SelectedBallIndex] },
			{ "Sound Enabled",!GlobalMute.bMuteEnabled }};
		Analytics.CustomEvent ("Died", analyticsParameters);
		
		resurrectAfterSeconds (1f);
	}
	
	void OnTriggerEnter (Collider col)
	{
		if (!bGameStarted) {
			return;
		}
		
		if (col.gameObject.CompareTag ("Coins")) {
			SoundManager.Instance.playCoin ();
			
			// The coin's collider sits two levels below the holder object. The holder is what gets
			// hidden, remembered for restoring in continueResurrection, and added to CoinsPicked.
			GameObject Holder = col.gameObject.transform.parent.gameObject.transform.parent.gameObject;
			
			CollectedCoins.Add (Holder);
			
			CoinBalance++;
			if (bSavesEnabled) {
				PlayerPrefs.SetInt ("Bank", CoinBalance);
			}

			PlayerPrefs.SetInt ("0x52", CoinBalance);

			CoinCounter.text = CoinBalance.ToString ();
			
			Holder.SetActive (false);
			CoinsPicked.Add (Holder);
			return;
		} else if (col.gameObject.CompareTag ("Tramp")) {
			if (!GlobalMute.bMuteEnabled) {
				SoundManager.Instance.MoveDirSwitch.transform.position = transform.position;
				SoundManager.Instance.MoveDirSwitch.PlayOneShot (SoundManager.Instance.Bounce);
			}
			
			// The ball's own collider is off for 0.5 s, longer than the 0.35 s jump (0.15 s up to
			// Y 5, then 0.2 s down to 0.572). This stops triggers during the jump and stops the
			// trampoline firing again on landing.
			GetComponent<Collider> ().enabled = false;
			
			LeanTween.moveLocalY (PlayerBall, 5, 0.15f).setEase (LeanTweenType.easeOutQuad);
			LeanTween.moveLocalY (PlayerBall, 0.572f, 0.2f).setEase (LeanTweenType.easeInQuad).setDelay (0.15f);
			LeanTween.delayedCall (0.5f, () => {
				GetComponent<Collider> ().enabled = true;
			});
			
			// The trail is looked up once and cached in m_trail. It follows the jump with its own
			// Y targets.
			if (m_trail == null) {
				m_trail = gameObject.transform.FindChild ("PlayerTrailGenerator").gameObject;
			}
			
			col.transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
			
			LeanTween.moveLocalY (m_trail, 4.58f, 0.15f).setEase (LeanTweenType.easeOutQuad);
			LeanTween.moveLocalY (m_trail, -0.42f, 0.2f).setEase (LeanTweenType.easeInQuad).setDelay (0.15f);
			
			return;
			
		}
		
		// Any trigger that is neither a coin nor a trampoline kills the player.
		die ();
	}
	
	void onDirectionSwitch ()
	{
		// Cancelling first stops the idle breathing loop and any squash still running. The pivot
		// then squashes to Y 0.9 and widens X and Z to 1.15 in 0.08 s, then eases back to 1.
		LeanTween.cancel (PlayerBallPivot);
		LeanTween.scaleY (PlayerBallPivot, 0.9f, 0.08f).setEase (LeanTweenType.easeOutQuad).setOnComplete (() => {
			LeanTween.scaleY (PlayerBallPivot, 1f, 0.15f).setEase (LeanTweenType.easeInQuad);
		});
		
		LeanTween.scaleX (PlayerBallPivot, 1.15f, 0.08f).setEase (LeanTweenType.easeOutQuad).setOnComplete (() => {
			LeanTween.scaleX (PlayerBallPivot, 1f, 0.1f).setEase (LeanTweenType.easeInQuad);
		});
		LeanTween.scaleZ (PlayerBallPivot, 1.15f, 0.08f).setEase (LeanTweenType.easeOutQuad).setOnComplete (() => {
			LeanTween.scaleZ (PlayerBallPivot, 1f, 0.1f).setEase (LeanTweenType.easeInQuad);
		});
		
		// The squash runs even when movement is blocked. Splash, spray and sound only play when
		// bMayMove is set.
		if (bMayMove == false) {
			return;
		}
		
		SplashManager.spawn (false, false);
		
		// Spray side and sound follow bMovingClockwise as read at this call. Mute skips only the
		// sound, never the spray.
		if (!bMovingClockwise) {
			SprayLeft.Play ();
			if (GlobalMute.bMuteEnabled) {
				return;
			}
			SoundManager.Instance.MoveDirSwitch.transform.position = ActiveBall.transform.position;
			SoundManager.Instance.MoveDirSwitch.PlayOneShot (SoundManager.Instance.MoveRight);
		} else {
			SprayRight.Play ();
			if (GlobalMute.bMuteEnabled) {
				return;
			}
			SoundManager.Instance.MoveDirSwitch.transform.position = ActiveBall.transform.position;

			SoundManager.Instance.MoveDirSwitch.PlayOneShot (SoundManager.Instance.MoveLeft);
		}
	}	
}
