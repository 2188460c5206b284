/*
 * Holds one tank's per-stage data in parallel arrays of prefabs, images, prices and level
 * requirements, all indexed by UpgradeStage. Upgrade charges GameManager.Moneys for the next stage
 * and advances it, and both it and the Active setter raise OnChanged so that subscribed views
 * redraw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TankEntity
{
	public string Name = "TankName";
	public int Id;

	public GameObject[] Prefabs;
	public Sprite[] Images;

	public int[] Prices;
	public int[] NeedLevel;

	public int UpgradeStage = 0;

	private bool _active = false;
	public bool Active 
	{
		get 
		{
			return _active;
		}
		set 
		{
			_active = value;
			SignalChanges();
		}
	}

	public event Changed OnChanged;

	public delegate void Changed();

	/// <summary>
	/// Улучшить танк, если возможно.
	/// </summary>
	public bool Upgrade()
	{
		bool r = false;
		// The stage rises only while a next prefab exists. Prices is read at UpgradeStage+1, so it
		// needs at least Prefabs.Length entries. For example, three prefabs allow stages 0 to 2.
		if (UpgradeStage < Prefabs.Length - 1)
		{
			// Money is taken before the stage advances. With too little money, nothing changes and
			// false is returned.
			if (GameManager.Moneys >= Prices[UpgradeStage+1])
				GameManager.Moneys -= Prices[UpgradeStage + 1];
			else
			{
				Debug.LogError("Not enought moneys.");
				return false;
			}
			UpgradeStage++;
			SignalChanges();
			r = true;
		}
		else
		{
			Debug.Log ("Max level reached.");
		}
		return r;
	}

	public void SignalChanges()
	{
		if (OnChanged != null)
			OnChanged();
	}

	/// <summary>
	/// Возвращает текущую моедль (со скриптом (префаб))
	/// </summary>
	/// <returns></returns>
    public GameObject GetPrefab()
    {
        // A stage beyond the last prefab logs an error and yields null.
        if (UpgradeStage > Prefabs.Length - 1)
        {
            Debug.LogError("Wrong upgradeStage or prefab missing");
            return null;
        }
        return Prefabs[UpgradeStage];
    }

    /// <summary>
    /// Возвращает картинку текущей модели
    /// </summary>
    /// <returns></returns>
    public Sprite GetImage()
    {
        if (UpgradeStage > Images.Length - 1)
        {
            Debug.LogError("Wrong upgradeStage or image missing");
            return null;
        }
        return Images[UpgradeStage];
    }
}
