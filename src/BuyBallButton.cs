/*
 * Click handler that plays the click sound at the active ball's position, then asks that ball's
 * GameCore to buy.
 */
using UnityEngine;

public class BuyBallButton : MonoBehaviour {

	public void onClick()
	{
		SoundManager.Instance.GUISource.gameObject.transform.position = GameCore.ActiveBall.transform.position;
		SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);
		GameCore.ActiveBall.GetComponent<GameCore>().buyBall();
	}

	// Use this for initialization
	void Start () {
	
	}

}
