/*
 * Runs the main-menu ball shop: it opens and closes the ring of selectable balls, unlocks balls
 * through purchases, store restores and social-share clicks, and shows the leaderboard.
 * startBallSelection leaves the main menu, animates every ring entry in with LeanTween and hides
 * the player ball. stopBallSelection reverses this, swaps ActiveBall when a different index was
 * chosen, and re-enables input only after the title fade completes. Each unlock path sets
 * BallsOpen for one index, saves it to PlayerPrefs when bSavesEnabled is set, refreshes the
 * percentage title through updateBallOpenStats and toggles the locked visuals of that ring entry.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Heyzap;

public partial class GameCore : MonoBehaviour {

    /// <summary>
    /// Plays the click sound, then opens the leaderboard UI, authenticating the local user first
    /// when needed; if authentication fails, nothing is shown.
    /// </summary>
    public void onLeaderboardClick() {
        // Moves the shared GUI audio source to the active ball before the click plays; the same
        // pair of lines opens most click handlers below.
        SoundManager.Instance.GUISource.transform.position = ActiveBall.transform.position;
        SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);

        if (!Social.localUser.authenticated) {
            // Authenticate reports back asynchronously, so the leaderboard is shown only from
            // inside this callback and only on success.
            Social.localUser.Authenticate((bool success) => {

                if (success) {

                    if (bSavesEnabled) 
                    {
                        // Remembers that the social login succeeded, but only while saves are
                        // enabled.
                        PlayerPrefs.SetInt("SocialModule", 1);
                    }

                    Social.ShowLeaderboardUI();
                }
            });
        } else {
            Social.ShowLeaderboardUI();
        }
    }

    //For some reason, the button click event in the editor sees "onSelectBallButtonClick()"
    //like this, "GameCore.onSelectBallButtonClick()", which is basically bullshit
    //and switch the whole transition so that the default ball (no_respawn) is selected no matter what
    //This is a dirty hack that works around this issue giving the correct transition to another ball
    public void onSelectBallButtonClick_CalrarixHack()
    {
        // Forwards to the static handler so the button event can target an instance method.
        onSelectBallButtonClick();
    }

    //MODE INDEPENDENT
    //Click on "start" button after selection ball
    public static void onSelectBallButtonClick()
    {
        // Hides the start button, then hands teardown to the GameCore component on ActiveBall, so
        // the instance on the currently active ball performs stopBallSelection rather than
        // whichever instance received the click.
        SelectBallButton.SetActive(false);
        SoundManager.Instance.GUISource.transform.position = ActiveBall.transform.position;
        SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);
        ActiveBall.GetComponent<GameCore>().stopBallSelection();
    }

    /// <summary>
    /// Returns with no effect unless the game is in the main menu and not already in selection
    /// mode. bInMainMenu is cleared at once, which blocks a second call even though
    /// bBallSelectionMode is set only later, in the selected ball's scale-in callback.
    /// </summary>
    void startBallSelection() {
        
        if(!bInMainMenu)
        {
            return;
        }

        if(bBallSelectionMode)
        {
            return;
        }

        ContestOffer.SetActive(false);

        bInMainMenu = false;
        bBallSelectionHintShown = true;

        SoundManager.Instance.BallSelectionOpen.transform.position = ActiveBall.transform.position;
        SoundManager.Instance.BallSelectionOpen.Play();

        SoundManager.Instance.NewBallLoop.Stop();
        SoundManager.Instance.GiftLoop.Stop();

        // Refreshes the "you have N%" selection title before the ring appears.
        updateBallOpenStats(); //we call here to update the ball status when its being opened

        // While the selection hint is showing, the bubble text is swapped for one of two replies,
        // each with a 50% chance.
        if(SpeechBubbleState == "BALLSELECTIONHINT")
        {
            SpeechBubbleText.color = StructureColors[CurrentEnvColorIndex];
            if(UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f)
            {
                SpeechBubbleText.text = "YAY!";
            }
            else
            {
                SpeechBubbleText.text = "^_^";
            }
        }

        // A gift that was on offer is flagged as owed, and its loop sound is stopped.
        if(bOfferingGift)
        {
            bOweAGift = true;
            SoundManager.Instance.GiftLoop.Stop();
        }

        // Cancels any running bubble tween, then shrinks the bubble after one second; on
        // completion its third child is reset and hidden, and the bubble is deactivated.
        LeanTween.cancel(SpeechBubble);
        LeanTween.scale(SpeechBubble, Vector3.zero, 0.2f).setDelay(1.0f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
            SpeechBubble.transform.GetChild(2).GetComponent<BubbleThoughtsImageSwitcher>().switchToShare(StructureMat.color);
            SpeechBubble.transform.GetChild(2).gameObject.SetActive(false);
            SpeechBubble.SetActive(false);
        });

        // Saves the current index so stopBallSelection can tell whether the player picked a
        // different ball.
        BallSelectedBeforeSelection = SelectedBallIndex;

        bFinishingSelection = false;
        bCanFinishSelection = false; 
        bSelectionAligned = false;
        // Dragging is enabled and input is blocked for the length of the open animation.
        bBallDragging = true;
        bInputAllowed = false;
        if (bDebugLog) UnityEngine.Debug.Log("InputAllowed: False 824");

        hideMainMenu();

        SelectionRing.SetActive(true);

        // Every direct child of the ring is treated as a ball entry in the loop below, so
        // BallsOpen must have at least this many elements.
        int SizeOfRing = SelectionRing.transform.childCount; //all balls plus 2 things(shadows etc)
        SelectBallButton.SetActive(true);
        Image ballButtonImage = SelectBallButton.GetComponent<Image>();

        //BUTTON COLORS//
        Color buttonCol = StructureColors[CurrentEnvColorIndex];
        BuyBallButton.gameObject.GetComponent<Image>().color = buttonCol;
        BuyBallButton.gameObject.transform.GetChild(0).GetComponent<Text>().color = buttonCol;
        BuyBallButton.gameObject.transform.GetChild(1).GetComponent<Text>().color = buttonCol;

        BallSelection_VKShare.gameObject.GetComponent<Image>().color = buttonCol;
        BallSelection_FBShare.gameObject.GetComponent<Image>().color = buttonCol;
        BallSelection_Twitter.gameObject.GetComponent<Image>().color = buttonCol;
        BallSelection_VKShare.gameObject.transform.GetChild(0).GetComponent<Text>().color = buttonCol;
        BallSelection_FBShare.gameObject.transform.GetChild(0).GetComponent<Text>().color = buttonCol;
        BallSelection_Twitter.gameObject.transform.GetChild(0).GetComponent<Text>().color = buttonCol;


        //BUTTON COLORS ENDS//

        SelectionRing.transform.eulerAngles = new Vector3(0, 0, SelectedBallIndex * 12f);

        // The start button image begins fully transparent and is faded in by the selected entry's
        // completion callback.
        Color btnCol = StructureColors[CurrentEnvColorIndex];
        btnCol.a = 0.0f;
        ballButtonImage.color = btnCol;



        // Each ring entry holds three children: the default ball (0), the selected ball (1) and
        // its shadow (2). All three start at zero scale and grow in with staggered tweens.
        for (int i = 0; i < SizeOfRing; i++) {

            //Each ball is a child of something which can turn them on or off
            GameObject mainContainer = SelectionRing.transform.GetChild(i).gameObject;

            GameObject childDefaultBall = mainContainer.transform.GetChild(0).gameObject;
            GameObject childSelectedBall = mainContainer.transform.GetChild(1).gameObject;
            GameObject childSelectedBallShadow = mainContainer.transform.GetChild(2).gameObject;

            childSelectedBall.transform.localScale = Vector3.zero;
            childSelectedBallShadow.transform.localScale = Vector3.zero;
            childDefaultBall.transform.localScale = Vector3.zero;

            // Entries with an index from 20 up to, but not including, Twitter_Ball always show the
            // selected-ball child, with that child's first child visible while the ball is locked.
            // All other entries switch between the default and selected children according to
            // BallsOpen.
            if (i >= 20 && i<Twitter_Ball) { //These are the ones that disappear after bought. It shows the default by default
                childDefaultBall.SetActive(false);
                childSelectedBall.SetActive(true);
                childSelectedBall.transform.GetChild(0).gameObject.SetActive(!BallsOpen[i]);
            } else {
                childDefaultBall.SetActive(!BallsOpen[i]); //Some of them DONT disappear.
                childSelectedBall.SetActive(BallsOpen[i]);
            }

            // The UI_Lock2 overlay is shown only for locked balls, and it is hidden for the ball
            // currently used as the paid demo.
            Transform childBallLockImg = childSelectedBall.transform.FindChild("UI_Lock2");
            if (childBallLockImg) {
                childBallLockImg.gameObject.SetActive(!BallsOpen[i]);
                if (bUsingPaidBallDemo && DemoBallIndex == i) {
                    childBallLockImg.gameObject.SetActive(false);
                }
            }


            // Non-selected entries are delayed in proportion to the value from closestRot:
            // delayMultiplier = angle / 24 and delay = 0.05 * |multiplier|. For example, 48 gives
            // a multiplier of 2, a 0.1 s delay and a 0.4 s selected-ball tween.
            if (i != SelectedBallIndex) {
                float angle = LeanTween.closestRot(ActiveBall.transform.localRotation.z, childSelectedBall.transform.localRotation.z);
                float delayMultiplier = angle / 24.0f;

                LeanTween.scale(childDefaultBall, Vector3.one, 0.25f).setDelay(0.05f * Mathf.Abs(delayMultiplier)).setEase(LeanTweenType.easeOutQuad);
                LeanTween.scale(childSelectedBall, new Vector3(0.06575599f, 0.06575599f, 0.06575599f), 0.3f+0.05f*Mathf.Abs(delayMultiplier)).setDelay(0.05f * Mathf.Abs(delayMultiplier)).setEase(LeanTweenType.easeOutQuad);
                LeanTween.scale(childSelectedBallShadow, new Vector3(0.07845654f, 0.07845654f, 0.07845654f), 0.3f).setDelay(0.05f * Mathf.Abs(delayMultiplier));
            } else {
                // For the selected entry, i - SelectedBallIndex is 0, so there is no delay. Its
                // completion callback is what actually enters selection mode: it hides the player
                // ball, sets bBallSelectionMode, records the pointer and shows the shadow.
                LeanTween.scale(childSelectedBall, new Vector3(0.06575599f, 0.06575599f, 0.06575599f), 0.3f).setDelay(0.05f * Mathf.Abs(i - SelectedBallIndex)).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => {

                    PlayerBall.SetActive(false);
                    PlayerBallShadow.SetActive(false);

                    bBallSelectionMode = true;
                    // Stores the pointer position at the moment selection mode starts.
                    MousePosition = Input.mousePosition;
                    childSelectedBallShadow.transform.localScale = new Vector3(0.07845654f, 0.07845654f, 0.07845654f);

                    LeanTween.alpha(ballButtonImage.gameObject, 1.0f, 0.4f);
                    // Both the alpha tween and the value tween drive the button image's alpha from
                    // 0 to 1.
                    LeanTween.value(gameObject, (float value) => { ballButtonImage.color = new Color(ballButtonImage.color.r, ballButtonImage.color.g, ballButtonImage.color.b, value); }, 0.0f, 1.0f, 0.2f);

                });
            }
        }

        //Setting the text to default and turning them on
        Color txtColor = StructureColors[CurrentEnvColorIndex];
        // The ball name starts transparent in the environment colour and fades in after 0.4 s.
        txtColor.a = 0f;

        BallName.color = txtColor;
        BallName.gameObject.SetActive(true);
        LeanTween.textAlpha(BallName.rectTransform, 1f, 0.5f).setDelay(0.4f);

        QuestionMat.color = FogColors[CurrentEnvColorIndex];

        //Setting the text to default and turning them on
        Color txtColor2 = Color.white;
        // The selection title fades in from transparent white after 0.3 s.
        txtColor2.a = 0f;

        SelectionTitle.color = txtColor2;
        SelectionTitle.gameObject.SetActive(true);
        LeanTween.textAlpha(SelectionTitle.rectTransform, 1f, 0.45f).setDelay(0.3f);

        // The check mark starts at zero scale and grows in after 0.6 s, so it appears last.
        CheckMark.color = StructureColors[CurrentEnvColorIndex];
        CheckMark.gameObject.SetActive(true);
        CheckMark.gameObject.transform.localScale = Vector3.zero;
        LeanTween.scale(CheckMark.gameObject, Vector3.one, 0.25f).setDelay(0.6f).setEase(LeanTweenType.easeOutQuad);

        RestoreButton.gameObject.SetActive(false);
        RestoreButton.enabled = true;
        // Any earlier restore-button tween is cancelled before the button is reset to zero scale
        // and scheduled to grow in after 0.3 s.
        LeanTween.cancel(RestoreButton.gameObject);
        RestoreButton.gameObject.transform.localScale = Vector3.zero;
        LeanTween.scale(RestoreButton.gameObject, Vector3.one, 0.25f).setDelay(0.3f).setEase(LeanTweenType.easeOutQuad);
    }

    // Just to toggle things
    public void stopBallSelection() {
        //Demo ball attempts save
        if(SelectedBallIndex != DemoBallIndex)
        {
            // Leaving on any ball other than the demo ball resets PaidBallAttempts to 1, and the
            // value is saved when saves are enabled.
            PaidBallAttempts = 1;
            if(bSavesEnabled)
            {
                PlayerPrefs.SetInt("PaidBallAttempts", PaidBallAttempts);
            }
        }
        //Demo ball attempts save

        bBallSelectionMode = false;
        bBallDragging = false;
        // The menu flags are restored at once, but bInputAllowed turns back on only when the title
        // fade completes.
        bInMainMenu = true;

        if(ShowingContest)
        {
            ContestOffer.SetActive(true);
        }
        
        // When the index changed, the new ball is found as the object named BallNames[index] +
        // "_Wrapper". Its first child becomes ActiveBall, gets the current environment colour and
        // is activated, while this object is deactivated. GameObject.Find returns only active
        // objects, so the wrapper must be active.
        if (BallSelectedBeforeSelection != SelectedBallIndex) {

            string BallName = BallNames[SelectedBallIndex];
            GameObject activeBallWrapper = GameObject.Find(BallName + "_Wrapper");
            ActiveBall = activeBallWrapper.transform.GetChild(0).gameObject;

            ActiveBall.GetComponent<GameCore>().switchToColor(CurrentEnvColorIndex);

            ActiveBall.SetActive(true);
            gameObject.SetActive(false);

            //Paid ball saves
            if(bUsingPaidBallDemo && SelectedBallIndex != DemoBallIndex)
            {
                // While a paid demo is running, the chosen non-demo ball is remembered as
                // PrePaidBallIndex.
                PrePaidBallIndex = SelectedBallIndex;
                if(bSavesEnabled)
                {
                    if (bSavesEnabled) PlayerPrefs.SetInt("PrePaidBallIndex", PrePaidBallIndex);
                }
            }
            //Paid ball saves

            BallSelectedBeforeSelection = SelectedBallIndex;
        }

        int SizeOfRing = SelectionRing.transform.childCount;

        // Every entry scales out over 0.3 s. The selected entry's shadow snaps to zero, and the
        // whole ring is deactivated by a delayed call that matches that 0.3 s duration.
        for (int i = 0; i < SizeOfRing; i++) {

            GameObject mainContainer = SelectionRing.transform.GetChild(i).gameObject;
            GameObject childDefaultBallContainer = mainContainer.transform.GetChild(0).gameObject;
            GameObject childSelectedBallContainer = mainContainer.transform.GetChild(1).gameObject;
            GameObject childSelectedBallShadow = mainContainer.transform.GetChild(2).gameObject;

            LeanTween.scale(childDefaultBallContainer, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInQuad);
            LeanTween.scale(childSelectedBallContainer, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInQuad);

            if (i == SelectedBallIndex) {
                childSelectedBallShadow.transform.localScale = Vector3.zero;
                LeanTween.delayedCall(0.3f, () => { //And in the case of the selected one, we deactivate its whole parent
                    SelectionRing.SetActive(false);
                });
            } else {
                LeanTween.scale(childSelectedBallShadow, Vector3.zero, 0.3f);
            }
        }

        PlayerBall.SetActive(true);
        PlayerBallShadow.SetActive(true);
        MousePosition = Input.mousePosition;

        // Cancels pivot tweens still running from before, such as the ping-pong loop started
        // below, before resizing the pivot to one.
        LeanTween.cancel(PlayerBallPivot);
        LeanTween.scale(PlayerBallPivot, Vector3.one, 0.2f);

        LeanTween.scale(CheckMark.gameObject, Vector3.zero, 0.15f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
            CheckMark.gameObject.SetActive(false);
        });

        LeanTween.textAlpha(BallName.rectTransform, 0.0f, 0.25f).setDelay(0.2f).setOnComplete(() => {
            BallName.gameObject.SetActive(false);
        });

        //RESTORE BUTTON STUFF
        LeanTween.cancel(RestoreButton.gameObject);
        RestoreButton.enabled = false;
        LeanTween.scale(RestoreButton.gameObject, Vector3.zero, 0.15f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
            RestoreButton.gameObject.SetActive(false);
        });
        //RESTORE BUTTON STUFF ENDS

        //WHEN THE BALL IS SELECTED AND READY TO EXIT SELECTION MODE
        LeanTween.cancel(SelectionTitle.gameObject);
        // The title fade ends about 0.55 s later (0.25 s delay plus 0.3 s). Its callback shows the
        // menu, allows input and starts the idle squash loop, which ping-pongs the pivot's Y scale
        // to 0.91 of its current value. By then the pivot has reached 1, so the target is 0.91.
        LeanTween.textAlpha(SelectionTitle.rectTransform, 0.0f, 0.3f).setDelay(0.25f).setOnComplete(() => {

            SelectionTitle.gameObject.SetActive(false);
            showMainMenu();
            bInputAllowed = true;
            if (bDebugLog) UnityEngine.Debug.Log("InputAllowed: True 1010");

            LeanTween.scaleY(PlayerBallPivot, PlayerBallPivot.transform.localScale.y * 0.91f, 0.8f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();

        });

        LeanTween.scale(CheckMark.gameObject, Vector3.zero, 0.15f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
            CheckMark.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Counts open balls and writes the percentage with integer division: 7 of 30 gives 700 / 30 =
    /// 23. BallsOpen must not be empty, because integer division by zero throws.
    /// </summary>
    void updateBallOpenStats() {
        int openedBalls = 0;
        for (int i = 0; i < BallsOpen.Length; i++) { openedBalls += BallsOpen[i] ? 1 : 0; }
        SelectionTitle.text = string.Format(SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.YouHaveBalls), (100 * openedBalls / BallsOpen.Length).ToString());
    }

    /// <summary>
    /// Subscribes three handlers to the EasyStoreKit restore events and then starts the restore.
    /// The completion and failure handlers both unsubscribe all three, so handlers do not pile up
    /// across repeated clicks.
    /// </summary>
    public void onRestoreButtonClick()
    {
        SoundManager.Instance.GUISource.transform.position = ActiveBall.transform.position;
        SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);

        // The handlers are declared as null first so the lambdas can refer to one another when
        // they unsubscribe.
        TransactionRestoredEventHandler restorePurchaseHandlerSuccess = null; //instantiated first because it has to be removed
        RestoreCompletedEventHandler restorePurchaseHandlerDone = null; //instantiated first because it has to be removed
        RestoreFailedEventHandler restorePurchaseHandlerFail = null; //instantiated first because it has to be removed

        //This happens before each restore process is completed
        restorePurchaseHandlerSuccess = ((string productIdentifier) => { 
            // Products maps a store identifier to a ball index; identifiers that are not in the
            // map are ignored. This handler runs once for each restored transaction.
            if (Products.ContainsKey(productIdentifier)) //check if that ball named ****PRODUCTIdentifier**** exists in our Products dict
            {
                int key = (int)Products[productIdentifier]; //--> this returns the ball index
                BallsOpen[key] = true;

                // Any restored known product turns ads off, saves that choice and hides the
                // banner.
                bAdsEnabled = false;
                if (bSavesEnabled) PlayerPrefs.SetInt("AdsEnabled", bAdsEnabled ? 1 : 0);
                HZBannerAd.Hide();

                BallsOpen[key] = true;
                if (bSavesEnabled) PlayerPrefs.SetInt(BallNames[key], 1);

                // The button, check mark and name are updated only when the restored ball is the
                // one currently selected in the ring.
                if (key == SelectedBallIndex) { //just a few ui checks
                    BuyBallButton.SetActive(false);
                    SelectBallButton.SetActive(true);
                    CheckMark.overrideSprite = null;

                    if (BallsOpen[SelectedBallIndex]) {
                        BallName.text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Im) + BallNames[key];
                    } else {
                        BallName.text = "???";
                    }
                }

                // The ball is removed from the paid-to-open set, and the percentage title is
                // refreshed.
                PaidBallsToOpen.Remove(key);
                updateBallOpenStats();

                // This path leads to the first child of the selected-ball container, the same
                // child that startBallSelection shows while a ball is locked.
                Transform CDD = SelectionRing.transform.GetChild(key).GetChild(1).GetChild(0); //cdd --> childDefaultBall

                if (CDD) { //another ui check for the ball on the meny
                    CDD.gameObject.SetActive(!BallsOpen[key]);
                }
            }
        });

        restorePurchaseHandlerDone = (() =>
        {
            // The purchase sound plays only when a restore completes, not when it fails.
            AudioSource.PlayClipAtPoint(SoundManager.Instance.Bought, gameObject.transform.position);
            EasyStoreKit.transactionRestoredEvent -= restorePurchaseHandlerSuccess; //remove the event from the handler after we are done - we don't need to listen anymore
            EasyStoreKit.restoreCompletedEvent -= restorePurchaseHandlerDone; //remove the event from the handler after we are done - we don't need to listen anymore
            EasyStoreKit.restoreFailedEvent -= restorePurchaseHandlerFail; //remove the event from the handler after we are done - we don't need to listen anymore
        });

        restorePurchaseHandlerFail = ((string message) => {
            EasyStoreKit.transactionRestoredEvent -= restorePurchaseHandlerSuccess; //remove the event from the handler after we are don - we don't need to listen anymore
            EasyStoreKit.restoreCompletedEvent -= restorePurchaseHandlerDone; //remove the event from the handler after we are done - we don't need to listen anymore
            EasyStoreKit.restoreFailedEvent -= restorePurchaseHandlerFail; //remove the event from the handler after we are done - we don't need to listen anymore

        });

        EasyStoreKit.transactionRestoredEvent += restorePurchaseHandlerSuccess; //match a purchase
        EasyStoreKit.restoreCompletedEvent += restorePurchaseHandlerDone; //we are done
        EasyStoreKit.restoreFailedEvent += restorePurchaseHandlerFail; //failed

        // All three handlers are attached before the restore starts, so events raised early are
        // not missed.
        EasyStoreKit.RestoreProducts();
    }

    //Function for social buttons

    public void onTwitterShareClick() {
        // Opens the native app when the scheme check reports it is available, and the web page
        // otherwise.
        bool shouldOpenInNativeApp = CustomNative.CheckURLScheme("twitter");
        shouldOpenInNativeApp = CustomNative.CheckURLScheme("com.twitter.android");

        if (shouldOpenInNativeApp) {
            Application.OpenURL("twitter://user?screen_name=examplestudio");
        } else {
            Application.OpenURL("https://www.twitter.com/examplestudio");
        }

        SoundManager.Instance.GUISource.transform.position = ActiveBall.transform.position;
        SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);

        // After 0.5 s the Twitter ball is unlocked without any condition: the event is logged, the
        // share button is hidden, the unlock is saved and the ring entry switches to its selected
        // child.
        LeanTween.delayedCall(0.5f, () => {
            
            Analytics.CustomEvent("Twitter Ball Unlock");

            BallsOpen[Twitter_Ball] = true;
            BallSelection_Twitter.gameObject.SetActive(false);
            if (bSavesEnabled) PlayerPrefs.SetInt(BallNames[Twitter_Ball], 1);

            updateBallOpenStats();
            CheckMark.overrideSprite = null;
            SelectBallButton.SetActive(true);
            SelectionRing.transform.GetChild(Twitter_Ball).transform.GetChild(0).gameObject.SetActive(!BallsOpen[Twitter_Ball]);
            SelectionRing.transform.GetChild(Twitter_Ball).transform.GetChild(1).gameObject.SetActive(BallsOpen[Twitter_Ball]);

            if (BallsOpen[Twitter_Ball]) {
                BallName.text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Im) + BallNames[SelectedBallIndex];
            } else {
                BallName.text = "???";
            }

            // The "Lock" child is looked up under the default-ball child, and it is toggled only
            // if found.
            Transform childBallLockImg = SelectionRing.transform.GetChild(Twitter_Ball).transform.GetChild(0).transform.FindChild("Lock");
            if (childBallLockImg) {
                childBallLockImg.gameObject.SetActive(!BallsOpen[Twitter_Ball]);
            }
        });
    }

    public void onFBShareClick() {
        SoundManager.Instance.GUISource.transform.position = ActiveBall.transform.position;
        SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);
        // Unlike the Twitter handler, this one logs its analytics event immediately rather than in
        // the delayed callback.
        Analytics.CustomEvent("Facebook Ball Unlock");

        bool shouldOpenInNativeApp = CustomNative.CheckURLScheme("fb");

        string link = "fb://profile/100000000000001";
        link = "fb://page/100000000000001";

        shouldOpenInNativeApp = CustomNative.CheckURLScheme("com.facebook.katana");
        // Opens the native app link when the scheme check passes, and the web page otherwise.
        if (shouldOpenInNativeApp) {
            Application.OpenURL(link);
        } else {
            Application.OpenURL("https://www.facebook.com/examplestudio");
        }

        // After 0.5 s, FB_VK_Ball is unlocked, saved and its ring entry updated, in the same steps
        // as the Twitter unlock.
        LeanTween.delayedCall(0.5f, () => {

            BallsOpen[FB_VK_Ball] = true;
            BallSelection_FBShare.gameObject.SetActive(false);
            if (bSavesEnabled) PlayerPrefs.SetInt(BallNames[FB_VK_Ball], 1);

            updateBallOpenStats();
            CheckMark.overrideSprite = null;
            SelectBallButton.SetActive(true);
            SelectionRing.transform.GetChild(FB_VK_Ball).transform.GetChild(0).gameObject.SetActive(!BallsOpen[FB_VK_Ball]);
            SelectionRing.transform.GetChild(FB_VK_Ball).transform.GetChild(1).gameObject.SetActive(BallsOpen[FB_VK_Ball]);

            if (BallsOpen[FB_VK_Ball]) {
                BallName.text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Im) + BallNames[SelectedBallIndex];
            } else {
                BallName.text = "???";
            }


            Transform childBallLockImg = SelectionRing.transform.GetChild(FB_VK_Ball).transform.GetChild(0).transform.FindChild("Lock");
            if (childBallLockImg) {
                childBallLockImg.gameObject.SetActive(!BallsOpen[FB_VK_Ball]);
            }
        });
    }

    public void onVKShareClick() { }

    ////BUYING BALL LOGIC FOR ANDROID BALLS////

    /// call BuyProductID for just the balls
    /// we've created a ball array whos indices match up
    /// to Ball indices
    /// 
    /// NOT FOR THE LUCKY BALL
    void buyBallAndroid()
    {
        // bAlreadyBuying allows only one purchase at a time. It is cleared by the success
        // callback, by the failure callback, or at once when no product exists for the ball.
        if (bAlreadyBuying) return;
        bAlreadyBuying = true;

        //populate the productID for this ball for us to use
        string productID = "";

        // ProductIndices is keyed by the ball index as a string; a ball with no entry cancels the
        // purchase.
        if (ProductIndices.ContainsKey (SelectedBallIndex.ToString())) 
            productID = (string) ProductIndices[SelectedBallIndex.ToString()];

        else
        {
            bAlreadyBuying = false;
            return;
        }

        bool restored = false;

        // Assigning the callbacks with = replaces any earlier ones, so only the latest purchase's
        // handlers run. A completion for some other product only clears the busy flag.
        Purchaser.Instance.OnPurchaseCompleteCallback = (string ProductID) =>
        {
            bAlreadyBuying = false;

            Debug.Log("IAP Success: " + ProductID);

            //is this withdrawal completing FOR the product we wanted to buy
            if (ProductID == productID)
            {
                if (bAdsEnabled)
                    HeyzapAds.PauseExpensiveWork();

                // On iPhone the transaction is reported with a price from decimal.Parse, so
                // PricesInts must hold a parseable decimal string for this product ID.
                if (Application.platform == RuntimePlatform.IPhonePlayer && !restored)
                    Analytics.Transaction(ProductID, decimal.Parse((string)PricesInts[productID]), (string)Currencies[ProductID]);

                AudioSource.PlayClipAtPoint(SoundManager.Instance.Bought, gameObject.transform.position);

                // Buying any ball also turns ads off and hides the banner.
                bAdsEnabled = false;
                if (bSavesEnabled) PlayerPrefs.SetInt("AdsEnabled", bAdsEnabled ? 1 : 0);
                HZBannerAd.Hide();

                // SelectedBallIndex is read when the callback runs, not when the purchase starts.
                BallsOpen[SelectedBallIndex] = true;
                BuyBallButton.SetActive(false);
                SelectBallButton.SetActive(true);

                if (bSavesEnabled) PlayerPrefs.SetInt(BallNames[SelectedBallIndex], 1);

                PaidBallsToOpen.Remove(SelectedBallIndex);
                updateBallOpenStats();

                CheckMark.overrideSprite = null;

                if (BallsOpen[SelectedBallIndex])
                {
                    BallName.text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Im) + BallNames[SelectedBallIndex];
                }
                else
                {
                    BallName.text = "???";
                }

                // Hides the same lock child that the restore path toggles.
                Transform childDefLocked = SelectionRing.transform.GetChild(SelectedBallIndex).GetChild(1).GetChild(0);
                if (childDefLocked) { //in future , on stages balls dont exist, so check null
                    childDefLocked.gameObject.SetActive(!BallsOpen[SelectedBallIndex]);
                }
            }
        };

        // A failed purchase only plays the failure sound and clears the busy flag; no other state
        // changes.
        Purchaser.Instance.OnPurchaseFailedCallback = (string failedID) =>
        {
            AudioSource.PlayClipAtPoint(SoundManager.Instance.FailedToBuy, gameObject.transform.position);
            bAlreadyBuying = false;

        };

        //attempt the purchase
        Purchaser.Instance.BuyProductID(productID);

    }

    /// which actual buy to call
    public void buyBall()
    {
        // The buy button's second child holds the label text that shows the connection state.
        var BuyButtonText = BuyBallButton.transform.GetChild(1).gameObject.GetComponent<Text>(); //too lazy to search for the text instead of 1

        //the buy button text changes to this if theres no internet connection
        if (BuyButtonText.text == SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.NoInternet))
        {
            AudioSource.PlayClipAtPoint(SoundManager.Instance.FailedToBuy, ActiveBall.transform.position); //sound effect
            return;
        }

        // Otherwise the purchase for the currently selected ball is started.
        buyBallAndroid();
    }
}
