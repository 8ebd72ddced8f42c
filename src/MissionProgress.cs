using System;
using System.Collections.Generic;

/// <summary>
/// Saved progress of one mission, one entry per objective started.
/// </summary>
[Serializable]
public class MissionProgress
{
    public int MissionId;
    public List<ObjectiveProgress> ObjectivesProgress = new List<ObjectiveProgress>();

    public MissionProgress(int missionId)
    {
        MissionId = missionId;
    }
}
