using System;
using System.Collections.Generic;

/// <summary>
/// The game's data, read from Resources/Data.json.
/// </summary>
[Serializable]
public class DataContainer
{
    public List<SupplyModel> SupplyModels;
    public List<MissionModel> MissionModels;
}
