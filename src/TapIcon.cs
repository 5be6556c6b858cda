using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's hand icon (an Image): shows the sprite of each step of a tap.
/// </summary>
public class TapIcon : MonoBehaviour {

	public Sprite Release;
	public Sprite Released;
	public Sprite Hold;

	public void switchToRelease () {
		GetComponent<Image> ().sprite = Release;
	}

	public void switchToReleased () {
		GetComponent<Image> ().sprite = Released;
	}

	public void switchToHold () {
		GetComponent<Image> ().sprite = Hold;
	}
}
