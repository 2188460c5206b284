/// <summary>
/// States of a chase tank; the base mode turns SpawningFromBase into Wandering.
/// </summary>
public enum ChaseTankState
{
    Wandering,
    Shooting,
    Chasing,
    SpawningFromBase
}
