/*
 * Runs the main-menu intro and the per-frame loop of GameCore. Update calls showMainMenuOnStart
 * once; that method registers ad listeners, starts the ad service and tweens the menu in, and only
 * when a 1.8 s timer ends does it set bInputAllowed and bInMainMenu. After that, Update passes
 * input to updateInput and, during an unpaused run, moves the ball and counts score. The ad
 * listeners restore the time scale, tweens and audio pause that the rest of the game shares.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Heyzap;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class GameCore : MonoBehaviour 
{
    void showMainMenuOnStart(){
			
		// When an interstitial hides or fails, normal time, all paused LeanTween tweens and the
		// player's mute setting are restored; while ad audio plays, game audio is paused.
		HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag) {
		if (adState.Equals("show")) {
		}
		if (adState.Equals("hide")) {
		Time.timeScale = 1.0f;
		LeanTween.resumeAll ();
		AudioListener.pause = GlobalMute.bMuteEnabled;
		}
		if (adState.Equals("click")) {
		}
		if (adState.Equals("failed")) {
		Time.timeScale = 1.0f;
		LeanTween.resumeAll ();
		AudioListener.pause = GlobalMute.bMuteEnabled;
		}
		if (adState.Equals("available")) {
		}
		if (adState.Equals("fetched_failed")) {
		}
		if(adState.Equals("audio_starting")){
		AudioListener.pause = true;
		}
		if(adState.Equals("audio_finished")){
		AudioListener.pause = GlobalMute.bMuteEnabled;
		}
		};
		HZInterstitialAd.SetDisplayListener (listener);
		// Set a listener for tracking Incentivized Ad state-change events
		HZIncentivizedAd.AdDisplayListener incentivizedListener = delegate(string adState, string adTag) {
		if (adState.Equals("show")) {
		}
		if (adState.Equals("hide")) {
		// On hide the current CoinBalance is stored under the Bank key when saves are enabled, and
		// then play resumes as it does after an interstitial.
		if(bSavesEnabled){
		PlayerPrefs.SetInt("Bank", CoinBalance);
		}
		Time.timeScale = 1.0f;
		LeanTween.resumeAll ();
		AudioListener.pause = GlobalMute.bMuteEnabled;
		}
		if (adState.Equals("click")) {
		}
		if (adState.Equals("failed")) {
		Time.timeScale = 1.0f;
		LeanTween.resumeAll ();
		AudioListener.pause = GlobalMute.bMuteEnabled;
		}
		if (adState.Equals("available")) {
		}
		if (adState.Equals("fetched_failed")) {
		}
		if(adState.Equals("audio_starting")){
		AudioListener.pause = true;
		}
		if(adState.Equals("audio_finished")){
		AudioListener.pause = GlobalMute.bMuteEnabled;
		}
		};
		HZIncentivizedAd.SetDisplayListener(incentivizedListener);
		HeyzapAds.HideDebugLogs ();
		HeyzapAds.HideThirdPartyDebugLogs ();
		// The listeners are set before Start and the two Fetch calls, so state events from these
		// first requests reach them.
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZIncentivizedAd.Fetch();
		HZInterstitialAd.Fetch();
		LeanTween.textAlpha(Logo.GetComponent<Text>().rectTransform, 1.0f, 0.8f);
		LeanTween.textAlpha(TimesPlayed.rectTransform, 1.0f, 0.8f);
		// A best score of "0" means no record yet, so the best-score label and share button are
		// not faded in.
		if(BestScoreValue.text != "0"){
		LeanTween.textAlpha(BestScoreLabel.GetComponent<Text>().rectTransform, 1.0f, 0.8f);
		LeanTween.textAlpha(BestScoreValue.GetComponent<Text>().rectTransform, 1.0f, 0.8f);
		Image shareScoreImage = ShareScore.gameObject.GetComponent<Image>();
		// Color is a struct, so on each tween step the lambda sets alpha on the captured copy and
		// assigns it back; the fade runs from the current alpha to 1 over 0.8 s.
		Color tempColor = shareScoreImage.color;
		LeanTween.cancel(ShareScore.gameObject);
		LeanTween.value (ShareScore.gameObject, delegate(float alpha){
			tempColor.a = alpha;
			shareScoreImage.color = tempColor;
		}, tempColor.a, 1.0f, 0.8f);

		}
		if(bAdsEnabled){
			if(bDebugLog){
			Debug.Log ("Requested Ketchapp Promo");
			}
			if(TimesPlayedValue > 0){
			KetchappPromo.RequestKetchappPromo();
			}
		}
		//Help Button
		Image helpButtonImage = HelpButton.GetComponent<Image>();
		// The help button slides along x from 38 to -38.2 at a fixed y of -35, starting at 0.8 s
		// and ending at 1.6 s together with the speaker button.
		LeanTween.value(HelpButton, delegate(float value) {
			helpButtonImage.rectTransform.anchoredPosition = new Vector2(value,-35);
		}, 38, -38.2f, 0.8f).setEase(LeanTweenType.easeOutQuad).setDelay(0.8f);
		Image speakerButtonImage = SpeakerButton.GetComponent<Image>();
		LeanTween.value(SpeakerButton, delegate (float value){
			speakerButtonImage.rectTransform.anchoredPosition = new Vector2(value,-37);
		}, -42, 42.57001f, 0.8f).setEase(LeanTweenType.easeOutQuad).setDelay(0.8f);
		SpeakerButton.GetComponent<Button>().enabled = true;
		//Coin Counter
		LeanTween.value(CoinCounter.gameObject, delegate(float value){
			CoinCounter.rectTransform.anchoredPosition = new Vector2(0, value);
		}, 35,-35, 0.8f).setEase(LeanTweenType.easeOutQuad).setDelay(0.3f);
		// The four icon children grow to full size over 0.3 s starting at 1.1 s, which is when the
		// 0.3 s-delayed, 0.8 s button slides below finish.
		LeanTween.scale(Awards.transform.GetChild(0).gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutQuad).setDelay(1.1f);
		LeanTween.scale(Leaderboard.transform.GetChild(0).gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutQuad).setDelay(1.1f);
		LeanTween.scale(ShopButton.transform.GetChild(0).gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutQuad).setDelay(1.1f);
		LeanTween.scale(KetchFB.transform.GetChild(0).gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutQuad).setDelay(1.1f);
		LeanTween.textAlpha(TimesPlayed.rectTransform, 1.0f, 0.3f).setDelay(0.8f);
		Image awardsImage = Awards.gameObject.GetComponent<Image>();
		Image leaderboardImage = Leaderboard.gameObject.GetComponent<Image>();
		Image shopImage = ShopButton.gameObject.GetComponent<Image>();
		Image ketchFBImage = KetchFB.gameObject.GetComponent<Image>();
		// Each button slides only along x, from its current position to a fixed target, and keeps
		// its own y.
		LeanTween.value (Awards.gameObject, delegate(float value) {
			awardsImage.rectTransform.anchoredPosition = new Vector2(value, awardsImage.rectTransform.anchoredPosition.y);
		}, awardsImage.rectTransform.anchoredPosition.x,-53, 0.8f).setEase(LeanTweenType.easeOutQuad).setDelay(0.3f);
		LeanTween.value (Leaderboard.gameObject, delegate(float value) {
			leaderboardImage.rectTransform.anchoredPosition = new Vector2(value, leaderboardImage.rectTransform.anchoredPosition.y);
		}, leaderboardImage.rectTransform.anchoredPosition.x,-53, 0.8f).setEase(LeanTweenType.easeOutQuad).setDelay(0.3f);
		LeanTween.value (ShopButton.gameObject, delegate(float value) {
			shopImage.rectTransform.anchoredPosition = new Vector2(value, shopImage.rectTransform.anchoredPosition.y);
		}, shopImage.rectTransform.anchoredPosition.x,51, 0.8f).setEase(LeanTweenType.easeOutQuad).setDelay(0.3f);
		LeanTween.value (KetchFB.gameObject, delegate(float value) {
			ketchFBImage.rectTransform.anchoredPosition = new Vector2(value, ketchFBImage.rectTransform.anchoredPosition.y);
		}, ketchFBImage.rectTransform.anchoredPosition.x,48, 0.8f).setEase(LeanTweenType.easeOutQuad).setDelay(0.3f);
		Awards.enabled = true;
		Leaderboard.enabled = true;
		KetchFB.enabled = true;
		ShopButton.enabled = true;
		// A value tween with no update callback serves as a 1.8 s timer that outlasts the last
		// motion at 1.6 s; its completion unlocks the menu.
		LeanTween.value (gameObject, 0.0f, 1.0f, 1.8f).setOnComplete (delegate() {
			if(NumOfSubsequentDaysPlaying == 7){
			reportAchievementProgress(AwardsClass.RETURN_EVERYDAY_FOR_WEEK);
			}
			if(PlayerPrefs.GetInt("WasNumberOneGlobally", 0) == 0){
				bWasNumberOneGlobally = false;
			}else{
				bWasNumberOneGlobally = true;
			}
			updateLeaderboardStatus();
			TapToStart.gameObject.SetActive(true);
      // fadeTapToStartIn and fadeTapToStartOut start each other on completion, so the prompt keeps
      // pulsing.
      fadeTapToStartIn();
			bInputAllowed = true;
            if(bDebugLog){
			Debug.Log("InputAllowed: True 2610");
			}
      bInMainMenu = true;
			HelpButton.GetComponent<Button>().enabled = true;
		}); 
}
    

    private void fadeTapToStartOut() {
		// One cycle lasts 1.9 s: a 0.7 s fade in, then a 0.5 s delay and a 0.7 s fade out.
		LeanTween.textAlpha(TapToStart.rectTransform, 0, 0.7f).setDelay(0.5f).setOnComplete(fadeTapToStartIn);
	}
	
	private void fadeTapToStartIn() {
		LeanTween.textAlpha(TapToStart.rectTransform, 1.0f, 0.7f).setOnComplete(fadeTapToStartOut);
	}
    
    /// <summary>
    /// Idle prompt: each of the two speech bubbles shows when menu time passes 3 s times the number
    /// of bubbles shown so far, e.g. the 2nd after 3 s.
    /// </summary>
    IEnumerator updateIdle(){
    // Each run adds one frame's delta to menu time before the test; while no bubble has shown, the
    // threshold is 0 s, so the first bubble appears at once.
    TimeInMenu += Time.deltaTime;
    if(TimeInMenu > 3.0f * TimesBubbleSpeechAppeared){
    // No bubble starts while one is still active, and none starts once the count reaches 2.
    if(!SpeechBubble.activeSelf && TimesBubbleSpeechAppeared < 2){
    // The count is raised before the checks below, so each branch tests the count of bubbles
    // including this one; there are two.
    TimesBubbleSpeechAppeared++;
    // Random.Range with int arguments excludes the upper bound, so behaviour is 0 here.
    int behaviour = Random.Range(0, 1);
    SpeechBubble.SetActive(true);
    if(behaviour == 0){
    if(TimesBubbleSpeechAppeared == 1){
    SpeechBubbleText.color = StructureColors[CurrentEnvColorIndex];
    SpeechBubbleText.text = "ONE MORE TIME? :P";
    SpeechBubble.transform.GetChild(1).gameObject.GetComponent<Image>().color = StructureColors[CurrentEnvColorIndex];
    // The bubble grows to full size in 0.4 s and then pulses between full and 0.95 scale in 0.8 s
    // swings.
    LeanTween.scale(SpeechBubble, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutQuad).setOnComplete(
      delegate(){
      LeanTween.scale(SpeechBubble, new Vector3(0.95f, 0.95f, 1.0f), 0.8f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();
      }
    );
    // After 3.3 s the bubble shrinks in 0.2 s. Once it is gone, the third child gets its share
    // image in the structure colour and is hidden, and the bubble is deactivated so the activeSelf
    // check lets the next one through.
    yield return new WaitForSeconds(3.3f);
    LeanTween.scale(SpeechBubble, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInQuad).setOnComplete(delegate(){
      SpeechBubble.transform.GetChild(2).GetComponent<BubbleThoughtsImageSwitcher>().switchToShare(StructureMat.color);
      SpeechBubble.transform.GetChild(2).gameObject.SetActive(false);
      SpeechBubble.SetActive(false);
      });
    }
    // Apart from the text, this repeats the first bubble's steps.
    if(TimesBubbleSpeechAppeared == 2){
    SpeechBubbleText.color = StructureColors[CurrentEnvColorIndex];
    SpeechBubbleText.text = "COME ON! ^_^";
    SpeechBubble.transform.GetChild(1).gameObject.GetComponent<Image>().color = StructureColors[CurrentEnvColorIndex];
    LeanTween.scale(SpeechBubble, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutQuad).setOnComplete(
      delegate(){
      LeanTween.scale(SpeechBubble, new Vector3(0.95f, 0.95f, 1.0f), 0.8f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();
      }
    );
    yield return new WaitForSeconds(3.3f);
    LeanTween.scale(SpeechBubble, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInQuad).setOnComplete(delegate(){
      SpeechBubble.transform.GetChild(2).GetComponent<BubbleThoughtsImageSwitcher>().switchToShare(StructureMat.color);
      SpeechBubble.transform.GetChild(2).gameObject.SetActive(false);
      SpeechBubble.SetActive(false);
      });
    }
    }
    }
    }
    }
    
    void updateScore(){
    SessionTime += Time.deltaTime;
    // Score is distance divided by 1.5 and truncated, so 76.4 units gives 50; the steps below run
    // only when that integer changes.
    int score = (int)(SessionDistance / 1.5f);
    if(PrevScore != score){
    PrevScore = score;
    ScoreValue = score;
    ScoreCounter.text = ScoreValue.ToString();
    // The thresholds are checked on every score change, so an achievement already passed is
    // reported again on each later change.
    if(ScoreValue >= 50){
    reportAchievementProgress(AwardsClass.GET_50_SCORE);
    }
    if(ScoreValue >= 100){
    reportAchievementProgress(AwardsClass.GET_100_SCORE);
    }
    if(ScoreValue >= 500){
    reportAchievementProgress(AwardsClass.GET_500_SCORE);
    }
    // BestScoreValue.text is parsed as an int on each change; a best of "0" counts as no record,
    // so with no record this never fires.
    if(ScoreValue > int.Parse(BestScoreValue.text) && BestScoreValue.text != "0"){
    // The record sound plays only on the first change past the best, because the flag is set right
    // after it.
    if(!bHasBeatenTheRecord){    
    SoundManager.Instance.NewRecord.transform.position = ActiveBall.transform.position;
    SoundManager.Instance.NewRecord.Play();
    }
    bHasBeatenTheRecord = true;
    if(!BestIndicator.activeSelf && !bAlternativeTutorialIsGoing){
    BestIndicatorGoal.GetComponent<Text>().text = "";
    BestIndicator.SetActive(true);
    Text t = BestIndicator.GetComponent<Text>();
    t.color = Color.white;
    BestIndicator.transform.localScale = new Vector3(1f, 0f, 1f);
    LeanTween.scaleY(BestIndicator, 1.0f, 0.7f).setEase(LeanTweenType.easeInOutBounce);
    LTDescr tween = LeanTween.textAlpha(t.rectTransform, 0.2f, 0.3f).setDelay(0.65f).setLoopPingPong();
    // From 0.65 s the text alpha swings toward 0.2. At 3.2 s a fade to 0 begins, and its onStart
    // cancels the swing so that only one tween drives alpha.
    LeanTween.textAlpha(t.rectTransform, 0, 0.3f).setDelay(3.2f).setOnStart(delegate() {
      LeanTween.cancel(tween.id);
      } ); 
    }
    }
    }
    }
    
    void Update () {
      if(m_gifCreationInProgress){
        float uploadProgress = m_gifUploadProgress;
        Vector2 size = m_darkPartRectTr.sizeDelta;
        // The dark overlay shrinks as the upload advances. Its height eases toward 104.3 × (1 −
        // progress), closing a tenth of the gap per frame at 100 fps; at progress 0.25 it heads
        // for 78.2.
        m_darkPartRectTr.sizeDelta = new Vector2(104.3f, Mathf.Lerp(size.y, 104.3f - uploadProgress * 104.3f, Time.deltaTime * 10));
       // The percentage text is rebuilt only when a new progress value is flagged; a progress of
       // 0.254 shows as 25%.
       if(m_gifUploadProgressUpdated){
        m_gifUploadProgressUpdated = false;
         m_progressTFText.text = Mathf.RoundToInt(uploadProgress * 100).ToString() + '%';
        }
       }
       // When the share-launch flag is set, the frame rate is set to 60 and the progress UI is
       // cleared. Outside a contest, the formatted score message and the GIF path are posted to
       // Twitter through the iOS social manager.
       if(m_launchGifShareFromUpdate){
        Application.targetFrameRate = 60;
        m_progressTFText.gameObject.SetActive(false);
        m_darkPartRectTr.sizeDelta = new Vector2(104.3f, 0);
        if(ShowingContest){
        }else{
        ISN_Singleton<IOSSocialManager>.Instance.TwitterPost(string.Format(SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.ShareMessage), LastScore), m_pathToGif);
        }
        m_launchGifShareFromUpdate = false;
        // The snapshot preview then stays up until the primary mouse button is next held.
        NeedToRemoveSnapshot = true;
        }
        
        if(NeedToRemoveSnapshot && Input.GetMouseButton(0)) {
        Animator anim = SnapshotPreview.GetComponent<Animator>();
        // The preview's Animator resumes at normal speed, and 1.3 s later the preview and the
        // contest blocker are hidden and m_sharingGif is cleared.
        anim.speed = 1.0f;
        LeanTween.delayedCall(1.3f, delegate() {
        SnapshotPreview.gameObject.SetActive(false);
        m_sharingGif = false;
        ContestGUIBlocker.gameObject.SetActive(false);
        }
        );
        NeedToRemoveSnapshot = false;
        }
    
    
    // realtimeSinceStartup ignores Time.timeScale, so a zero time scale does not delay the intro.
    if(!bMainMenuOnStartHasBeenShown && bMainMenuOnStartHasBeenPrepared && Time.realtimeSinceStartup > 0.8f){
			bMainMenuOnStartHasBeenShown = true;
			showMainMenuOnStart();
		}
    updateBallSelection();
    
    if(bInputAllowed){
    if(!bResurrecting && !bBallOpeningAnim){
    updateInput();
    }
    }
    
    if(!bGamePaused){
    // Rotation speed is updated before the transform, and score is counted after it, only in an
    // unpaused, started run outside the tutorial.
    if(!bTutorialIsGoing && bGameStarted && bMayMove){
    updateRotationSpeed();
    updateTransform();
    updateScore();
    }
    }
    // The tutorial keeps updating even while bGamePaused is set.
    if(bTutorialIsGoing) {
    updateTutorial();
    }
    }

}
