/*
 * Holds the shared state and some UI handlers of a ball game as one part of a partial
 * MonoBehaviour. Most fields are static, so score, coins, unlocked balls, tutorial progress, award
 * counts and GIF-sharing flags are shared by every GameCore instance. Serialized fields wire scene
 * objects to each instance. GameCore components sit on the first child of per-ball wrapper
 * objects, and ActiveBall points at the one in play. Button handlers forward to ActiveBall's
 * component so a UI event reaches the active ball. The award badge methods keep UncheckedAwards, a
 * PlayerPrefs key and a badge under the Awards button in step, and updateTutorial pauses or
 * resumes the tutorial tweens by step parity and turning direction.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Heyzap;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Moments;

public partial class GameCore : MonoBehaviour
{
	/// <summary>
	/// Index into BallNames; with its 30 names, 28 and 29 are the last two entries.
	/// </summary>
	private const int FB_VK_Ball = 29;
	private const int Twitter_Ball = 28;
	
	public int Index;
	
	[SerializeField]
	private Camera MainCamera;

	[SerializeField]
	private GameObject SnapshotPreview;

	[SerializeField]
	private SplashManager SplashManager;
	
	public static bool bInMainMenu;
	public static bool bGameStarted;

	public static string LicenseKeyAndroid = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	[SerializeField]
	private UnityEngine.UI.Button RestoreButton;
	
	public static bool bDeviceIsCracked;

	[SerializeField]
	private GameObject TillNewBall;

	public static bool bDebugLog = false;

	/// <summary>
	/// Indexed by ball position in BallNames. It is not allocated here, so it must be sized before
	/// startUnlockingNewBall writes to it.
	/// </summary>
	public static bool[] BallsOpen;

	static List<int> BallsToOpen;

	public static List<int> PaidBallsToOpen;
	
	[SerializeField]
	private ParticleSystem SprayLeft;
	[SerializeField]
	private ParticleSystem SprayRight;
	[SerializeField]
	private ParticleSystem DeathSpray;

	static bool bInputAllowed;
	
	[SerializeField]
	private GameObject PlayerBall;
	
	[SerializeField]
	private GameObject PlayerBallShadow;

	[SerializeField]
	private GameObject PlayerBallPivot;

	[SerializeField]
	private GameObject WhiteScreen;
	
	[SerializeField]
	private UnityEngine.UI.Text CoinCounter;

	[SerializeField] 
	private GameObject Logo;
	
	[SerializeField]
	private GameObject BestScore;
	
	[SerializeField]
	private UnityEngine.UI.Text BestScoreLabel;
	
	[SerializeField]
	private UnityEngine.UI.Text BestScoreValue;
	
	[SerializeField]
	private UnityEngine.UI.Text ScoreCounter;

	[SerializeField]
	private UnityEngine.UI.Text TapToStart;

	[SerializeField]
	private GameObject HelpButton;

	[SerializeField]
	private GameObject SpeakerButton;

	[SerializeField]
	private UnityEngine.UI.Image CoinIcon;

	[SerializeField]
	private Sprite LockedIndicatorState;

	[SerializeField] 
	private GameObject BestIndicator;

	[SerializeField] 
	private GameObject BestIndicatorGoal;

	[SerializeField] 
	private GameObject GiftGotParticles;

	[SerializeField] 
	private GameObject GiftBlastParticles;

	[SerializeField] 
	private GameObject CoinGotParticles;

	[SerializeField] 
	private GameObject VideoAdsParticles;
	
	[SerializeField] 
	private GameObject NewBallParticles;

	[SerializeField]
	private Material HoleMaterial;

	static bool bMovingClockwise;

	[SerializeField]
	private LikeTheGamePoll LikeTheGamePoll;

	static float RotationSpeed;
	static float MaxRotationSpeed;
	static float MovementSpeed;

	Vector3 BallRotation;

	static int ScoreValue;

	[SerializeField]
	private BallDemo BallDemo;

	static float SessionTime = 0;

	[SerializeField]
	private ParticleSystem BackgroundParticles;

	[SerializeField]
	private GameObject ContestOffer;

	public static bool bUsingPaidBallDemo = false;

	public static int DemoBallIndex = -1;
	public static int PrePaidBallIndex = -1;
	public static int PaidBallAttempts = 0;

	public static int TimesPlayedValue = 0;

	static bool bRateUsNeeded = true;

	static List<string> FriendsFound;

	static bool bWasNumberOneGlobally = false;

	static int LastRankAmongFriends = 0;

	public static int SlowStartRange = 5;

	static int LastScore = 0;

	public static bool bAdsEnabled = true;

	static int NumOfSubsequentDaysPlaying = 0;

	public static int Stat_AmountOfGiftsReceived = 0;

	public static int Stat_BeatenRecords = 0;

	static bool bRateUsHasBeenClicked = false;

	[SerializeField]
	public Material StructureMat;

	[SerializeField]
	private Material QuestionMat;

	public Transform GroundTransform;
	
	[SerializeField]
	private GameObject SpeechBubble;
	
	[SerializeField]
	private GameObject AltTutorialHand;
	
	static Color[] FogColors;
	
	static Color[] StructureColors;

	static int CurrentEnvColorIndex = 0;

	static int UncheckedAwards = 0;

	static string SpeechBubbleState = string.Empty;
	
	[SerializeField]
	private GameObject RecordRing;

	static Vector3 RecordRingPosition = Vector3.zero;

	static int TimesTillAd = 0;

	static bool bRefusedWatchingVideo = false;

	static int TimesVideoNotAvailable = 0;

	static float ChanceOfFreeGift = 8f;

	/// <summary>
	/// Holds 16 entries, the same count as GooglePlayAchievementIDs, so the two line up by index.
	/// </summary>
	static bool[] Achievements = new bool[16];

	private UnityEngine.UI.Text SpeechBubbleText;

	static bool ShowingContest = false;

	public static bool bTutorialHasBeenShown = false;

	static bool bItsFirstGiftEver = true;

	static bool bBallOpeningAnim = false;

	/// <summary>
	/// Forwards to ActiveBall's component rather than this instance, so a button wired to any ball
	/// object still acts on the ball in play.
	/// </summary>
	public void REDDIE_OnContestButtonClicked()
	{
		ActiveBall.GetComponent<GameCore>().OnContestButtonClicked();
	}

	/// <summary>
	/// Moving GUISource to the active ball before PlayOneShot makes the click play from the ball's
	/// position when the source is spatial.
	/// </summary>
	public void OnContestGIFTweetClicked()
	{
		SoundManager.Instance.GUISource.transform.position = GameCore.ActiveBall.transform.position;
		SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);
		// Declared as null first so the anonymous method can refer to itself and unsubscribe.
		System.Action<ISN_Result> OnPostResult = null;
		// Runs for the first Twitter post result only, then removes itself, so repeated clicks do
		// not pile up handlers. ShowingContest is cleared only when the post succeeded; a failed
		// or cancelled post leaves the contest state as it was.
		OnPostResult = delegate(ISN_Result result) {
			if(result.IsSucceeded) {
				ShowingContest = false;
			}
			IOSSocialManager.OnTwitterPostResult -= OnPostResult;
		};
		// Subscribing before onShareScoreClick is called means a result raised during that call is
		// not missed.
		IOSSocialManager.OnTwitterPostResult += OnPostResult;
		ActiveBall.GetComponent<GameCore>().onShareScoreClick();
	}

	public void OnContestFollowButtonClicked()
	{
		SoundManager.Instance.GUISource.transform.position = GameCore.ActiveBall.transform.position;
		SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);
	}

	public void OnContestClosedButtonClicked()
	{
		SoundManager.Instance.GUISource.transform.position = GameCore.ActiveBall.transform.position;
		SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);
	}

	public void OnContestButtonClicked()
	{
		SoundManager.Instance.GUISource.transform.position = GameCore.ActiveBall.transform.position;
		SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);
	}

	static int BallSelectedBeforeSelection = 0;
	
	[SerializeField]
	private GameObject TutorialDirection;

	[SerializeField]
	private GameObject TutorialHold;

	[SerializeField]
	private GameObject TutorialChangingDir;

	[SerializeField]
	private GameObject TutorialSkip;
	
	[SerializeField]
	private GameObject TutorialInstruction;
	
	/// <summary>
	/// These three arrays each hold 15 values and line up by position, so they must keep the same
	/// length and order.
	/// </summary>
	static float[] Tutorial_DirSwitchDelays = new float[] { 0.016936f, 0.235132f, 0.434144f, 0.384301f, 0.332645f, 0.365112f, 0.270229f, 0.314397f, 0.420587f, 0.349436f, 0.398725f, 2.901033f, 0.581454f, 1.070528f, 0.113081f };
	
	static float[] Tutorial_DirSwitchZ = new float[] { -0.602f, -0.05199992f, 1.148f, 2.247999f, 3.197998f, 4.247998f, 4.998001f, 5.848004f, 6.998009f, 7.998013f, 9.148017f, 17.24802f, 18.898f, 21.94795f, 22.24795f };
	
	static float[] Tutorial_DirSwitchAngleZ = new float[] { 359.2f, 22.35f, 334.7f, 17.3f, 342.275f, 22.35f, 357.425f, 27.4f, 342.275f, 19.825f, 334.7f, 10.80004f, 300.425f, 81.50005f, 79.85005f };

	public static bool bTutorialWasGoing = false;
	public static bool bTutorialIsGoing = false;
	public static int TutorialStepIndex = 0;

	public static LTDescr TutorialTween_Pos,
	TutorialTween_Angle,
	TutorialTween_Delay;
	public static bool bOfferingGift = false;
	static bool bOweAGift = false;
	public static int SelectedBallIndex = 0;

	static int OwesSomeGift = 0;

	/// <summary>
	/// The badge is child 2 of the Awards button. Running tweens on it are cancelled first so an
	/// earlier pop-in cannot fight the shrink. The badge is scaled to zero with an elastic ease and
	/// deactivated only when that tween completes. The counter is reset in every case, but it is
	/// saved to PlayerPrefs only when bSavesEnabled.
	/// </summary>
	public void setAllAwardsChecked()
	{
		GameObject badge = Awards.gameObject.transform.GetChild(2).gameObject;
		LeanTween.cancel(badge);
		if(badge.activeSelf)
		{
			LeanTween.scale(badge, Vector3.zero, 0.8f).setEase(LeanTweenType.easeInElastic).setOnComplete(delegate(){
				badge.SetActive(false);
			});
		}

		UncheckedAwards = 0;

		if(bSavesEnabled)
			PlayerPrefs.SetInt("UncheckedAwards", UncheckedAwards);
	}

	/// <summary>
	/// Sets the count without saving it. A count of 0 returns right after storing the field,
	/// leaving the badge and its label as they are.
	/// </summary>
	public void setUncheckedAwardsCount(int count)
	{
		UncheckedAwards = count;

		if(count == 0)
			return;

		Awards.gameObject.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = UncheckedAwards.ToString();

		// A hidden badge was last shrunk to zero scale by setAllAwardsChecked, so its scale is
		// restored to one after any leftover tween is cancelled. Otherwise it would turn active
		// but stay invisible.
		if(!Awards.gameObject.transform.GetChild(2).gameObject.activeSelf)
		{
			GameObject badge = Awards.gameObject.transform.GetChild(2).gameObject;
			badge.SetActive(true);
			LeanTween.cancel(badge);
			badge.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Adds one award, for example 2 becomes 3, and the label shows "3". It saves to PlayerPrefs
	/// when bSavesEnabled and reveals the badge the same way setUncheckedAwardsCount does.
	/// </summary>
	public void registerUncheckedAward()
	{
		UncheckedAwards++;

		if(bSavesEnabled)
			PlayerPrefs.SetInt("UncheckedAwards", UncheckedAwards);

		Awards.gameObject.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = UncheckedAwards.ToString();

		if(!Awards.gameObject.transform.GetChild(2).gameObject.activeSelf)
		{
			GameObject badge = Awards.gameObject.transform.GetChild(2).gameObject;
			badge.SetActive(true);
			LeanTween.cancel(badge);
			badge.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Called while the tutorial runs, and it needs TutorialTween_Pos and TutorialTween_Angle to be
	/// set. On even steps the player should be turning clockwise; on odd steps, counter-clockwise.
	/// When the direction is wrong, the tutorial tweens are paused and a hint is shown. When it is
	/// right, they resume and the hint is hidden. For example, on step 2 with bMovingClockwise
	/// false, the tweens pause and the hint reads the Release phrase.
	/// </summary>
	void updateTutorial()
	{
		// On the first press, the hold icon is moved and resized once. The static flag keeps this
		// from repeating for later presses or other instances.
		if(Input.GetMouseButton(0) && !bHaveChangedHoldIconPosition)
		{
			TutorialHold.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(8,100.92f);
			TutorialHold.GetComponent<Image>().rectTransform.localScale = new Vector2(1, 1);
			
			Vector3 temp = TutorialHold.transform.localEulerAngles;
			// Forces the Y angle negative whatever its current sign, so the icon faces the same
			// way each time.
			temp.y = -Mathf.Abs(temp.y);
			TutorialHold.transform.localEulerAngles = temp;
			
			bHaveChangedHoldIconPosition = true;
		}

		if(TutorialStepIndex % 2 == 0)
		{
			// TutorialHandTweeningState makes the hand animation start once per parity change
			// rather than every frame: 1 marks the release animation and 2 marks the hold
			// animation.
			if(TutorialHandTweeningState != 1)
			{
				TutorialHold.GetComponent<TapIcon>().switchToRelease();
				LeanTween.cancel(TutorialHold);
				LeanTween.rotateX(TutorialHold, 0, 0.05f).setEase(LeanTweenType.easeOutQuad).setOnComplete(delegate(){
					TutorialHold.GetComponent<TapIcon>().switchToReleased();
				});
				TutorialHandTweeningState = 1;
			}
		
			if(!bMovingClockwise)
			{
				// bGamePaused guards the transition, so pausing the tweens and filling in the hint
				// happen once. The hint is not rebuilt each frame.
				if(!bGamePaused)
				{
					bGamePaused = true;
					TutorialTween_Pos.pause();
					TutorialTween_Angle.pause();
					
					TutorialDirection.SetActive(true);
					TutorialChangingDir.transform.GetChild(0).GetComponent<TutorialDirectionHelperImage>().switchToRight();
					TutorialChangingDir.GetComponent<Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Release);
					TutorialDirection.GetComponent<TutorialDirectionSwitcher>().setToRight();
				}
			}
			else
			{
				if(bGamePaused)
				{
					bGamePaused = false;
					
					TutorialTween_Pos.resume();
					TutorialTween_Angle.resume();
					
					TutorialDirection.SetActive(false);
				}
			}
		}
		else
		{
			if(TutorialHandTweeningState != 2)
			{
				LeanTween.cancel(TutorialHold);
				// Declared as a local delegate and invoked right away. It rotates the hand down
				// over 0.2 s and then switches the icon to the hold pose.
				Action RefreshTap = null;
				RefreshTap = delegate {
					TutorialHold.GetComponent<TapIcon>().switchToRelease();
					LeanTween.rotateX(TutorialHold, 34.03f, 0.2f).setEase(LeanTweenType.easeInQuad).setOnComplete(delegate(){
						TutorialHold.GetComponent<TapIcon>().switchToHold();
					});
				};
				RefreshTap();
				TutorialHandTweeningState = 2;
			}
		
			if(!bMovingClockwise)
			{
				if(bGamePaused)
				{
					bGamePaused = false;
				
					TutorialTween_Pos.resume();
					TutorialTween_Angle.resume();
				
					TutorialDirection.SetActive(false);
				}
			}
			else
			{
				if(!bGamePaused)
				{
					bGamePaused = true;
				
					TutorialTween_Pos.pause();
					TutorialTween_Angle.pause();
					
					TutorialDirection.SetActive(true);
					TutorialChangingDir.GetComponent<Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.TapAndHold);
					TutorialChangingDir.transform.GetChild(0).GetComponent<TutorialDirectionHelperImage>().switchToLeft();
					TutorialDirection.GetComponent<TutorialDirectionSwitcher>().setToLeft();
				}
			}
		}
	}

	static int CoinBalance = 0;

	static int SlowStartsRemaining = 4;

	List<GameObject> CollectedCoins;

	[SerializeField]
	private GameObject SelectionRing;

	/// <summary>
	/// Position in this array is the ball index used by BallsOpen, Products and ProductIndices.
	/// startUnlockingNewBall finds a ball by its name plus "_Wrapper", so each name must match a
	/// scene object exactly.
	/// </summary>
	public static string[] BallNames = { "REDDIE", "SLIMEY", "BLUE", "GRAPE", "OILY", "GUMMY", "JELLY", "GOLFY", "MEATY", "CHEESY", "AQUA", "ROCKY", "SANDY", "DIAMOND", "METALLIC", "SPARKY", "SMOKY", "HOLE", "SUNNY", "DIRT", "MR.POOPIE", "FROSTY", "HOTTIE", "SPECTRA", "BIG BROTHER", "GOLDY", "STRONG", "BEAUTIFUL", "TWITTIE", "FACIE" };

	[SerializeField]
	private Text BallName;

	[SerializeField]
	private UnityEngine.UI.Image CheckMark;

	[SerializeField]
	private GameObject SelectBallButtonRef;

	[SerializeField]
	private GameObject BuyBallButton;

	static GameObject SelectBallButton;

	[SerializeField]
	private Text SelectionTitle;

	[SerializeField]
	private Button BallSelection_FBShare,
	BallSelection_Twitter,
	BallSelection_VKShare,
	ShareScore,
	Leaderboard;

	[SerializeField]
	private UnityEngine.UI.Text TimesPlayed;

	[SerializeField]
	private UnityEngine.UI.Button Awards,
	KetchFB;

	[SerializeField]
	private GameObject GiftBubble;

	[SerializeField]
	private UnityEngine.UI.Button ShopButton;

	static LTDescr GiftBubbleScaleTween;

	Vector3 MousePosition = Vector3.zero;

	static bool bBallPressed;

	static bool bOverBall;

	static bool bBallSelectionMode;

	static bool bBallDragging;

	static bool bSelectionAligned;

	static bool bCanFinishSelection = false;

	static bool bFinishingSelection = false;

	static bool bAtLeastOneBallWasOpened = false;
	
	public static bool bBallSelectionHintShown = false;

	static Coroutine SelectionHintCo = null;

	/// <summary>
	/// Maps a store product id to a ball index, 20 to 27 (MR.POOPIE to BEAUTIFUL). Values are boxed
	/// ints.
	/// </summary>
	public static System.Collections.Hashtable Products = new System.Collections.Hashtable
		{
			{ "spin_mrpoopie" 				,20	},
			{ "spin_frosty" 				,21	},
			{ "spin_hottie" 				,22	},
			{ "spin_spectra" 				,23	},
			{ "spin_bigbrother"			,24	},
			{ "spin_goldy"					,25	},
			{ "spin_strong"					,26	},
			{ "spin_beautiful"			,27	}
		};

	/// <summary>
	/// Inverse of Products, but its keys are strings. Lookups need the index as text, such as "20",
	/// and both tables must be kept in sync.
	/// </summary>
	public static System.Collections.Hashtable ProductIndices = new System.Collections.Hashtable
		{
			{ "20",	"spin_mrpoopie"			},
			{ "21",	"spin_frosty"			},
			{ "22",	"spin_hottie"			},
			{ "23",	"spin_spectra"			},
			{ "24",	"spin_bigbrother"		},
			{ "25",	"spin_goldy"			},
			{ "26",	"spin_strong"			},
			{ "27",	"spin_beautiful"		}
		};
	
	static bool bAlreadyBuying = false;

	static GameObject BallNameCoinIcon = null;

	UnityEngine.UI.RawImage m_whiteScreenImage;

	public static bool bResurrecting = false;

	GameObject m_trail;
	
	/// <summary>
	/// Marks the ball as open and makes its GameCore the ActiveBall, applying the current
	/// environment color. It then activates that ball and deactivates this one, and ActiveBall is
	/// reassigned before this object is switched off. GameObject.Find only returns an active object
	/// with the exact name, so a missing or inactive wrapper leads to a null reference.
	/// </summary>
	public void startUnlockingNewBall(int index)
	{
		BallsOpen[index] = true;

		string ballToSelect = BallNames[index];
		GameObject newBallWrapper = GameObject.Find(ballToSelect + "_Wrapper");
				
		ActiveBall = newBallWrapper.transform.GetChild(0).gameObject;
		ActiveBall.GetComponent<GameCore>().switchToColor(GameCore.CurrentEnvColorIndex);
					
		ActiveBall.SetActive(true);
		this.gameObject.SetActive(false);

		// Stops any tween still running on the new ball's pivot before the swap animation.
		LeanTween.cancel(ActiveBall.GetComponent<GameCore>().PlayerBallPivot);

		// This instance's PlayerBall is copied without a parent, so the position set below is in
		// world space. Its scale is 65.75599 / 1000 × 1.01, about 0.0664, and it shrinks to zero
		// over one second.
		GameObject ball = Instantiate(PlayerBall);
		float ballScale = 65.75599f / 1000;
		ball.transform.localScale = new Vector3(ballScale * 1.01f, ballScale * 1.01f, ballScale * 1.01f);
		ball.transform.localPosition = new Vector3(0, 0.5395f, -0.652f);
		LeanTween.scale(ball, Vector3.zero, 1.0f);
	}

	/// <summary>
	/// Static and shared by all instances. Handlers and startUnlockingNewBall read and replace it
	/// to reach the ball in play.
	/// </summary>
	public static GameObject ActiveBall;

	static int MissedBallUnlocked = 0;

	static bool bBannerWasCreated = false;

	public static string PlayerLikesTheGame = "Undefined";

	public GameObject ContestGUIBlocker;

	static Texture2D Screenshot = null;

	static float[] ScreenshotDelays;

	static UnityEngine.UI.RawImage SnapshotImage;

	static bool Dead = false;

	static List<GameObject> CoinsPicked = new List<GameObject>();

	Recorder m_recorder;

	static bool m_readyToShareGif = false;

	public static bool m_sharingGif = false;

	static bool m_gifCreationInProgress = false;

	static bool m_launchGifShareFromUpdate = false;

	static string m_pathToGif = string.Empty;

	static float m_gifUploadProgress = 0f;

	static bool m_gifUploadProgressUpdated = false;
	
	static GameObject m_darkPart = null;

	static RectTransform m_darkPartRectTr = null;

	static Text m_progressTFText = null;

	public static bool bAlternativeTutorialIsGoing = false;

	LTDescr SpeedUpTween;

	static bool InputLockdownBySnapshot = false;

	static bool bHolding = false;

	static float LastMousePositionX = 0;
	
	static float DirectionAngle = 0;
	
	static bool bAlternativeControls = false;
	
	public static bool bAlternativeTutorial = true;

	static int NumOfTapsBeforeCrossPromo = 0;

	[SerializeField]
	private GameObject AltTutorialHint;

	LTDescr TimeScaleTween;

	Transform m_playerBallTransform;

	static float SessionDistance = 0f;

	static Vector3 GroundOriginalPosition;

	/// <summary>
	/// 16 ids, one per Achievements slot, matched by index.
	/// </summary>
	static string[] GooglePlayAchievementIDs = new string[] {
		
		"ACHIEVEMENT_ID_01",
		"ACHIEVEMENT_ID_02",
		"ACHIEVEMENT_ID_03",
		"ACHIEVEMENT_ID_04",
		"ACHIEVEMENT_ID_05",
		"ACHIEVEMENT_ID_06",
		"ACHIEVEMENT_ID_07",
		"ACHIEVEMENT_ID_08",
		"ACHIEVEMENT_ID_09",
		"ACHIEVEMENT_ID_10",
		"ACHIEVEMENT_ID_11",
		"ACHIEVEMENT_ID_12",
		"ACHIEVEMENT_ID_13",
		"ACHIEVEMENT_ID_14",
		"ACHIEVEMENT_ID_15",
		"ACHIEVEMENT_ID_16"
	};

	static bool bEveryplaySupported = false;

	static bool bCoreInitialized = false;

	static bool bMainMenuOnStartHasBeenShown = false;

	static bool bMainMenuOnStartHasBeenPrepared = false;

	public static bool bSavesEnabled = true;
	
	/// <summary>
	/// Not created here, so these tables stay null until assigned elsewhere.
	/// </summary>
	public static System.Collections.Hashtable Prices;
	public static System.Collections.Hashtable PricesInts;
	public static System.Collections.Hashtable Currencies;
	
	static bool bDisableBackgroundParticles = false;
	
	public Action WhenProductsLoaded;

	/// <summary>
	/// Also set by updateTutorial while it holds the tutorial tweens paused for a wrong turning
	/// direction.
	/// </summary>
	public static bool bGamePaused = false;
	
	public static bool bAwakeDone = false;

	public static bool _continueStart_bWaitTillObjectStarts = false;
	
	static bool bRetNotificationScheduled = false;
	
	int TimesBubbleSpeechAppeared  = 0;

	static int PrevScore;

	static float PrevPlayerZ;

	static bool NeedToRemoveSnapshot = false;

	static int FrameCount = 0;

	static float FPSTime = 0;

	static int TimesFPSGotLow = 0;

	static int TimesFPSStable = 0;
	
	/// <summary>
	/// 0 before any hand animation, 1 after the release animation started, 2 after the hold
	/// animation started.
	/// </summary>
	static int TutorialHandTweeningState = 0;

	public float TimeSinceDirSwitch = 0;

	static bool bHaveChangedHoldIconPosition = false;

	static bool clickedOnGiftThisTime = false;

	static bool bMayMove = true;

	public static bool bHasBeatenTheRecord = false;

	float TimeInMenu = 0;
}
