/*
 * Runs an offer screen that lets the player try a paid ball. show picks a ball from
 * GameCore.PaidBallsToOpen, lays a tinted overlay behind it and grows the ball and a gift in with
 * LeanTween, keeping the buttons disabled until that finishes. cancel and accept both stop the
 * loop sound, send a "Paid Ball Demo Offer" analytics event, fade the buttons and text out and,
 * after a white 2D fade, call the stored callback: cancel passes -1 and accept passes the chosen
 * ball index. accept also records four attempts, the demo flag and the ball index in GameCore, and
 * in PlayerPrefs when saves are enabled. The static BallIndex and OfferIndex carry the pick from
 * show to the handlers, so show must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class BallDemo : MonoBehaviour {
	public Material GroundMaterial;
	public Material WhiteScreen3DMaterial;
	public Button CancelButton;
	public Button TryButton;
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
	/// Indexed by OfferIndex, which is BallIndex minus 20. Each entry used needs the ball mesh as
	/// child 0 and the gift as child 1, and may have a particle system as child 2.
	/// </summary>
	public GameObject[] DemoBalls;
	public static int OfferIndex = -1;
	/// <summary>
	/// Static, so the last pick survives between offers; -1 means no ball has been chosen yet.
	/// </summary>
	public static int BallIndex = -1;
	/// <summary>
	/// Stored by show and called by cancel with -1 or by accept with BallIndex.
	/// </summary>
	System.Action<int> OnComplete;
	bool localized = false;
	public BallDemoBuy BallDemoBuy;
	public void show (Color color, System.Action<int> onComplete) {
	
		// Localizes the labels on the first call only; the localized flag skips this afterwards.
		if(localized == false) {
			Text tryLabel = TryButton.transform.GetChild(0).gameObject.GetComponent<Text>();
			tryLabel.text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Try);
			if(SimpleLocalization.CurrentLanguage == SystemLanguage.Russian) {
				tryLabel.fontSize = 31;
			}
			TryButton.transform.GetChild(1).gameObject.GetComponent<Text>().text 
				= "4 " + SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Attempts);
			localized = true;
		}
		// Without an active ball, nothing is shown and onComplete is never called.
		if(GameCore.ActiveBall == null) {
			return;
		}
		// While a paid demo is already running, the purchase screen takes over and none of the
		// setup below runs.
		if(GameCore.bUsingPaidBallDemo) {//Bu-uy!
			BallDemoBuy.show(color, onComplete);
			return;
		}
		// Both buttons stay disabled until the gift's grow-in tween completes further down.
		CancelButton.enabled = false;
		TryButton.enabled = false;
		WhiteScreen3D.transform.localScale = new Vector3(3,10,1);

		WhiteScreen2D.SetActive(false);
		TutorialHand.SetActive(false);
		TutorialDirHint.SetActive(false);
		TutorialDirection.SetActive(false);
		CoinCounter.SetActive(false);
		ScoreCounter.SetActive(false);
		TutorialInstruction.SetActive(false);
		TutorialCancel.SetActive(false);
		GameCore.ActiveBall.transform.localPosition = new Vector3(0, 0.5431f, -0.652f);
		GameCore.ActiveBall.transform.eulerAngles = Vector3.zero;
		float z = GameCore.ActiveBall.transform.position.z;

		WhiteScreen3D.SetActive (true);
		WhiteScreen3D.transform.position = new Vector3 (0, 0, z + 0.22f);
		// The overlay takes the ground colour at full alpha and fades to 0.8 over 0.2 s. The
		// lambda captures the local struct and changes its alpha on each tween step.
		Color ws3color = GroundMaterial.color;
		ws3color.a = 1f;
		WhiteScreen3DMaterial.color = ws3color;
		LeanTween.value (WhiteScreen3D, (float alpha) => {
			ws3color.a = alpha;
			WhiteScreen3DMaterial.color = ws3color;
		}, 1f, 0.8f, 0.2f);

		Text cost = GetComponent<Text> ();
		cost.color = color;

		TryButton.transform.GetChild (0).GetComponent<Text>().color = color;
		TryButton.transform.GetChild (1).GetComponent<Text>().color = color;
		LeanTween.textAlpha(TryButton.transform.GetChild (0).GetComponent<Text>().rectTransform, 1f, 0.3f);
		LeanTween.textAlpha(TryButton.transform.GetChild (1).GetComponent<Text>().rectTransform, 1f, 0.3f);

		// Copies the list so the removal below leaves GameCore.PaidBallsToOpen unchanged.
		List<int> demoBallIndexes = new List<int>(GameCore.PaidBallsToOpen);
		// Skips the previous offer when another option exists. For example, with {21, 23} and
		// BallIndex 21, only 23 remains. A single remaining ball is kept even if it repeats.
		if(BallIndex > -1 && demoBallIndexes.Count > 1) {
			demoBallIndexes.Remove(BallIndex);
		}
		SoundManager.Instance.LastChanceLoop.transform.position = GameCore.ActiveBall.transform.position;
        SoundManager.Instance.LastChanceLoop.Play();
		// Random.Range with int bounds excludes the upper bound; the clamp keeps the index in
		// range. The caller only shows the offer while a paid ball is left to open.
		BallIndex = demoBallIndexes[Mathf.Clamp(Random.Range(0, demoBallIndexes.Count), 0, demoBallIndexes.Count-1)];
		// Maps the ball index to its demo object; for example, 23 gives OfferIndex 3 and so
		// DemoBalls[3].
		OfferIndex = BallIndex - 20;
		cost.text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Im) + GameCore.BallNames[BallIndex];
		gameObject.SetActive (true);
		TryButton.gameObject.SetActive (true);
		CancelButton.gameObject.SetActive (true);
		TryButton.enabled = false;
		OnComplete = onComplete;

		Color bcolor = Color.white;
		bcolor.a = 0;
		CancelButton.gameObject.transform.localScale = Vector3.one;
		// The buttons take the given colour at alpha 0 and fade to alpha 1 over 0.2 s.
		bcolor = color;
		bcolor.a = 0;
		Image tryButtonImage = TryButton.gameObject.GetComponent<Image> ();
		Image cancelButtonImage = CancelButton.gameObject.GetComponent<Image> ();
		cancelButtonImage.color = bcolor;
		tryButtonImage.color = bcolor;
		LeanTween.value (TryButton.gameObject, (float alpha) => {
			bcolor.a = alpha;
			tryButtonImage.color = bcolor;
			cancelButtonImage.color = bcolor;
		}, 0f, 1f, 0.2f);

		// The label starts invisible and fades in over 0.6 s, slower than the buttons.
		Color cocolor = cost.color;
		cocolor.a = 0;
		cost.color = cocolor;
		LeanTween.textAlpha(cost.rectTransform, 1f, 0.6f);

		GameObject demoBall = DemoBalls[OfferIndex];
		demoBall.SetActive(true);
		// The demo ball copies only the active ball's z rotation and shares its z position, so it
		// sits where the player's ball is.
		demoBall.transform.eulerAngles = new Vector3(0, 0, GameCore.ActiveBall.transform.eulerAngles.z);
		demoBall.transform.position = new Vector3(0,0,z);
		Transform ball = demoBall.transform.GetChild(0);
		Transform gift = demoBall.transform.GetChild(1); 

		ball.gameObject.GetComponent<MeshRenderer>().enabled = true;
		ball.gameObject.SetActive(true);
		gift.gameObject.SetActive(true);
		// Both parts grow from zero over 0.4 s: the ball to 0.1 and the gift to 0.12.
		ball.transform.localScale = Vector3.zero;
		gift.transform.localScale = Vector3.zero;
		LeanTween.scale(ball.gameObject, Vector3.one * 0.1f, 0.4f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.scale(gift.gameObject, Vector3.one * 0.12f, 0.4f).setEase(LeanTweenType.easeOutQuad).setOnComplete(()=>{
			CancelButton.enabled = true;
			TryButton.enabled = true;
		});

		ball.transform.localPosition = new Vector3(0, 0.64f, 0);
		gift.transform.localPosition = new Vector3(0, 0.5313f, 0);


		// The 0.41 s delay starts these loops just after the 0.4 s grow-in. The ball then bobs
		// between local y 0.64 and 0.627, and the gift pulses between 0.12 and 0.13, until cancel
		// or accept stops them.
		LeanTween.moveLocalY (ball.gameObject, 0.627f, 1.5f).setDelay(0.41f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();
		LeanTween.scale (gift.gameObject, Vector3.one * 0.13f, 1.5f).setDelay(0.41f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();
	}
	/// <summary>
	/// Rejects the offer, pops the demo ball and reports -1 to the callback.
	/// </summary>
	public void cancel () {
		SoundManager.Instance.LastChanceLoop.Stop();

		Dictionary<string, object> eventData = new Dictionary<string, object> { { "Step", 0 }, {"Accepted", false}};
		Analytics.CustomEvent("Paid Ball Demo Offer", eventData);
		SoundManager.Instance.PaidBallRejected.transform.position = GameCore.ActiveBall.transform.position;
		SoundManager.Instance.PaidBallRejected.Play();
		// Stops the endless ping-pong tweens first, so they do not keep running against the shrink
		// tweens started below.
		LeanTween.cancel (DemoBalls [OfferIndex].transform.GetChild (0).gameObject);
		LeanTween.cancel (DemoBalls [OfferIndex].transform.GetChild (1).gameObject);
		LeanTween.rotateLocal (CancelButton.gameObject, new Vector3 (0, 0, 180f), 0.2f).setEase (LeanTweenType.easeInQuad);
		LeanTween.scale (CancelButton.gameObject, Vector3.zero, 0.2f).setEase (LeanTweenType.easeInQuad).setOnComplete (() => {
			CancelButton.gameObject.SetActive (false);
		});

		Image tryButtonImage = TryButton.gameObject.GetComponent<Image> ();
		Image cancelButtonImage = CancelButton.gameObject.GetComponent<Image> ();
		// Reads the current button colour, forces it fully opaque, then fades both buttons to 0
		// and deactivates them at the end.
		Color bcolor = tryButtonImage.color;
		bcolor.a = 1f;
		cancelButtonImage.color = bcolor;
		tryButtonImage.color = bcolor;
		LeanTween.value (TryButton.gameObject, (float alpha) => {
			bcolor.a = alpha;
			tryButtonImage.color = bcolor;
			cancelButtonImage.color = bcolor;
		}, 1f, 0f, 0.2f).setOnComplete(()=>{
			tryButtonImage.gameObject.SetActive(false);
			cancelButtonImage.gameObject.SetActive(false);
		});

		Text cost = GetComponent<Text> ();
		LeanTween.textAlpha(cost.rectTransform, 0f, 0.6f);

		LeanTween.textAlpha(TryButton.transform.GetChild (0).GetComponent<Text>().rectTransform, 0f, 0.3f);
		LeanTween.textAlpha(TryButton.transform.GetChild (1).GetComponent<Text>().rectTransform, 0f, 0.3f);


		GameObject demoBall = DemoBalls[OfferIndex];
		Transform ball = demoBall.transform.GetChild(0);
		Transform gift = demoBall.transform.GetChild(1);
		ParticleSystem popParticles = null;

		// The pop effect is optional; demo balls with fewer than three children skip it.
		if(demoBall.transform.childCount >= 3) {
			popParticles = demoBall.transform.GetChild(2).gameObject.GetComponent<ParticleSystem>();
		}

		if (popParticles != null) {
			// Places the effect at the ball's resting height of 0.64, where the bob started.
			popParticles.gameObject.transform.localPosition = new Vector3(0, 0.64f, 0);
			popParticles.Play ();
		}
		LeanTween.scale(ball.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>{
			// Hides the mesh once it reaches zero scale; show turns the renderer back on for the
			// next offer.
			ball.gameObject.GetComponent<MeshRenderer>().enabled = false;
		});
		LeanTween.scale(gift.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInQuad);
		// This value tween changes nothing and only acts as a 0.5 s timer, longer than the 0.3 s
		// shrink, so the white fade begins after the ball has gone.
		LeanTween.value (ball.gameObject, 0f, 1f, 0.5f).setOnComplete (() => {
			WhiteScreen2D.SetActive(true);
			RawImage whiteScreen2DImg = WhiteScreen2D.GetComponent<RawImage>();
			whiteScreen2DImg.color = new Color(1,1,1,0);
			// Clears any running tween on the 2D screen so that only this fade-in drives its
			// alpha.
			LeanTween.cancel(WhiteScreen2D);
			LeanTween.value(WhiteScreen2D, (float alpha) => {
				whiteScreen2DImg.color = new Color(1,1,1,alpha);
			}, 0f, 1f, 0.2f).setOnComplete(()=>{
				// Once the screen is fully white, this hides the 3D overlay and the demo ball but
				// leaves the 2D white screen active.
				WhiteScreen3D.SetActive (false);
				demoBall.SetActive (false);
				OnComplete(-1);
				// Reads the ball's z after the callback, so the overlay is placed relative to
				// wherever the ball is by then.
				float z = GameCore.ActiveBall.transform.position.z;
				WhiteScreen3D.transform.position = new Vector3 (0, 0, z + 0.22f);
			});
		});
	}
	/// <summary>
	/// Starts the paid-ball trial for the offered ball and reports BallIndex to the callback.
	/// </summary>
	public void accept () {
		SoundManager.Instance.LastChanceLoop.Stop();
		SoundManager.Instance.GUISource.transform.position = GameCore.ActiveBall.transform.position;
		SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);
		Dictionary<string, object> eventData = new Dictionary<string, object> { { "Step", 0 }, {"Accepted", true}};
		Analytics.CustomEvent("Paid Ball Demo Offer", eventData);
		LeanTween.cancel (DemoBalls [OfferIndex].transform.GetChild (0).gameObject);
		LeanTween.cancel (DemoBalls [OfferIndex].transform.GetChild (1).gameObject);


		// Each value is set in GameCore and written to PlayerPrefs only when saves are enabled.
		// The demo flag makes later show calls go to BallDemoBuy.
		GameCore.PaidBallAttempts = 4;
		if(GameCore.bSavesEnabled) {
			PlayerPrefs.SetInt("PaidBallAttempts", GameCore.PaidBallAttempts);
		}
		GameCore.bUsingPaidBallDemo = true;
		if(GameCore.bSavesEnabled) {
			PlayerPrefs.SetInt("UsingPaidBallDemo", GameCore.bUsingPaidBallDemo?1:0);
		}
		// This stores the full ball index, not the DemoBalls offset in OfferIndex.
		GameCore.DemoBallIndex = BallIndex;
		if(GameCore.bSavesEnabled) {
			PlayerPrefs.SetInt("DemoBallIndex", GameCore.DemoBallIndex);
		}
		
		LeanTween.rotateLocal (CancelButton.gameObject, new Vector3 (0, 0, 180f), 0.2f).setEase (LeanTweenType.easeInQuad);
		LeanTween.scale (CancelButton.gameObject, Vector3.zero, 0.2f).setEase (LeanTweenType.easeInQuad).setOnComplete (() => {
			CancelButton.gameObject.SetActive (false);
		});

		Image tryButtonImage = TryButton.gameObject.GetComponent<Image> ();
		Image cancelButtonImage = CancelButton.gameObject.GetComponent<Image> ();
		Color bcolor = tryButtonImage.color;
		bcolor.a = 1f;
		cancelButtonImage.color = bcolor;
		tryButtonImage.color = bcolor;
		LeanTween.value (TryButton.gameObject, (float alpha) => {
			bcolor.a = alpha;
			tryButtonImage.color = bcolor;
			cancelButtonImage.color = bcolor;
		}, 1f, 0f, 0.2f).setOnComplete(()=>{
			tryButtonImage.gameObject.SetActive(false);
			cancelButtonImage.gameObject.SetActive(false);
		});

		Text cost = GetComponent<Text> ();
		LeanTween.textAlpha(cost.rectTransform, 0f, 0.6f);

		LeanTween.textAlpha(TryButton.transform.GetChild (0).GetComponent<Text>().rectTransform, 0f, 0.3f);
		LeanTween.textAlpha(TryButton.transform.GetChild (1).GetComponent<Text>().rectTransform, 0f, 0.3f);

		GameObject demoBall = DemoBalls[OfferIndex];
		Transform ball = demoBall.transform.GetChild(0);
		Transform gift = demoBall.transform.GetChild(1);

		// Uses the same shrink and white-fade sequence as cancel, but without the particle pop.
		LeanTween.scale(ball.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>{
			ball.gameObject.GetComponent<MeshRenderer>().enabled = false;
		});
		LeanTween.scale(gift.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInQuad);
		LeanTween.value (ball.gameObject, 0f, 1f, 0.5f).setOnComplete (() => {
			WhiteScreen2D.SetActive(true);
			RawImage whiteScreen2DImg = WhiteScreen2D.GetComponent<RawImage>();
			whiteScreen2DImg.color = new Color(1,1,1,0);
			LeanTween.cancel(WhiteScreen2D);
			LeanTween.value(WhiteScreen2D, (float alpha) => {
				whiteScreen2DImg.color = new Color(1,1,1,alpha);
			}, 0f, 1f, 0.2f).setOnComplete(()=>{
				WhiteScreen3D.SetActive (false);
				demoBall.SetActive (false);
				// The callback receives the accepted ball index here, unlike the -1 that cancel
				// passes.
				if(OnComplete != null) {
					OnComplete(BallIndex);
				}

				float z = GameCore.ActiveBall.transform.position.z;
				WhiteScreen3D.transform.position = new Vector3 (0, 0, z + 0.22f);
			});
		});
	}
	// Use this for initialization
	void Start () {

	}
}
