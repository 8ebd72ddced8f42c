using System;

/// <summary>
/// Saved upgrade state of one weapon, found in PlayerConf by WeaponId.
/// </summary>
[Serializable]
public class WeaponUpgrade
{
    public int WeaponId;

    public WeaponUpgrade(int weaponId)
    {
        WeaponId = weaponId;
    }
}
