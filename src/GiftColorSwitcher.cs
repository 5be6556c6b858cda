/*
 * Sets the gift bubble's sprite and colour for a token from GiftBubbleLabelAnimator. Video and
 * buy-ball tokens start red and ping-pong toward the given colour every 0.14 s, free gift shows
 * that colour with the default sprite, and rate-us shows its icon in white. Each call first
 * cancels the tween held in ColorTween, and disabling the object cancels all of its tweens.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftColorSwitcher : MonoBehaviour {

    public Sprite VideoAds;
    public Sprite VideoAdsMoney;
    public Sprite RateUsIcon;
    public Sprite NewBallIcon;
    private LTDescr ColorTween;
    /// <summary>
    /// This holds the last token applied; the delayed rate-us callback reads it to check whether a
    /// newer skin has replaced rate-us.
    /// </summary>
    int Type = GiftBubbleLabelAnimator.TOKEN_NULL;

    void OnDisable() {
        if (ColorTween != null)
        {
            LeanTween.cancel(ColorTween.id);
            ColorTween = null;
        }
        LeanTween.cancel(gameObject);
    }

    public void updateSkin(Color c, int type)
    {
        Type = type;
        if (ColorTween != null)
        {
            LeanTween.cancel(ColorTween.id);
            ColorTween = null;
        }
        Image img = GetComponent<Image>();
        if (type == GiftBubbleLabelAnimator.TOKEN_VIDEO)
        {
            img.color = new Color32(255, 68, 68, 255);
            img.overrideSprite = VideoAds;
            // Other tweens on the image are cancelled first, so only the new ping-pong drives its
            // colour.
            LeanTween.cancel(img.gameObject);
            ColorTween = LeanTween.color(img.rectTransform, c, 0.14f).setLoopPingPong();
        }
        if (type == GiftBubbleLabelAnimator.TOKEN_FREEGIFT)
        {
            // No new tween starts here; the colour is set once.
            img.color = c;
            img.overrideSprite = null;
        }
        if (type == GiftBubbleLabelAnimator.TOKEN_BUYBALL)
        {
            img.overrideSprite = NewBallIcon;
            img.color = new Color32(255, 68, 68, 255);
            LeanTween.cancel(img.gameObject);
            ColorTween = LeanTween.color(img.rectTransform, c, 0.14f).setLoopPingPong();
        }
        if (type == GiftBubbleLabelAnimator.TOKEN_RATEUS)
        {
            if (ColorTween != null)
            {
                LeanTween.cancel(ColorTween.id);
                ColorTween = null;
            }
            img.color = Color.white;
            img.overrideSprite = RateUsIcon;

            // After 0.5 s, if the skin is still rate-us, any tween is cancelled again and the icon
            // reset to white, so a late colour tween cannot tint it.
            LeanTween.delayedCall(0.5f, delegate()
            {
                if (Type != GiftBubbleLabelAnimator.TOKEN_RATEUS) return;
                LeanTween.cancel(img.gameObject);
                if (ColorTween != null)
                {
                    LeanTween.cancel(ColorTween.id);
                    ColorTween = null;
                }
                img.color = Color.white;
            }
            );
        }

    }
    // Use this for initialization
    void Start()
    {
        ColorTween = null;
    }

}
