/*
 * Runs a full-screen offer to buy one ball. The offer can be shown in a normal form or in a "last
 * chance" form. show() dims the scene and hides the gameplay HUD. It pops up the demo ball and the
 * Buy/Cancel buttons, fills in the price, and stores the caller's callback. It also records which
 * ball is on offer in BallIndex and OfferIndex; cancel() and accept() rely on those, so show()
 * must run first. Each exit path fades everything out, flashes WhiteScreen2D to opaque, then calls
 * the stored callback with a negative code: -1 for a normal cancel, -2 for a last-chance cancel,
 * -3 for a purchase.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BallDemoBuy : MonoBehaviour {

	public Material GroundMaterial;
	public Material WhiteScreen3DMaterial;

	public GameObject BonusDescription;
	public UnityEngine.UI.Button CancelButton;
	public UnityEngine.UI.Button BuyButton;

	public GameObject WhiteScreen3D;
	public GameObject WhiteScreen2D;
	public GameObject CoinCounter;
	public GameObject ScoreCounter;
	public GameObject TutorialHand;
	public GameObject TutorialCancel;
	public GameObject TutorialDirection;
	public GameObject TutorialDirHint;
	public GameObject TutorialInstruction;
	/// <summary>
	/// Indexed by OfferIndex. In each entry, child 0 is the ball mesh and child 1 its particle
	/// decoration. cancel() also uses an optional child 2 ParticleSystem when one exists.
	/// </summary>
	public GameObject[] DemoBalls;


	public GameObject CoinIcon;
	public GameObject LastChance;

	/// <summary>
	/// Index into DemoBalls, set by show() as BallIndex - 20. It stays -1 until show() runs.
	/// </summary>
	private int OfferIndex = -1;
	/// <summary>
	/// Game-wide ball index copied from BallDemo.BallIndex. It is used as the key into
	/// GameCore.ProductIndices, BallsOpen and BallNames.
	/// </summary>
	private int BallIndex = -1; //ball that is being offered
	/// <summary>
	/// Set on every show() call. It receives -1, -2 or -3 once the closing fade finishes.
	/// </summary>
	private Action<int> OnComplete;

	/// <summary>
	/// Ensures the static button and banner texts are localized only on the first show() call.
	/// </summary>
	private bool localized = false;
	
	/// <summary>
	/// color tints the Cancel button, the Buy button's subtitle and the bonus text. onComplete is
	/// only stored if GameCore.ActiveBall is not null; otherwise the method returns before any UI
	/// changes.
	/// </summary>
	public void show(Color color, Action<int> onComplete)
	{
		if(!localized)
		{
			// Child 0 of BuyButton holds the price or "Buy" label and child 1 holds the remove-ads
			// subtitle. The code below depends on that child order.
			LastChance.GetComponent<UnityEngine.UI.Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.LastChanceTo);
			BuyButton.transform.GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Buy);
			BuyButton.transform.GetChild(1).gameObject.GetComponent<UnityEngine.UI.Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.RemovesAds);
			localized = true;
		}

		// Localization above still happens when no ball is active, but nothing else does.
		if (GameCore.ActiveBall == null) return;
		
		// With zero attempts left, the offer becomes the last-chance variant. LastChance is
		// switched on here, and its activeSelf later picks the texts below and the -2 result in
		// cancel().
		if(GameCore.PaidBallAttempts == 0) //if 0 attempts left, then give player one last chance (special pricing)
		{
			// The flag is persisted so the choice survives a restart. cancel() later reads it to
			// decide whether to play the extra particle burst.
			GameCore.bUsingPaidBallDemo = false;

			if (GameCore.bSavesEnabled)
				PlayerPrefs.SetInt ("UsingPaidBallDemo", GameCore.bUsingPaidBallDemo ? 1 : 0);

			//show visual cues that this is a special offer not to be missed
			LastChance.SetActive(true);
			// The shaking is stopped again in cancel() and in the purchase success handlers.
			GetComponent<Shaker>().startShaking();


			//skip paid ball demo option, and next time you hit the offer, it will be a last chance offer
			GameCore.DemoBallIndex = -1;

			if (GameCore.bSavesEnabled)
				PlayerPrefs.SetInt("DemoBallIndex", GameCore.DemoBallIndex);
		}

		// The looping sound is placed at the ball; cancel() and accept() stop it.
		SoundManager.Instance.LastChanceLoop.transform.position = GameCore.ActiveBall.transform.position;
		SoundManager.Instance.LastChanceLoop.Play ();

		//disable buttons until the intro animation ends
		CancelButton.enabled = false;
		// Both buttons stay disabled until the demo ball's scale-in tween completes near the end
		// of this method. This keeps the player from tapping during the intro.
		BuyButton.enabled = false;

		//hide unnecessary gui objects
		WhiteScreen3D.transform.localScale = new Vector3(3,10,1);

		// Gameplay and tutorial overlays are hidden so only the offer is visible.
		WhiteScreen2D.SetActive(false);
		TutorialHand.SetActive(false);
		TutorialDirHint.SetActive(false);
		CoinCounter.SetActive(false);
		ScoreCounter.SetActive(false);
		TutorialDirection.SetActive(false);
		TutorialInstruction.SetActive(false);
		TutorialCancel.SetActive(false);

		// Scales the coin icon back up to 1, since cancel() and accept() shrink it to zero on
		// exit.
		LeanTween.scale(CoinIcon, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutQuint);


		//position ball so it is centered, set angle to zero
		GameCore.ActiveBall.transform.localPosition = new Vector3(0f,0.5431f, -0.652f);
		// Resets the active ball's rotation before the demo ball copies its z angle further down.
		GameCore.ActiveBall.transform.eulerAngles = Vector3.zero;

		//hide ad visual cue if no ads
		BuyButton.transform.GetChild(1).gameObject.SetActive(GameCore.bAdsEnabled);


		// bz is the active ball's world depth. The 3D white screen sits 0.22 units beyond it, and
		// the demo ball is placed at the same depth.
		float bz = GameCore.ActiveBall.transform.position.z;
		WhiteScreen3D.SetActive(true);
		WhiteScreen3D.transform.position = new Vector3(0f, 0f, bz + 0.22f);

		// The 3D screen starts as an opaque copy of the ground colour, then fades to 80% opacity
		// over 0.2 seconds. The ball stays visible while the scene behind it is muted.
		Color ws3color = GroundMaterial.color;
		ws3color.a = 1f;
		WhiteScreen3DMaterial.color = ws3color;

		// Tweening on WhiteScreen3D ties this animation to that object, so a LeanTween.cancel on
		// it would stop the fade.
		LeanTween.value(WhiteScreen3D, (float alpha) => {
			ws3color.a = alpha;
			WhiteScreen3DMaterial.color = ws3color;
		}, 1f, 0.8f, 0.2f);




		//setup displays for new ball
		UnityEngine.UI.Text text1 = GetComponent<UnityEngine.UI.Text>();

		// The price label is drawn in a fixed red, while the subtitle uses the caller's colour.
		BuyButton.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().color = new Color32(223,4,0,255);
		BuyButton.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().color = color;

		BallIndex = BallDemo.BallIndex;
		// Converts the game-wide ball index to a slot in DemoBalls. For example, BallIndex 23
		// gives OfferIndex 3, so DemoBalls[3] is shown.
		OfferIndex = BallIndex - 20;

		// Price lookup goes BallIndex as a string, then SKU name in ProductIndices, then localized
		// price string in Prices. If any link is missing, the label falls back to the localized
		// "Buy".
		if(GameCore.ProductIndices.ContainsKey(BallIndex.ToString()))
		{
			string skuname = GameCore.ProductIndices[BallIndex.ToString()] as string;
			if(GameCore.Prices != null && GameCore.Prices.ContainsKey(skuname))
				BuyButton.transform.GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = GameCore.Prices[skuname] as string;
			else
				BuyButton.transform.GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Buy);
		}
		else
		{
			BuyButton.transform.GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Buy);
		}


		//enable visual objects
		gameObject.SetActive(true);
		BonusDescription.SetActive(true);
		BuyButton.gameObject.SetActive(true);
		CancelButton.gameObject.SetActive(true);
		CoinIcon.SetActive(true);

		// Repeats the disable after the button objects are activated, keeping Buy inert until the
		// intro tween re-enables it.
		BuyButton.enabled = false;

		OnComplete = onComplete;


		CoinIcon.transform.localScale = Vector2.one;
		Color c = Color.white;
		c.a = 0f;



		// LastChance.activeSelf selects between the last-chance wording and the regular wording,
		// for both the headline on this object's Text and the bonus description.
		if(LastChance.activeSelf)
		{
			LeanTween.textAlpha(LastChance.GetComponent<UnityEngine.UI.Text>().rectTransform, 1f, 0.2f);
			GetComponent<UnityEngine.UI.Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.LastChanceToBuyNow);
			BonusDescription.GetComponent<UnityEngine.UI.Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.LastChanceToBuyNow2);
		}
		else
		{
			GetComponent<UnityEngine.UI.Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.BuyNow);
			BonusDescription.GetComponent<UnityEngine.UI.Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.BuyNow2);
		}

		//initiate ui animations
		CancelButton.gameObject.transform.localScale = Vector3.one;


		// Same red as the price label. Both button images start fully transparent so the tween
		// below can fade them in.
		Color bcolor = new Color32(223,4,0,255);
		bcolor.a = 0f;

		Color ccolor = color;
		ccolor.a = 0f;

		UnityEngine.UI.Image buyButtonImage = BuyButton.gameObject.GetComponent<UnityEngine.UI.Image>();
		UnityEngine.UI.Image cancelButtonImage = CancelButton.gameObject.GetComponent<UnityEngine.UI.Image>();

		cancelButtonImage.color = ccolor;
		buyButtonImage.color = bcolor;

		//protect against rapidly hiding this menu + fast flashing animation broken
		LeanTween.value(BuyButton.gameObject, (float alpha) => {
			bcolor.a = alpha;
			ccolor.a = alpha;
			buyButtonImage.color = bcolor;
			cancelButtonImage.color = ccolor;
		}, 0, 1f, 0.2f).setOnComplete(()=>{

			// startLoop is declared first and assigned afterwards so the lambda can pass itself as
			// the final completion callback. One cycle is: wait 0.5s, fade alpha 1 to 0.2 over
			// 0.2s, fade 0.2 back to 1 over 0.2s, repeat.
			Action startLoop = null;
			startLoop = ()=> {
				LeanTween.value(BuyButton.gameObject, (float alpha) => {
					bcolor.a = alpha;
					buyButtonImage.color = bcolor;
				}, 1f, 0.2f, 0.2f).setDelay(0.5f).setOnComplete(()=> {
					LeanTween.value(BuyButton.gameObject, (float alpha) => {
						bcolor.a = alpha;
						buyButtonImage.color = bcolor;
					}, 0.2f, 1f, 0.2f).setOnComplete(startLoop);
				});
			};

			startLoop();
		});






		// The bonus text is tinted with the caller's colour at alpha 0, then faded to full over
		// 0.6 seconds along with the headline.
		Color c2 = color;
		c2.a = 0f;

		LeanTween.textAlpha(text1.rectTransform, 1f, 0.6f);
		UnityEngine.UI.Text text2 = BonusDescription.GetComponent<UnityEngine.UI.Text>();
		text2.color = c2;
		LeanTween.textAlpha(text2.rectTransform, 1f, 0.6f);




		//show ball display animations
		GameObject demoBall = DemoBalls[OfferIndex]; //get ball
		demoBall.SetActive(true);
		demoBall.transform.eulerAngles = new Vector3(0f,0f,GameCore.ActiveBall.transform.eulerAngles.z);
		demoBall.transform.position = new Vector3(0f, 0f, bz);

		Transform ball = demoBall.transform.GetChild(0);
		Transform particles = demoBall.transform.GetChild(1);

		// Undoes the state left by cancel() and accept(), which disable the renderer and shrink
		// the ball to zero.
		ball.gameObject.GetComponent<MeshRenderer>().enabled = true;
		ball.gameObject.SetActive(true);
		particles.gameObject.SetActive(true);

		ball.localScale = Vector3.zero;
		particles.localScale = Vector3.zero;
		// The ball grows from zero to 0.1 and its particles to 0.12 over 0.4 seconds. The
		// particles' completion callback is what re-enables both buttons.
		LeanTween.scale(ball.gameObject, new Vector3(0.1f, 0.1f, 0.1f), 0.4f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.scale(particles.gameObject, new Vector3(0.12f, 0.12f, 0.12f), 0.4f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => {
			CancelButton.enabled = true;
			BuyButton.enabled = true;
		});

		// The ball and its particles are raised within the demo object so they line up with the
		// screen position set for the active ball.
		ball.localPosition = new Vector3(0f,0.64f,0f);
		particles.localPosition = new Vector3(0f,0.5313f,0f);





	}
	
	/// <summary>
	/// Reports the declined offer, plays the exit animation and, after about 0.7 seconds, calls
	/// OnComplete with -2 if this was the last-chance offer or -1 otherwise. It uses OfferIndex
	/// from the last show() call.
	/// </summary>
	public void cancel()
	{
		// step encodes the attempt count for analytics. With 2 attempts left it is 1, with 0 left
		// it is 2, and any other count gives -1.
		int step = -1;
		if(GameCore.PaidBallAttempts == 2) step = 1;
		if(GameCore.PaidBallAttempts == 0) step = 2;

		var analytics = new Dictionary<string, object> { { "Step", step }, { "Accepted", false } };

		UnityEngine.Analytics.Analytics.CustomEvent ("Paid Ball Demo Offer", analytics);


		// Captured now because the LastChance fade below deactivates it after 0.3 seconds. That is
		// before the final callback runs and needs to know which result code to send.
		bool lastChance = LastChance.activeSelf;

		// The last-chance offer ends with the rejection sound. The regular offer only plays a
		// button click.
		SoundManager.Instance.LastChanceLoop.Stop ();

		if(lastChance) //if last chance, play failed sound
		{
			SoundManager.Instance.PaidBallRejected.transform.position = GameCore.ActiveBall.transform.position;
			SoundManager.Instance.PaidBallRejected.Play();
		}
		else
		{
			SoundManager.Instance.GUISource.transform.position = GameCore.ActiveBall.transform.position;
			SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);
		}

		// Cancelling tweens on these objects stops the intro animations. Cancelling
		// BuyButton.gameObject specifically ends the endless pulse started in show().
		LeanTween.cancel (gameObject);
		LeanTween.cancel (CoinIcon);
		LeanTween.cancel (DemoBalls [OfferIndex].transform.GetChild (0).gameObject);
		LeanTween.cancel(BuyButton.gameObject);

		//stop cancel & buy button blinking
		LeanTween.rotateLocal(CancelButton.gameObject, new Vector3(0f,0f,180f), 0.2f).setEase(LeanTweenType.easeInQuad);
		// The Cancel button spins half a turn while shrinking to zero over 0.2 seconds, then is
		// deactivated.
		LeanTween.scale(CancelButton.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>{
			
			CancelButton.gameObject.SetActive(false);
			
		});

		UnityEngine.UI.Image buyButtonImage = BuyButton.gameObject.GetComponent<UnityEngine.UI.Image>();
		UnityEngine.UI.Image cancelButtonImage = CancelButton.gameObject.GetComponent<UnityEngine.UI.Image>();

		this.gameObject.GetComponent<Shaker>().stopShaking();

		// Both images are forced to full alpha so the fade-out always starts from 1, even if the
		// pulse was stopped partway through.
		Color bcolor = buyButtonImage.color;
		bcolor.a = 1f;
		
		Color ccolor = cancelButtonImage.color;
		ccolor.a = 1f;
		cancelButtonImage.color = ccolor;
		
		buyButtonImage.color = bcolor;
		// Fades both button images to 0 over 0.2 seconds and then deactivates both buttons. show()
		// reactivates them the next time.
		LeanTween.value(BuyButton.gameObject, (float alpha) => {
			bcolor.a = alpha;
			ccolor.a = alpha;
			
			buyButtonImage.color = bcolor;
			cancelButtonImage.color = ccolor;
		}, 1f, 0f, 0.2f).setOnComplete(()=>{
			
			buyButtonImage.gameObject.SetActive(false);
			cancelButtonImage.gameObject.SetActive(false);
			
		});

		LeanTween.textAlpha (LastChance.GetComponent<UnityEngine.UI.Text>().rectTransform, 0f, 0.3f).setOnComplete(()=>{
			
			LastChance.SetActive(false);
		});





		// The headline and bonus text fade over 0.6 seconds, and the button labels over 0.3
		// seconds.
		UnityEngine.UI.Text text1 = GetComponent<UnityEngine.UI.Text>();
		UnityEngine.UI.Text text2 = BonusDescription.GetComponent<UnityEngine.UI.Text>();;

		LeanTween.textAlpha (text1.rectTransform, 0f, 0.6f);
		LeanTween.textAlpha (text2.rectTransform, 0f, 0.6f);

		LeanTween.textAlpha (BuyButton.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().rectTransform, 0f, 0.3f);
		LeanTween.textAlpha (BuyButton.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().rectTransform, 0f, 0.3f);

		//shrink coin sign away down

		GameObject demoBall = DemoBalls [OfferIndex];
		Transform ball = demoBall.transform.GetChild (0);
		Transform particles = demoBall.transform.GetChild (1);



		
		// When the paid demo is not in use, an optional third child of the demo ball plays a burst
		// at the ball's raised position. If the child is missing or has no ParticleSystem, this
		// step is skipped.
		if(!GameCore.bUsingPaidBallDemo)
		{
			ParticleSystem pSystem = null;
			if(demoBall.transform.childCount >= 3)
				pSystem = demoBall.transform.GetChild(2).gameObject.GetComponent<ParticleSystem>();

			if(pSystem != null)
			{
				pSystem.gameObject.transform.localPosition = new Vector3(0f,0.64f,0f);
				pSystem.Play();
			}
		}

		//shrink visual objects away
		LeanTween.scale(CoinIcon, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInQuint);
		// Once shrunk, the ball's renderer is turned off; show() turns it back on.
		LeanTween.scale(ball.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>{
			ball.gameObject.GetComponent<MeshRenderer>().enabled = false;
		});
		LeanTween.scale(particles.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInQuad);


		// A value tween with no update callback serves as a 0.5-second timer before the white 2D
		// flash begins.
		LeanTween.value (ball.gameObject, 0f, 1f, 0.5f).setOnComplete (()=>{


			WhiteScreen2D.SetActive(true);
			UnityEngine.UI.RawImage whiteScreen2DImg = WhiteScreen2D.GetComponent<UnityEngine.UI.RawImage>();
			whiteScreen2DImg.color = new Color(1f,1f,1f,0f);
			// Any earlier tween on WhiteScreen2D is cancelled so only this 0-to-1 fade drives its
			// alpha.
			LeanTween.cancel(WhiteScreen2D);
			LeanTween.value(WhiteScreen2D, (float alpha) =>{
				whiteScreen2DImg.color = new Color(1f,1f,1f,alpha);
			}, 0f, 1f, 0.2f).setOnComplete(()=> {


				WhiteScreen3D.SetActive (false);
				
				demoBall.SetActive (false);

				BonusDescription.SetActive(false);

				// The callback runs only after the screen is fully white and the offer objects are
				// hidden, so the caller can swap scenes or state unseen.
				if(OnComplete != null)
				{
					if(lastChance)
					{
						OnComplete(-2);
					}
					else
					{
						OnComplete(-1);
					}
				}

				// WhiteScreen3D is re-placed 0.22 units beyond the active ball's position as it is
				// after the callback has run.
				float bz = GameCore.ActiveBall.transform.position.z;

				WhiteScreen3D.transform.position = new Vector3(0f, 0f, bz + 0.22f);
			
			});


		});	



	}

	/// <summary>
	/// Buys the offered product through Purchaser. If BallIndex has no entry in ProductIndices, it
	/// returns with both buttons still disabled. The completion and failure callbacks it assigns
	/// replace any that were set before.
	/// </summary>
	private void acceptAndroid()
	{
		BuyButton.enabled = false;
		CancelButton.enabled = false;

		string productID;
		
		if(GameCore.ProductIndices.ContainsKey(BallIndex.ToString()))
			productID = GameCore.ProductIndices[BallIndex.ToString()] as string;
		else
			return;


		bool restored = false;
		
		// A completion for a different product identifier is treated as a failure: the buttons are
		// re-enabled and the failure sound plays.
		Purchaser.Instance.OnPurchaseCompleteCallback = (identifier) =>
		{
			if(identifier == productID)
			{
				Debug.Log("IAP Success: " + identifier);

				if(!restored)
				{
					decimal price = new decimal(0);
					// Transaction analytics are sent only when the numeric price string for the
					// product parses as a decimal. If it does not, the purchase still completes.
					if(Decimal.TryParse(GameCore.PricesInts[productID] as string, out price))
					{
						UnityEngine.Analytics.Analytics.Transaction (identifier, price, GameCore.Currencies[productID] as string);
					}
				}




				int step = -1;
				if(GameCore.PaidBallAttempts == 2) step = 1;
				if(GameCore.PaidBallAttempts == 0) step = 2;
				
				var analytics = new Dictionary<string, object> { { "Step", step }, { "Accepted", true } };
				
				UnityEngine.Analytics.Analytics.CustomEvent ("Paid Ball Demo Offer", analytics);

				// Unlocks the ball and persists it under that ball's name key when saves are
				// enabled.
				GameCore.BallsOpen[BallIndex] = true;

				if(GameCore.bSavesEnabled)
					PlayerPrefs.SetInt(GameCore.BallNames[BallIndex], 1);
				
				// Stops the show() animations and the Buy pulse before the exit fades start.
				LeanTween.cancel (gameObject);
				LeanTween.cancel (CoinIcon);
				LeanTween.cancel (DemoBalls [OfferIndex].transform.GetChild (0).gameObject);
				
				LeanTween.cancel(BuyButton.gameObject);


				// A purchase ends the offer sequence: no attempts are left, the paid demo is off,
				// and ads are disabled and saved. The banner is also hidden straight away.
				GameCore.PaidBallAttempts = 0;

				if(GameCore.bSavesEnabled)
					PlayerPrefs.SetInt("PaidBallAttempts", GameCore.PaidBallAttempts);

				GameCore.bUsingPaidBallDemo = false;

				if(GameCore.bSavesEnabled)
					PlayerPrefs.SetInt ("UsingPaidBallDemo", GameCore.bUsingPaidBallDemo ? 1 : 0);

				GameCore.bAdsEnabled = false;

				if(GameCore.bSavesEnabled)
					PlayerPrefs.SetInt ("AdsEnabled", GameCore.bAdsEnabled ? 1 : 0);

				Heyzap.HZBannerAd.Hide();
				gameObject.GetComponent<Shaker>().stopShaking();

				LeanTween.rotateLocal(CancelButton.gameObject, new Vector3(0f,0f,180f), 0.2f).setEase(LeanTweenType.easeInQuad);
				LeanTween.scale(CancelButton.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>{
					
					CancelButton.gameObject.SetActive(false);
					
				});
				
				UnityEngine.UI.Image tryButtonImage = BuyButton.gameObject.GetComponent<UnityEngine.UI.Image>();
				UnityEngine.UI.Image cancelButtonImage = CancelButton.gameObject.GetComponent<UnityEngine.UI.Image>();
				
				// Both button images take the Buy image's colour at full alpha, then fade to 0
				// together over 0.2 seconds before being deactivated.
				Color bcolor = tryButtonImage.color;
				bcolor.a = 1f;
				
				cancelButtonImage.color = bcolor;
				tryButtonImage.color = bcolor;
				LeanTween.value(BuyButton.gameObject, (float alpha) => {
					bcolor.a = alpha;
					tryButtonImage.color = bcolor;
					cancelButtonImage.color = bcolor;
				}, 1f, 0f, 0.2f).setOnComplete(()=>{
					
					tryButtonImage.gameObject.SetActive(false);
					cancelButtonImage.gameObject.SetActive(false);
				});





				UnityEngine.UI.Text text1 = gameObject.GetComponent<UnityEngine.UI.Text>();
				UnityEngine.UI.Text text2 = BonusDescription.GetComponent<UnityEngine.UI.Text>();;
				
				LeanTween.textAlpha (text1.rectTransform, 0f, 0.6f);
				LeanTween.textAlpha (text2.rectTransform, 0f, 0.6f);
				
				LeanTween.textAlpha (BuyButton.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().rectTransform, 0f, 0.3f);
				LeanTween.textAlpha (BuyButton.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().rectTransform, 0f, 0.3f);
				
				LeanTween.textAlpha (LastChance.GetComponent<UnityEngine.UI.Text>().rectTransform, 0f, 0.3f).setOnComplete(()=>{
					
					LastChance.SetActive(false);
				});


				SoundManager.Instance.LastChanceLoop.Stop();

				AudioSource.PlayClipAtPoint(SoundManager.Instance.Bought, GameCore.ActiveBall.transform.position);

				
				//shrink coin sign away down
				
				GameObject demoBall = DemoBalls [OfferIndex];

				Transform ball = demoBall.transform.GetChild (0);
				Transform particles = demoBall.transform.GetChild (1);
				
				
				//shrink visual objects away
				LeanTween.scale(ball.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>{
					ball.gameObject.GetComponent<MeshRenderer>().enabled = false;
					});

				LeanTween.scale(CoinIcon, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInQuint);
				LeanTween.scale(particles.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInQuad);
				
				
				// Same 0.5-second timer and white 2D flash as cancel(), ending with
				// OnComplete(-3).
				LeanTween.value (ball.gameObject, 0f, 1f, 0.5f).setOnComplete (()=>{

					WhiteScreen2D.SetActive(true);
					UnityEngine.UI.RawImage whiteScreen2DImg = WhiteScreen2D.GetComponent<UnityEngine.UI.RawImage>();
					whiteScreen2DImg.color = new Color(1f,1f,1f,0f);
					LeanTween.cancel(WhiteScreen2D);
					LeanTween.value(WhiteScreen2D, (float alpha) =>{
						whiteScreen2DImg.color = new Color(1f,1f,1f,alpha);
					}, 0f, 1f, 0.2f).setOnComplete(()=> {
					
					
						WhiteScreen3D.SetActive (false);
						
						demoBall.SetActive (false);
	
						BonusDescription.SetActive(false);
					
						if(OnComplete != null)
							OnComplete(-3);
					
						float bz = GameCore.ActiveBall.transform.position.z;
					
						WhiteScreen3D.transform.position = new Vector3(0f, 0f, bz + 0.22f);
					
					});
					

				});
			}
			else
			{
				//failed
				BuyButton.enabled = true;
				CancelButton.enabled = true;

				AudioSource.PlayClipAtPoint(SoundManager.Instance.FailedToBuy,gameObject.transform.position);
			}
		};
		
		// Any reported purchase failure re-enables both buttons so the player can retry or cancel.
		Purchaser.Instance.OnPurchaseFailedCallback = (id) =>
		{
			BuyButton.enabled = true;
			CancelButton.enabled = true;

			AudioSource.PlayClipAtPoint(SoundManager.Instance.FailedToBuy,gameObject.transform.position);
		};



		//buy
		Purchaser.Instance.BuyProductID(productID);


	}
	
	/// <summary>
	/// Bound to the Buy button. It returns at once when EasyStoreKit reports that payments are not
	/// possible. Otherwise it stops the loop sound, calls acceptAndroid(), and then starts an
	/// EasyStoreKit purchase for the same product.
	/// </summary>
	public void accept()
	{
		if(!EasyStoreKit.CanMakePayments())
			return;

		SoundManager.Instance.LastChanceLoop.Stop();

		acceptAndroid();
		
		BuyButton.enabled = false;
		CancelButton.enabled = false;
		
		string productID;
		
		if(GameCore.ProductIndices.ContainsKey(BallIndex.ToString()))
			productID = GameCore.ProductIndices[BallIndex.ToString()] as string;
		else
			return;


		// The handlers are declared as null first so cleanup can refer to all four before they are
		// assigned. Each handler calls cleanup, which unsubscribes all of them, so they react to
		// only one transaction.
		TransactionPurchasedEventHandler onSuccess = null;
		TransactionFailedEventHandler onFailure = null;
		TransactionCancelledEventHandler onCancelled = null;
		TransactionRestoredEventHandler onRestored   = null;

		Action cleanup = ()=>
		{
			EasyStoreKit.transactionPurchasedEvent  -= onSuccess;
			EasyStoreKit.transactionFailedEvent     -= onFailure;
			EasyStoreKit.transactionCancelledEvent  -= onCancelled;
			EasyStoreKit.transactionRestoredEvent   -= onRestored;
			// cleanup also re-enables the Buy button on every path.
			BuyButton.enabled = true;
		};


		// Set only by onRestored, so a restored purchase skips the revenue Transaction event but
		// runs the rest of the success path.
		bool restored = false;

		onSuccess = productIdentifier => {

		
			// Events for other product identifiers are handled as failures and still end the
			// subscription.
			if(productIdentifier == productID)
			{
				Debug.Log("IAP Success: " + productIdentifier);

				if(!restored)
				{
					decimal price = new decimal(0);
					if(Decimal.TryParse(GameCore.PricesInts[productID] as string, out price))
					{
						UnityEngine.Analytics.Analytics.Transaction (productIdentifier, price, GameCore.Currencies[productID] as string);
					}
				}




				// Same step encoding as in cancel(), sent with Accepted set to true.
				int step = -1;
				if(GameCore.PaidBallAttempts == 2) step = 1;
				if(GameCore.PaidBallAttempts == 0) step = 2;
				
				var analytics = new Dictionary<string, object> { { "Step", step }, { "Accepted", true } };
				
				UnityEngine.Analytics.Analytics.CustomEvent ("Paid Ball Demo Offer", analytics);

				// Unlock, persistence and the ad and attempt resets match the Purchaser success
				// path in acceptAndroid().
				GameCore.BallsOpen[BallIndex] = true;

				if(GameCore.bSavesEnabled)
					PlayerPrefs.SetInt(GameCore.BallNames[BallIndex], 1);
				
				// Stops the intro tweens and the Buy pulse before the exit animation.
				LeanTween.cancel (gameObject);
				LeanTween.cancel (CoinIcon);
				LeanTween.cancel (DemoBalls [OfferIndex].transform.GetChild (0).gameObject);
				
				LeanTween.cancel(BuyButton.gameObject);


				GameCore.PaidBallAttempts = 0;

				if(GameCore.bSavesEnabled)
					PlayerPrefs.SetInt("PaidBallAttempts", GameCore.PaidBallAttempts);

				GameCore.bUsingPaidBallDemo = false;

				if(GameCore.bSavesEnabled)
					PlayerPrefs.SetInt ("UsingPaidBallDemo", GameCore.bUsingPaidBallDemo ? 1 : 0);

				GameCore.bAdsEnabled = false;

				if(GameCore.bSavesEnabled)
					PlayerPrefs.SetInt ("AdsEnabled", GameCore.bAdsEnabled ? 1 : 0);

				Heyzap.HZBannerAd.Hide();
				gameObject.GetComponent<Shaker>().stopShaking();

				// Same exit animation for the Cancel button: a half turn while shrinking, then
				// deactivated.
				LeanTween.rotateLocal(CancelButton.gameObject, new Vector3(0f,0f,180f), 0.2f).setEase(LeanTweenType.easeInQuad);
				LeanTween.scale(CancelButton.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>{
					
					CancelButton.gameObject.SetActive(false);
					
				});
				
				UnityEngine.UI.Image tryButtonImage = BuyButton.gameObject.GetComponent<UnityEngine.UI.Image>();
				UnityEngine.UI.Image cancelButtonImage = CancelButton.gameObject.GetComponent<UnityEngine.UI.Image>();
				
				Color bcolor = tryButtonImage.color;
				bcolor.a = 1f;
				
				cancelButtonImage.color = bcolor;
				tryButtonImage.color = bcolor;
				LeanTween.value(BuyButton.gameObject, (float alpha) => {
					bcolor.a = alpha;
					tryButtonImage.color = bcolor;
					cancelButtonImage.color = bcolor;
				}, 1f, 0f, 0.2f).setOnComplete(()=>{
					
					tryButtonImage.gameObject.SetActive(false);
					cancelButtonImage.gameObject.SetActive(false);
				});





				UnityEngine.UI.Text text1 = gameObject.GetComponent<UnityEngine.UI.Text>();
				UnityEngine.UI.Text text2 = BonusDescription.GetComponent<UnityEngine.UI.Text>();;
				
				LeanTween.textAlpha (text1.rectTransform, 0f, 0.6f);
				LeanTween.textAlpha (text2.rectTransform, 0f, 0.6f);
				
				LeanTween.textAlpha (BuyButton.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().rectTransform, 0f, 0.3f);
				LeanTween.textAlpha (BuyButton.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().rectTransform, 0f, 0.3f);
				
				LeanTween.textAlpha (LastChance.GetComponent<UnityEngine.UI.Text>().rectTransform, 0f, 0.3f).setOnComplete(()=>{
					
					LastChance.SetActive(false);
				});


				SoundManager.Instance.LastChanceLoop.Stop();

				AudioSource.PlayClipAtPoint(SoundManager.Instance.Bought, GameCore.ActiveBall.transform.position);

				
				//shrink coin sign away down
				
				GameObject demoBall = DemoBalls [OfferIndex];

				Transform ball = demoBall.transform.GetChild (0);
				Transform particles = demoBall.transform.GetChild (1);
				
				
				//shrink visual objects away
				LeanTween.scale(ball.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>{
					ball.gameObject.GetComponent<MeshRenderer>().enabled = false;
					});

				LeanTween.scale(CoinIcon, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInQuint);
				LeanTween.scale(particles.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInQuad);
				
				
				// A 0.5-second timer, then the white 2D flash, then the demo objects are hidden
				// and OnComplete(-3) is called.
				LeanTween.value (ball.gameObject, 0f, 1f, 0.5f).setOnComplete (()=>{

					WhiteScreen2D.SetActive(true);
					UnityEngine.UI.RawImage whiteScreen2DImg = WhiteScreen2D.GetComponent<UnityEngine.UI.RawImage>();
					whiteScreen2DImg.color = new Color(1f,1f,1f,0f);
					LeanTween.cancel(WhiteScreen2D);
					LeanTween.value(WhiteScreen2D, (float alpha) =>{
						whiteScreen2DImg.color = new Color(1f,1f,1f,alpha);
					}, 0f, 1f, 0.2f).setOnComplete(()=> {
					
					
						WhiteScreen3D.SetActive (false);
						
						demoBall.SetActive (false);
	
						BonusDescription.SetActive(false);
					
						if(OnComplete != null)
							OnComplete(-3);
					
						float bz = GameCore.ActiveBall.transform.position.z;
					
						WhiteScreen3D.transform.position = new Vector3(0f, 0f, bz + 0.22f);
					
					});
					

				});
					

				// Called synchronously, before the delayed exit animation finishes; only the event
				// subscriptions and the Buy button's enabled flag are affected.
				cleanup();
			}
			else
			{
				//failed
				BuyButton.enabled = true;
				CancelButton.enabled = true;

				AudioSource.PlayClipAtPoint(SoundManager.Instance.FailedToBuy,gameObject.transform.position);

				cleanup();
			}
		};
		
		// Failure and cancellation both re-enable the buttons, play the failure sound and
		// unsubscribe.
		onFailure = (productIdentifier, message) => {
			
			BuyButton.enabled = true;
			CancelButton.enabled = true;

			AudioSource.PlayClipAtPoint(SoundManager.Instance.FailedToBuy,gameObject.transform.position);

			cleanup();
		};
		
		onCancelled = productIdentifier => {
			BuyButton.enabled = true;
			CancelButton.enabled = true;

			AudioSource.PlayClipAtPoint(SoundManager.Instance.FailedToBuy,gameObject.transform.position);

			cleanup();
		};
		
		// A restore is routed through onSuccess, so the ball is unlocked the same way. restored is
		// set first so that analytics skips the revenue event.
		onRestored = productIdentifier => {
			restored = true;
			onSuccess(productIdentifier);
		};
		
		EasyStoreKit.transactionPurchasedEvent += onSuccess;
		EasyStoreKit.transactionFailedEvent    += onFailure;
		EasyStoreKit.transactionCancelledEvent	+= onCancelled;
		EasyStoreKit.transactionRestoredEvent  += onRestored;

		// Requests a quantity of 1. The result arrives later through one of the four events
		// subscribed just above.
		EasyStoreKit.BuyProductWithIdentifier(productID,1);
	}
	
	void Start () {
	}
}
