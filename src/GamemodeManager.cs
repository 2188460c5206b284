using UnityEngine;

/// <summary>
/// Starts a level: spawns the selected tank as the player and runs the game mode of the level's type.
/// </summary>
public class GamemodeManager : GamemodeManagerBase
{
    public static GamemodeDestroyAll CurrentGamemode;
    public static PlayerController Player;
    public static float PlayersLifeMax;
    public static int DestroyingObjectsCount;
    public static int DestroyingObject;

    public Transform PlayerSpawn;
    public WinMenu WinMenu;

    protected override void Awake()
    {
        base.Awake();
        LevelType type = GameManager.SelectedLevel.Type;
        CurrentGamemode = type == LevelType.DestroyBase ? new GamemodeDestroyBase() : new GamemodeDestroyAll();
        foreach (OptionalObject optional in FindObjectsOfType<OptionalObject>())
            optional.gameObject.SetActive(optional.Type == type);

        GameObject go = Instantiate(GameManager.SelectedTank.GetPrefab(), PlayerSpawn.position, PlayerSpawn.rotation);
        Player = go.GetComponent<PlayerController>();
        // Set after the tank's Awake, so its WeaponManager.Start builds the ammo view.
        Player.Weapon.isPlayer = true;
        PlayersLifeMax = Player.Lives;
        DestroyingObject = 0;
        DestroyingObjectsCount = CurrentGamemode.CountTargets();
    }

    void Start()
    {
        StartCoroutine(CurrentGamemode.Run());
    }

    public GamemodeDestroyAll GetCurrentGamemode()
    {
        return CurrentGamemode;
    }

    /// <summary>
    /// The mode's goal is met: the progress reaches this level and the victory screen shows.
    /// </summary>
    public void Win()
    {
        LevelEntity level = GameManager.SelectedLevel;
        int number = LevelsContainer.getProgress(level.Zone, level.idInZone);
        if (GameManager.progress < number)
            GameManager.progress = number;
        GameManager.SaveData.LastLevel = number;
        if (LevelsContainer.I.OnProgressChanged != null)
            LevelsContainer.I.OnProgressChanged(level.Zone, GameManager.progress);
        WinMenu.Show();
    }
}
