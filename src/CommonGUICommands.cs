using UnityEngine;
using UnityEngine.Events;

public class CommonGUICommands : MonoBehaviour
{
    /// <summary>
    /// Raised once the saved figures are in GameManager; the scene hooks the level map's Init here.
    /// </summary>
    public UnityEvent OnDataLoaded = new UnityEvent();

    public void LoadData()
    {
        GameManager.Moneys = GameManager.SaveData.Moneys;
        if (GameManager.SelectedTank == null)
            GameManager.SelectedTank = PlayerTank_all.Tank(GameManager.SaveData.DefaultTankId).Entity;
        OnDataLoaded.Invoke();
    }
}
