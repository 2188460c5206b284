/// <summary>
/// Anything that can be brought back through one Respawn call.
/// </summary>
public interface IRespawnable
{
    void Respawn();
}
