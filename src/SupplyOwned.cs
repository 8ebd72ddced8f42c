using System;

/// <summary>
/// How many of one supply the player owns.
/// </summary>
[Serializable]
public class SupplyOwned
{
    public int SupplyId;
    public int Quantity;

    public SupplyOwned(int supplyId)
    {
        SupplyId = supplyId;
    }
}
