/*
 * A mission from the game data, found by Id through GlobalController.GetMissionModel.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MissionModel
{
    public int Id;
    public List<MissionObjective> MissionObjectives;
}
