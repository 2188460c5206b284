using UnityEngine;

/// <summary>
/// A zone's physical effect, and on a vehicle the effect it is under (none: Friction 1).
/// </summary>
public class EffectZone : MonoBehaviour
{
    public float Friction = 1f;
    public bool OnEffectUse;
    public bool Move;
    public bool UseFriction = true;

    public void Create(EffectZone zone)
    {
        OnEffectUse = zone != null;
        Friction = zone != null ? zone.Friction : 1f;
    }

    public void SetFriction(bool value)
    {
        UseFriction = value;
    }

    public void ExitZone()
    {
        Create(null);
    }
}
