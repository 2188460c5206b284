using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's player input: a tap outside DeadZone fires a oneShot weapon at the point it hits.
/// </summary>
public class InputManager : MonoBehaviour
{
    public static InputManager i;
    public ViewObject ammoView;
    public Rect DeadZone;

    List<GunBase> _guns;

    void Awake()
    {
        i = this;
    }

    void Update()
    {
        PlayerController player = GamemodeManager.Player;
        if (!player || player.Weapon.typeShoot != WeaponManager.TypeShoot.oneShot)
            return;
        foreach (Touch touch in Input.touches)
        {
            RaycastHit hit;
            if (touch.phase == TouchPhase.Began && !DeadZone.Contains(touch.position)
                && Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit))
                player.Weapon.Shoot(hit.point, true);
        }
    }

    /// <summary>
    /// From now on the player's shots come from gun n alone; a gun that the tank lacks changes nothing.
    /// </summary>
    public void SelectGun(int n)
    {
        WeaponManager weapon = GamemodeManager.Player.Weapon;
        if (_guns == null)
            _guns = new List<GunBase>(weapon.guns);
        if (n < _guns.Count)
            weapon.guns = new List<GunBase> { _guns[n] };
    }
}
