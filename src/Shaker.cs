using UnityEngine;

/// <summary>
/// Shakes its object around its resting local position every frame between startShaking and
/// stopShaking.
/// </summary>
public class Shaker : MonoBehaviour {

	// How far the object moves from its resting position, on x and y (pixels for a UI object).
	public float Amount = 4f;

	private bool bShaking = false;
	private Vector3 m_restPosition;

	public void startShaking () {
		if (!bShaking)
			m_restPosition = transform.localPosition;
		bShaking = true;
	}

	public void stopShaking () {
		if (!bShaking)
			return;
		bShaking = false;
		transform.localPosition = m_restPosition;
	}

	void Update () {
		if (bShaking)
			transform.localPosition = m_restPosition + new Vector3 (Random.Range (-Amount, Amount), Random.Range (-Amount, Amount), 0f);
	}
}
