using System;

/// <summary>
/// One goal of a mission: reach Quantity events of its type.
/// </summary>
[Serializable]
public class MissionObjective
{
    public int Id;
    public MissionObjectiveType MissionObjectiveType;
    public int Quantity;
}
