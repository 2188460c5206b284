using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's levels by zone. Zone k (1-based) holds levels (k-1)*10+1 onwards; ids are 1-based.
/// </summary>
public class LevelsContainer : MonoBehaviour
{
    [Serializable]
    public class Zone
    {
        public List<LevelEntity> Levels = new List<LevelEntity>();
    }

    public static LevelsContainer I;
    public List<Zone> Zones = new List<Zone>();

    public delegate void ProgressChanged(int zone, int progress);
    public ProgressChanged OnProgressChanged;

    void Awake()
    {
        I = this;
    }

    public static int CountLevelsAll
    {
        get
        {
            int count = 0;
            foreach (Zone zone in I.Zones)
                count += zone.Levels.Count;
            return count;
        }
    }

    public static int getProgress(int zone, int id)
    {
        // Assumes ten levels per zone: zone 2, id 3 gives 13.
        return (zone - 1) * 10 + id;
    }

    public LevelEntity GetLevel(int zone, int id)
    {
        // Both numbers are 1-based, so zone 0 or id 0 indexes -1 and throws.
        return Zones[zone - 1].Levels[id - 1];
    }

    public void SelectLevel(int zone, int id)
    {
        GameManager.SelectedLevel = GetLevel(zone, id);
    }

    public void LoadLevel(int zone, int id)
    {
        SelectLevel(zone, id);
        MainMenuController.i.ShowLoadingUI(GameManager.SelectedLevel.SceneName);
    }
}
