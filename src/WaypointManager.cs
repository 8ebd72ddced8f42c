using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The waypoint graph: where the player is, where it goes next and where things may spawn.
/// </summary>
public class WaypointManager : MonoBehaviour
{
    public List<WaypointNode> Waypoints = new List<WaypointNode>();
    public WaypointNode currWaypoint;
    /// <summary>
    /// How far from a node another node counts as around it.
    /// </summary>
    public float aroundDistance = 25f;

    public WaypointNode GetWaypoint(Vector3 position)
    {
        return Waypoints.OrderBy(w => Vector3.Distance(w.Position, position)).First();
    }

    /// <summary>
    /// The least walked of the node's links; on a tie, the first listed.
    /// </summary>
    public WaypointNode GetNextWaypoint(WaypointNode node)
    {
        return node.Links.OrderBy(w => w.WalkedTimes).First();
    }

    public List<WaypointNode> GetWaypointsAround(WaypointNode node)
    {
        return Waypoints.Where(w => w != node && Vector3.Distance(w.Position, node.Position) <= aroundDistance).ToList();
    }

    public List<WaypointNode> GetPropsWaypointsAround(WaypointNode node)
    {
        return GetWaypointsAround(node).Where(w => !w.PropsSpawned).ToList();
    }
}
