/*
 * Passes a mouse release on this object to the active ball's GameCore, when one exists.
 */
using UnityEngine;

public class BallSelectionActivator : MonoBehaviour {

	private void OnMouseUp() {
		if (GameCore.ActiveBall != null) {
			GameCore.ActiveBall.GetComponent<GameCore>().onMouseUp();
		}
	}

	// Use this for initialization
	void Start () {
	
	}

}
