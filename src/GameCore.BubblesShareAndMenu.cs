/*
 * Runs the speech bubble above the ball, score sharing on Android, and the fade-in and fade-out of
 * the main menu for GameCore. The bubble routines all use one SpeechBubble object and the
 * SpeechBubbleState string. Each pops the bubble from zero to full scale with LeanTween and starts
 * an endless small pulse, then after 2.3 s either shrinks it away or swaps its content, using the
 * state to tell whether another bubble took over meanwhile. onShareScoreClick writes the
 * Screenshot texture to a PNG and hands it to ShareAndroid, which opens an Android share chooser.
 * showMainMenu and hideMainMenu mirror each other: one activates and fades widgets in, the other
 * fades them out and deactivates them in completion callbacks, and each re-anchors CoinCounter.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;


using System.IO;

public partial class GameCore : MonoBehaviour
{
	/// <summary>
	/// Does nothing if a bubble is already visible. It leaves SpeechBubbleState unchanged, and its
	/// 2.3 s hide checks only activeSelf, so it hides whatever bubble is showing at that moment.
	/// </summary>
	private IEnumerator showThankYouBubble ()
	{
		if (!SpeechBubble.activeSelf) {
			SpeechBubble.SetActive (true);

			SpeechBubbleText.color = StructureMat.color;
			SpeechBubbleText.text = "THANK YOU!";
			// Child index 1 of SpeechBubble must be the Image that gets the environment tint, so
			// reordering the bubble's children breaks every routine here.
			SpeechBubble.transform.GetChild (1).gameObject.GetComponent<Image> ().color = StructureColors [CurrentEnvColorIndex];
			// Grows to full size in 0.4 s, then ping-pongs x and y between 1 and 0.95 every 0.8 s
			// with no end; z stays 1.
			LeanTween.scale (SpeechBubble, Vector3.one, 0.4f).setEase (LeanTweenType.easeOutQuad).setOnComplete (() => {
				LeanTween.scale (SpeechBubble, new Vector3 (0.95f, 0.95f, 1), 0.8f).setEase (LeanTweenType.easeInOutQuad).setLoopPingPong ();
			});

			yield return new WaitForSeconds (2.3f);

			if (SpeechBubble.activeSelf) {
				// The ping-pong loop never ends by itself, so it has to be cancelled before the
				// shrink or the two tweens would fight over the scale.
				LeanTween.cancel (SpeechBubble);
				LeanTween.scale (SpeechBubble, Vector3.zero, 0.2f).setEase (LeanTweenType.easeInQuad).setOnComplete (() => {
					SpeechBubble.SetActive (false);
				});
			}

		}
	}

	private IEnumerator showCallToBeatingTheRecord ()
	{
		if (!SpeechBubble.activeSelf) {

			string[] endorsements = {
				"NO EXCUSES!",
				"TRY\nAGAIN!",
				"PLAY\nAGAIN!",
				"THAT'S ALL!?",
				"YOU CAN\nDO IT!",
				"FOCUS!"
			};

			// Set before the wait so the check after 2.3 s can tell whether another bubble has
			// replaced this one.
			SpeechBubbleState = "CALLTOBEATING";

			SpeechBubble.SetActive (true);

			SpeechBubbleText.color = StructureMat.color;
			// Random.Range with int arguments excludes the upper bound, so the index runs 0 to 5
			// and covers all six phrases.
			SpeechBubbleText.text = endorsements [Random.Range (0, endorsements.Length)];
			SpeechBubble.transform.GetChild (1).gameObject.GetComponent<Image> ().color = StructureColors [CurrentEnvColorIndex];

			LeanTween.cancel (SpeechBubble);
			// Cancelling and forcing scale to zero makes the pop-in always start from nothing,
			// even if an earlier tween left the bubble part-way.
			SpeechBubble.transform.localScale = Vector3.zero;
			LeanTween.scale (SpeechBubble, Vector3.one, 0.4f).setEase (LeanTweenType.easeOutQuad).setOnComplete (() => {
				LeanTween.scale (SpeechBubble, new Vector3 (0.95f, 0.95f, 1), 0.8f).setEase (LeanTweenType.easeInOutQuad).setLoopPingPong ();
			});

			yield return new WaitForSeconds (2.3f);

			// Hides only if the state is still its own, so a bubble shown during the wait is left
			// alone.
			if (SpeechBubbleState == "CALLTOBEATING" && SpeechBubble.activeSelf) {
				LeanTween.cancel (SpeechBubble);
				LeanTween.scale (SpeechBubble, Vector3.zero, 0.2f).setEase (LeanTweenType.easeInQuad).setOnComplete (() => {
					SpeechBubble.SetActive (false);
				});
			}

		}
	}

	private IEnumerator showLikeUs ()
	{
		if (!SpeechBubble.activeSelf) {
			SpeechBubble.SetActive (true);
			SpeechBubbleText.color = StructureMat.color;
			SpeechBubbleText.text = "LIKE US!";
			SpeechBubbleState = "LIKEUS";
			SpeechBubble.transform.GetChild (1).gameObject.GetComponent<Image> ().color = StructureColors [CurrentEnvColorIndex];
			LeanTween.scale (SpeechBubble, Vector3.one, 0.4f).setEase (LeanTweenType.easeOutQuad).setOnComplete (() => {
				LeanTween.scale (SpeechBubble, new Vector3 (0.95f, 0.95f, 1), 0.8f).setEase (LeanTweenType.easeInOutQuad).setLoopPingPong ();

			});
			// After the wait the bubble is not hidden. If the state is still LIKEUS, the text is
			// cleared and child 2's switcher shows its like image while the pulse keeps running.
			yield return new WaitForSeconds (2.3f);
			if (SpeechBubbleState == "LIKEUS") {
				SpeechBubbleText.text = string.Empty;
				SpeechBubble.transform.GetChild (2).gameObject.GetComponent<BubbleThoughtsImageSwitcher> ().switchToLikeOnFB ();


			}

		}
	}

	/// <summary>
	/// The GUI audio source is moved to the ball before the click plays, so the click sounds from
	/// the ball's position.
	/// </summary>
	public void onSpeechBubbleClick ()
	{
		SoundManager.Instance.GUISource.transform.position = ActiveBall.transform.position; SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.ButtonClick);

		// Only the RATEUS state reacts: it clears bRateUsNeeded, shows thanks and stops child 2's
		// animation, and the bubble stays visible. In every other state the click only plays the
		// sound.
		if (SpeechBubbleState == "RATEUS") {
			bRateUsNeeded = false;
			SpeechBubbleText.text = "THANK YOU!";
			SpeechBubble.transform.GetChild (2).GetComponent<BubbleThoughtsImageSwitcher> ().stopAnimation ();
		}
	}

	public void ShareAndroid (string shareText, string imagePath, string url, string subject = "")
	{
		using AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		using AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		// Intent setters return the Intent itself, so each returned wrapper is disposed at once to
		// drop the extra Java reference. The using declarations free the other wrappers when the
		// method returns.
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND")).Dispose ();
		intentObject.Call<AndroidJavaObject> ("setType", "image/*").Dispose ();

		using AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
		using AndroidJavaObject fileObject = new AndroidJavaObject ("java.io.File", imagePath);
		using AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("fromFile", fileObject);
		// The text extra is shareText followed directly by url, so any separator has to be part of
		// one of the two strings.
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), shareText + url).Dispose ();
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject).Dispose ();

		using AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		using AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, "Share Via");
		// The chooser is launched from Unity's current Android activity.
		currentActivity.Call ("startActivity", chooser);
	}

	public void onShareScoreClick ()
	{
		SoundManager.Instance.GUISource.transform.position = ActiveBall.transform.position; SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.ButtonClick);

		// The PNG is built from the Screenshot texture at click time, so that texture must already
		// hold the frame to share.
		byte[] bytes = Screenshot.EncodeToPNG ();

		string path = Application.persistentDataPath;
		// The file name is fixed, so each share replaces the previous screenshot in persistent
		// storage.
		if (File.Exists (path + "/Screenshot.png")) {
			File.Delete (path + "/Screenshot.png");
		}
		string filePath = Application.persistentDataPath + "/Screenshot.png";
		System.IO.File.WriteAllBytes (filePath, bytes);

		ShareAndroid ("OMG! I scored " + LastScore.ToString () + " points in #Spin ! Can you beat my score?", 
			filePath, " https://play.google.com/store/apps/details?id=com.telbetor.spingame", string.Empty);

		// The analytics event and achievement progress are recorded once the chooser opens,
		// whether or not the user completes a share.
		Analytics.CustomEvent ("Share Score");
		reportAchievementProgress (AwardsClass.SHARE_SCORE);
	}

	/// <summary>
	/// Unlike the coroutines, this has no activeSelf guard, so it takes over any bubble already
	/// showing. The text is the localized Im phrase followed by the selected entry of BallNames,
	/// both upper-cased.
	/// </summary>
	private void showBallName ()
	{
		SpeechBubble.SetActive (true);
		SpeechBubbleState = "BALLNAME";
		SpeechBubbleText.text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Im).ToUpper() + BallNames [SelectedBallIndex].ToUpper();
		SpeechBubbleText.color = StructureColors [CurrentEnvColorIndex];
		SpeechBubble.transform.GetChild (1).gameObject.GetComponent<Image> ().color = StructureColors [CurrentEnvColorIndex];
		LeanTween.cancel (SpeechBubble);
		SpeechBubble.transform.localScale = Vector3.zero;
		LeanTween.scale (SpeechBubble, Vector3.one, 0.4f).setEase (LeanTweenType.easeOutQuad).setOnComplete (() => {
			LeanTween.scale (SpeechBubble, new Vector3 (0.95f, 0.95f, 1), 0.8f).setEase (LeanTweenType.easeInOutQuad).setLoopPingPong ();
		});

		// A timer is used here instead of a coroutine wait. It clears the state, stops the pulse and
		// hides the bubble after 2.3 s whatever is showing by then.
		LeanTween.delayedCall (2.3f, () => {
			// Clearing the state makes the post-wait checks of the coroutines fail, so a routine
			// still waiting cannot hide or change the bubble later.
			SpeechBubbleState = string.Empty;
			LeanTween.cancel (SpeechBubble);
			LeanTween.scale (SpeechBubble, Vector3.zero, 0.2f).setEase (LeanTweenType.easeInQuad).setOnComplete (() => {
				SpeechBubble.SetActive (false);
			});
		});
	}

	/// <summary>
	/// Runs at most until bBallSelectionHintShown is set. It blocks input and hides TapToStart
	/// while the greeting shows.
	/// </summary>
	private IEnumerator showBallSelectionHint ()
	{
		if (bBallSelectionHintShown) {
			yield break;
		}

		SpeechBubble.SetActive (true);
		SpeechBubbleState = "BALLSELECTIONHINT";
		SpeechBubbleText.color = UnityEngine.Color.red;
		SpeechBubbleText.text = "HEY! :D";
		bInputAllowed = false; if (bDebugLog)
			Debug.Log ("InputAllowed: False 1897");
		TapToStart.gameObject.SetActive (false); SpeechBubble.transform.GetChild (1).gameObject.GetComponent<Image> ().color = StructureColors[CurrentEnvColorIndex];
		LeanTween.cancel (SpeechBubble);
		SpeechBubble.transform.localScale = Vector3.zero;
		LeanTween.scale (SpeechBubble, Vector3.one, 0.4f).setEase (LeanTweenType.easeOutQuad).setOnComplete (() => {
			LeanTween.scale (SpeechBubble, new Vector3 (0.95f, 0.95f, 1), 0.8f).setEase (LeanTweenType.easeInOutQuad).setLoopPingPong ();
		});
		yield return new WaitForSeconds (2.3f);

		SpeechBubbleText.color = StructureColors[CurrentEnvColorIndex];
		// The text changes to "TOUCH ME!" only if the hint is still unmarked, the ball has not
		// been pressed, and no other bubble has replaced the greeting text during the wait. Input
		// stays blocked here either way.
		if (!bBallSelectionHintShown && !bBallPressed && SpeechBubbleText.text == "HEY! :D") {
			SpeechBubbleText.color = StructureColors[CurrentEnvColorIndex];
			SpeechBubbleText.text = "TOUCH\nME!";
		}
	}

	private void showMainMenu ()
	{
		// In ball selection mode the menu is left hidden and input is not re-enabled.
		if (bBallSelectionMode) {
			return;
		}

		TillNewBall.SetActive (true);
		bInputAllowed = true; if (bDebugLog)
			Debug.Log ("InputAllowed: True 1927");
		TimesPlayed.gameObject.SetActive (true);
		Logo.SetActive (true);
		HelpButton.SetActive (true);
		SpeakerButton.SetActive (true);
		// "true && !bDeviceIsCracked" is just !bDeviceIsCracked, so these four buttons stay hidden
		// while that flag is set.
		Awards.gameObject.SetActive (true && ! bDeviceIsCracked);
		Leaderboard.gameObject.SetActive (true && ! bDeviceIsCracked);
		ShopButton.gameObject.SetActive (true && ! bDeviceIsCracked);
		KetchFB.gameObject.SetActive (true && ! bDeviceIsCracked);
		TapToStart.gameObject.SetActive (true);

		// Re-anchors the coin counter to the top centre without a visible jump, then slides its
		// anchored x to 0 so it ends centred.
		CoinCounter.rectTransform.pivot = new Vector2 (0.5f, 0.5f);
		// Moving the pivot from the left edge to the centre would shift the rect left by half its
		// width, so half the width is added back. A width of 120 adds 60. The y value is forced to
		// -35.
		CoinCounter.rectTransform.anchoredPosition = new Vector2 (CoinCounter.rectTransform.anchoredPosition.x + CoinCounter.rectTransform.rect.width / 2, -35);
		// The world position is saved before the anchors change and restored after, because
		// changing anchors alone would move the rect.
		Vector2 pos = CoinCounter.rectTransform.position;
		CoinCounter.rectTransform.anchorMin = new Vector2 (0.5f, 1);
		CoinCounter.rectTransform.anchorMax = new Vector2 (0.5f, 1);
		CoinCounter.rectTransform.position = pos;
		LeanTween.cancel (CoinCounter.gameObject);
		LeanTween.moveX (CoinCounter.rectTransform, 0, 0.3f).setEase (LeanTweenType.easeOutQuad);

		// Any pending gift is offered only after the logo finishes its 0.3 s fade-in.
		LeanTween.textAlpha (Logo.GetComponent<UnityEngine.UI.Text> ().rectTransform, 1, 0.3f).setOnComplete (() => {
			if (bOweAGift) {
				offerGift (OwesSomeGift);
			} 
		});

		// Best score and the share button appear only when a best score exists, no gift is owed
		// and the player is not dead.
		if (BestScoreValue.text != "0" && !bOweAGift && !Dead) {
			BestScore.SetActive (true);

			LeanTween.cancel (BestScoreLabel.gameObject);
			LeanTween.cancel (BestScoreValue.gameObject);
			LeanTween.textAlpha (BestScoreLabel.GetComponent<UnityEngine.UI.Text> ().rectTransform, 1, 0.3f);
			LeanTween.textAlpha (BestScoreValue.GetComponent<UnityEngine.UI.Text> ().rectTransform, 1, 0.3f);

			Image shareScoreImage = ShareScore.gameObject.GetComponent<Image> ();
			Color tempColor = shareScoreImage.color;
			LeanTween.cancel (ShareScore.gameObject);
			// Fades from the button's current alpha rather than from 0, so a half-faded button
			// continues smoothly to full.
			LeanTween.value (ShareScore.gameObject, (float alpha) => {
				tempColor.a = alpha;
				shareScoreImage.color = tempColor;
			}, tempColor.a, 1, 0.3f);

		}

		fadeTapToStartIn ();

		LeanTween.scale (HelpButton, Vector3.one, 0.25f).setEase (LeanTweenType.easeInQuad);
		LeanTween.scale (SpeakerButton, Vector3.one, 0.25f).setEase (LeanTweenType.easeInQuad);
		HelpButton.GetComponent<Button> ().enabled = true;
		SpeakerButton.GetComponent<Button> ().enabled = true;


		LeanTween.textAlpha (Awards.transform.GetChild (0).gameObject.GetComponent<UnityEngine.UI.Text> ().rectTransform, 1, 0.1f);
		LeanTween.textAlpha (Leaderboard.transform.GetChild (0).gameObject.GetComponent<UnityEngine.UI.Text> ().rectTransform, 1, 0.1f);
		LeanTween.textAlpha (ShopButton.transform.GetChild (0).gameObject.GetComponent<UnityEngine.UI.Text> ().rectTransform, 1, 0.1f);
		LeanTween.textAlpha (KetchFB.transform.GetChild (0).gameObject.GetComponent<UnityEngine.UI.Text> ().rectTransform, 1, 0.1f);

		LeanTween.textAlpha (TimesPlayed.rectTransform, 1, 0.3f).setDelay (0.2f);

		Image awardsImage = Awards.gameObject.GetComponent<Image> ();
		Image leaderboardImage = Leaderboard.gameObject.GetComponent<Image> ();
		Image shopImage = ShopButton.gameObject.GetComponent<Image> ();
		Image ketchFBImage = KetchFB.gameObject.GetComponent<Image> ();
		// All four images take awardsImage's colour with the new alpha, so they end up sharing its RGB.
		LeanTween.value (this.gameObject, (float value) => {
			Color newColor = awardsImage.color;
			newColor.a = value;
			awardsImage.color = newColor;
			leaderboardImage.color = newColor;
			shopImage.color = newColor;
			ketchFBImage.color = newColor;
		}, 0, 1, 0.1f);

		// The buttons are re-enabled at once, so they accept taps while still fading in.
		Awards.GetComponent<Button> ().enabled = true;
		Leaderboard.GetComponent<Button> ().enabled = true;
		ShopButton.GetComponent<Button> ().enabled = true;
		KetchFB.GetComponent<Button> ().enabled = true;
	}

	private void hideMainMenu ()
	{
		// Leaving the menu resets the time counted in it and clears bInMainMenu.
		TimeInMenu = 0;

		TillNewBall.SetActive (false);
		bInMainMenu = false;

		if (GiftBubble.activeSelf) {
			// The coin counter tween is cancelled and the text is set straight to CoinBalance. The
			// gift bubble's label loop is stopped only after the shrink ends, just before the
			// bubble is hidden.
			LeanTween.cancel (CoinCounter.gameObject);
			CoinCounter.text = CoinBalance.ToString ();
			LeanTween.cancel (GiftBubble);
			LeanTween.scale (GiftBubble, Vector3.zero, 0.3f).setOnComplete (() => {
				GiftBubble.transform.GetChild (0).gameObject.GetComponent<GiftBubbleLabelAnimator>().stopLoop();
				GiftBubble.SetActive (false);
			});
		}


		VideoAdsParticles.GetComponent<ParticleSystem> ().Stop ();
		NewBallParticles.GetComponent<ParticleSystem> ().Stop ();
		CoinGotParticles.GetComponent<ParticleSystem> ().Stop ();
		LeanTween.cancel (CoinIcon.gameObject);
		// After its tweens are cancelled, the coin icon is snapped back to its fixed resting
		// scale.
		CoinIcon.transform.localScale = new Vector3 (1.157661f, 1.157661f, 1.157661f);

		LeanTween.cancel (Logo);
		// The coin counter is re-anchored only after the logo fade ends: pivot at the left centre,
		// anchors at top-left, then a slide to x = 60. This is the reverse of showMainMenu.
		LeanTween.textAlpha (Logo.GetComponent<UnityEngine.UI.Text> ().rectTransform, 0, 0.2f).setOnComplete (() => {
			Logo.SetActive (false);
			CoinCounter.rectTransform.pivot = new Vector2 (0, 0.5f);
			CoinCounter.rectTransform.anchoredPosition = new Vector2 (-CoinCounter.rectTransform.rect.width / 2, -35);
			Vector2 pos = CoinCounter.rectTransform.position;
			CoinCounter.rectTransform.anchorMin = new Vector2 (0, 1);
			CoinCounter.rectTransform.anchorMax = new Vector2 (0, 1);
			CoinCounter.rectTransform.position = pos;
			LeanTween.cancel (CoinCounter.gameObject);
			LeanTween.moveX (CoinCounter.rectTransform, 60, 0.3f).setEase (LeanTweenType.easeOutQuad);
		});

		Image shareScoreImage = ShareScore.gameObject.GetComponent<Image> ();
		Color tempColor = shareScoreImage.color;
		LeanTween.cancel (ShareScore.gameObject);
		// As in showMainMenu, the fade starts from the current alpha, here going down to 0.
		LeanTween.value (ShareScore.gameObject, (float alpha) => {
			tempColor.a = alpha;
			shareScoreImage.color = tempColor;
		}, tempColor.a, 0, 0.2f);

		LeanTween.cancel (BestScoreLabel.gameObject);
		LeanTween.textAlpha (BestScoreLabel.GetComponent<UnityEngine.UI.Text> ().rectTransform, 0, 0.15f);
		LeanTween.cancel (BestScoreValue.gameObject);
		// BestScore is deactivated when the value's 0.2 s fade ends, after the label's shorter
		// 0.15 s fade has finished.
		LeanTween.textAlpha (BestScoreValue.GetComponent<UnityEngine.UI.Text> ().rectTransform, 0, 0.2f).setOnComplete (() => {
			BestScore.SetActive (false);
		});

		LeanTween.cancel (TimesPlayed.gameObject);
		LeanTween.textAlpha (TimesPlayed.rectTransform, 0, 0.15f).setOnComplete (() => {
			TimesPlayed.gameObject.SetActive (false);
		});
		LeanTween.cancel (TapToStart.gameObject);
		LeanTween.textAlpha (TapToStart.rectTransform, 0, 0.08f).setOnComplete (() => {
			TapToStart.gameObject.SetActive (false);
		});


		LeanTween.cancel (Awards.transform.GetChild (0).gameObject);
		LeanTween.textAlpha (Awards.transform.GetChild (0).gameObject.GetComponent<UnityEngine.UI.Text> ().rectTransform, 0, 0.15f);
		LeanTween.cancel (Leaderboard.transform.GetChild (0).gameObject);
		LeanTween.textAlpha (Leaderboard.transform.GetChild (0).gameObject.GetComponent<UnityEngine.UI.Text> ().rectTransform, 0, 0.15f);
		LeanTween.cancel (ShopButton.transform.GetChild (0).gameObject);
		LeanTween.textAlpha (ShopButton.transform.GetChild (0).gameObject.GetComponent<UnityEngine.UI.Text> ().rectTransform, 0, 0.15f);
		LeanTween.cancel (KetchFB.transform.GetChild (0).gameObject);
		LeanTween.textAlpha (KetchFB.transform.GetChild (0).gameObject.GetComponent<UnityEngine.UI.Text> ().rectTransform, 0, 0.15f);

		Image awardsImage = Awards.gameObject.GetComponent<Image> ();
		Image leaderboardImage = Leaderboard.gameObject.GetComponent<Image> ();
		Image shopImage = ShopButton.gameObject.GetComponent<Image> ();
		Image ketchFBImage = KetchFB.gameObject.GetComponent<Image> ();

		// Child index 2 of Awards is treated as a badge, and it is shrunk only if currently
		// active.
		GameObject badge = Awards.gameObject.transform.GetChild (2).gameObject;
		if (badge.activeSelf) {
			LeanTween.scale (badge, Vector3.zero, 0.1f).setEase (LeanTweenType.easeInQuint);
		}


		// Fades the four buttons from 1 to 0 in 0.2 s, sharing awardsImage's colour, and
		// deactivates them all when the fade completes.
		LeanTween.value (this.gameObject, (float value) => {
			Color newColor = awardsImage.color;
			newColor.a = value;
			awardsImage.color = newColor;
			leaderboardImage.color = newColor;
			shopImage.color = newColor;
			ketchFBImage.color = newColor;
		}, 1, 0, 0.2f).setOnComplete (() => {
			Awards.gameObject.SetActive (false);
			Leaderboard.gameObject.SetActive (false);
			ShopButton.gameObject.SetActive (false);
			KetchFB.gameObject.SetActive (false);
		});


		WhiteScreen.SetActive (false);
		LeanTween.cancel (HelpButton);
		LeanTween.scale (HelpButton, Vector3.zero, 0.22f).setEase (LeanTweenType.easeInQuad).setOnComplete (() => {
			HelpButton.SetActive (false);
		});

		LeanTween.cancel (SpeakerButton);
		LeanTween.scale (SpeakerButton, Vector3.zero, 0.22f).setEase (LeanTweenType.easeInQuad).setOnComplete (() => {
			SpeakerButton.SetActive (false);
		});

		// Buttons are disabled at once rather than after their fades, so taps during the fade-out
		// are ignored.
		HelpButton.GetComponent<Button> ().enabled = false;
		SpeakerButton.GetComponent<Button> ().enabled = false;
		Leaderboard.GetComponent<Button> ().enabled = false;
		Awards.GetComponent<Button> ().enabled = false;
		ShopButton.GetComponent<Button> ().enabled = false;
		KetchFB.GetComponent<Button> ().enabled = false;
	}
}
