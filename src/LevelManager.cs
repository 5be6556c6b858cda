using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the track out along z, where the ball goes, from the pieces the scene gives it: the
/// tutorial pieces in order in tutorial mode (then changing pieces), else changing pieces drawn
/// at random by their weights. As the active ball passes a piece, that piece leaves the track and
/// the next one is laid after the last.
/// </summary>
public class LevelManager : MonoBehaviour {

	public static LevelManager Instance;

	public static bool bTutorialMode;

	/// <summary>
	/// The weight of each changing piece, by its index in ChangingPieces; GameCore loads them from
	/// PlayerPrefs "W" + index. A missing weight counts as 10.
	/// </summary>
	public static float[] ChangingWeights;

	// A piece is a GameObject (hidden at first) whose position is its start; it runs PieceLength
	// along +z and holds its coins, trampolines and obstacles as children.
	public GameObject[] TutorialPieces;
	// There should be more changing pieces than PiecesOnTrack, as a piece is laid once at a time.
	public GameObject[] ChangingPieces;

	// The length of every piece along z.
	public float PieceLength = 10f;
	// Where the first piece starts (the ball starts at z -0.652, inside the first piece).
	public float StartZ = -1f;
	// How many pieces lie on the track at once: the one the ball is in and those ahead of it.
	public int PiecesOnTrack = 4;

	private List<GameObject> m_track = new List<GameObject> ();
	private float m_firstZ;
	private float m_endZ;
	private int m_nextTutorialPiece;

	void Awake () {
		Instance = this;
	}

	void Start () {
		reset ();
	}

	void Update () {
		if (GameCore.ActiveBall == null)
			return;
		float ballZ = GameCore.ActiveBall.transform.position.z;
		while (m_track.Count > 0 && ballZ >= m_firstZ + PieceLength) {
			m_track[0].SetActive (false);
			m_track.RemoveAt (0);
			m_firstZ += PieceLength;
			layNext ();
		}
	}

	/// <summary>
	/// Lays the track out again from the start, with every coin shown again.
	/// </summary>
	public void reset () {
		foreach (GameObject piece in allPieces ()) {
			showCoins (piece.transform);
			piece.SetActive (false);
		}
		m_track.Clear ();
		m_nextTutorialPiece = 0;
		m_firstZ = m_endZ = StartZ;
		for (int i = 0; i < PiecesOnTrack; i++)
			layNext ();
	}

	/// <summary>
	/// The changing piece the active ball died in loses 1 of weight (not below 1), saved as
	/// "W" + its index.
	/// </summary>
	public void registerDeath () {
		if (GameCore.ActiveBall == null || ChangingPieces == null)
			return;
		int slot = (int)Math.Floor ((GameCore.ActiveBall.transform.position.z - m_firstZ) / PieceLength);
		if (slot < 0 || slot >= m_track.Count)
			return;
		int index = Array.IndexOf (ChangingPieces, m_track[slot]);
		if (index < 0)
			return;

		float newWeight = Mathf.Max (1f, weight (index) - 1f);
		if (ChangingWeights == null || ChangingWeights.Length <= index) {
			int oldLength = ChangingWeights == null ? 0 : ChangingWeights.Length;
			Array.Resize (ref ChangingWeights, ChangingPieces.Length);
			for (int i = oldLength; i < ChangingWeights.Length; i++)
				ChangingWeights[i] = 10f;
		}
		ChangingWeights[index] = newWeight;
		if (GameCore.bSavesEnabled)
			PlayerPrefs.SetFloat ("W" + index, newWeight);
	}

	void layNext () {
		GameObject piece;
		if (bTutorialMode && TutorialPieces != null && m_nextTutorialPiece < TutorialPieces.Length)
			piece = TutorialPieces[m_nextTutorialPiece++];
		else
			piece = drawChangingPiece ();
		if (piece == null)
			return;

		Vector3 position = piece.transform.position;
		position.z = m_endZ;
		piece.transform.position = position;
		showCoins (piece.transform);
		piece.SetActive (true);
		m_track.Add (piece);
		m_endZ += PieceLength;
	}

	// A weighted draw among the changing pieces not on the track (among all if every one is).
	GameObject drawChangingPiece () {
		if (ChangingPieces == null || ChangingPieces.Length == 0)
			return null;
		List<int> candidates = new List<int> ();
		for (int i = 0; i < ChangingPieces.Length; i++)
			if (!m_track.Contains (ChangingPieces[i]))
				candidates.Add (i);
		if (candidates.Count == 0)
			for (int i = 0; i < ChangingPieces.Length; i++)
				candidates.Add (i);

		float total = 0f;
		foreach (int i in candidates)
			total += weight (i);
		float pick = UnityEngine.Random.Range (0f, total);
		foreach (int i in candidates) {
			pick -= weight (i);
			if (pick < 0f)
				return ChangingPieces[i];
		}
		return ChangingPieces[candidates[candidates.Count - 1]];
	}

	float weight (int index) {
		return (ChangingWeights != null && index < ChangingWeights.Length) ? ChangingWeights[index] : 10f;
	}

	IEnumerable<GameObject> allPieces () {
		if (TutorialPieces != null)
			foreach (GameObject piece in TutorialPieces)
				yield return piece;
		if (ChangingPieces != null)
			foreach (GameObject piece in ChangingPieces)
				yield return piece;
	}

	// A coin's collider (tagged "Coins") sits two levels below its holder, which is what a pickup hides.
	static void showCoins (Transform parent) {
		for (int i = 0; i < parent.childCount; i++) {
			Transform child = parent.GetChild (i);
			if (child.CompareTag ("Coins") && child.parent.parent != null)
				child.parent.parent.gameObject.SetActive (true);
			else
				showCoins (child);
		}
	}
}
