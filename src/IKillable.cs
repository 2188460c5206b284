/*
 * Damage, optionally with hit point and knockback, and killing of a target.
 */
using UnityEngine;

public interface IKillable
{
    void Damage(float damage);
    void Damage(float damage, Vector3 position, float knockback);
    void Kill();
}
