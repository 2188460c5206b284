/*
 * Counts a level's enemy targets and declares the win when the last one dies. IsTarget decides
 * which kills count, and here every one does. GamemodeManager stores the count in
 * DestroyingObjectsCount before any kill.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Game mode whose goal is every enemy; it also counts hits and the player's lost HP.
/// </summary>
public class GamemodeDestroyAll
{
    public int Hits;

    protected virtual bool IsTarget(bool isTurret)
    {
        return true;
    }

    public int CountTargets()
    {
        int count = 0;
        foreach (ChaseTank tank in Object.FindObjectsOfType<ChaseTank>())
        {
            // Only active blue ChaseTanks are found, so the inactive OptionalObject set adds
            // nothing.
            if (tank.SelectedTeam == Team.Blue && IsTarget(tank.I_Turret))
                count++;
        }
        return count;
    }

    public void EnemyKilled(bool isTurret)
    {
        if (!IsTarget(isTurret))
            return;
        GamemodeManager.DestroyingObject++;
        // The kill count rises by one each time, so it equals the total exactly once and Win fires
        // once.
        if (GamemodeManager.DestroyingObject == GamemodeManager.DestroyingObjectsCount)
            ((GamemodeManager)GamemodeManagerBase.Singleton).Win();
    }

    public void AddHit()
    {
        Hits++;
    }

    public void AddLostHp(float damage)
    {
        PlayerController player = GamemodeManager.Player;
        player.Lives -= damage;
        if (player.Lives < 0)
            player.Lives = 0;
    }

    public virtual IEnumerator Run()
    {
        yield break;
    }
}
