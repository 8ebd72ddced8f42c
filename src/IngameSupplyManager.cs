using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The in-game supply slots; slot i shows how many of supply i + 1 the player owns.
/// </summary>
public class IngameSupplyManager : Singleton<IngameSupplyManager>
{
    public List<UILabel> SupplySlots = new List<UILabel>();

    public void AddSupply(int supplyId)
    {
        SupplySlots[supplyId - 1].text = GlobalController.Instance.PlayerConf.GetOwnedSupplies(supplyId).ToString();
    }
}
