/*
 * Awake fetches the contest end date from a server, blocking for up to three seconds, and hands it
 * to the Countdown. The static Connected flag reports whether that whole step succeeded.
 */
using System;
using System.Globalization;
using System.Net.Http;
using LitJson;
using UnityEngine;

public class ContestTime : MonoBehaviour {

	public string url = "http://203.0.113.10:52389/";
	public Countdown countdown;
	private DateTime m_contestEndDate;

	private static bool Connected;

	// Use this for initialization
	void Awake () {
		// The server answers {"end":"<UTC ISO-8601>"}; without an answer there is no contest.
		Connected = false;
		try {
			using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (3) }) {
				// GetResult blocks the main thread. A timeout, bad JSON or a missing "end" key
				// throws and ends in the catch.
				JsonData answer = JsonMapper.ToObject (client.GetStringAsync (url).GetAwaiter ().GetResult ());
				m_contestEndDate = DateTime.Parse ((string)answer["end"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			}
			countdown.SetTargetDate (m_contestEndDate);
			// Reached only after every step succeeds, so any failure leaves it false.
			Connected = true;
		} catch (Exception e) {
			Debug.Log ("No contest: " + e.Message);
		}
	}

	void Start () {

	}

	public static bool IsConnected()
	{
		return Connected;
	}
}
