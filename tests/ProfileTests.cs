/*
 * Checks the player profile reached through GameScene.Build().Global.PlayerConf: the first-start
 * defaults, a round trip through SaveState and Engine.Reset, rank lookup and promotion, one entry
 * per id for supplies and upgrades, and clamped, averaged mission progress. Each test builds its
 * scene over the fresh data folder that SceneTest gives it, so no saved state carries over between
 * tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ProfileTests : SceneTest
{
    [Fact]
    public void FirstStartGivesTheStartingProfile()
    {
        var conf = GameScene.Build().Global.PlayerConf;
        Assert.Equal(100, (int)conf.Credits);
        Assert.True(conf.IsHeroUnlocked(1) && conf.IsWeaponUnlocked(1));
        Assert.False(conf.IsHeroUnlocked(2));
        Assert.Equal(1, conf.CurrentRank.RankId);
        Assert.Equal(0, (int)conf.CurrentMissionId);
    }

    [Fact]
    public void SavedProfileComesBackAfterARestart()
    {
        var global = GameScene.Build().Global;
        var conf = global.PlayerConf;
        conf.Credits = 1234;
        conf.BestScore = 99;
        conf.DoubleScore = true;
        conf.UnlockHero(2);
        conf.UnlockWeapon(3);
        conf.SelectedHero = 2;
        conf.GetHeroUpgrade(2);
        conf.GetWeaponUpgrade(3);
        conf.GetSupplyUpgrade(1);
        conf.AddSupply(2, 4);
        conf.UpdateMissionObjectiveProgress(0, MissionObjectiveType.Artifact, 1);
        conf.CurrentMissionId = 1;
        conf.CurrentRank = conf.GetPlayerRank(5);
        // The profile built after the reset is read from the data folder, so it can only show what
        // was saved here.
        global.SaveState();

        Engine.Reset();
        conf = GameScene.Build().Global.PlayerConf;
        Assert.Equal(1234, (int)conf.Credits);
        // BestScore is read back through GetPlayerScore.
        Assert.Equal(99, conf.GetPlayerScore());
        Assert.True(conf.DoubleScore);
        Assert.True(conf.IsHeroUnlocked(2) && conf.IsWeaponUnlocked(3));
        Assert.Equal(2, (int)conf.SelectedHero);
        Assert.Equal(2, conf.HeroesUpgrades.Single().HeroId);
        Assert.Equal(3, conf.WeaponsUpgrades.Single().WeaponId);
        Assert.Equal(1, conf.SupplyUpgrades.Single().SupplyId);
        Assert.Equal(4, conf.GetOwnedSupplies(2));
        Assert.Equal(1f, conf.GetMissionProgressValue(0));
        Assert.Equal(1, (int)conf.CurrentMissionId);
        Assert.Equal(5, conf.CurrentRank.RankBonus);
    }

    [Fact]
    public void RanksFallBackRiseOneAtATimeAndStopAt17()
    {
        var conf = GameScene.Build().Global.PlayerConf;
        // Lookups are clamped to ranks 1 to 17: 20 gives rank 17, and 0 and -3 give rank 1.
        Assert.Equal(17, conf.GetPlayerRank(20).RankId);
        Assert.Equal(1, conf.GetPlayerRank(0).RankId);
        Assert.Equal(1, conf.GetPlayerRank(-3).RankId);

        conf.IncreasePlayerRank();
        Assert.Equal(2, conf.CurrentRank.RankId);
        // Rising to rank 2 reports that rank's achievement at 100, and the new rank survives a
        // reset with no SaveState call.
        Assert.Equal(100.0, Social.Achievements["ACHIEVEMENT_ID_2"]);
        Engine.Reset();
        conf = GameScene.Build().Global.PlayerConf;
        Assert.Equal(2, conf.CurrentRank.RankId);

        conf.CurrentRank = conf.GetPlayerRank(17);
        conf.IncreasePlayerRank();
        Assert.Equal(17, conf.CurrentRank.RankId);
        // At rank 17 IncreasePlayerRank leaves the rank as it is and reports no second
        // achievement.
        Assert.Single(Social.Achievements);
    }

    [Fact]
    public void SuppliesAndUpgradesKeepOneEntryAnId()
    {
        var conf = GameScene.Build().Global.PlayerConf;
        Assert.Equal(0, conf.GetOwnedSupplies(3));
        conf.AddSupply(3, 5);
        conf.AddSupply(3);
        conf.UseSupply(3);
        conf.UseSupply(9);
        // 5 added, 1 more added and 1 used leaves 5; using id 9, which is not owned, adds no
        // entry, so only id 3 is listed.
        Assert.Equal(5, conf.GetOwnedSupplies(3));
        Assert.Single(conf.GetOwnedSupplies());

        var hero = conf.GetHeroUpgrade(2);
        // GetHeroUpgrade creates an entry for a missing id and then returns that same entry.
        // UpdateHeroUpgrade replaces the entry with a matching id and appends any new id, so ids 2
        // and 4 give two entries.
        Assert.Same(hero, conf.GetHeroUpgrade(2));
        var newHero = new HeroUpgrade(2);
        conf.UpdateHeroUpgrade(newHero);
        conf.UpdateHeroUpgrade(new HeroUpgrade(4));
        Assert.Same(newHero, conf.GetHeroUpgrade(2));
        Assert.Equal(2, conf.HeroesUpgrades.Count);

        var weapon = new WeaponUpgrade(1);
        conf.UpdateWeaponUpgrade(weapon);
        conf.UpdateWeaponUpgrade(new WeaponUpgrade(1));
        // Updating with a new object for id 1 replaces the stored one instead of adding a second
        // entry.
        Assert.NotSame(weapon, conf.GetWeaponUpgrade(1));
        Assert.Single(conf.WeaponsUpgrades);

        var supply = conf.GetSupplyUpgrade(2);
        conf.UpdateSupplyUpgrade(new SupplyUpgrade(2));
        Assert.NotSame(supply, conf.GetSupplyUpgrade(2));
        Assert.Single(conf.SupplyUpgrades);
    }

    [Fact]
    public void MissionProgressIsClampedAndAveraged()
    {
        var conf = GameScene.Build().Global.PlayerConf;
        conf.UpdateMissionObjectiveProgress(1, MissionObjectiveType.Artifact, 5);
        // Quantity is clamped to the objective: 5 artifacts stop at 3, and -4 then brings it down
        // to 0.
        Assert.Equal(3, conf.GetMissionObjectiveProgress(1, 1, MissionObjectiveType.Artifact).Quantity);
        conf.UpdateMissionObjectiveProgress(1, MissionObjectiveType.Artifact, -4);
        Assert.Equal(0f, conf.GetMissionProgressValue(1));

        // Mission 2 has two objectives, 5 and 10: 4 of each is 0.8 / 2 + 0.4 / 2.
        conf.UpdateMissionObjectiveProgress(2, MissionObjectiveType.Artifact, 4);
        Assert.Equal(0.6f, conf.GetMissionProgressValue(2), 5);
        // Missions 3 and 7 report full progress with nothing recorded.
        Assert.Equal(1f, conf.GetMissionProgressValue(3));
        Assert.Equal(1f, conf.GetMissionProgressValue(7));
    }
}
