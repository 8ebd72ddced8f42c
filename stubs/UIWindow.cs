// Stand-in for the UI window manager's UIWindow: windows in the scene, found by their id.
using System.Linq;
using UnityEngine;

public class UIWindow : MonoBehaviour
{
    public int WindowId;
    public bool IsVisible;

    public static UIWindow GetWindow(int id) => FindObjectsOfType<UIWindow>().FirstOrDefault(w => w.WindowId == id);

    public void Show()
    {
        IsVisible = true;
        Debug.Log("Window shown: " + name);
    }
}
