/*
 * Shows the time left until a UTC target date as a day count plus an hh:mm:ss text, refreshed
 * every frame. Without SetTargetDate before Start, the target becomes the start time and the
 * display reads zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Countdown : MonoBehaviour {

	public Text text;
	public Text minutesHours;
	private DateTime m_currentDate;
	private DateTime m_targetDate;
	private float m_timeElapsed;
	private bool m_targetWasSet;

	public void SetTargetDate(DateTime target)
	{
		m_targetDate = target;
		m_targetWasSet = true;
	}

	private void updateText(TimeSpan remaining)
	{
		// For 1 day, 2 h, 3 min and 4 s left, this shows "1 Days" and "02:03:04". Targets that
		// have already passed show zeros instead of negative values.
		if (remaining.TotalSeconds > 0)
		{
			text.text = remaining.Days.ToString() + " Days";
			minutesHours.text = remaining.Hours.ToString("00") + ":" + remaining.Minutes.ToString("00") + ":" + remaining.Seconds.ToString("00");
		}
		else
		{
			text.text = "0 Days";
			minutesHours.text = "00:00:00";
		}
	}

	// Use this for initialization
	void Start () 
	{
		if (!m_targetWasSet)
		{
			m_targetDate = DateTime.UtcNow;
		}
		m_currentDate = DateTime.UtcNow;
		updateText(m_targetDate - m_currentDate);
	}

	// Update is called once per frame
	void Update () {
		m_timeElapsed += Time.deltaTime;
		// Any positive frame time resets the timer, so the text refreshes almost every frame.
		if (m_timeElapsed > 0.0f)
		{
			m_timeElapsed = 0.0f;
			m_currentDate = DateTime.UtcNow;
			updateText(m_targetDate - m_currentDate);
		}
	}
}
