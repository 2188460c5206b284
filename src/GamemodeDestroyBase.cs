using System.Collections;
using UnityEngine;

/// <summary>
/// Game mode whose goal is the base's turrets; its tanks roll out of the base, then wander.
/// </summary>
public class GamemodeDestroyBase : GamemodeDestroyAll
{
    public float RollOutTime = 2f;

    protected override bool IsTarget(bool isTurret)
    {
        return isTurret;
    }

    public override IEnumerator Run()
    {
        yield return new WaitForSeconds(RollOutTime);
        foreach (ChaseTank tank in Object.FindObjectsOfType<ChaseTank>())
        {
            if (tank._state == ChaseTankState.SpawningFromBase)
                tank._state = ChaseTankState.Wandering;
        }
    }
}
