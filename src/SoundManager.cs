using UnityEngine;

/// <summary>
/// Holds the game's audio sources and clips; the code plays them through SoundManager.Instance.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;

	// Sources (each on its own GameObject, as the code moves a source to the ball before playing it).
	public AudioSource MainMusic;
	public AudioSource CoinSource;
	public AudioSource GUISource;
	public AudioSource MoveDirSwitch;
	public AudioSource LastChanceLoop;
	public AudioSource PaidBallRejected;
	public AudioSource NewBallLoop;
	public AudioSource GiftLoop;
	public AudioSource BallUnlocked;
	public AudioSource GiftAccepted;
	public AudioSource BallSelectionOpen;
	public AudioSource PhotoTaken;
	public AudioSource NewRecord;

	// Clips.
	public AudioClip Coin;
	public AudioClip ButtonClick;
	public AudioClip Bought;
	public AudioClip FailedToBuy;
	public AudioClip Death;
	public AudioClip Bounce;
	public AudioClip MoveRight;
	public AudioClip MoveLeft;

	// The extra death sounds of some balls, one picked at random (each needs at least one clip).
	public AudioClip[] DeathFart;
	public AudioClip[] DeathFrosty;
	public AudioClip[] DeathGoldy;
	public AudioClip[] DeathHottie;
	public AudioClip[] DeathStrong;
	public AudioClip[] DeathBigBrother;

	void Awake () {
		Instance = this;
	}

	public void startMain () {
		MainMusic.Play ();
	}

	public void stopMain () {
		MainMusic.Stop ();
	}

	public void playCoin () {
		CoinSource.transform.position = GameCore.ActiveBall.transform.position;
		CoinSource.PlayOneShot (Coin);
	}
}
