/// <summary>
/// Serializable set of explosion kinds with fixed integer values.
/// </summary>
[System.Serializable]
public enum ExplosionType
{
    Invader = 0,
    Dud = 1,
    Bomb = 2,
    Bunker = 3,
}
