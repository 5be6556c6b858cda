/*
 * Drives the ball picker ring, the environment color scheme, a white screen fade and the sequence
 * that follows a lost run. On each call, updateBallSelection reads the ring's z rotation and turns
 * it into one of 30 slots. It then refreshes the buttons and name label for that slot, turns the
 * ring while the mouse is held, and eases it onto the slot on release. onShopClick forwards to the
 * active ball's onMouseDown, which animates a press and then starts selection or handles the
 * speech bubble. resurrectAfterSeconds reports the score, fades to white, resets run objects, and
 * either shows a ball demo (whose result may switch ball or add coins) or goes straight to
 * continueResurrection.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms.Impl;

public partial class GameCore : MonoBehaviour {
    #region dynamic

    /// <summary>
    /// The slot is derived from the ring's angle on every call rather than stored separately, so
    /// the buttons follow wherever the ring has been turned.
    /// </summary>
    private void updateBallSelection()
    {
        if (!bBallSelectionMode)
            return;


        int stepsCount = 30;

        float currentValue = SelectionRing.transform.eulerAngles.z;
        float stepSize = 360.0f / stepsCount;
        // With 30 slots each step is 12 degrees. An angle of 100 gives 8.33, which rounds to 8, so
        // closestStep is 96 and index is 8. An angle of 355 gives 29.58, which rounds to 30, so
        // closestStep is 360.
        float closestStep = Mathf.Round(currentValue / stepSize) * stepSize;
        int index = Mathf.Clamp((int)(closestStep / stepSize), 0, 30);
        // Slot 30 is the same position as slot 0, so it wraps to 0; this keeps BallsOpen access
        // within 0 to 29.
        if (index == 30)
            index = 0;

        // Buttons and share prompts are rebuilt only when the slot changes; SelectedBallIndex
        // still holds the previous slot at this point.
        if (SelectedBallIndex != index)
        {

            if (BallsOpen[index])
            {
                CheckMark.overrideSprite = null;
                SelectBallButton.SetActive(true);
                BuyBallButton.SetActive(false);
            }
            else
            {
                // Closed balls from index 20 up to, but not including, Twitter_Ball can be bought;
                // any other closed ball shows the lock with neither button.
                if(index >= 20 && index < Twitter_Ball)
                {
                    CheckMark.overrideSprite = LockedIndicatorState;
                    BuyBallButton.SetActive(true);
                        // The second child of the buy button is shown only while ads are enabled,
                        // although the missing price branch below shows it anyway.
                        BuyBallButton.transform.GetChild(1).gameObject.SetActive(bAdsEnabled);

                    // ProductIndices maps the slot index, as a string, to a product id, and Prices
                    // maps that id to a display price. If Prices is null or lacks the id, the
                    // button falls back to the Buy phrase and the second child shows a grey
                    // NoInternet message.
                    if (ProductIndices.ContainsKey("" + index))
                    {
                        string productID = (string)ProductIndices["" + index];

                        if (Prices != null && Prices.ContainsKey(productID))
                        {
                            BuyBallButton.transform.GetChild(0).gameObject.GetComponent<Text>().text = (string)Prices[productID];
                        }
                        else
                        {
                            BuyBallButton.transform.GetChild(1).gameObject.SetActive(true);

                            Text text = BuyBallButton.transform.GetChild(1).gameObject.GetComponent<Text>();
                            text.color = new Color32(86, 86, 86, 255);
                            text.text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.NoInternet);

                            BuyBallButton.transform.GetChild(0).gameObject.GetComponent<Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Buy);
                        }
                    }
                    else
                    {
                        BuyBallButton.transform.GetChild(0).gameObject.GetComponent<Text>().text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Buy);
                    }

                    SelectBallButton.SetActive(false);

                    // During a paid ball demo, the demo ball counts as selectable even though it
                    // is still closed, so the lock and buy button set above are undone.
                    if (bUsingPaidBallDemo && DemoBallIndex == index)
                    {
                        CheckMark.overrideSprite = null;
                        BuyBallButton.SetActive(false);
                        SelectBallButton.SetActive(true);
                    }
                }
                else
                {
                    BuyBallButton.SetActive(false);
                    SelectBallButton.SetActive(false);
                    CheckMark.overrideSprite = LockedIndicatorState;
                }
            }


            // Each share prompt appears only on its own ball while that ball is still closed;
            // every other slot hides it.
            if(index == FB_VK_Ball && BallsOpen[FB_VK_Ball] == false)
            {
                BallSelection_FBShare.gameObject.SetActive(true);
            }
            else
            {
                BallSelection_FBShare.gameObject.SetActive(false);
            }

            if(index == Twitter_Ball && BallsOpen[Twitter_Ball] == false)
            {
                BallSelection_Twitter.gameObject.SetActive(true);
            }
            else
            {
                BallSelection_Twitter.gameObject.SetActive(false);
            }
        }


        // Looked up once from the first child of BallName and then reused.
        if (BallNameCoinIcon == null)
        {
            BallNameCoinIcon = BallName.transform.GetChild(0).gameObject;
            
        }

        
        // The slot is stored, and saved when saves are enabled, on every call, even when it did
        // not change.
        SelectedBallIndex = index;
        if (bSavesEnabled) PlayerPrefs.SetInt("SelectedBall", SelectedBallIndex);

        if (SelectedBallIndex >= 0 && SelectedBallIndex < BallNames.Length)
        {
            // Open or purchasable balls show the localized Im phrase plus the name. Another closed
            // ball shows coin progress while the balance is under 1000 (350 coins gives
            // "350/1000", shifted 10 units left with the coin icon), and "???" once 1000 is
            // reached.
            if (BallsOpen[SelectedBallIndex] || (SelectedBallIndex >= 20 && SelectedBallIndex < Twitter_Ball) )
            {
                BallNameCoinIcon.SetActive(false);
                RectTransform rect = BallName.rectTransform;
                rect.anchoredPosition = new Vector2(0, rect.anchoredPosition.y);
                BallName.text = SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.Im) + BallNames[SelectedBallIndex];
            }
            else if(CoinBalance < 1000)
            {
                RectTransform rect = BallName.rectTransform;
                rect.anchoredPosition = new Vector2(-10, rect.anchoredPosition.y);
                BallName.text = "" + CoinBalance + "/1000";
                BallNameCoinIcon.SetActive(true);
            }
            else
            {
                RectTransform rect = BallName.rectTransform;
                rect.anchoredPosition = new Vector2(0, rect.anchoredPosition.y);
                BallName.text = "???";
                BallNameCoinIcon.SetActive(false);
            }
        }


        // A drag starts only on a press that has left no UI element selected. Any running ring
        // tween is cancelled so it does not fight the drag.
        if (Input.GetMouseButton(0) && bBallDragging == false && EventSystem.current.currentSelectedGameObject == null)
        {
            bBallDragging = true;
            MousePosition = Input.mousePosition;
            LeanTween.cancel(SelectionRing);
            bSelectionAligned = false;
        }

        // bCanFinishSelection is set only from the tween callback below, not here.
        if (!Input.GetMouseButton(0) && bBallDragging)
        {
            bSelectionAligned = true;
            bBallDragging = false;
            // On release the ring eases to the 12° slot that the index calculation above picked.
            // Selection can finish only after this tween completes.
            LeanTween.rotateZ(SelectionRing, closestStep, 0.2f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
            {
                bCanFinishSelection = true;
                bSelectionAligned = true;
            });
        }

		// MousePosition is replaced on every call, so delta is the movement since the previous
		// call. Because delta is previous minus current, moving the pointer 11 pixels left turns
		// the ring by +1 degree, and this does not happen while a purchase is in progress.
		Vector3 currentPosition = Input.mousePosition;
		Vector3 delta = MousePosition - currentPosition;
        MousePosition = currentPosition;

        if (bBallDragging && bAlreadyBuying == false)
        {
            SelectionRing.transform.Rotate(new Vector3(0, 0, delta.x / 11.0f));
        }
    }
    

    /// <summary>
    /// Plays the click at the active ball's position and, unless a gif is being made, calls
    /// onMouseDown on the active ball's GameCore, which may be a different instance from this one.
    /// </summary>
    public void onShopClick()
    {
        SoundManager.Instance.GUISource.transform.position = ActiveBall.transform.position;
        SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);

        if(!m_gifCreationInProgress)
        {
            ActiveBall.GetComponent<GameCore>().onMouseDown(true);
        }
    }

    /// <summary>
    /// Calls without bShopClicked do nothing. The press animation runs only when the ball is idle,
    /// selection mode is off and no game has started.
    /// </summary>
    public void onMouseDown(bool bShopClicked = false)
    {
        if (!bShopClicked)
            return;
        
        if (bBallPressed == false && bBallSelectionMode == false && bGameStarted == false )
        {
            // The scales are captured before shrinking so the delayed callback can restore them
            // exactly.
            Vector3 playerScale = PlayerBall.transform.localScale;
            Vector3 shadowScale = PlayerBallShadow.transform.localScale;

            LeanTween.scale(PlayerBall, new Vector3(0.7f, 0.7f, 0.7f), 0.2f).setEase(LeanTweenType.easeOutQuad);
            LeanTween.scale(PlayerBallShadow, new Vector3(0.8f, 0.8f, 0.8f), 0.2f).setEase(LeanTweenType.easeOutQuad);

            // bBallPressed blocks repeat presses during the 0.2 s shrink; the callback clears it
            // as the ball grows back.
            bBallPressed = true;
            LeanTween.delayedCall(0.2f, () =>
            {
                bBallPressed = false;
                LeanTween.scale(PlayerBall, playerScale, 0.2f).setEase(LeanTweenType.easeInOutQuad);
                LeanTween.scale(PlayerBallShadow, shadowScale, 0.2f).setEase(LeanTweenType.easeInOutQuad);

                // No bubble or the selection hint bubble starts selection. Any non-empty bubble
                // state also gets onSpeechBubbleClick, so the hint case does both.
                if(SpeechBubbleState == "" || SpeechBubbleState == "BALLSELECTIONHINT")
                {
                    startBallSelection();
                }
                if (SpeechBubbleState != "")
                {
                    onSpeechBubbleClick();
                }
            });
        }

        // bCanFinishSelection becomes true only once the ring has eased onto a slot.
        if(bCanFinishSelection)
        {
            bFinishingSelection = false;
        }
    }

    public void onMouseUp() {
	}

    /// <summary>
    /// Applies palette entry index, which must be 0 to 7 because both tables hold eight colors. The
    /// tables are built on the first call; each fog color is paired with a darker structure color
    /// at the same index. Fog, camera background and structure material follow the index, and most
    /// UI colors are then taken from the structure material.
    /// </summary>
    void switchToColor(int index)
    {
        CurrentEnvColorIndex = index;
        if (bSavesEnabled) PlayerPrefs.SetInt("CurrentEnvColorIndex", CurrentEnvColorIndex);

        if (FogColors == null)
        {
            FogColors = new Color[8];

            FogColors[0] = new Color(58.0f / 255.0f, 206.0f / 255.0f, 1.0f);
            FogColors[1] = new Color32(255, 84, 161, 255);
            FogColors[2] = new Color(255.0f / 255.0f, 179.0f / 255.0f, 58.0f / 255.0f, 1);
            FogColors[3] = new Color32(58, 255, 196, 255);
            FogColors[4] = new Color32(153, 255, 75, 255);
            FogColors[5] = new Color32(255, 58, 77, 255);
            FogColors[6] = new Color32(75, 58, 255, 255);
            FogColors[7] = new Color32(170, 84, 255, 255);

            StructureColors = new Color[8];

            StructureColors[0] = new Color32(0, 20, 154, 255);
            StructureColors[1] = new Color32(153, 0, 89, 255);
            StructureColors[2] = new Color32(153, 64, 0, 255);
            StructureColors[3] = new Color32(0, 154, 126, 255);
            StructureColors[4] = new Color32(0, 154, 5, 255);
            StructureColors[5] = new Color32(154, 3, 0, 255);
            StructureColors[6] = new Color32(31, 0, 154, 255);
            StructureColors[7] = new Color32(113, 0, 154, 255);

        }

        RenderSettings.fogColor = FogColors[index];
        MainCamera.backgroundColor = FogColors[index];
        StructureMat.color = StructureColors[index];

        // TapToStart takes the structure color but keeps its own alpha, so any fade applied to it
        // survives.
        TapToStart.color = new Color(StructureMat.color.r, StructureMat.color.g, StructureMat.color.b, TapToStart.color.a);
        BestScoreLabel.color = StructureMat.color;

        // Only palettes 3 and 4 tint the best score value; all others leave it white.
        if (index == 3 || index == 4)
        {
            BestScoreValue.color = StructureMat.color;
        }
        else
        {
            BestScoreValue.color = Color.white;
        }

        SpeakerButton.GetComponent<Image>().color = Color.white;
        HelpButton.GetComponent<Image>().color = Color.white;

        // ColorBlock is a struct, so this copy has its pressed color changed and must be assigned
        // back to each button that should use it.
        ColorBlock p = HelpButton.GetComponent<Button>().colors;
        p.pressedColor = StructureColors[CurrentEnvColorIndex];
        HelpButton.GetComponent<Button>().colors = p;

        SpeakerButton.GetComponent<Button>().colors = p;
        RestoreButton.colors = p;

		ShareScore.colors = p;
		Color shareButtonColor = StructureMat.color;
		// The share button image takes the structure color but keeps its current alpha.
		shareButtonColor.a = ShareScore.gameObject.GetComponent<Image>().color.a;
		ShareScore.gameObject.GetComponent<Image>().color = shareButtonColor;

        // The hole outline uses the fog color instead of the structure color.
        HoleMaterial.SetColor("_OutlineColor", FogColors[index]);
    }

    #endregion

    /// <summary>
    /// Activates the white screen and raises its alpha from 0 to 1 over 0.2 s through
    /// setImageAlpha.
    /// </summary>
    public void fadeIn()
    {
        WhiteScreen.SetActive(true);

        // Any running fade on the screen is cancelled first, so a fade-out in progress cannot
        // overwrite the new fade-in, and its width is put back.
        LeanTween.cancel(WhiteScreen);
        WhiteScreen.GetComponent<RectTransform>().localScale = Vector3.one;

        WhiteScreen.GetComponent<RawImage>().color = new Color(1, 1, 1, 0);
        LeanTween.value(WhiteScreen, setImageAlpha, 0, 1, 0.2f);
    }

    /// <summary>
    /// Runs only if the screen is shown. It does not fade alpha; it sets the screen fully opaque
    /// and wipes it by shrinking its x scale from 1 to 0 over 0.3 s.
    /// </summary>
    public void fadeOut()
    {
        if (!WhiteScreen.activeSelf)
            return;

        WhiteScreen.GetComponent<RawImage>().color = new Color(1, 1, 1, 1);
        LeanTween.value(WhiteScreen, (float value) =>
        {
            WhiteScreen.GetComponent<RectTransform>().localScale = new Vector3(value, 1, 1);
        
        }, 1, 0, 0.3f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => {

            // Afterwards the screen is reset to transparent at full scale, so the next fade-in
            // starts from a known state, and hidden.
            WhiteScreen.GetComponent<RawImage>().color = new Color(1, 1, 1, 0);
            WhiteScreen.GetComponent<RectTransform>().localScale = Vector3.one;
            WhiteScreen.SetActive(false);
        });
    }

    /// <summary>
    /// The RawImage is fetched once and cached for the per-frame tween updates.
    /// </summary>
    public void setImageAlpha(float value)
    {
        if (m_whiteScreenImage == null)
            m_whiteScreenImage = WhiteScreen.GetComponent<RawImage>();

        m_whiteScreenImage.color = new Color(1, 1, 1, value);
    }

    void showBonusesIfNeeded()
    {
        
    }

    /// <summary>
    /// Calls are ignored while bResurrecting is set, and this method never clears it.
    /// </summary>
    public void resurrectAfterSeconds(float seconds)
    {
		if (bResurrecting)
			return;
		bResurrecting = true;
        DirectionAngle = 0.0f;
        bAlternativeTutorialIsGoing = false;

        // The delay is split 70/30. With seconds = 1, the score is reported at 0.7 s, the fade
        // begins at 1.0 s, and the reset runs at 1.4 s behind the white screen.
        LeanTween.delayedCall(seconds * 0.7f, () => {
            // Score reporting is skipped in the editor. On iPhone it goes through Social, but only
            // when authenticated and bDeviceIsCracked is false; other platforms use Play Games.
            // The score sent is the larger of this run and the best score label, whose text must
            // parse as an integer.
            if (!Application.isEditor)
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
					if(!bDeviceIsCracked && Social.localUser.authenticated)
						Social.ReportScore(Math.Max(ScoreValue, int.Parse(BestScoreValue.text)), "Global", (bool success) =>
						{
							if (bDebugLog)
								Debug.Log("Score submitted: " + success);
						});
                }
                else
                {
					if(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
						GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Math.Max(ScoreValue, int.Parse(BestScoreValue.text)), "LEADERBOARD_ID",(bool success) =>
						{
							if (bDebugLog)
								Debug.Log("Score submitted: " + success);
						});
                }
            }
                LeanTween.delayedCall(seconds * 0.3f, () =>
                {

					// One paid demo attempt is used up per resurrection, and the count never goes
					// below zero.
					if (PaidBallAttempts > 0)
					{
						PaidBallAttempts--;
						if (bSavesEnabled) PlayerPrefs.SetInt("PaidBallAttempts", PaidBallAttempts);
					}

					// Outside a paid demo, the demo is offered when TimesPlayedValue + 12 is a
					// multiple of 20 (8, 28, 48 and so on). During a paid demo it is offered when
					// the remaining attempts are even. Either way, there must be balls left to
					// open.
					bool bShowBallDemo = ((((TimesPlayedValue + 12) % 20 == 0) && !bUsingPaidBallDemo) || ( bUsingPaidBallDemo && (PaidBallAttempts % 2 == 0))) && PaidBallsToOpen.Count > 0; 
					// Without prices for more than one product, no demo is shown.
					if(Prices == null)
					{
						bShowBallDemo = false;
					}
					else if(Prices.Count <= 1)
					{
						bShowBallDemo = false;
					}

                    fadeIn();

                    // The 0.4 s wait lets the 0.2 s fade-in finish, so the resets below happen
                    // behind a fully white screen.
                    LeanTween.delayedCall(0.4f, () =>
                    {
                        
                        // Coins picked up during the run are shown again and the list is emptied
                        // for the next run.
                        for (int i = 0, l = CoinsPicked.Count; i < l; ++i)
                        {
                            CoinsPicked[i].SetActive(true);
                        }
                        CoinsPicked.Clear();

                        LeanTween.cancel(AltTutorialHint);
                        AltTutorialHint.SetActive(false);

                        // The hand animator is returned to Appearance before hiding, so it starts
                        // from there the next time it is shown.
                        Animator altHandAnimator = AltTutorialHand.GetComponent<Animator>();
                        altHandAnimator.Play("Appearance");
                        AltTutorialHand.SetActive(false);
                        SprayLeft.Clear();
                        SprayRight.Clear();
                        DeathSpray.Clear(true);

                        // Play count 15 shows the poll instead of the demo, passing
                        // continueResurrection as the poll's continuation.
                        if (TimesPlayedValue == 15)
                        {
                            LikeTheGamePoll.showIfNeeded(continueResurrection);
                        }
                        else if (bShowBallDemo)
                        {
							// The ball in use before the demo is remembered only on entering a
							// demo, not on each repeat within one.
							if(!bUsingPaidBallDemo)
							{
								PrePaidBallIndex = SelectedBallIndex;
								if (bSavesEnabled) PlayerPrefs.SetInt("PrePaidBallIndex", PrePaidBallIndex);
							}

                            Transform trailTransform = gameObject.transform.FindChild("PlayerTrailGenerator");
                            GameObject trail = trailTransform != null ? trailTransform.gameObject : null;
                            // 0 means no trail was found, 1 means it was active, and -1 means it
                            // was inactive; the callback uses this to restore the same state.
                            int trailActive = 0;
                            
                            if(trail != null)
                            {
                                trailActive = trail.activeSelf ? 1 : -1;
                                trail.SetActive(false);
                            }

                            PlayerBallPivot.SetActive(false);
                            PlayerBallShadow.SetActive(false);

                            if(!bDisableBackgroundParticles)
								BackgroundParticles.gameObject.SetActive(false);
                            
                            // The callback's selectedIndex is either a ball index (0 or more), -2
                            // to return to PrePaidBallIndex, or -3 for 500 coins. The objects
                            // hidden above are restored first in every case.
                            BallDemo.show(StructureMat.color, (int selectedIndex) =>
                            {
                                if (trail != null && trailActive != 0)
                                {
                                    trail.SetActive(trailActive == 1);
                                }

                                PlayerBallPivot.SetActive(true);
                                PlayerBallShadow.SetActive(true);

                                if (!bDisableBackgroundParticles)
									BackgroundParticles.gameObject.SetActive(true);
                                

                                if (selectedIndex >= 0 || (selectedIndex == -2 && SelectedBallIndex != selectedIndex))
                                {
                                    if(selectedIndex == -2) // PrePaidBallIndex
                                    {
                                        selectedIndex = PrePaidBallIndex;
                                    }


                                    if (SelectedBallIndex != selectedIndex)
                                    {
                                        
                                        // The ball switches by finding the object named after the
                                        // ball plus "_Wrapper", activating its first child as
                                        // ActiveBall and deactivating this object.
                                        string BallWrapperName = BallNames[selectedIndex];
                                        GameObject NewBallWrapper = GameObject.Find(BallWrapperName + "_Wrapper");
                                        ActiveBall = NewBallWrapper.transform.GetChild(0).gameObject;
                                        ActiveBall.SetActive(true);
                                        this.gameObject.SetActive(false); // Disable old ball overheads

                                        SelectedBallIndex = selectedIndex;
                                        if (bSavesEnabled) PlayerPrefs.SetInt("SelectedBall", SelectedBallIndex);
                                    }
                                }

                                // The 500 coins are added and saved at once, and the demo's ball
                                // becomes the selected one.
                                if (selectedIndex == -3) // 500 coins
                                {
                                    CoinGotParticles.GetComponent<ParticleSystem>().Play();

                                    int oldBalance = CoinBalance;
                                    int diff = 500;
                                    int currentValue = oldBalance;
                                    CoinBalance = oldBalance + diff;
                                    if (bSavesEnabled) PlayerPrefs.SetInt("Bank", CoinBalance);

                                    if (SelectedBallIndex != BallDemo.BallIndex)
                                    {
                                        string BallWrapperName = BallNames[BallDemo.BallIndex];
                                        GameObject NewBallWrapper = GameObject.Find(BallWrapperName + "_Wrapper");
                                        ActiveBall = NewBallWrapper.transform.GetChild(0).gameObject;
                                        ActiveBall.SetActive(true);
                                        this.gameObject.SetActive(false); // Disable old ball overheads
                                        
                                        SelectedBallIndex = BallDemo.BallIndex;
                                        if (bSavesEnabled) PlayerPrefs.SetInt("SelectedBall", SelectedBallIndex);
                                    }


                                    // The counter counts up from the old to the new balance over
                                    // 1.2 s. In the main menu the text is rewritten only when the
                                    // integer part changes; elsewhere it shows the final balance
                                    // straight away.
                                    LeanTween.value(CoinCounter.gameObject, (float value) =>
                                    {
                                        if (GameCore.bInMainMenu)
                                        {
                                            int shownValue = (int)value;
                                            if(shownValue != currentValue)
                                            {
                                                CoinCounter.text = "" + shownValue;
                                                currentValue = shownValue;
                                            }
                                        }
                                        else
                                        {
                                            CoinCounter.text = "" + CoinBalance;
                                        }

                                        

                                    }, oldBalance, oldBalance + diff, 1.2f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
                                    {
                                        CoinGotParticles.GetComponent<ParticleSystem>().Stop();
                                    });
                                }
                                // Every demo result, including one with no switch and no coins,
                                // ends by continuing the resurrection.
                                continueResurrection();
                            });
                        }
                        else
                        {
                            continueResurrection();
                        }
                    });
            });
        });
    }
}
