using System;

/// <summary>
/// One rank of the ranks table; RankBonus multiplies the points earned while walking.
/// </summary>
[Serializable]
public class PlayerRank
{
    public int RankId;
    public int RankBonus;
    public string NameKey;
    public string AchievementName;
    public string AchievementId;
    public string Url;

    public PlayerRank(int rankId, int rankBonus, string nameKey, string achievementName, string achievementId, string url)
    {
        RankId = rankId;
        RankBonus = rankBonus;
        NameKey = nameKey;
        AchievementName = achievementName;
        AchievementId = achievementId;
        Url = url;
    }
}
