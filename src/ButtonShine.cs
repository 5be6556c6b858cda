using UnityEngine;

/// <summary>
/// Very simple script - moves float property _ShinePos in custom material used for restoring current_ball_progress button background.
/// </summary>
public class ButtonShine : MonoBehaviour {

	private Material m_material;

	public float time;
	private float m_delay;

	public float defaultDelay = 2.0f;

	// Use this for initialization
	void Start () {
		time = 0.0f;
		m_material = GetComponent<UnityEngine.UI.Image>().material;
		m_delay = 0.0f;
	}

	// Update is called once per frame
	void Update () {
		// One sweep takes one second, then pauses for defaultDelay seconds before the next.
		if (m_delay <= 0.0f)
		{
			time += Time.deltaTime;
			if (time >= 1.0f)
			{
				m_delay = defaultDelay;
				time = Mathf.Repeat(time, 1.0f);
			}
			// Maps time 0..1 onto _ShinePos -3..2, e.g. time 0.5 gives -0.5.
			m_material.SetFloat("_ShinePos", -3.0f + (5.0f * Mathf.Repeat(time, 1.0f)));
		}
		else
		{
			m_delay -= Time.deltaTime;
			if (m_delay <= 0.0f)
			{
				m_delay = 0.0f;
			}
		}
	}
}
