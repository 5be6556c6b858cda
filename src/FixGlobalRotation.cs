using UnityEngine;

public class FixGlobalRotation : MonoBehaviour {

	private Vector3 startRotation;

	// Use this for initialization
	void Start () {
		startRotation = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// Restores the starting world rotation each frame, cancelling any rotation inherited from
		// the parent.
		transform.eulerAngles = startRotation;
	}
}
