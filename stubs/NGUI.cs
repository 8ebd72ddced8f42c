// Stand-in for the NGUI interface package: the widgets and helpers the game's scripts call.
// Nothing is drawn; each widget keeps the state a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Lays its children out in a row, in order, cellWidth apart.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).localPosition = new Vector3(i * cellWidth, 0, 0);
    }
}

/// <summary>
/// A checkbox. In a group (group != 0) turning one on turns the others off. Each change calls
/// onChange, where the inspector wires the handlers.
/// </summary>
public class UIToggle : MonoBehaviour
{
    public int group;
    public List<Action> onChange = new List<Action>();
    bool isChecked;

    public bool value
    {
        get => isChecked;
        set
        {
            if (value == isChecked) return;
            if (value && group != 0)
                foreach (var other in FindObjectsOfType<UIToggle>().Where(t => t != this && t.group == group))
                    other.value = false;
            isChecked = value;
            foreach (var handler in onChange) handler();
        }
    }
}

public class UISprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public static class NGUITools
{
    /// <summary>A copy of `prefab` as the last child of `parent`, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var child = UnityEngine.Object.Instantiate(prefab);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = Vector3.zero;
        child.layer = parent.layer;
        return child;
    }

    /// <summary>The first active camera that draws this layer.</summary>
    public static Camera FindCameraForLayer(int layer) =>
        UnityEngine.Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && (c.cullingMask & (1 << layer)) != 0);
}
