// Stand-in for Unity's standard-assets vignette image effect: a camera component that is switched
// on or off.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour { }
}
