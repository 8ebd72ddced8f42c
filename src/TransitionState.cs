/// <summary>
/// GameController sets this to Init each time it changes the player's state. Init is also the
/// default.
/// </summary>
public enum TransitionState
{
    Init,
    Play
}
