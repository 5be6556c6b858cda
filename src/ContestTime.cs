using System;
using UnityEngine;

public class ContestTime : MonoBehaviour {

	public string url = "http://203.0.113.10:52389/";
	public Countdown countdown;
	private DateTime m_contestEndDate;

	private static bool Connected;

	// Use this for initialization
	void Awake () {
		
	}

	void Start () {

	}

	/// <summary>
	/// Nothing in this class sets Connected, so it keeps its default false.
	/// </summary>
	public static bool IsConnected()
	{
		return Connected;
	}
}
