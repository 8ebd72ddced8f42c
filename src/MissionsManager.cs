using UnityEngine;

/// <summary>
/// Counts the player's deeds toward the current mission and moves on to the next mission once
/// its objectives are met.
/// </summary>
public class MissionsManager : Singleton<MissionsManager>
{
    public void ReportMissionProgress(MissionObjectiveType missionObjectiveType, int quantity)
    {
        PlayerConf conf = GlobalController.Instance.PlayerConf;
        if (conf.GetMissionProgressValue(conf.CurrentMissionId) >= 1)
        {
            return;
        }

        conf.UpdateMissionObjectiveProgress(conf.CurrentMissionId, missionObjectiveType, quantity);
        if (conf.GetMissionProgressValue(conf.CurrentMissionId) >= 1)
        {
            Debug.Log("Mission " + conf.CurrentMissionId + " done");
            conf.CurrentMissionId = conf.CurrentMissionId + 1;
            GlobalController.Instance.SaveState();
        }
    }
}
