using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The small image beside the tutorial's direction text (an Image): shows the right or left sprite.
/// </summary>
public class TutorialDirectionHelperImage : MonoBehaviour {

	public Sprite Right;
	public Sprite Left;

	public void switchToRight () {
		GetComponent<Image> ().sprite = Right;
	}

	public void switchToLeft () {
		GetComponent<Image> ().sprite = Left;
	}
}
