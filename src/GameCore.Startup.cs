/*
 * Sets up the game when a GameCore ball object starts, and lays out the main menu. Start resets
 * per-ball movement state on every instance. Only the instance whose Index matches
 * SelectedBallIndex, before bCoreInitialized is set, also loads saved progress from PlayerPrefs,
 * localizes the UI, updates the daily play streak, restores achievements and signs in to Google
 * Play Games. If the saved ball is not ball 0, that ball is activated and this object is
 * deactivated. In that case continueStart is put off through a flag and run by a later Start, not
 * called directly. continueStart then runs prepareForMainMenuOnStart, which positions and hides
 * the menu widgets and pops the ball in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using GooglePlayGames;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using IAPC.Android.Core;

public partial class GameCore : MonoBehaviour {

	/// <summary>
	/// Runs on every GameCore instance, but the large block below only does work for the first
	/// matching ball. Every other instance only resets its own state and may finish a put-off
	/// startup.
	/// </summary>
	void Start () {
		GetComponent<Rigidbody> ().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		m_playerBallTransform = PlayerBall.transform;

		Input.multiTouchEnabled = false;

		SessionTime = 0f;
		TimeSinceDirSwitch = 0f;
		TimeInMenu = 0f;

		// Assumes the speech bubble's first child holds the Text component.
		SpeechBubbleText = SpeechBubble.transform.GetChild (0).gameObject.GetComponent<Text> ();

		// Created only when missing, so a list that already exists is kept.
		if (CollectedCoins == null)
			CollectedCoins = new List<GameObject> ();

		// With no active ball yet, this object becomes the active ball and its select button is
		// used.
		if (ActiveBall == null) {
			ActiveBall = gameObject;
			SelectBallButton = SelectBallButtonRef;
		}
		
		// One flag per ball, 30 slots. When saves are on, slots 1 to 29 are read from PlayerPrefs
		// keyed by BallNames, where a stored 1 means open.
		if (BallsOpen == null) {
			BallsOpen = new bool[30];

			if (bSavesEnabled)
				for (int i=1; i < 30; i++)
					BallsOpen[ i ] = PlayerPrefs.GetInt (BallNames[ i ], 0) == 1 ? true : false;
			// Ball 0 is forced open after loading, so the default ball can always be selected.
			BallsOpen [0] = true;
		}
		bBallPressed = false;
		bOverBall = false;

		// set up colors
		if (FogColors == null || StructureColors == null) {
			// Fog and structure colours are paired by index. CurrentEnvColorIndex picks one pair,
			// and prepareForMainMenuOnStart reads StructureColors with that index, so both arrays
			// must keep eight entries.
			FogColors = new Color[ 8 ];
			FogColors [ 0 ] = new Color (58f / 255f, 206f / 255f, 1, 1); // light blue
			FogColors [ 1 ] = new Color32 (255, 84, 161, 255); // pink
			FogColors [ 2 ] = new Color (255f / 255f, 179f / 255f, 58f / 255f, 1); // orange
			FogColors [ 3 ] = new Color32 (58, 255, 196, 255); // green
			FogColors [ 4 ] = new Color32 (153, 255, 75, 255);
			FogColors [ 5 ] = new Color32 (255, 58, 77, 255);
			FogColors [ 6 ] = new Color32 (75, 58, 255, 255); // dark blue
			FogColors [ 7 ] = new Color32 (170, 84, 255, 255); // purple

			StructureColors = new Color[ 8 ];
			StructureColors [ 0 ] = new Color32 (0, 20, 154, 255); // blue
			StructureColors [ 1 ] = new Color32 (153, 0, 89, 255); // bordo
			StructureColors [ 2 ] = new Color32 (153, 64, 0, 255); // dark orange
			StructureColors [ 3 ] = new Color32 (0, 154, 126, 255); // dark green
			StructureColors [ 4 ] = new Color32 (0, 154, 5, 255); // green
			StructureColors [ 5 ] = new Color32 (154, 3, 0, 255); // dark red
			StructureColors [ 6 ] = new Color32 (31, 0, 154, 255); // dark blue
			StructureColors [ 7 ] = new Color32 (113, 0, 154, 255); // dark purple
			// Called only on the pass that builds the colour tables.
			fadeTapToStartOut ();
		}

		// Movement state is reset on each Start, whatever the branch below.
		bGameStarted = false;
		bMovingClockwise = true;
		RotationSpeed = 0f;
		MaxRotationSpeed = 2f;
		MovementSpeed = 0.05f;
		BallRotation = Vector3.zero;

		if (bDisableBackgroundParticles)
						BackgroundParticles.gameObject.SetActive (false);

		
	// Full startup happens only here. bCoreInitialized is set near the end of this block, so later
	// passes go to the else branch instead.
	if (Index == SelectedBallIndex && !bCoreInitialized) {
			ContestOffer.gameObject.SetActive(false);
			ShowingContest = ContestTime.IsConnected();
			if (bSavesEnabled)
				PlayerPrefs.SetInt ("LaunchedBefore", 1);
			
			m_recorder = Camera.main.GetComponent<Moments.Recorder> ();
			m_recorder.enabled = false;
			AltTutorialHand.SetActive (false);

			// ui initialization
			string presetLang = Localization.SystemLanguage.Current ();
			Debug.Log ("System Language: " + presetLang);
			// SystemLanguage has a single Portuguese value, so the locale string is checked first
			// to pick Brazilian Portuguese.
			if (presetLang == "pt_BR") {
				SimpleLocalization.SetToBrazillianPortugese ();
			} else {
				SimpleLocalization.SetLanguage (Application.systemLanguage);
			}

			// The ground's position is captured before anything can move it.
			GroundOriginalPosition = GroundTransform.position;

			ShopButton.transform.GetChild (0).GetComponent<Text> ().text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.Shop);
			Awards.transform.GetChild (0).GetComponent<Text> ().text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.Awards);
			KetchFB.transform.GetChild (0).GetComponent<Text> ().text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.Like);
			Leaderboard.transform.GetChild (0).GetComponent<Text> ().text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.Scores);
			TapToStart.text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.TapToStart);
			TimesPlayed.text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.OneFingerGame);
			BestScoreLabel.text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.Best);
			this.BuyBallButton.transform.GetChild (0).GetComponent<Text> ().text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.Buy);
			this.BuyBallButton.transform.GetChild (1).GetComponent<Text> ().text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.RemovesAds);
			BestIndicator.GetComponent<Text> ().text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.Best) + '!';

			Text TwitterUIText = BallSelection_Twitter.transform.GetChild (0).GetComponent<Text> ();
			TwitterUIText.text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.Follow);
			Text FBShareUIText = BallSelection_FBShare.transform.GetChild (0).GetComponent<Text> ();
			FBShareUIText.text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.LikeUs);

			// Font sizes are set per language after all texts are assigned, so the overrides apply
			// to the localized strings.
			if (SimpleLocalization.CurrentLanguage == SystemLanguage.French) {
				TapToStart.fontSize = 37;
				GiftBubble.transform.GetChild (0).GetComponent<Text> ().fontSize = 28;
				FBShareUIText.fontSize = 21;
			}

			if (SimpleLocalization.CurrentLanguage == SystemLanguage.Russian) {
				TapToStart.fontSize = 33;
				TwitterUIText.fontSize = 21;
				FBShareUIText.fontSize = 29;
				GiftBubble.transform.GetChild (0).GetComponent<Text> ().fontSize = 26;
				TutorialChangingDir.GetComponent<Text> ().fontSize = 32;
			}

			if (SimpleLocalization.CurrentLanguage == SystemLanguage.Chinese)
				FBShareUIText.fontSize = 22;
			
			if (SimpleLocalization.CurrentLanguage == SystemLanguage.Portuguese) {
				FBShareUIText.fontSize = 22;
				GiftBubble.transform.GetChild (0).GetComponent<Text> ().fontSize = 35;
			}

			// On mobile the standalone input module is turned off, leaving the touch input path.
			if (Application.isMobilePlatform)
				EventSystem.current.GetComponent<StandaloneInputModule> ().enabled = false;
			
			// set up ios specific items
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				
				// 9999999 stands in as "no rank yet" when nothing has been saved.
				LastRankAmongFriends = PlayerPrefs.GetInt("LastRankAmongFriends", 9999999);
				
				bDeviceIsCracked = false;
				if (bDeviceIsCracked)
					TimesPlayed.text = "GAME CENTER IS IN JAIL #";
			} else {
				bDeviceIsCracked = false;
			}
	
		// Keeps a streak of consecutive days played. Launching the day after the last launch adds
		// one. Launching on the same day leaves it unchanged. Any other gap resets it to 1. The
		// last launch time is stored as DateTime.ToBinary text and rewritten with the current time
		// on every run.
		if(UnityEngine.PlayerPrefs.HasKey("LastDayPlayed"))
		{  
		    NumOfSubsequentDaysPlaying = UnityEngine.PlayerPrefs.GetInt("SubsequentDaysPlaying", 0);
				
			long lastDayPlayed = System.Convert.ToInt64(UnityEngine.PlayerPrefs.GetString("LastDayPlayed"));
			DateTime LastDayPlayed = DateTime.FromBinary(lastDayPlayed);
			DateTime DayNow = DateTime.Now;
			// Whole dates are compared. For example, if the last day was 31 Jan, the next day is
			// 1 Feb, which matches a launch on 1 Feb but not on 1 Mar.
			DateTime nextDayAfterLastDayPlayed = LastDayPlayed.Date.AddDays (1);
			DateTime LastDate = LastDayPlayed.Date;
			DateTime NowDate = DayNow.Date;
					

			//has played one day before today?
			if(nextDayAfterLastDayPlayed == NowDate) {
					NumOfSubsequentDaysPlaying++;
			}
			//is not yesterday nor today?
			else if (LastDate != NowDate) {
				NumOfSubsequentDaysPlaying = 1;
			}
				 				  		
			// store the streak length
			PlayerPrefs.SetInt("SubsequentDaysPlaying", NumOfSubsequentDaysPlaying);
			UnityEngine.PlayerPrefs.SetString("LastDayPlayed", DayNow.ToBinary().ToString());
		}
		else
		{
			NumOfSubsequentDaysPlaying = 1;
			UnityEngine.PlayerPrefs.SetInt("SubsequentDaysPlaying", NumOfSubsequentDaysPlaying);
			long lastDayPlayed = DateTime.Now.ToBinary();
			UnityEngine.PlayerPrefs.SetString("LastDayPlayed", lastDayPlayed.ToString());
		}

		// Awards holds one character per achievement, 't' for earned, read by index. The string
		// must therefore be at least Achievements.Length long. The Play Games callback below
		// writes it back in the same format.
		if(UnityEngine.PlayerPrefs.HasKey("Awards"))
		{  
			string achievementsStatus = UnityEngine.PlayerPrefs.GetString("Awards");									
			for (int f=0; f<Achievements.Length; f++)
				Achievements[f] = achievementsStatus[f] == 't' ? true:false;	
		}
		else
		{
			for (int f=0; f<Achievements.Length; f++)
				Achievements[f] = false;
		}

		// Saved values are restored only when saves are enabled; otherwise these fields keep
		// whatever values they already had.
		if (bSavesEnabled) {
			bUsingPaidBallDemo = PlayerPrefs.GetInt ("UsingPaidBallDemo", 0) == 1 ? true : false;
			DemoBallIndex = PlayerPrefs.GetInt ("DemoBallIndex", -1);
			BallDemo.BallIndex = DemoBallIndex;
			PrePaidBallIndex = PlayerPrefs.GetInt ("PrePaidBallIndex", 0);
			PaidBallAttempts = PlayerPrefs.GetInt ("PaidBallAttempts", 0);
			bWasNumberOneGlobally = PlayerPrefs.GetInt ("bWasNumberOneGlobally", 0) == 1 ? true : false;

			// Ads default to enabled when nothing is stored.
			bAdsEnabled = PlayerPrefs.GetInt ("AdsEnabled", 1) == 1 ? true : false;
			Stat_BeatenRecords = PlayerPrefs.GetInt ("Stat_BeatenRecords", 0);
			Stat_AmountOfGiftsReceived = PlayerPrefs.GetInt ("Stat_AmountOfGiftsReceived", 0);

			bRateUsHasBeenClicked = PlayerPrefs.GetInt ("bRateUsHasBeenClicked", 0) == 1 ? true : false;

			if (PlayerPrefs.HasKey ("CurrentEnvColorIndex"))
				CurrentEnvColorIndex = PlayerPrefs.GetInt ("CurrentEnvColorIndex", 0);
			
			int SavedUncheckedAwards = PlayerPrefs.GetInt ("UncheckedAwards", 0);
			// The count is zeroed first, so setUncheckedAwardsCount applies the saved count from
			// zero.
			UncheckedAwards = 0;
			setUncheckedAwardsCount (SavedUncheckedAwards);
			
			TimesTillAd = PlayerPrefs.GetInt ("TimesTillAd", 0);
			bRefusedWatchingVideo = PlayerPrefs.GetInt ("bRefusedWatchingVideo", 0) == 1 ? true : false;
			TimesVideoNotAvailable = PlayerPrefs.GetInt ("TimesVideoNotAvailable", 0);

			bTutorialHasBeenShown = PlayerPrefs.GetInt ("bTutorialHasBeenShown", 0) == 1 ? true : false;
			bItsFirstGiftEver = PlayerPrefs.GetInt ("bItsFirstGiftEver", 1) == 1 ? true : false;


			SelectedBallIndex = PlayerPrefs.GetInt ("SelectedBall", 0);

			bBallSelectionHintShown = true;

			PlayerLikesTheGame = PlayerPrefs.GetString ("PlayerLikesTheGame", "Undefined");

			// The label changes from the one-finger text to the play count only after at least one
			// play.
			if (TimesPlayedValue > 0)
				TimesPlayed.text = SimpleLocalization.GetLocalized (SimpleLocalization.Phrase.TimesPlayed) + TimesPlayedValue.ToString ();
			
			CoinBalance = PlayerPrefs.GetInt ("Bank", 0);
			BestScoreValue.text = PlayerPrefs.GetInt ("BestScoreValue", 0).ToString ();

			// Tutorial mode covers plays 0 to 3, so the fifth game is the first without it.
			if (TimesPlayedValue < 4)
				LevelManager.bTutorialMode = true;
			else 
				LevelManager.bTutorialMode = false;

			// WARNING: ensure the same length as the Editor Weights components in Level Manager
			int ChangingLevelsWeightsCount = 62;
			LevelManager.ChangingWeights = new float[ ChangingLevelsWeightsCount ];
			for (int i=0; i < ChangingLevelsWeightsCount; i++)
							LevelManager.ChangingWeights [ i ] = PlayerPrefs.GetFloat ("W" + i, 10f);
		
			// A saved ball is kept only if it is open or is the demo ball; otherwise selection
			// falls back to ball 0.
			if (!(BallsOpen[SelectedBallIndex]  || (SelectedBallIndex == DemoBallIndex))) {
				// open the default ball
				SelectedBallIndex = 0;
			}
			// For a non-default ball, the ring is rotated to it and its "<name>_Wrapper" object is
			// found. The wrapper's first child becomes the active ball, takes the current colour
			// and is shown, and this object is deactivated.
			if (SelectedBallIndex > 0)
			{
				// Each of the 30 balls takes 12 degrees of the ring. For example, 12 gives 144.
				float TargetZangle = 360 * (float) SelectedBallIndex / 30;
				SelectionRing.transform.eulerAngles = new Vector3 (0, 0, TargetZangle);
				
				string ActiveBallName = BallNames [ SelectedBallIndex ];
				GameObject NextBallContainer = GameObject.Find(ActiveBallName + "_Wrapper");
				ActiveBall = NextBallContainer.transform.GetChild(0).gameObject;

				ActiveBall.GetComponent< GameCore > ().switchToColor(CurrentEnvColorIndex);
				ActiveBall.SetActive(true);

				gameObject.SetActive(false);
			}
		}

        // Without saves the colour is always index 0.
        if (bSavesEnabled) {
			switchToColor (CurrentEnvColorIndex);
		} else {
			switchToColor (0);
		}

		CoinCounter.text = CoinBalance.ToString ();


		// local restore ios button; final version has to have it disabled
		RestoreButton.gameObject.SetActive(false);
		
		Application.targetFrameRate = 60;
		
		// Unopened free balls are taken from indices 1 to 19 and unopened paid balls from 20 to
		// 27. Indices 28 and 29 go in neither list.
		BallsToOpen = new List<int>();
		for(int a = 1; a < 20; a++) {
			if(!BallsOpen[a])
				BallsToOpen.Add(a);
		}

		PaidBallsToOpen = new List<int>();
		for(int a = 20; a < 28; a++) {
			if(!BallsOpen[a])
				PaidBallsToOpen.Add(a);
		}

		// Each ball gets a default delay of 0.1, then individual overrides. Twitter_Ball and
		// FB_VK_Ball are named indices, so if either equals a numbered index, the assignment that
		// comes later wins.
		ScreenshotDelays = new float[ 30 ];
		for (int a = 0; a < 30; a++) {
			ScreenshotDelays[ a ] = 0.1f;
		}
		ScreenshotDelays[  0 ] = 0.0f;
		ScreenshotDelays[  1 ] = 0.0f;
		ScreenshotDelays[  2 ] = 0.0f;
		ScreenshotDelays[  3 ] = 0.0f;
		ScreenshotDelays[  4 ] = 0.0f;
		ScreenshotDelays[  9 ] = 0.025f;
		ScreenshotDelays[  6 ] = 0.05f;
		ScreenshotDelays[ Twitter_Ball ] = 0.28f;
		ScreenshotDelays[ FB_VK_Ball ] = 0.25f;
		ScreenshotDelays[ 17 ] = 0.11f;
		ScreenshotDelays[ 11 ] = 0.1f;
		ScreenshotDelays[ 13 ] = 0.1f;
		ScreenshotDelays[ 18 ] = 0.11f;
		ScreenshotDelays[ 16 ] = 0.1f;
		ScreenshotDelays[ 12 ] = 0.11f;
		ScreenshotDelays[ 23 ] = 0.16f;
		ScreenshotDelays[ 24 ] = 0.1f;
		ScreenshotDelays[ 25 ] = 0.18f;
		ScreenshotDelays[ 26 ] = 0.14f;
		ScreenshotDelays[ 27 ] = 0.12f;
		ScreenshotDelays[ 7 ] = 0.1f;

		bBallOpeningAnim = false;
		
		// Marks full startup as done, so other instances skip the block above.
		bCoreInitialized = true;
		
		bMainMenuOnStartHasBeenShown = false;	
		
		// enabling google play API
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder ().Build ();
		GooglePlayGames.PlayGamesPlatform.InitializeInstance (config);
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;
		GooglePlayGames.PlayGamesPlatform.Activate ();

				// Sign-in is attempted only while SocialModule is 1 (the default). A failed
				// sign-in stores 0 when saves are on, which stops later launches from trying
				// again.
				if (PlayerPrefs.GetInt ("SocialModule", 1) == 1) {
						if (!Social.localUser.authenticated) {
								Social.localUser.Authenticate ((bool success) => {
										if (success) {
												if (bSavesEnabled)
														PlayerPrefs.SetInt ("SocialModule", 1);
							
						if (!bSavesEnabled)
														UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ResetAllAchievements (null);

												// Each completed achievement is matched by ID
												// against GooglePlayAchievementIDs. The matching
												// index is set in Achievements, and assigning a huge
												// value to i ends the search after the first match.
												// The merged flags are then saved as the Awards
												// string.
												PlayGamesPlatform.Instance.LoadAchievements (list => {
														foreach (IAchievement achiev in list) {
																if (achiev != null && achiev.completed) {

																		for (int i = 0; i < GooglePlayAchievementIDs.Length; i ++) {
																				if (String.Equals (GooglePlayAchievementIDs [ i ], achiev.id, StringComparison.Ordinal)) {
																						Achievements [ i ] = true;
																						i = 100000000;
																				}
																		}
																}
														}

														string allAchievements = String.Empty;
														for (int i = 0; i < Achievements.Length; i ++) {
																if (i >= 0 && i < Achievements.Length)
																		allAchievements += ((Achievements [ i ]) ? 't' : 'f');
														}
														PlayerPrefs.SetString ("Awards", allAchievements);
												}	
												);

										} else {
												if (bSavesEnabled)
														PlayerPrefs.SetInt ("SocialModule", 0);
										}
								}	
						);
						}
				}

		// For a non-default ball, the flag is set and continueStart is left to the else branch on
		// a later Start; ball 0 continues at once.
		if (GameCore.SelectedBallIndex != 0)
			_continueStart_bWaitTillObjectStarts = true;
		else continueStart ();
	}
	else if (_continueStart_bWaitTillObjectStarts) {
			// Finishes the put-off startup, then clears the flag so it happens only once.
			continueStart();
		_continueStart_bWaitTillObjectStarts = false;
		}
}
	
/// <summary>
/// After the menu is prepared, the pivot gets an endless ping-pong squash to 91% of its y scale
/// over 0.8 seconds per leg.
/// </summary>
public void continueStart () {
	
		prepareForMainMenuOnStart ();
		
		if (PlayerBallPivot != null)
			LeanTween.scaleY(PlayerBallPivot, PlayerBallPivot.transform.localScale.y * 0.91f, 0.8f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();
}

/// <summary>
/// Only an enabled instance resets the environment to colour 0 and disposes the IAPCross instance
/// on exit.
/// </summary>
void OnApplicationQuit() {
		if (enabled) {

			switchToColor (0);

			// dispose on exit
			IAPCross.Instance.Dispose ();
        }
    }


	/// <summary>
	/// Sets up the start-of-game main menu. Input is blocked, the logo and TapToStart are made
	/// fully transparent, corner buttons and side buttons are given fixed anchored positions, and
	/// the ball pops in.
	/// </summary>
	private void prepareForMainMenuOnStart () {

					bMainMenuOnStartHasBeenPrepared = true;

					HelpButton.GetComponent< Button > ().enabled = false;
					bInMainMenu = false;
					TillNewBall.SetActive (true);
					bInputAllowed = false;
					if (bDebugLog)
									Debug.Log ("InputAllowed: False 2471");
					TimesPlayed.gameObject.SetActive (true);

					Logo.SetActive (true);

					HelpButton.SetActive (true);

					SpeakerButton.SetActive (true);

					// The social and awards buttons are shown only when bDeviceIsCracked is false.
					Awards.gameObject.SetActive (!bDeviceIsCracked);
					KetchFB.gameObject.SetActive (!bDeviceIsCracked);


					Leaderboard.gameObject.SetActive (true && !bDeviceIsCracked);
		
					TapToStart.gameObject.SetActive (false);

					Color newColor = Color.white;
					newColor.a = 0;
		
					Logo.GetComponent< Text > ().color = newColor;
		
					// TapToStart and TimesPlayed take the structure material's colour at zero
					// alpha. Running tweens on TapToStart are cancelled so they cannot overwrite
					// it.
					newColor = StructureMat.color;
					newColor.a = 0;
		
					TapToStart.color = newColor;
		
					LeanTween.cancel (TapToStart.gameObject);
		
					TimesPlayed.color = newColor;

		
					BestScoreLabel.color = StructureColors [ CurrentEnvColorIndex ];
					// The best score block appears only when a best score other than "0" exists
					// and the player is not dead. It is centred and made transparent, with its
					// tweens cancelled first.
					if (BestScoreValue.text != "0" && !Dead) {
									BestScore.SetActive (true);
									BestScoreLabel.rectTransform.anchoredPosition = new Vector2 (0, BestScoreLabel.rectTransform.anchoredPosition.y);
									BestScoreLabel.transform.GetChild (0).gameObject.SetActive (false);

									LeanTween.cancel (BestScoreLabel.gameObject);
									LeanTween.cancel (BestScoreValue.gameObject);
									newColor = BestScoreLabel.GetComponent< Text > ().color;
									newColor.a = 0;
									BestScoreLabel.GetComponent< Text > ().color = newColor;
			
									newColor = BestScoreValue.GetComponent< Text > ().color;
									newColor.a = 0;
									BestScoreValue.GetComponent< Text > ().color = newColor;
					}
		
		
					Image HelpButtonImage = HelpButton.GetComponent< Image > ();
		
					HelpButtonImage.rectTransform.anchoredPosition = new Vector2 (38f, -35f);
		

					Image SpeakerImg = SpeakerButton.GetComponent< Image > ();
		
					SpeakerImg.rectTransform.anchoredPosition = new Vector2 (-42f, -37f);

					CoinCounter.rectTransform.anchoredPosition = new Vector2 (0f, 35f);

					// A y scale of 0 collapses each button's label vertically while keeping its
					// width.
					Awards.transform.GetChild (0).gameObject.GetComponent< Text > ().rectTransform.localScale = new Vector3 (1f, 0.0f, 1f);

					Leaderboard.transform.GetChild (0).gameObject.GetComponent< Text > ().rectTransform.localScale = new Vector3 (1f, 0.0f, 1f);

					KetchFB.transform.GetChild (0).gameObject.GetComponent< Text > ().rectTransform.localScale = new Vector3 (1f, 0.0f, 1f);

					ShopButton.transform.GetChild (0).gameObject.GetComponent< Text > ().rectTransform.localScale = new Vector3 (1f, 0.0f, 1f);


					Image AwardsImage = Awards.gameObject.GetComponent< Image > ();
					Image LeaderboardImage = Leaderboard.gameObject.GetComponent< Image > ();
					Image KetchFBImage = KetchFB.gameObject.GetComponent< Image > ();
					Image ShopButtonImage = ShopButton.gameObject.GetComponent< Image > ();


					// The side buttons sit in two mirrored columns at x = ±142.73, with Awards and
					// Leaderboard on the right and KetchFB and Shop on the left.
					AwardsImage.rectTransform.anchoredPosition = new Vector2 (142.73f, 2.000015f); 

					LeaderboardImage.rectTransform.anchoredPosition = new Vector2 (142.73f, -90.99998f); 
		
		
					KetchFBImage.rectTransform.anchoredPosition = new Vector2 (-142.73f, 2.000015f); 

					ShopButtonImage.rectTransform.anchoredPosition = new Vector2 (-142.73f, -90.99998f); 


					// The resting z positions are recorded first. Ball and shadow are then moved
					// to z = -15 and tweened back over 0.8 seconds while the ball spins 720
					// degrees, two full turns.
					float initialBallZpos = PlayerBallPivot.transform.position.z;
					float initialShadowZpos = PlayerBallShadow.transform.localPosition.z;
		
					PlayerBallShadow.transform.localPosition = new Vector3 (0f, -0.627f, -15f);
					PlayerBallPivot.transform.localPosition = new Vector3 (0f, -0.628f, -15f);
		
					// popup ball anim
					LeanTween.moveZ (PlayerBallPivot, initialBallZpos, 0.8f).setEase (LeanTweenType.easeOutQuad);
					LeanTween.moveLocalZ (PlayerBallShadow, initialShadowZpos, 0.8f).setEase (LeanTweenType.easeOutQuad);
					LeanTween.rotateZ (PlayerBall, 720f, 0.8f).setEase (LeanTweenType.easeOutQuad);
				}	
}
