/// <summary>
/// Two values, Idle and Spawning. Idle, as the first member, is the default.
/// </summary>
public enum SpawnerState
{
    Idle,
    Spawning
}
