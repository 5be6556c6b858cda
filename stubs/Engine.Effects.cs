// Stand-in for the Unity engine (UnityEngine): particle systems and animators, advanced each frame by the player loop. Plain, for running the game without Unity (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    // Emits emissionRate particles a second while playing; each lives startLifetime seconds.
    public class ParticleSystem : Component
    {
        public float emissionRate = 10f;
        public float startLifetime = 1f;

        List<float> particles = new List<float>();  // age of each live particle, in seconds
        bool playing;
        float toEmit;

        public bool isPlaying => playing;
        public int particleCount => particles.Count;

        public void Play()
        {
            if (!playing)
            {
                playing = true;
                toEmit = 0f;
            }
            ForChildren(p => p.Play());
        }

        public void Stop()
        {
            playing = false;
            ForChildren(p => p.Stop());
        }

        public void Clear(bool withChildren = true)
        {
            particles.Clear();
            toEmit = 0f;
            ForChildren(p => p.Clear(true));
        }

        // The systems on the direct children (each of them handles its own children).
        void ForChildren(System.Action<ParticleSystem> action)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                ParticleSystem child = transform.GetChild(i).GetComponent<ParticleSystem>();
                if (child != null)
                    action(child);
            }
        }

        protected internal override void OnEngineFrame()
        {
            float dt = Time.deltaTime;
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                particles[i] += dt;
                if (particles[i] >= startLifetime - 1e-4f)  // allow for float rounding of summed frame times
                    particles.RemoveAt(i);
            }
            if (!playing)
                return;
            toEmit += emissionRate * dt;
            for (; toEmit >= 1f; toEmit -= 1f)
                particles.Add(0f);
        }
    }

    // Keeps the state played last and its time, which runs at speed while the animator is enabled.
    public class Animator : Behaviour
    {
        double time;

        public float speed { get; set; } = 1f;
        public string currentState { get; private set; }

        public void Play(string stateName)
        {
            currentState = stateName;
            time = 0;
        }

        public void SetTime(double time) => this.time = time;
        public double GetTime() => time;

        protected internal override void OnEngineFrame()
        {
            if (enabled)
                time += Time.deltaTime * speed;
        }
    }
}
