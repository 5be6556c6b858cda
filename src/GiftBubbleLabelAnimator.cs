/*
 * Types two localized phrases into a label one letter at a time for as long as
 * GameCore.bOfferingGift is true, choosing the phrases and colour from the token passed to
 * startLoop. startLoop stores the token and starts the coroutine only when no handle is held; a
 * later call just swaps TokenArgument, which the loop checks at the top of each pass. stopLoop
 * stops the coroutine and clears the handle so the next startLoop starts afresh.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GiftBubbleLabelAnimator : MonoBehaviour {

    public bool bAnimating;
    private int TokenArgument;
    private int TokenType;
    Coroutine loop;
    public Text label;
    /// <summary>
    /// These token values are shared with GiftColorSwitcher; TOKEN_NULL has no phrases.
    /// </summary>
    public static readonly int TOKEN_NULL = 0;
    public static readonly int TOKEN_VIDEO = 1;
    public static readonly int TOKEN_FREEGIFT = 2;
    public static readonly int TOKEN_RATEUS = 3;
    public static readonly int TOKEN_BUYBALL = 4;

    IEnumerator startAnimation()
    {
        string[] tokens = null;
        TokenType = TokenArgument;
        if(TokenType == TOKEN_VIDEO){
        tokens = new string[2]{SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.EarnCoins), SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.EarnCoins2)};
        }
        if(TokenType == TOKEN_FREEGIFT){
        tokens = new string[2] { SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.FreeGift), SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.FreeGift2) };
        }
        // Rate-us text is orange; every other token, the buy-ball one included, is red.
        if(TokenType == TOKEN_RATEUS){
        tokens = new string[2] { SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.RateUs), SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.RateUs2) };
        label.color = new Color32(255, 146, 5, 255);
        }else{
        label.color = new Color32(255, 66, 66, 255);
        }
        if(TokenType == TOKEN_BUYBALL){
        tokens = new string[] { SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.UnlockBall), SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.UnlockBall2) };
        }
        while (GameCore.bOfferingGift)
        {
          // A token changed by startLoop takes effect only at the start of the next pass, after
          // both phrases have finished.
          if(TokenArgument != TokenType){
          TokenType = TokenArgument;
          if(TokenType == TOKEN_VIDEO){
          tokens = new string[2]{SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.EarnCoins), SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.EarnCoins2)};
          }
          if(TokenType == TOKEN_FREEGIFT){
          tokens = new string[2] { SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.FreeGift), SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.FreeGift2) };
          }
          if(TokenType == TOKEN_RATEUS){
          tokens = new string[2] { SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.RateUs), SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.RateUs2) };
          label.color = new Color32(255, 146, 5, 255);
          }else{
          label.color = new Color32(255, 66, 66, 255);
          }
          if(TokenType == TOKEN_BUYBALL){
          tokens = new string[] { SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.UnlockBall), SimpleLocalization.GetLocalized(SimpleLocalization.Phrase.UnlockBall2) };
          }
          }
          label.text = "";
          for (int tIndex = 0; tIndex < tokens.Length; tIndex++)
          {
              string currentToken = tokens[tIndex];
              // Font size is 198 divided by the phrase length in integer math, capped at 41: 6
              // letters give 33, and 4 letters give 49, which is capped to 41.
              label.fontSize = Mathf.Min(198/currentToken.Length, 41);
              for (int i = 0; i < currentToken.Length; i++)
              {
                  // Each letter takes 0.2 s, and typing stops mid-phrase as soon as the gift offer
                  // ends.
                  if (!GameCore.bOfferingGift) break;
                  label.text += currentToken[i];
                  yield return new WaitForSeconds(0.2f);
              }
              // A finished phrase is held for 0.5 s before it is cleared, and another 0.5 s passes
              // after both phrases before the next pass.
              yield return new WaitForSeconds(0.5f);
              if (!GameCore.bOfferingGift) break;
              label.text = "";
          }
          yield return new WaitForSeconds(0.5f);
        }
    }

    public void startLoop(int token)
    {
        TokenArgument = token;
        if (label == null)
        {
            label = GetComponent<Text>();
        }
        bAnimating = true;
        // Repeat calls only change the token, so startLoop never starts a second coroutine while a
        // handle is held.
        if (loop == null)
        {
            loop = StartCoroutine(startAnimation());
        }
    }
    public void stopLoop()
    {
        bAnimating = false;
        if(loop != null)
        StopCoroutine(loop);
        loop = null;
    }
    // Use this for initialization
    void Start () {
        bAnimating = false;
    }
}
