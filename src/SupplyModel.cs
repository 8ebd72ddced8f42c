using System;

/// <summary>
/// A supply the store sells; NameKey is its name in the language file.
/// </summary>
[Serializable]
public class SupplyModel
{
    public int Id;
    public string NameKey;
}
