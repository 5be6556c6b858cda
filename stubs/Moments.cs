// Stand-in for the Moments GIF recorder: a behaviour that records nothing; only enabled is used.
using UnityEngine;

namespace Moments
{
    public class Recorder : MonoBehaviour { }
}
