// Stand-in for Unity's Standard Assets image effects (not the Standard Assets): plain components
// that a script turns on and off; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Vortex : MonoBehaviour { }

    public class NoiseAndScratches : MonoBehaviour { }
}
