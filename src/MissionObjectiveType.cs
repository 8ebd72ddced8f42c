/// <summary>
/// Kinds of deed that mission objectives count, reported to MissionsManager.
/// </summary>
public enum MissionObjectiveType
{
    Artifact
}
