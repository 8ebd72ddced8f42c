using System;

/// <summary>
/// How much of one mission objective is done.
/// </summary>
[Serializable]
public class ObjectiveProgress
{
    public int ObjectiveId;
    public MissionObjectiveType MissionObjectiveType;
    public int Quantity;

    public ObjectiveProgress(int objectiveId, MissionObjectiveType missionObjectiveType, int quantity)
    {
        ObjectiveId = objectiveId;
        MissionObjectiveType = missionObjectiveType;
        Quantity = quantity;
    }
}
