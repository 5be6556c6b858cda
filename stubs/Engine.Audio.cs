// Stand-in for the Unity engine (UnityEngine): audio clips, sources and the listener. There is no sound device: sources keep the names of the clips they played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; 0 when unknown (a source playing it then plays until stopped).
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        // Clips played with PlayClipAtPoint, by name.
        public static readonly List<string> playedAtPoint = new List<string>();

        bool playing;
        float playTime;

        public AudioClip clip { get; set; }

        // Names of the clips this source played (Play and PlayOneShot), oldest first.
        public List<string> played = new List<string>();

        public bool isPlaying => playing;

        public void Play()
        {
            played.Add(clip != null ? clip.name : null);
            playing = clip != null;
            playTime = 0f;
        }

        public void Stop() => playing = false;

        public void PlayOneShot(AudioClip clip) => played.Add(clip != null ? clip.name : null);
        public void PlayOneShot(AudioClip clip, float volumeScale) => PlayOneShot(clip);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => playedAtPoint.Add(clip != null ? clip.name : null);

        // Audio runs in real time and stands still while the listener is paused.
        protected internal override void OnEngineFrame()
        {
            if (!playing || AudioListener.pause || clip.length <= 0f)
                return;
            playTime += Time.unscaledDeltaTime;
            if (playTime >= clip.length)
                playing = false;
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }
}
