using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A point of the path the player walks; Links are the nodes it leads to.
/// </summary>
public class WaypointNode : MonoBehaviour
{
    public List<WaypointNode> Links = new List<WaypointNode>();
    public bool PropsSpawned;
    public int WalkedTimes;

    public Vector3 Position
    {
        get { return transform.position; }
    }
}
