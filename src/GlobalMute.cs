using UnityEngine;

/// <summary>
/// The speaker button's behaviour: a click (onClick) mutes or unmutes all sound.
/// </summary>
public class GlobalMute : MonoBehaviour {

	public static bool bMuteEnabled = false;

	public void onClick () {
		bMuteEnabled = !bMuteEnabled;
		AudioListener.pause = bMuteEnabled;
	}
}
