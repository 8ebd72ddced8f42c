using System;

/// <summary>
/// Saved upgrade state of one hero, found in PlayerConf by HeroId.
/// </summary>
[Serializable]
public class HeroUpgrade
{
    public int HeroId;

    public HeroUpgrade(int heroId)
    {
        HeroId = heroId;
    }
}
