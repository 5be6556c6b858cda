// Stand-in for the Unity engine (UnityEngine): audio clips, sources and the listener. There is no sound device: sources keep the names of the clips they played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        // Clips played with PlayClipAtPoint, by name.
        public static readonly List<string> playedAtPoint = new List<string>();

        public AudioClip clip { get; set; }

        // Names of the clips this source played (Play and PlayOneShot), oldest first.
        public List<string> played = new List<string>();

        public void Play()
        {
            played.Add(clip != null ? clip.name : null);
        }

        public void Stop() { }

        public void PlayOneShot(AudioClip clip) => played.Add(clip != null ? clip.name : null);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => playedAtPoint.Add(clip != null ? clip.name : null);
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }
}
