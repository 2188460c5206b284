/*
 * Tank selection screen that is rebuilt each time it is enabled. OnEnable clears the scroll
 * content, and Init lists every tank unlocked by progress, wires the Play button and the selection
 * event, and shows the level's name and type. ValidateTankLevel then swaps a locked selected tank
 * for the default one. OnDisable removes the subscription and the listeners, so the next enable
 * does not add them twice.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SelectTankWindow : MonoBehaviour
{

    public ScrollRectSnap TankSelectionScroll;
    [Header("Tank Selection")]
    public GameObject TankSelectionElementPrefab;
    public SelectedTankItemInfo SelectedTankInfoPanel;

    public Button PlayButton;
    public Text LevelTypeText, LevelText, MoneyText;
    public float TankElementOffset = 10f;
    void Init()
    {
        RefreshMoneyLabel();

        SelectedTankChanged(GameManager.SelectedTank);

        GameManager.OnSelectedTankChanged += SelectedTankChanged;

        PlayButton.onClick.AddListener(() => { LoadLevel(); });
        SetupTanks();

        // Localized "Level" label followed by the selected level's name; the mission type is also
        // looked up as a localization key.
        LevelText.text = string.Format("{0}: {1}", I2.Loc.ScriptLocalization.Get("Level"), GameManager.SelectedLevel.Name);


        string missionTypeText = string.Format("{0} {1}", I2.Loc.ScriptLocalization.Get("TypeMission"), I2.Loc.ScriptLocalization.Get(GameManager.SelectedLevel.Type.ToString()));
        LevelTypeText.text = missionTypeText;


    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void SetSelectedTankInfoPanel()
    {
        // Stats are read from a temporary copy of the prefab for the current upgrade stage, with
        // physics and control switched off, and the copy is destroyed afterwards.
        GameObject tankCopy = Instantiate(GameManager.SelectedTank.Prefabs[GameManager.SelectedTank.UpgradeStage]);
        tankCopy.GetComponent<Rigidbody>().isKinematic = true;
        tankCopy.GetComponent<PlayerController>().enabled = false;
        WeaponManager wpManager = tankCopy.GetComponentInChildren<WeaponManager>();
        // Gun stats are computed on demand when not yet initialized.
        if (!wpManager.StateGuns.Init)
        {
            wpManager.GetStateGuns();
        }
        WeaponManager.TypeShoot shootType = wpManager.typeShoot;
        WeaponManager.Stats state = wpManager.StateGuns;
        Vehicle vehicle = tankCopy.GetComponent<Vehicle>();
        SelectedTankInfoPanel.SetGunTypeData(shootType, state.isRicochet, state.isShards);
        SelectedTankInfoPanel.SetTankParams(vehicle.Lives,
            state.damage,
            vehicle.speed,
            wpManager.AmmoMax,
            state.speed
            );

        Destroy(tankCopy);
    }
    void SetupTanks()
    {
        float lastX = 0;
        List<TankEntity> tanksList = new List<TankEntity>();
        PlayerTank_object[] tanksSorted = PlayerTank_all.TanksSorted;
        for (int i = 0; i < tanksSorted.Length; i++)
        {
            var t = tanksSorted[i].Entity;
            // NeedLevel[0] is the unlock threshold, compared against progress.
            if (t.NeedLevel[0] <= GameManager.progress)
            {
                tanksList.Add(t);
            }
        }
        for (int i = 0; i < tanksList.Count; i++)
        {

            var te = tanksList[i];
            var go = Instantiate(TankSelectionElementPrefab, TankSelectionScroll.panel.transform.position, TankSelectionScroll.panel.transform.rotation);
            var rect = go.GetComponent<RectTransform>();

            rect.SetParent(TankSelectionScroll.panel);
            // Spacing comes from the first element's width: a width of 200 and an offset of 10
            // place elements at x 0, 210 and 420.
            if (lastX == 0)
                lastX = rect.rect.width;
            rect.anchoredPosition = new Vector2(i * (lastX + TankElementOffset), 0);

            go.GetComponent<TankPanelDrawer>().Setup(te.Id);
        }
    }

    public void SelectedTankChanged(TankEntity te)
    {
        // Only the Active flag is moved here; this window does not watch OnChanged.
        if (subscribedTo != null)
        {
            // Setting unselected
            subscribedTo.Active = false;
        }

        // Active
        te.Active = true;

        subscribedTo = te;

        SetSelectedTankInfoPanel();
    }

    void ValidateTankLevel()
    {
        if (GameManager.SelectedTank.NeedLevel[0] > GameManager.progress)
        {
            GameManager.SelectedTank = PlayerTank_all.Tank(GameManager.SaveData.DefaultTankId).Entity;
        }
    }
    void OnDestroy()
    {
    }

    #region TESTScroll
    void RemoveAllElements()
    {
        // Clears the snap list and destroys every child of the scroll panel before Init adds new
        // elements.
        if (TankSelectionScroll.items.Count > 0)
            TankSelectionScroll.items.Clear();
        RectTransform panel = TankSelectionScroll.panel;
        foreach (RectTransform item in panel.transform)
        {
            Destroy(item.gameObject);
        }
    }
    #endregion
    void OnEnable()
    {
        RemoveAllElements();
        Init();
        ValidateTankLevel();
    }
    void OnDisable()
    {
        GameManager.OnSelectedTankChanged -= SelectedTankChanged;
        PlayButton.onClick.RemoveAllListeners();
    }

    TankEntity subscribedTo;
    void LoadLevel()
    {
        // Loads the selected level's scene through the shared curtain.
        LoadingUI.instance.LoadSceneByName(GameManager.SelectedLevel.SceneName);
    }
    public void RefreshMoneyLabel()
    {
        MoneyText.text = GameManager.Moneys.ToString();
    }
}
