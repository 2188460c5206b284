using UnityEngine;

/// <summary>
/// One gun: fires Speed shots a second at most and damages what its shot hits.
/// </summary>
public class GunBase : MonoBehaviour
{
    public float Damage = 1f;
    public float Speed = 1f;
    public bool IsRicochet;
    public bool IsShards;
    public float Knockback = 1f;

    float _lastShot = float.NegativeInfinity;

    public bool Shoot(Vector3 to, bool use, WeaponManager weaponManager)
    {
        if (Time.time < _lastShot + 1f / Speed)
            return false;
        _lastShot = Time.time;
        weaponManager.TrunkEffect();
        RaycastHit hit;
        if (Physics.Raycast(transform.position, to - transform.position, out hit, Mathf.Infinity))
        {
            IKillable target = hit.collider.GetComponentInParent<IKillable>();
            if (target != null)
                target.Damage(Damage, hit.point, Knockback);
        }
        return true;
    }
}
