using UnityEngine;

/// <summary>
/// The tutorial's direction arrow, drawn pointing right: pointing left mirrors it on x.
/// </summary>
public class TutorialDirectionSwitcher : MonoBehaviour {

	public void setToRight () {
		mirror (false);
	}

	public void setToLeft () {
		mirror (true);
	}

	void mirror (bool bMirrored) {
		Vector3 scale = transform.localScale;
		scale.x = bMirrored ? -Mathf.Abs (scale.x) : Mathf.Abs (scale.x);
		transform.localScale = scale;
	}
}
