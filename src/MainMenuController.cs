/*
 * Main menu root, reached through the static field i. On Start it shows the language window when
 * no "Lang" preference is saved, or always while debug is true, and then raises
 * InputActive(false). It also tracks the selected tank: the current TankEntity is marked Active
 * and its OnChanged event is watched, and that subscription moves on each
 * GameManager.OnSelectedTankChanged and is dropped in OnDestroy.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    public static MainMenuController i;

    public Animator SelectTankWindow;
    public GameObject loadingPanel;
    public GameObject LangSelectWindow;
    
    public delegate void InputActiveDelegate(bool active);
    /// <summary>
    /// SelectLevelCamera subscribes to this in its Awake, which runs before this Start, so it is
    /// told to disable dragging when the language window opens.
    /// </summary>
    public InputActiveDelegate InputActive;
    public ScreenManager ScreenManager;
    public ShopWindow ShoppingWindow;
    public bool debug = true;
    void Awake()
    {
        i = this;
    }

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetString("Lang") == string.Empty || debug)
        {
            LangSelectWindow.SetActive(true);
            if (InputActive != null)
                InputActive(false);
        }

        FindObjectOfType<CommonGUICommands>().LoadData();
        // Called once directly so the current tank is marked Active before any change event
        // arrives.
        SelectedTankChanged(GameManager.SelectedTank);
        GameManager.OnSelectedTankChanged += SelectedTankChanged;
    }

    public void OnSelectPressed()
    {
    }

    public void OnUpgradePressed()
    {
        GameManager.SelectedTank.Upgrade();
        ShoppingWindow.RefreshView(GameManager.SelectedTank);
        

    }

    TankEntity subscribedTo;
    public void SelectedTankChanged(TankEntity te)
    {
        // The previous tank is unsubscribed and deactivated, so only the latest selection stays
        // Active and watched.
        if (subscribedTo != null)
        {
            subscribedTo.OnChanged -= SelectedTankDataChanged;

            // Setting unselected
            subscribedTo.Active = false;
        }

        te.OnChanged += SelectedTankDataChanged;

        // Active
        te.Active = true;

        subscribedTo = te;
    }

    public void SelectedTankDataChanged()
    {
    }

    void OnDestroy()
    {
        GameManager.OnSelectedTankChanged -= SelectedTankChanged;

        if (subscribedTo != null )
        {
            subscribedTo.OnChanged -= SelectedTankDataChanged;
        }
    }

    public void ShowLoadingUI(string sceneName)
    {
        loadingPanel.SetActive(true);
        // The panel is activated first; LoadSceneByName fetches its Animator itself, because Start
        // may not have run yet.
        loadingPanel.GetComponent<LoadingUI>().LoadSceneByName(sceneName);
    }

    public void HideLoadingUI()
    {
        loadingPanel.SetActive(false);
    }
}
