// Stand-in for the minimap package's MapMarker: whether the object shows on the minimap.
using UnityEngine;

public class MapMarker : MonoBehaviour
{
    public bool isActive;

    public void hide()
    {
        isActive = false;
    }
}
