// Stand-in for the Dynamic Fog & Mist image effect: a camera component that is switched on or off.
using UnityEngine;

namespace DynamicFogAndMist
{
    public class DynamicFog : MonoBehaviour { }
}
