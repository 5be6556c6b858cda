/*
 * Runs the main-menu gift bubble, the ball-unlock sequence and the scripted tutorial on the shared
 * GameCore state. offerGift shows a bubble for a token type, blocks input and records the token in
 * OwesSomeGift. onGiftClick later reads that token to either unlock a ball through openNewBall or
 * pay out coins. Both paths close the bubble and then call showBestScoreLabel to bring the best
 * score back. The tutorial chains nextTutorialStep through tween completions until the step index
 * reaches 13, and stopTutorial ends it. LeanTween callbacks carry most timing, so flags such as
 * bOfferingGift and bInputAllowed are checked again inside the callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Analytics;


public partial class GameCore : MonoBehaviour {

	/// <summary>
	/// Shows the gift bubble for a token type unless one is already visible. A buy-ball offer is
	/// dropped when the balance is under 1000, the price openNewBall charges.
	/// </summary>
	private void offerGift(int type) {
		if (type==GiftBubbleLabelAnimator.TOKEN_BUYBALL && CoinBalance<1000) {
			return;
		}


		// While the bubble is active, a second call does nothing, so the first offered token stays
		// in OwesSomeGift.
		if (!GiftBubble.activeSelf) {

			// Fades the best-score label out so it does not overlap the bubble. showBestScoreLabel
			// fades it back in once the bubble closes.
			LeanTween.cancel (BestScoreLabel.gameObject);
			LeanTween.textAlpha (BestScoreLabel.GetComponent<Text> ().rectTransform, 0.0f, 0.2f);
			LeanTween.cancel (BestScoreValue.gameObject);
			LeanTween.textAlpha (BestScoreValue.GetComponent<Text> ().rectTransform, 0.0f, 0.25f).setOnComplete(() => {
				BestScore.SetActive(false);
			});


			// Input stays blocked until a delay in the main-menu branch below re-enables it.
			// Outside the main menu nothing here turns it back on.
			bInputAllowed = false;
			if (bDebugLog) Debug.Log ("InputAllowed: False 300");
					
			TapToStart.gameObject.SetActive (false);
			Text GiftBubbleText = GiftBubble.transform.GetChild (0).GetComponent<Text> ();
			GiftBubbleText.text = string.Empty;

			bool bVideo=type==GiftBubbleLabelAnimator.TOKEN_VIDEO;
			bool bBuyBall=type==GiftBubbleLabelAnimator.TOKEN_BUYBALL;

			if (bBuyBall) {
				SoundManager.Instance.NewBallLoop.Play ();
			} else {
				SoundManager.Instance.GiftLoop.Play ();
			}

			// onGiftClick reads this token to choose the payout or the ball unlock.
			OwesSomeGift = type;

			if (bVideo)
				VideoAdsParticles.GetComponent<ParticleSystem>().Play();
			if (bBuyBall)
				NewBallParticles.GetComponent<ParticleSystem>().Play();


			GiftBubble.SetActive (true);
			bOfferingGift = true;

			ColorBlock GiftBubbleColors=GiftBubble.GetComponent<Button>().colors;
			// The pressed tint follows the current environment palette entry.
			GiftBubbleColors.pressedColor=StructureColors[CurrentEnvColorIndex];
			GiftBubble.GetComponent<Button>().colors=GiftBubbleColors;

			GameObject SpinnerOuter=GiftBubble.transform.GetChild (1).gameObject;
			GiftColorSwitcher cswitcher= SpinnerOuter.GetComponent<GiftColorSwitcher> ();
			// The skin update runs 0.05 s later rather than at once.
			LeanTween.delayedCall (0.05f, () => {
				cswitcher.updateSkin (StructureMat.color, type);
			});

			// Scaling starts from zero so the elastic tween below makes the bubble pop in.
			GiftBubble.transform.localScale = Vector3.zero;
			GiftBubble.SetActive (true);
			GiftBubble.transform.eulerAngles = new Vector3 (0.0f, 0.0f, -8.0f);
			GiftBubble.GetComponent<Button>().enabled = true;
			if (bInMainMenu) {
				LeanTween.cancel (GiftBubble);
				GiftBubble.transform.GetChild (0).GetComponent<GiftBubbleLabelAnimator> ().startLoop (type);
				// After the 1.3 s elastic pop-in, the stored tween is replaced by an endless 1.0
				// to 0.9 ping-pong pulse. onGiftClick and openNewBall cancel it through
				// GiftBubbleScaleTween.
				GiftBubbleScaleTween = LeanTween.scale (GiftBubble, Vector3.one, 1.3f).setEase (LeanTweenType.easeOutElastic).setOnComplete (() => {
					GiftBubbleScaleTween = LeanTween.scale (GiftBubble, new Vector3(0.9f, 0.9f, 0.9f), 0.8f).setEase (LeanTweenType.easeInOutSine).setLoopPingPong ();
				});
						
				LeanTween.rotate (GiftBubble, new Vector3 (0.0f, 0.0f, 8.0f), 1.0f).setEase (LeanTweenType.easeInOutSine).setLoopPingPong ();
				SpinnerOuter.transform.eulerAngles=new Vector3(0.0f, 0.0f, -6.0f);
				LeanTween.rotateZ (SpinnerOuter, 6.0f, 0.7f).setEase (LeanTweenType.easeInOutSine).setLoopPingPong ();


				// When a gift is already owed, input comes back at once. Otherwise a value tween
				// acts as a timer: 2.0 s for video offers and 1.5 s for the rest.
				if (bOweAGift) {
					TapToStart.gameObject.SetActive (true);
					bInputAllowed = true;
					if (bDebugLog) Debug.Log("InputAllowed: True 348");
				} else {
					if (bVideo) {
						LeanTween.value (GiftBubble, 0.0f, 1.0f, 2.0f).setOnComplete (() => {
							// The check skips re-enabling input if the gift was taken or the offer
							// ended before the timer fired.
							if (bOfferingGift) {
								TapToStart.gameObject.SetActive (true);
								bInputAllowed = true;
								if (bDebugLog) Debug.Log("InputAllowed: True 358");
							}
						});
					} else {
						LeanTween.value (GiftBubble, 0.0f, 1.0f, 1.5f).setOnComplete (() => {
							if (bOfferingGift) {
															TapToStart.gameObject.SetActive (true);
															bInputAllowed = true;
															if (bDebugLog) Debug.Log("InputAllowed: True 369");
														}
													});
					}
				} 
			}
		}
	}


	/// <summary>
	/// Handles a tap on the gift bubble. A buy-ball token goes to openNewBall. Every other token
	/// pays coins, animates the counter and closes the bubble.
	/// </summary>
	public void onGiftClick() {
		// Taps after the first are ignored. Nothing in this method clears the flag.
		if (clickedOnGiftThisTime) {
			return;
		}
		clickedOnGiftThisTime = true;

		SoundManager.Instance.NewBallLoop.Stop ();
		SoundManager.Instance.GiftLoop.Stop ();

		string GiftType="Unknown";

		if (OwesSomeGift == GiftBubbleLabelAnimator.TOKEN_FREEGIFT) {
			GiftType="Free";
		}
		if (OwesSomeGift == GiftBubbleLabelAnimator.TOKEN_BUYBALL) {
			GiftType="Open Ball";
		}
		if (OwesSomeGift == GiftBubbleLabelAnimator.TOKEN_RATEUS) {
			GiftType="Rate Us";
		}
		if (OwesSomeGift == GiftBubbleLabelAnimator.TOKEN_VIDEO) {
			GiftType="Video";
		}

		// Every accepted offer is logged with its type label, and "Unknown" is used for tokens not
		// matched above.
		var DictOfData = new Dictionary<string, object>{ { "Type", GiftType }, {"Taken", true} };
		Analytics.CustomEvent("Gift Offer", DictOfData);

		if (GiftType == "Free") {
			Stat_AmountOfGiftsReceived++;
			if (bSavesEnabled) PlayerPrefs.SetInt ("Stat_AmountOfGiftsReceived", Stat_AmountOfGiftsReceived);
		}

		// The achievement is reported when the received-gift count equals 20.
		if (Stat_AmountOfGiftsReceived == 20) {
			reportAchievementProgress (AwardsClass.COLLECT_20_GIFTS);
		}
			

		if (OwesSomeGift == GiftBubbleLabelAnimator.TOKEN_BUYBALL) {
			GiftBubble.GetComponent<Button>().enabled = false;
			openNewBall ();
			SoundManager.Instance.BallUnlocked.transform.position = ActiveBall.transform.position;
			SoundManager.Instance.BallUnlocked.Play ();

			VideoAdsParticles.GetComponent<ParticleSystem> ().Stop ();
			VideoAdsParticles.GetComponent<ParticleSystem> ().Clear ();

		} else {
			SoundManager.Instance.GiftAccepted.transform.position = ActiveBall.transform.position;
			SoundManager.Instance.GiftAccepted.Play ();
			
			NewBallParticles.GetComponent<ParticleSystem>().Stop();
			
			// Random.Range with int arguments excludes the upper bound, so giftType is 0 to 3.
			int giftType = UnityEngine.Random.Range (0, 4);
			int bonus = 0;
			if (OwesSomeGift == GiftBubbleLabelAnimator.TOKEN_VIDEO) {
				// Time, tweens and audio are paused while the rewarded ad shows, and Fetch then
				// loads the next ad. Example: giftType 1 gives 250, raised to 300 with a 35
				// percent chance.
				Time.timeScale = 0;
				LeanTween.pauseAll ();
				AudioListener.pause = true;
				Heyzap.HZIncentivizedAd.Show ();
				Heyzap.HZIncentivizedAd.Fetch ();

				TimesTillAd = 3;
				if (bSavesEnabled) PlayerPrefs.SetInt ("TimesTillAd", TimesTillAd);

				if (giftType == 0) {bonus = 200;}
				if (giftType == 1) {
					bonus = 250;
					if (UnityEngine.Random.Range (0.0f, 100.0f) < 35.0f) {
						bonus = 300;
					}
				}
				if (giftType == 2) {bonus = 100;}
				if (giftType == 3) {bonus = 150;}
				if (giftType > 3) {bonus = 200;}
				
			} else {
				// Non-video gifts pay 75 for giftType 0 or 1 and 50 for 2 or 3.
				if (giftType == 0) {bonus = 75;}
				if (giftType == 1) {bonus = 75;}
				if (giftType == 2) {bonus = 50;}
				if (giftType == 3) {bonus = 50;}
				if (giftType > 3) {bonus = 40;}
			}

				
			if (OwesSomeGift == GiftBubbleLabelAnimator.TOKEN_RATEUS) {
				bRateUsHasBeenClicked = true;
				
				if (bSavesEnabled) PlayerPrefs.SetInt ("bRateUsHasBeenClicked", (bRateUsHasBeenClicked ? 1 : 0));
				Application.OpenURL("market://details?id=com.telbetor.spingame");
				Analytics.CustomEvent ("Rate Us");
			}

			// The first non-video gift overrides the roll with 1000. A rate-us gift then sets 500,
			// so it wins even on the first gift.
			if (bItsFirstGiftEver && OwesSomeGift != GiftBubbleLabelAnimator.TOKEN_VIDEO) {
				bonus = 1000;
				bItsFirstGiftEver = false;
			}
			if (OwesSomeGift == GiftBubbleLabelAnimator.TOKEN_RATEUS) {
				bonus = 500;
			}
			if (bSavesEnabled) PlayerPrefs.SetInt ("bItsFirstGiftEver", (bItsFirstGiftEver ? 1 : 0));

			GiftBubble.GetComponent<Button>().enabled = false;
			bOfferingGift = false;
			bOweAGift = false;
			bInputAllowed = true;
			if (bDebugLog) Debug.Log ("InputAllowed: True 427");

			Text giftBubbleText = GiftBubble.transform.GetChild (0).GetComponent<Text> ();

			TapToStart.gameObject.SetActive (true);

			// The starting balance is parsed from the displayed counter text, so the text must
			// hold a plain integer. Example: "120" plus a bonus of 75 gives a CoinBalance of 195.
			int balance = int.Parse (CoinCounter.text);
			// Holds the last integer written to the counter, so the tween below only rewrites the
			// text when the whole number changes.
			int currentValue=balance;

			CoinBalance = balance + bonus;

			giftBubbleText.text = "+" + bonus;
			giftBubbleText.fontSize = 41;

			if (OwesSomeGift!=GiftBubbleLabelAnimator.TOKEN_VIDEO)
				if (bSavesEnabled) PlayerPrefs.SetInt("Bank", CoinBalance);
			// Clearing the token means a later click has no gift left to pay out.
			OwesSomeGift=GiftBubbleLabelAnimator.TOKEN_NULL;

			LeanTween.cancel(GiftBubbleScaleTween.id);
			GiftBubbleScaleTween=null;

			// A quick squash to 0.85 and then a 0.3 s bounce back to full size gives tap feedback.
			LeanTween.scale(GiftBubble, new Vector3(0.85f, 0.85f, 1.0f), 0.04f).setEase(LeanTweenType.linear).setOnComplete(()=> {
				LeanTween.scale(GiftBubble, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutCubic);
			});
			GiftGotParticles.GetComponent<ParticleSystem>().Play();
			LeanTween.scale(CoinIcon.gameObject, new Vector3(1.5f, 1.5f, 1.0f), 1.0f).setEase(LeanTweenType.easeOutCubic);
				
			// The payout animation starts one second after the tap.
			LeanTween.delayedCall(1.0f, () => {
				VideoAdsParticles.GetComponent<ParticleSystem>().Stop();
				VideoAdsParticles.GetComponent<ParticleSystem>().Clear();
				
				if (!bGameStarted && bInMainMenu) {
					CoinGotParticles.GetComponent<ParticleSystem>().Play();
				}
				
				LeanTween.scale(CoinIcon.gameObject, new Vector3(1.157661f, 1.157661f, 1.0f), 1.0f).setDelay(1.2f).setEase(LeanTweenType.easeOutCubic);
				LeanTween.value(CoinCounter.gameObject, 
				                (float value) => {
					// In the main menu the counter counts up from balance to balance + bonus over
					// 1.2 s. Elsewhere it shows the final CoinBalance straight away.
					if (bInMainMenu) {
						int value1 = (int)value;
						if (value1 != currentValue) {
							CoinCounter.text = value1.ToString();
							currentValue = value1;
						}
					} else {
						CoinCounter.text=CoinBalance.ToString();
					}
				}, balance, balance + bonus, 1.2f).setEase(LeanTweenType.easeOutCubic).setOnComplete(()=> {
					CoinGotParticles.GetComponent<ParticleSystem>().Stop();
				});
				// The bubble label counts down from +bonus to +0 while the counter rises.
				LeanTween.value(giftBubbleText.gameObject, (float value) => {giftBubbleText.text="+"+(int)value;}, bonus, 0, 1.2f).setEase(LeanTweenType.easeOutCubic);
				
				// After a 1.6 s delay the bubble shrinks away, its label loop and spinner tweens
				// stop, and the best score returns.
				LeanTween.scale(GiftBubble, Vector3.zero, 0.3f).setOnComplete(() => {
					GiftBubble.transform.GetChild (0).GetComponent<GiftBubbleLabelAnimator> ().stopLoop ();
					GameObject SpinnerOuter=GiftBubble.transform.GetChild (1).gameObject;
					LeanTween.cancel(SpinnerOuter);

					GiftBubble.SetActive (false);
					showBestScoreLabel ();
				}).setDelay (1.6f);
				
			});
			
		}

	}


	/// <summary>
	/// Charges 1000 coins, unlocks a random still-locked ball and switches play to it. The old ball
	/// bursts while the new one drops in, and the choice is saved.
	/// </summary>
	public void openNewBall() {
		MissedBallUnlocked=0;
		TapToStart.gameObject.SetActive (false);
		bOfferingGift = false;
		bBallOpeningAnim = true;
		bAtLeastOneBallWasOpened = true;
		// The charge is clamped at zero: a balance of 1500 becomes 500, and 800 becomes 0.
		int newBalance = Mathf.Clamp (CoinBalance - 1000, 0, Int32.MaxValue);
		int currentValue = CoinBalance;
		// The counter tweens from the old balance to the new one over 1 s. currentValue limits
		// text writes to changes in the whole number.
		LeanTween.value(CoinCounter.gameObject, 
		                (float value) => {
							if (bInMainMenu) {
								int value1 = (int)value;
								if (value1 != currentValue) {
									CoinCounter.text = value1.ToString();
									currentValue = value1;
								}
							} else {
								CoinCounter.text=CoinBalance.ToString();
							}
						}, CoinBalance, newBalance, 1.0f).setEase(LeanTweenType.easeInCubic);
		CoinBalance = newBalance;

		// Stops the pulsing bubble tween if one is running before the tap bounce.
		if (GiftBubbleScaleTween!=null) {
			LeanTween.cancel(GiftBubbleScaleTween.id);
			GiftBubbleScaleTween=null;
		}
				LeanTween.scale(GiftBubble, new Vector3(0.85f, 0.85f, 1.0f), 0.04f).setEase(LeanTweenType.linear).setOnComplete(()=> {
						LeanTween.scale(GiftBubble, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutCubic);
					});
		
		// The index lies in 0..Count-1. BallsToOpen must not be empty, or the lookup below throws.
		int chosenBallIndex = UnityEngine.Mathf.Clamp(UnityEngine.Random.Range(0, BallsToOpen.Count), 0, BallsToOpen.Count-1);
		int availableBallIndex = BallsToOpen[chosenBallIndex];

		SelectedBallIndex = availableBallIndex;

		// The chosen ball leaves the locked list, and emptying the list reports the all-free-balls
		// achievement.
		BallsToOpen.RemoveAt(chosenBallIndex);

		if (BallsToOpen.Count==0) {
			reportAchievementProgress(AwardsClass.P_W_EACH_OF_FREE_BALLS);
		}
		BallsOpen[availableBallIndex] = true;
		
		// A clone of the current ball stands in at a fixed spot while this object is hidden. After
		// 0.35 s it is destroyed and replaced by the death-spray burst.
		GameObject oldBall = Instantiate (PlayerBall);
		// The clone gets a fixed position and scale instead of keeping the values copied from
		// PlayerBall.
		float scaleMult = 0.065755986f;
		oldBall.transform.position = new Vector3 (0.0f, 0.53935f, -0.652f);
		oldBall.transform.localScale = new Vector3 (scaleMult, scaleMult, scaleMult);
		
		GameObject oldDeathSpray = Instantiate (DeathSpray.gameObject);
		oldDeathSpray.transform.localPosition = DeathSpray.gameObject.transform.position;
		float sprayScale = oldDeathSpray.transform.localScale.x;
			
		oldDeathSpray.transform.localScale = new Vector3 (sprayScale * 0.06677005f, sprayScale * 0.06677005f, sprayScale * 0.06677005f);
		
		// The new ball is found by its name plus "_Wrapper". Its first child becomes ActiveBall,
		// takes the current environment color and is shown.
		GameObject AvailableBallWrapper = GameObject.Find (BallNames [availableBallIndex] + "_Wrapper");
		ActiveBall = AvailableBallWrapper.transform.GetChild (0).gameObject;
		ActiveBall.GetComponent<GameCore> ().switchToColor (CurrentEnvColorIndex);
		ActiveBall.SetActive (true);

		// Hides this GameCore's own object. From here the clone and the new ball are what is seen.
		gameObject.SetActive (false);
		TapToStart.gameObject.SetActive (false);

		
		GiftBubble.transform.GetChild (0).GetComponent<GiftBubbleLabelAnimator>().stopLoop();
		GiftBubble.transform.GetChild (0).GetComponent<Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Wow);
		NewBallParticles.GetComponent<ParticleSystem>().Stop();
		GiftBlastParticles.GetComponent<ParticleSystem>().Play();

		// The new ball's pivot drops from local y 4.8 to its resting height in 0.4 s. It squashes
		// to 0.3 height in 0.2 s and recovers in 0.4 s, about 1.0 s in total. Only then are the
		// name shown and input enabled.
		GameObject newBallPivot = ActiveBall.GetComponent<GameCore> ().PlayerBallPivot;
		Vector3 restingPosition = newBallPivot.transform.localPosition;
		newBallPivot.transform.localPosition = new Vector3 (0.0f, 4.8f, 0.0f);
		LeanTween.moveLocalY (newBallPivot, restingPosition.y, 0.4f).setEase (LeanTweenType.easeOutCubic).setOnComplete (() => {
			LeanTween.scaleY (newBallPivot, 0.3f, 0.2f).setEase (LeanTweenType.easeInCubic).setOnComplete (() => {
				LeanTween.scaleY (newBallPivot, 1.0f, 0.4f).setEase (LeanTweenType.easeOutCubic).setOnComplete (() => {
					showBallName ();
					NewBallParticles.GetComponent<ParticleSystem>().Stop();
					SpeechBubbleState = string.Empty;
					bBallOpeningAnim = false;
					bInputAllowed = true;
					TapToStart.gameObject.SetActive(true);

					if (bDebugLog) Debug.Log("InputAllowed: True 579");
				});
			});
		});
			
		// A 0.35 s value tween acts as a timer for the swap. The spray clone plays and is
		// destroyed after another 1.9 s, and the bubble shrinks away after a 1.6 s delay.
		LeanTween.value(newBallPivot, 0.0f, 1.0f, 0.35f).setOnComplete (() => {
				oldDeathSpray.GetComponent<ParticleSystem>().Play();
				oldBall.SetActive(false);
				Destroy (oldBall);
				
				this.SplashManager.spawn(true, true);

				LeanTween.scale (GiftBubble, Vector3.zero, 0.3f).setOnComplete (() => {
					GiftBubble.transform.GetChild (0).GetComponent<GiftBubbleLabelAnimator> ().stopLoop ();
					GameObject SpinnerOuter=GiftBubble.transform.GetChild (1).gameObject;
					LeanTween.cancel(SpinnerOuter);
					GiftBubble.SetActive (false);
				}).setDelay (1.6f);

				LeanTween.value (oldDeathSpray, 0.0f, 1.0f, 1.9f).setOnComplete (() => {
					Destroy (oldDeathSpray);
					
				});
				
		});

		// Saves the bank, the unlocked ball under its name, and the selection, then resets the
		// paid-ball trial state.
		if (bSavesEnabled) PlayerPrefs.SetInt ("Bank", CoinBalance);
		if (bSavesEnabled) PlayerPrefs.SetInt (BallNames [availableBallIndex], 1);
		if (bSavesEnabled) PlayerPrefs.SetInt ("SelectedBall", SelectedBallIndex);

		PaidBallAttempts = 0;
		if (bSavesEnabled) PlayerPrefs.SetInt ("PaidBallAttempts", PaidBallAttempts);
		bUsingPaidBallDemo = false;
		if (bSavesEnabled) PlayerPrefs.SetInt ("UsingPaidBallDemo", (bUsingPaidBallDemo ? 1 : 0));
	}


	/// <summary>
	/// Fades the best score and share icon back in, but only in the menu: the best score is not
	/// "0", no game or ball selection is running, and the player is not dead.
	/// </summary>
	private void showBestScoreLabel() {
		if (BestScoreValue.text!="0" && !bGameStarted && !bBallSelectionMode && !Dead) {
			// Both labels are forced to alpha 0 first, so the 0.3 s fade always starts from
			// invisible.
			Color tempColor=BestScoreLabel.GetComponent<Text>().color;
			tempColor.a=0.0f;
			BestScoreLabel.GetComponent<Text>().color=tempColor;
			tempColor=BestScoreValue.GetComponent<Text>().color;
			tempColor.a=0.0f;
			BestScoreValue.GetComponent<Text>().color=tempColor;

			BestScore.SetActive (true);

			LeanTween.cancel (BestScoreLabel.gameObject);
			LeanTween.cancel (BestScoreValue.gameObject);
			LeanTween.textAlpha (BestScoreLabel.GetComponent<Text> ().rectTransform, 1.0f, 0.30f);
			LeanTween.textAlpha (BestScoreValue.GetComponent<Text> ().rectTransform, 1.0f, 0.3f);

			// The share icon fades from its current alpha rather than from zero.
			Image shareScoreImage=ShareScore.gameObject.GetComponent<Image>();
			Color currentColor=shareScoreImage.color;
			LeanTween.cancel(ShareScore.gameObject);
			LeanTween.value(ShareScore.gameObject, (float alpha) => {
				currentColor.a=alpha;
				shareScoreImage.color=currentColor;
			}, currentColor.a, 1.0f, 0.3f);
		}
	}


	public void startCoShowBallSelectionHint() {
		SelectionHintCo=StartCoroutine(showBallSelectionHint () );
	}


	#region TutorialCode

	/// <summary>
	/// Runs tutorial step TutorialStepIndex: it rotates the object toward that step's angle and
	/// moves it to that step's z over the step's delay. Completion increments the index and calls
	/// this again, and onFinished runs once the index reaches 13.
	/// </summary>
	public void nextTutorialStep(Action onFinished) {
		// At step 4 the skip button appears, reset in rotation and scale, and fades in over 0.3 s.
		if (TutorialStepIndex==4) {
			TutorialSkip.transform.eulerAngles=Vector3.zero;
			TutorialSkip.transform.localScale=Vector3.one;
			TutorialSkip.SetActive(true);
			TutorialSkip.GetComponent<Button>().enabled=true;

			Image tutorialSkipImage=TutorialSkip.GetComponent<Image>();
			Color tempColor=Color.white;
			tempColor.a=0.0f;
			tutorialSkipImage.color=tempColor;

			ColorBlock TutorialSkipColors=TutorialSkip.GetComponent<Button>().colors;
			TutorialSkipColors.pressedColor=StructureColors[CurrentEnvColorIndex];
			TutorialSkip.GetComponent<Button>().colors=TutorialSkipColors;

			LeanTween.value(TutorialSkip, (float alpha) => {
				Color tempColor1=tutorialSkipImage.color;
				tempColor1.a=alpha;
				tutorialSkipImage.color=tempColor1;
			}, 0.0f, 1.0f, 0.3f);
		}
		if (TutorialStepIndex<13) {
			// Odd steps count as lift-up steps.
			bool bLiftUp = (TutorialStepIndex % 2 == 0) == false;
			
			float currentAngle = this.transform.eulerAngles.z;
			
			// closestRot picks the equivalent target angle nearest the current one. On even steps
			// a target below the current angle is used as stated, so the rotation runs backward.
			float closestRot = LeanTween.closestRot (this.transform.eulerAngles.z, Tutorial_DirSwitchAngleZ [TutorialStepIndex]);
			
			float toAngle = closestRot;
			
			if (Tutorial_DirSwitchAngleZ [TutorialStepIndex] < currentAngle && bLiftUp == false) {
				toAngle = Tutorial_DirSwitchAngleZ [TutorialStepIndex];
			}
			
			// Step 11 adds a full extra turn.
			if (TutorialStepIndex == 11) {
				toAngle = toAngle + 360.0f;
			}
			
			// Each update rotates by the difference from the last value, so the total rotation
			// equals toAngle minus the start angle.
			TutorialTween_Angle = LeanTween.value (this.gameObject, (float value) => {
				this.transform.RotateAround (new Vector3 (0.0f, 0.0f, transform.localPosition.z), new Vector3 (0.0f, 0.0f, 1.0f), value - currentAngle);
				currentAngle = value;
			}, currentAngle, toAngle, Tutorial_DirSwitchDelays [TutorialStepIndex]);
			
			// The move tween's completion drives the recursion. Cancelling it, as stopTutorial
			// does with cancelAll, stops the chain before onFinished runs.
			TutorialTween_Pos = LeanTween.moveLocalZ (this.gameObject, Tutorial_DirSwitchZ [TutorialStepIndex], Tutorial_DirSwitchDelays [TutorialStepIndex]).setOnComplete (() => { 
				TutorialStepIndex = TutorialStepIndex + 1;
				nextTutorialStep (onFinished);
			});
			
		} else {
			onFinished.Invoke();
		}
	}

	/// <summary>
	/// Starts the tutorial once: reentry is ignored while one is running. It switches LevelManager
	/// into tutorial mode, fades in the hints, starts the game and begins the steps at index 1.
	/// </summary>
	public void startTutorial() {
		if (bTutorialIsGoing) return;
		bHaveChangedHoldIconPosition = false;
		TimeInMenu=0.0f;
		TutorialStepIndex = 1;

		bTutorialIsGoing = true;

		// The level manager is reset only when tutorial mode was off.
		if (LevelManager.bTutorialMode==false) {
			LevelManager.bTutorialMode = true;
			LevelManager.Instance.reset ();

		}

		TutorialDirection.SetActive (true);
		TutorialHold.SetActive (true);
		TutorialInstruction.SetActive (true);

		Image tutorialHoldImage=TutorialHold.GetComponent<Image>();
		tutorialHoldImage.color=Color.white;
		Color tempColor=tutorialHoldImage.color;
		tempColor.a=0.0f;
		tutorialHoldImage.color=tempColor;

		tempColor=Color.white;
		tempColor.a=0.0f;
		TutorialChangingDir.GetComponent<Text>().color=tempColor;
		TutorialChangingDir.SetActive (true);

		tempColor=Color.white;
		tempColor.a=0.0f;
		TutorialInstruction.GetComponent<Text>().color=tempColor;

		Image imgRef=TutorialChangingDir.transform.GetChild(0).GetComponent<Image>();
		imgRef.color=tempColor;
		// After 0.4 s the direction-change icon fades in over 0.3 s, and input is re-enabled on
		// each update of that fade.
		LeanTween.value (imgRef.gameObject, (float alpha) => {
			tempColor.a=alpha;
			imgRef.color=tempColor;
			bInputAllowed = true;
			if (bDebugLog) Debug.Log("InputAllowed: True 738");
		}, 0.0f, 1.0f, 0.3f).setDelay(0.4f);

		TutorialHold.transform.eulerAngles = new Vector3 (0.0f, -341.41f, 0.0f);
		// State 2 lets the hand animation run after the fade. If something sets the state to 1
		// before then, the tap animation is skipped.
		TutorialHandTweeningState = 2;

		LeanTween.value (this.gameObject, (float alpha) => {
			Color tempColor1=tutorialHoldImage.color;
			tempColor1.a=alpha;
			tutorialHoldImage.color=tempColor1;
		}, 0.0f, 1.0f, 0.4f).setOnComplete (() => {

			if (TutorialHandTweeningState==1) {
				return;
			}
			Action tapFun = null;
			// Plays one release-then-hold tap by tilting the hand to 34.03 degrees on X over 0.2
			// s.
			tapFun=() =>{

			TutorialHold.GetComponent<TapIcon>().switchToRelease();
			LeanTween.rotateX (TutorialHold, 34.03f, 0.2f).setEase(LeanTweenType.easeOutCubic).setOnComplete (() => {
				TutorialHold.GetComponent<TapIcon>().switchToHold();
			});
			};
			tapFun();
		});

		LeanTween.textAlpha (TutorialInstruction.GetComponent<Text> ().rectTransform, 1.0f, 0.7f);
		LeanTween.textAlpha (TutorialChangingDir.GetComponent<Text> ().rectTransform, 1.0f, 1.3f);
		startGame (true);

		// The finish callback stops the tutorial only if it is still running, for example if skip
		// has not already ended it.
		nextTutorialStep (() => {
			if (bTutorialIsGoing) {
				stopTutorial(null);
			}
		});
	}


	/// <summary>
	/// Ends the tutorial, marks it shown, restores the menu state and revives the ball after 0.3 s.
	/// A given button spins 180 degrees and shrinks to zero.
	/// </summary>
	public void stopTutorial(GameObject button = null) {

		// The completion achievement is reported only the first time.
		if (!bTutorialHasBeenShown) {
			reportAchievementProgress(AwardsClass.FINISH_TUTORIAL);
		}

		bTutorialHasBeenShown = true;
		if (bSavesEnabled) PlayerPrefs.SetInt ("bTutorialHasBeenShown", (bTutorialHasBeenShown ? 1 : 0));
				
		TutorialHandTweeningState = 0;
		bTutorialWasGoing = true;
		bTutorialIsGoing = false;
		bGamePaused = false;
		bGameStarted = false;
		bInputAllowed = false;
		if (bDebugLog) Debug.Log("InputAllowed: False 759");

		LeanTween.cancel (TutorialHold);
		// Cancels every tween, including the tutorial step chain and any pending gift timers.
		LeanTween.cancelAll ();
		resurrectAfterSeconds (0.3f);
		if (button!=null) {
			LeanTween.rotateLocal (button, new Vector3 (0.0f, 0.0f, 180.0f), 0.2f).setEase (LeanTweenType.easeOutCubic);
			LeanTween.scale (button, Vector3.zero, 0.2f).setEase (LeanTweenType.easeOutCubic);
		}
	}
	#endregion

	#region MenuCallbacks

	/// <summary>
	/// Shows the platform achievements UI and signs in first if needed. A successful sign-in is
	/// stored under "SocialModule".
	/// </summary>
	public void onAwardsClick() {

		SoundManager.Instance.GUISource.transform.position=ActiveBall.transform.position;
		SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);
		
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate((bool success) => {
				if (success) {
					if (bSavesEnabled) PlayerPrefs.SetInt("SocialModule", 1);
					Social.ShowAchievementsUI();
				}
			});
		} else {
			Social.ShowAchievementsUI();
		}
		// Runs right after the sign-in request, whether or not sign-in succeeds.
		setAllAwardsChecked();
	}

	/// <summary>
	/// Opens the game's Facebook page in the Facebook app when its URL scheme is available, and in
	/// the browser otherwise.
	/// </summary>
	public void onKetchFBClick () {
		
		SoundManager.Instance.GUISource.transform.position=ActiveBall.transform.position;
		SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);
		
		bool bFacebook = CustomNative.CheckURLScheme("fb");
		
		string uri = "fb://profile/000000000000000";
		uri = "fb://page/000000000000000";
		bFacebook = CustomNative.CheckURLScheme("com.facebook.katana");
		Application.OpenURL(bFacebook ? uri : "https://www.facebook.com/telbetorgames");
	}
	#endregion






}
