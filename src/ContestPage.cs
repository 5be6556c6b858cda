/*
 * Show activates the contest page, hides the listed objects and the help button, starts the dollar
 * particles and logs an analytics event; Hide undoes this. The static bShowing mirrors the
 * instance flag, so other code can check visibility without a reference.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class ContestPage : MonoBehaviour {

	public GameObject[] toDeactivate;
	public ParticleSystem dollars;
	public GameObject helpButton;
	private bool m_showing;

	public static bool bShowing = false;

	// Use this for initialization
	void Start () {
		m_showing = gameObject.activeSelf;
		bShowing = m_showing;
	}

	public void Show()
	{
		gameObject.SetActive(true);
		for (int i = 0; i < toDeactivate.Length; i++)
			toDeactivate[i].SetActive(false);

		helpButton.gameObject.SetActive(false);
		dollars.gameObject.SetActive(true);
		m_showing = true;
		bShowing = true;
		Analytics.CustomEvent("Contest Page Shown");
	}

	public void Hide()
	{
		// Hide does nothing when the page is not showing, so repeated calls leave the hidden
		// objects untouched.
		if (!m_showing)
			return;

		for (int i = 0; i < toDeactivate.Length; i++)
			toDeactivate[i].SetActive(true);

		// Clearing removes leftover particles before the emitter is deactivated.
		dollars.Clear();
		dollars.gameObject.SetActive(false);
		helpButton.gameObject.SetActive(true);

		m_showing = false;
		gameObject.SetActive(false);
		bShowing = false;
	}
}
