/// <summary>
/// The level kinds, one for each game mode.
/// </summary>
public enum LevelType
{
    DestroyAll,
    DestroyBase
}
