/*
 * Serializable description of one level, edited in the inspector and read by menu and gameplay
 * code.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class LevelEntity {
	public string Name = "LevelName";
	public string SceneName = "level";
	public Sprite Image;
	public LevelType Type;
	/// <summary>
	/// The reward amounts are stored as ObscuredInt values instead of plain ints.
	/// </summary>
	public ObscuredInt RewardMoney = 0;
	public ObscuredInt RewardTankId = -1;
	public bool Done;
	public int Zone = 1;
	public int idInZone = 1;
	public GameObject Boss;

	public float TimeToRespawn = 1.5f;

	public int countTank = 2;

	public GameObject newEnemy;

	public GameManager.SaveData.Levels Data;
}
