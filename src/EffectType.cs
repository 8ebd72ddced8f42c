/// <summary>
/// Effects in force during a run, listed in GameController.GamePlayEffects.
/// </summary>
public enum EffectType
{
    Rage,
    SpeedUp
}
