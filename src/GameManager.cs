using System;

/// <summary>
/// The player's figures, shared by every scene: progress, money and the selected tank and level.
/// </summary>
public static class GameManager
{
    public static int progress;
    public static LevelEntity SelectedLevel;
    public static event Action<TankEntity> OnSelectedTankChanged;

    static TankEntity _selectedTank;
    public static TankEntity SelectedTank
    {
        get { return _selectedTank; }
        set
        {
            _selectedTank = value;
            if (OnSelectedTankChanged != null)
                OnSelectedTankChanged(value);
        }
    }

    static int _moneys;
    /// <summary>
    /// Every change is also kept in SaveData, so a reload of the saved figures keeps what was spent.
    /// </summary>
    public static int Moneys
    {
        get { return _moneys; }
        set
        {
            _moneys = value;
            SaveData.Moneys = value;
        }
    }

    public static void SelectTankById(int id)
    {
        SelectedTank = PlayerTank_all.Tank(id).Entity;
    }

    public static class SaveData
    {
        /// <summary>
        /// Number of the last level won, over all zones.
        /// </summary>
        public static int LastLevel;
        public static int Moneys;
        public static int DefaultTankId;

        [Serializable]
        public class Levels
        {
        }
    }
}
