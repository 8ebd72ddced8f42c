/*
 * Holds a player's lasting progress (credits, scores, reward flags, unlocks, rank, upgrades, owned
 * supplies and mission progress) and writes it key by key through ISerializable, casting obscured
 * fields so the saved data holds plain ints and bools. Lookups for upgrades, missions and mission
 * objectives create a missing entry on first request and append it to the matching list, so
 * callers get an object back. RanksTable is not serialized, so InitRanksTable must run after
 * construction or loading and before GetPlayerRank or IncreasePlayerRank. Creating or replacing a
 * mission entry and raising the rank each call GlobalController's SaveState, so those paths
 * persist at once.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class PlayerConf : ISerializable
{
    /// <summary>
    /// Obscured fields convert to and from plain int and bool; the serialization methods and
    /// GetPlayerScore depend on that to store and return plain values.
    /// </summary>
    public ObscuredInt Credits;
    public ObscuredInt BestScore;
    public ObscuredBool DisableAd;
    public ObscuredBool RatingReward;
    public ObscuredBool FbConnectReward;
    public ObscuredBool FbShareReward;
    public ObscuredBool DoubleCredits;
    public ObscuredBool DoubleScore;
    public ObscuredInt FbScore;
    public ObscuredInt CurrentMissionId;

    /// <summary>
    /// Saved whole by GetObjectData; InitRanksTable sets it to rank 1 only while it is still null,
    /// so a loaded rank survives rebuilding the table.
    /// </summary>
    public PlayerRank CurrentRank {get;set;}


    /// <summary>
    /// Private so that changes go through UnlockHero and UnlockWeapon, which skip ids already
    /// present.
    /// </summary>
    private List<int> UnlockedHeroes;
    private List<int> UnlockedWeapons;

	public ObscuredInt SelectedHero {get;set;}
	public ObscuredInt SelectedWeapon {get;set;}

	/// <summary>
	/// GetObjectData does not write this table, so it is null after loading until InitRanksTable
	/// runs.
	/// </summary>
	public Dictionary<int,PlayerRank> RanksTable {get;set;}
    public List<HeroUpgrade> HeroesUpgrades {get;set;}
    public List<WeaponUpgrade> WeaponsUpgrades {get;set;}
    public List<SupplyUpgrade> SupplyUpgrades {get;set;}
    public List<SupplyOwned>   OwnedSupplies{get;set;}
    
    public List<MissionProgress> MissionsProgress {get;set;}

    /// <summary>
    /// Leaves every list and RanksTable null; a new player needs the Credits constructor instead.
    /// </summary>
    public PlayerConf()
    {}


    /// <summary>
    /// Starting state for a new player: empty upgrade, supply and mission lists, hero 1 and weapon
    /// 1 unlocked and selected, and mission 0 current. BestScore and the flags keep their default
    /// values.
    /// </summary>
    public PlayerConf( ObscuredInt Credits)
    {

        HeroesUpgrades = new List<HeroUpgrade>();
        WeaponsUpgrades = new List<WeaponUpgrade>();
        SupplyUpgrades = new List<SupplyUpgrade>();
        OwnedSupplies = new List<SupplyOwned>();
        MissionsProgress = new List<MissionProgress>();

        UnlockedHeroes = new List<int>();
        UnlockedHeroes.Add(1); //First Hero is always unlocked
        UnlockedWeapons = new List<int>();
        UnlockedWeapons.Add(1); //First Weapon is always unlocked

		SelectedHero   = 1;
		SelectedWeapon = 1;

        CurrentMissionId = 0;
        this.Credits = Credits;
    }

    //Deserialize
    PlayerConf(SerializationInfo info, StreamingContext context)
    {
        // Reads back every key that GetObjectData writes. SerializationInfo.GetValue throws when a
        // key is absent, so a key added here must also exist in saved data or loading fails.
        // Values arrive as plain int and bool and are wrapped into obscured types on assignment.
        Credits = (int)info.GetValue("Credits", typeof(int));
        BestScore = (int)info.GetValue("BestScore", typeof(int));
        DisableAd = (bool)info.GetValue("DisableAd", typeof(bool));
        RatingReward = (bool)info.GetValue("RatingReward", typeof(bool));

        CurrentRank = (PlayerRank)info.GetValue("CurrentRank", typeof(PlayerRank));

        UnlockedHeroes = (List<int>)info.GetValue("UnlockedHeroes", typeof(List<int>));
        UnlockedWeapons = (List<int>)info.GetValue("UnlockedWeapons", typeof(List<int>));

		SelectedHero   = (int) info.GetValue("SelectedHero",  typeof(int));
		SelectedWeapon = (int) info.GetValue("SelectedWeapon",typeof(int));

        HeroesUpgrades = (List<HeroUpgrade>)info.GetValue("HeroesUpgrades", typeof(List<HeroUpgrade>));
        WeaponsUpgrades = (List<WeaponUpgrade>)info.GetValue("WeaponsUpgrades", typeof(List<WeaponUpgrade>));
        SupplyUpgrades = (List<SupplyUpgrade>)info.GetValue("SupplyUpgrades", typeof(List<SupplyUpgrade>));
        OwnedSupplies = (List<SupplyOwned>)info.GetValue("OwnedSupplies", typeof(List<SupplyOwned>));

        FbConnectReward = (bool)info.GetValue("FbConnectReward", typeof(bool));
        FbShareReward = (bool)info.GetValue("FbShareReward", typeof(bool));

        DoubleCredits = (bool)info.GetValue("DoubleCredits", typeof(bool));
        DoubleScore = (bool)info.GetValue("DoubleScore", typeof(bool));

        FbScore = (int)info.GetValue("FbScore", typeof(int));

        CurrentMissionId = (int)info.GetValue("CurrentMissionId", typeof(int));
        MissionsProgress = (List<MissionProgress>)info.GetValue("MissionsProgress", typeof(List<MissionProgress>));

    }



	//Serialize Object
	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		// Key names must match those read by the deserializing constructor. RanksTable is not
		// stored and must be rebuilt after loading.
		info.AddValue("Credits",      (int)Credits);
        info.AddValue("BestScore", (int)BestScore);
        info.AddValue("DisableAd", (bool)DisableAd);
        info.AddValue("RatingReward", (bool)RatingReward);

        info.AddValue("CurrentRank", CurrentRank);

        info.AddValue("UnlockedHeroes", UnlockedHeroes);
        info.AddValue("UnlockedWeapons", UnlockedWeapons);

		info.AddValue("SelectedHero",  (int)SelectedHero);
		info.AddValue("SelectedWeapon",(int)SelectedWeapon);

        info.AddValue("HeroesUpgrades", HeroesUpgrades);
        info.AddValue("WeaponsUpgrades", WeaponsUpgrades);
        info.AddValue("SupplyUpgrades", SupplyUpgrades);
        info.AddValue("OwnedSupplies", OwnedSupplies);

        info.AddValue("FbConnectReward", (bool)FbConnectReward);
        info.AddValue("FbShareReward", (bool)FbShareReward);

        info.AddValue("DoubleCredits", (bool)DoubleCredits);
        info.AddValue("DoubleScore", (bool)DoubleScore);
        info.AddValue("FbScore", (int)FbScore);

        info.AddValue("CurrentMissionId", (int)CurrentMissionId);
        info.AddValue("MissionsProgress", MissionsProgress);

	}

	/// <summary>
	/// Falls back for ids missing from the table: above 17 it returns the top rank, and any other
	/// missing id returns rank 1. For example, id 20 gives rank 17, while id 0 or -3 gives rank 1.
	/// </summary>
	public PlayerRank GetPlayerRank(int id)
	{
		if(RanksTable.ContainsKey(id))
		{
			return RanksTable[id];
		}
        else if(id > 17)
        {
            return RanksTable[ 17];
        }
        else
        {
            return RanksTable[1];
        }

	}

	/// <summary>
	/// Builds the 17 fixed ranks keyed 1 to 17, where the first two constructor arguments equal the
	/// key. It replaces any earlier table with new PlayerRank objects on each call.
	/// </summary>
	public void InitRanksTable()
	{
		RanksTable=new Dictionary<int, PlayerRank> ();
		RanksTable.Add(1,new PlayerRank(1,1,"rnk_1", "achievement_spaceman", "ACHIEVEMENT_ID_1", "http://games.example/ranks/ach1.html"));
		RanksTable.Add(2,new PlayerRank(2,2,"rnk_2","achievement_sergeant", "ACHIEVEMENT_ID_2", "http://games.example/ranks/ach2.html"));
		RanksTable.Add(3,new PlayerRank(3,3,"rnk_3","achievement_staff_sergeant", "ACHIEVEMENT_ID_3", "http://games.example/ranks/ach3.html"));
		RanksTable.Add(4,new PlayerRank(4,4,"rnk_4","achievement_master_sergeant", "ACHIEVEMENT_ID_4", "http://games.example/ranks/ach4.html"));
		RanksTable.Add(5,new PlayerRank(5,5,"rnk_5","achievement_chief_master_sergeant", "ACHIEVEMENT_ID_5", "http://games.example/ranks/ach5.html"));
		RanksTable.Add(6,new PlayerRank(6,6,"rnk_6","achievement_command_chief_master_sergeant", "ACHIEVEMENT_ID_6", "http://games.example/ranks/ach6.html"));
		RanksTable.Add(7,new PlayerRank(7,7,"rnk_7","achievement_second_lieutenant", "ACHIEVEMENT_ID_7", "http://games.example/ranks/ach7.html"));
		RanksTable.Add(8,new PlayerRank(8,8,"rnk_8","achievement_first_lieutenant", "ACHIEVEMENT_ID_8", "http://games.example/ranks/ach8.html"));
		RanksTable.Add(9,new PlayerRank(9,9,"rnk_9","achievement_captain", "ACHIEVEMENT_ID_9", "http://games.example/ranks/ach9.html"));
		RanksTable.Add(10,new PlayerRank(10,10,"rnk_10","achievement_major", "ACHIEVEMENT_ID_10", "http://games.example/ranks/ach10.html"));
		RanksTable.Add(11,new PlayerRank(11,11,"rnk_11","achievement_lieutenant_colonel", "ACHIEVEMENT_ID_11", "http://games.example/ranks/ach11.html"));
		RanksTable.Add(12,new PlayerRank(12,12,"rnk_12","achievement_colonel", "ACHIEVEMENT_ID_12", "http://games.example/ranks/ach12.html"));
		RanksTable.Add(13,new PlayerRank(13,13,"rnk_13","achievement_brigadier_general", "ACHIEVEMENT_ID_13", "http://games.example/ranks/ach13.html"));
		RanksTable.Add(14,new PlayerRank(14,14,"rnk_14","achievement_major_general", "ACHIEVEMENT_ID_14", "http://games.example/ranks/ach14.html"));
		RanksTable.Add(15,new PlayerRank(15,15,"rnk_15","achievement_lieutenant_general", "ACHIEVEMENT_ID_15", "http://games.example/ranks/ach15.html"));
		RanksTable.Add(16,new PlayerRank(16,16,"rnk_16","achievement_general_chief_of_staff", "ACHIEVEMENT_ID_16", "http://games.example/ranks/ach16.html"));
		RanksTable.Add(17,new PlayerRank(17,17,"rnk_17","achievement_general_of_space_force", "ACHIEVEMENT_ID_17", "http://games.example/ranks/ach17.html"));

        // An existing or loaded rank is kept; only a missing one defaults to rank 1.
        if(CurrentRank == null) CurrentRank = RanksTable[1];
      
	}

    /// <summary>
    /// Moves one step up by looking up RankId + 1 in the table and stops at 17, where nothing
    /// happens. Each step unlocks the achievement tied to the new rank and saves state. Needs
    /// CurrentRank and RanksTable set.
    /// </summary>
    public void IncreasePlayerRank()
    {
        if(CurrentRank.RankId < 17)
        {
            CurrentRank = RanksTable[CurrentRank.RankId + 1];

            Singleton<SocialController>.Instance.UnlockAchievement(CurrentRank);

            Singleton<GlobalController>.Instance.SaveState();
        }

    }


	public int GetPlayerScore()
	{
		return this.BestScore;
	}
	
	public bool IsHeroUnlocked(int Id)
	{
		return UnlockedHeroes.Contains(Id);
	}

	public bool IsWeaponUnlocked(int Id)
	{
		return UnlockedWeapons.Contains(Id);
	}
	
	/// <summary>
	/// Adding an id that is already present does nothing.
	/// </summary>
	public void UnlockHero(int Id)
	{
		if(!UnlockedHeroes.Contains(Id))
		{
			UnlockedHeroes.Add(Id);
		}
	}

	public void UnlockWeapon(int Id)
	{
		if(!UnlockedWeapons.Contains(Id))
		{
			UnlockedWeapons.Add(Id);
		}
	}

    /// <summary>
    /// Returns the first entry with this HeroId, or creates, appends and returns a new one.
    /// Repeated calls for the same id therefore return the stored entry instead of adding another.
    /// Nothing is saved here.
    /// </summary>
    public HeroUpgrade GetHeroUpgrade(int heroId)
    {
        for (int i = 0; i < HeroesUpgrades.Count; i++)
        {
            if (HeroesUpgrades[i].HeroId == heroId)
                return HeroesUpgrades[i];
        }

        HeroUpgrade newHero = new HeroUpgrade(heroId);
        HeroesUpgrades.Add(newHero);
        return newHero;
    }

    /// <summary>
    /// Replaces the first entry with the same HeroId, or appends the upgrade when none matches.
    /// </summary>
    public void UpdateHeroUpgrade(HeroUpgrade heroUpgrade)
    {
        for (int i = 0; i < HeroesUpgrades.Count; i++)
        {
            if (HeroesUpgrades[i].HeroId == heroUpgrade.HeroId)
            {
                HeroesUpgrades[i] = heroUpgrade;
                return;
            }
        }

        HeroesUpgrades.Add(heroUpgrade);
    }
    
    /// <summary>
    /// Same lookup-or-create pattern as GetHeroUpgrade, keyed by WeaponId.
    /// </summary>
    public WeaponUpgrade GetWeaponUpgrade(int weaponId)
    {
        for (int i = 0; i < WeaponsUpgrades.Count; i++)
        {
            if (WeaponsUpgrades[i].WeaponId == weaponId)
                return WeaponsUpgrades[i];
        }

        WeaponUpgrade newWeaponUpgrade = new WeaponUpgrade(weaponId);
        WeaponsUpgrades.Add(newWeaponUpgrade);
        return newWeaponUpgrade;
    }

    /// <summary>
    /// Replaces the entry with the same WeaponId, or appends when none matches.
    /// </summary>
    public void UpdateWeaponUpgrade(WeaponUpgrade weaponUpgrade)
    {
        for (int i = 0; i < WeaponsUpgrades.Count; i++)
        {
            if (WeaponsUpgrades[i].WeaponId == weaponUpgrade.WeaponId)
            {
                WeaponsUpgrades[i] = weaponUpgrade;
                return;
            }
        }

        WeaponsUpgrades.Add(weaponUpgrade);
    }
    

    /// <summary>
    /// Same lookup-or-create pattern as GetHeroUpgrade, keyed by SupplyId.
    /// </summary>
    public SupplyUpgrade GetSupplyUpgrade(int supplyId)
    {
        for (int i = 0; i < SupplyUpgrades.Count; i++)
        {
            if (SupplyUpgrades[i].SupplyId == supplyId)
                return SupplyUpgrades[i];
        }

        SupplyUpgrade newSupplyUpgrade = new SupplyUpgrade(supplyId);
        SupplyUpgrades.Add(newSupplyUpgrade);
        return newSupplyUpgrade;
    }


    /// <summary>
    /// Replaces the entry with the same SupplyId, or appends when none matches.
    /// </summary>
    public void UpdateSupplyUpgrade(SupplyUpgrade supplyUpgrade)
    {
        for (int i = 0; i < SupplyUpgrades.Count; i++)
        {
            if (SupplyUpgrades[i].SupplyId == supplyUpgrade.SupplyId)
            {
                SupplyUpgrades[i] = supplyUpgrade;
                return;
            }
        }

        SupplyUpgrades.Add(supplyUpgrade);
    }




    /// <summary>
    /// Quantity of the first matching entry, or 0 when the supply was never added.
    /// </summary>
    public int GetOwnedSupplies(int supplyId)
    {
        for (int i = 0; i < OwnedSupplies.Count; i++)
        {
            if (OwnedSupplies[i].SupplyId == supplyId)
                return OwnedSupplies[i].Quantity;
        }

        return 0;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by callers affect the player's supplies.
    /// </summary>
    public List<SupplyOwned> GetOwnedSupplies()
    {
        return OwnedSupplies;
    }
    
    /// <summary>
    /// Lowers the first matching entry by one in place; an unknown id changes nothing.
    /// </summary>
    public void UseSupply(int supplyId)
    {
        for (int i = 0; i < OwnedSupplies.Count; i++)
        {
            if (OwnedSupplies[i].SupplyId == supplyId)
            {
                OwnedSupplies[i].Quantity -= 1;
                break;
            }
        }
    }

    /// <summary>
    /// Adds count to an existing entry, or creates one holding that quantity. For example, calling
    /// AddSupply(4) twice leaves one entry for supply 4 with quantity 2.
    /// </summary>
    public void AddSupply(int supplyId, int count = 1)
    {
        SupplyOwned sup = null;
        for (int i = 0; i < OwnedSupplies.Count; i++)
        {
            if (OwnedSupplies[i].SupplyId == supplyId)
            {
                OwnedSupplies[i].Quantity += count;
                sup = OwnedSupplies[i];
                break;
            }
        }

        if(sup == null)
        {
            sup = new SupplyOwned(supplyId);
            sup.Quantity = count;
            OwnedSupplies.Add(sup);
        }

    }
    


    /// <summary>
    /// Returns the stored progress, or appends a new entry and saves state right away. Merely
    /// asking about a mission the player has not touched therefore persists an entry.
    /// </summary>
    public MissionProgress GetMissionProgress(int missionId)
    {
        //Missions created just in time
        for (int i = 0; i < MissionsProgress.Count; i++)
        {
            if (MissionsProgress[i].MissionId == missionId)
            {
                return MissionsProgress[i];
                
            }
        }

        MissionProgress newMission = new MissionProgress(missionId);
        MissionsProgress.Add(newMission);
        
        Singleton<GlobalController>.Instance.SaveState();

        return newMission;
    }

    /// <summary>
    /// Replaces the matching entry and saves. If no entry has this id, nothing is stored or saved,
    /// so a new entry must come from GetMissionProgress first.
    /// </summary>
    public void UpdateMissionProgress(MissionProgress mp)
    {

        for (int i = 0; i < MissionsProgress.Count; i++)
        {
            if (MissionsProgress[i].MissionId == mp.MissionId)
            {
                MissionsProgress[i] = mp;
                Singleton<GlobalController>.Instance.SaveState();
                break;
            }
        }
    }

    /// <summary>
    /// Completion from 0 to 1, taken as the mean of each objective's done/target ratio. Mission ids
    /// start at 0, so ids from the number of mission models on count as complete. Missing progress
    /// entries are created and saved along the way.
    /// </summary>
    public float GetMissionProgressValue(int missionId)
    {
        if(missionId >= Singleton<GlobalController>.Instance.DataContainer.MissionModels.Count)
        {
            return 1;
        }

        float progress = 0;

        MissionModel mm = Singleton<GlobalController>.Instance.GetMissionModel(missionId);

        for (int i = 0; i < mm.MissionObjectives.Count; i++)
        {
            //Mission Progress
            ObjectiveProgress op = GetMissionObjectiveProgress(mm.Id, mm.MissionObjectives[i].Id, mm.MissionObjectives[i].MissionObjectiveType);
            // Each objective adds its done/target share divided by the objective count. With two
            // objectives at 5 of 10 and 3 of 3, the result is 0.5/2 + 1/2 = 0.75. The float cast
            // keeps the integer division from truncating.
            progress += (float)op.Quantity / mm.MissionObjectives[i].Quantity / mm.MissionObjectives.Count;
        }

        return progress;
    }

    //Get and create new ObjectiveProgress
    public ObjectiveProgress GetMissionObjectiveProgress(int missionId, int objectiveId, MissionObjectiveType missionObjectiveType)
    {
        // Fetching the mission may itself create and save a mission entry before the objective
        // search starts.
        MissionProgress mp = GetMissionProgress(missionId);
        //Get in two steps because it gets deep
        for (int i = 0; i < mp.ObjectivesProgress.Count; i++)
        {
            if (mp.ObjectivesProgress[i].ObjectiveId == objectiveId)
            {
                return mp.ObjectivesProgress[i];
            }
        }

        // New objectives start at quantity 0; UpdateMissionProgress then writes the mission back
        // and saves.
        ObjectiveProgress newObjective = new ObjectiveProgress(objectiveId, missionObjectiveType, 0);
        mp.ObjectivesProgress.Add(newObjective);

        this.UpdateMissionProgress(mp);

        return newObjective;
    }

    //Get Progress and update it
    public void UpdateMissionObjectiveProgress(int missionId, MissionObjectiveType missionObjectiveType, int quantity)
    {
        // Adds quantity to each objective of this mission with the given type and clamps each
        // result to 0..target. With target 10, current 8 and quantity 5, the result is 10; a
        // negative quantity can lower progress but not below 0.
        MissionModel mm = Singleton<GlobalController>.Instance.GetMissionModel(missionId);

        ObjectiveProgress ObjPro = null;
        //Find in two steps because it's possible that the player hasn't made any progress
        for (int i = 0; i < mm.MissionObjectives.Count; i++)
        {
            if(mm.MissionObjectives[i].MissionObjectiveType == missionObjectiveType)
            {
                ObjPro = GetMissionObjectiveProgress(mm.Id, mm.MissionObjectives[i].Id, missionObjectiveType);
                ObjPro.Quantity += quantity;
                ObjPro.Quantity = Mathf.Clamp(ObjPro.Quantity, 0, mm.MissionObjectives[i].Quantity);
            }
        }

        //Save the progress
        if(ObjPro != null)
        {
            // ObjPro holds the last objective matched in the loop. This method does not call
            // SaveState itself; a save happens here only when a missing entry had to be created.
            MissionProgress mp = GetMissionProgress(missionId);

            for (int i = 0; i < mp.ObjectivesProgress.Count; i++)
            {
                if(mp.ObjectivesProgress[i].ObjectiveId == ObjPro.ObjectiveId)
                {
                    mp.ObjectivesProgress[i] = ObjPro;
                    break;
                }
            }

        }

    }
    



}
