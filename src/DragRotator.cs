/*
 * Spins this object about its local X axis while a press that began over any collider is dragged
 * vertically. After release, the spin decays to rest.
 */
using UnityEngine;

public class DragRotator : MonoBehaviour {

	private bool bDragging;
	private Vector3 lastMousePosition;
	private Vector3 angularVelocity;

	// Use this for initialization
	void Start () {
		bDragging = false;
		lastMousePosition = Vector3.zero;
		angularVelocity = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButton(0))
		{
			RaycastHit rh;
			if (!bDragging && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out rh))
			{
				bDragging = true;
				lastMousePosition = Input.mousePosition;
			}
		}
		else
		{
			bDragging = false;
		}

		if (bDragging)
		{
			var delta = Input.mousePosition - lastMousePosition;
			// Each pixel of vertical drag adds 0.1 degrees per frame, and the spin is capped at 20
			// degrees per frame.
			angularVelocity.x += delta.y * 0.1f;
			lastMousePosition = Input.mousePosition;
			angularVelocity = Vector3.ClampMagnitude(angularVelocity, 20.0f);
		}
		else
		{
			// Speed falls by 2 each frame, so the full 20 stops within 10 frames.
			angularVelocity = Vector3.MoveTowards(angularVelocity, Vector3.zero, 2.0f);
		}

		transform.Rotate(angularVelocity);
	}
}
