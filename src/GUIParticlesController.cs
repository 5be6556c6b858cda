/*
 * Turns the particle camera off while no listed system is playing or holding live particles, and
 * turns it back on as soon as one is.
 */
using UnityEngine;

public class GUIParticlesController : MonoBehaviour {

	public Camera ParticleCamera;

	public ParticleSystem[] ParticleSystems;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		int particlesSystems = ParticleSystems.Length;
		int systemsWithParticles = 0;
		int systemsPlaying = 0;
		for (int i = 0; i < particlesSystems; i++)
		{
			var cs = ParticleSystems[i];
			if (cs.isPlaying)
			{
				systemsPlaying++;
			}
			if (cs.particleCount > 0)
			{
				systemsWithParticles++;
			}
		}

		var go = ParticleCamera.gameObject;
		if (systemsWithParticles == 0 && systemsPlaying == 0)
		{
			// Checking activeSelf first avoids calling SetActive every frame when the state is
			// unchanged.
			if (go.activeSelf)
			{
				go.SetActive(false);
			}
		}
		else
		{
			if (!go.activeSelf )
			{
				go.SetActive(true);
			}
		}
	}
}
