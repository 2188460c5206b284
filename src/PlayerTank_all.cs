using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's tanks; the object outlives scene loads so upgrades and the selection stay.
/// </summary>
public class PlayerTank_all : MonoBehaviour
{
    static PlayerTank_all _i;
    public PlayerTank_object[] Tanks;

    void Awake()
    {
        _i = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// In unlock order: by the level the first stage needs.
    /// </summary>
    public static PlayerTank_object[] TanksSorted
    {
        get { return _i.Tanks.OrderBy(t => t.Entity.NeedLevel[0]).ToArray(); }
    }

    public static PlayerTank_object Tank(int id)
    {
        return Array.Find(_i.Tanks, t => t.Entity.Id == id);
    }
}
