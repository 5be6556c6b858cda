using UnityEngine;

/// <summary>
/// A pool of splashes (its children, hidden at first, each at its normal size): spawn shows the
/// next one at the active ball, reusing the oldest once all are out; reset hides them all.
/// </summary>
public class SplashManager : MonoBehaviour {

	private Vector3[] m_sizes;
	private int m_next = 0;

	void Awake () {
		getSizes ();
	}

	// Each splash's size as the scene made it, read before any splash is scaled.
	void getSizes () {
		if (m_sizes != null)
			return;
		m_sizes = new Vector3[transform.childCount];
		for (int i = 0; i < m_sizes.Length; i++)
			m_sizes[i] = transform.GetChild (i).localScale;
	}

	/// <summary>
	/// A large splash is twice the normal size; an opening splash (a newly opened ball landing)
	/// grows in from nothing.
	/// </summary>
	public void spawn (bool large, bool opening) {
		getSizes ();
		if (m_sizes.Length == 0 || GameCore.ActiveBall == null)
			return;

		int index = m_next;
		m_next = (m_next + 1) % m_sizes.Length;

		GameObject splash = transform.GetChild (index).gameObject;
		Vector3 size = large ? m_sizes[index] * 2f : m_sizes[index];

		LeanTween.cancel (splash);
		splash.transform.position = GameCore.ActiveBall.transform.position;
		splash.transform.rotation = GameCore.ActiveBall.transform.rotation;
		splash.SetActive (true);

		if (opening) {
			splash.transform.localScale = Vector3.zero;
			LeanTween.scale (splash, size, 0.4f).setEase (LeanTweenType.easeOutQuad);
		} else {
			splash.transform.localScale = size;
		}
	}

	public void reset () {
		getSizes ();
		for (int i = 0; i < m_sizes.Length; i++) {
			GameObject splash = transform.GetChild (i).gameObject;
			LeanTween.cancel (splash);
			splash.transform.localScale = m_sizes[i];
			splash.SetActive (false);
		}
		m_next = 0;
	}
}
