using UnityEngine;

/// <summary>
/// Reports the player's achievements to the platform's social service.
/// </summary>
public class SocialController : Singleton<SocialController>
{
    public void UnlockAchievement(PlayerRank rank)
    {
        Social.ReportProgress(rank.AchievementId, 100.0, success => {
            Debug.Log("Rank " + rank.RankId + " achievement reported: " + success);
        });
    }
}
