/*
 * Shows a thought bubble with one of several sprites. The share and rate-us variants pulse the
 * tint's alpha through a LeanTween ping-pong loop. The Twitter and like variants show a static
 * white image. stopAnimation hides the bubble and cancels any running loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleThoughtsImageSwitcher : MonoBehaviour {

	public Sprite Twitter;
	public Sprite Share;
	public Sprite RateUs;

	private LTDescr Animation;

	public void switchToShare(Color c)
	{
		Image img = GetComponent<Image>();
		img.overrideSprite = Share;
		img.color = c;
		gameObject.SetActive(true);
		// Fades alpha from 1 to 0 over 0.5 s and back, repeating until stopAnimation cancels it by
		// id.
		Animation = LeanTween.value(gameObject, value => {
			c.a = value;
			img.color = c;
		}, 1.0f, 0.0f, 0.5f).setLoopPingPong();
	}

	public void switchToRateUs(Color c)
	{
		Image img = GetComponent<Image>();
		img.overrideSprite = RateUs;
		// The passed colour is replaced by a fixed orange at full alpha.
		c = new Color(236.0f / 255.0f, 151.0f / 255.0f, 0.0f, 1.0f);
		img.color = c;
		gameObject.SetActive(true);
		Animation = LeanTween.value(gameObject, value => {
			c.a = value;
			img.color = c;
		}, 1.0f, 0.0f, 0.5f).setLoopPingPong();
	}

	public void switchToTwitter()
	{
		Image img = GetComponent<Image>();
		img.overrideSprite = Twitter;
		img.color = Color.white;
		gameObject.SetActive(true);
	}

	public void switchToLikeOnFB()
	{
		Image img = GetComponent<Image>();
		// A null override sprite makes the Image fall back to its own assigned sprite.
		img.overrideSprite = null;
		img.color = Color.white;
		gameObject.SetActive(true);
	}

	public void stopAnimation()
	{
		gameObject.SetActive(false);

		// The Twitter and like variants never start a tween, so Animation can be null here.
		if (Animation == null)
			return;

		LeanTween.cancel(Animation.id);
		Animation = null;
	}

	// Use this for initialization
	void Start () {
	
	}

}
