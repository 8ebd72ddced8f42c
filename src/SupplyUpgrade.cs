using System;

/// <summary>
/// Saved upgrade state of one supply, found in PlayerConf by SupplyId.
/// </summary>
[Serializable]
public class SupplyUpgrade
{
    public int SupplyId;

    public SupplyUpgrade(int supplyId)
    {
        SupplyId = supplyId;
    }
}
