using System;
using UnityEngine;

/// <summary>
/// The "do you like the game?" poll: a panel (this object, hidden at first) with a yes button
/// calling onYesClick and a no button calling onNoClick.
/// </summary>
public class LikeTheGamePoll : MonoBehaviour {

	private string m_result = null;
	private Action m_onAnswered;

	/// <summary>
	/// Shows the poll while the player hasn't answered and calls done once answered; otherwise
	/// calls done at once.
	/// </summary>
	public void showIfNeeded (Action done) {
		if (GetResult () != "Undefined") {
			done ();
			return;
		}
		m_onAnswered = done;
		gameObject.SetActive (true);
	}

	/// <summary>
	/// "YES" or "NO" once answered, else the saved answer (GameCore.PlayerLikesTheGame).
	/// </summary>
	public string GetResult () {
		return m_result ?? GameCore.PlayerLikesTheGame;
	}

	public void onYesClick () {
		answer ("YES");
	}

	public void onNoClick () {
		answer ("NO");
	}

	void answer (string result) {
		SoundManager.Instance.GUISource.transform.position = GameCore.ActiveBall.transform.position;
		SoundManager.Instance.GUISource.PlayOneShot (SoundManager.Instance.ButtonClick);
		m_result = result;
		gameObject.SetActive (false);
		Action done = m_onAnswered;
		m_onAnswered = null;
		if (done != null)
			done ();
	}
}
