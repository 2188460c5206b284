/*
 * Draws one tank's card in a selection list from the TankEntity that Setup fetches by id. The card
 * redraws whenever that entity signals a change, and again each time the panel is enabled after
 * setup. Clicking the card selects the tank through GameManager. The lock state compares the
 * entity's first NeedLevel entry with GameManager.progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankPanelDrawer : MonoBehaviour
{
    [HideInInspector]
    public string Name;
    [Header("Display entity")]
    public Text TankName;
    public Image TankImage;
    public Sprite LockedTankSprite;
    public LevelsBelt TankLevel;
    public GameObject Active;
    public GameObject Locked;
    public Text LockedText;
    bool getInfo = false;//Получила ли панелька инфо и создана ли
    bool create = false;
    TankEntity te;

    void OnEnable()
    {
        if (getInfo)
        {
            Draw();
        }
    }

    /// <summary>
    /// Подготовка панельки
    /// </summary>
    /// <param name="Id">Id из playerdata</param>
    public void Setup(int Id)
    {
        Button myButton = GetComponent<Button>();
        // Listeners are cleared first, so repeated Setup calls leave exactly one Select listener.
        myButton.onClick.RemoveAllListeners();
        Name = name;
        te = PlayerTank_all.Tank(Id).Entity;
        // Only the first Setup subscribes Draw, so repeat calls don't add duplicate handlers.
        if (!create)
        {
            te.OnChanged += Draw;
        }
        create = true;
        Draw();
        myButton.onClick.AddListener(() => { Select(); });
        getInfo = true;
    }

    private void Draw()
    {
        if (TankLevel != null)
        {
            TankLevel.SetValue(te.UpgradeStage);
        }
        transform.localScale = Vector3.one;
        Active.SetActive(te == GameManager.SelectedTank);

        if (te.NeedLevel[0] > GameManager.progress)
            Lock();
        else
            Unlock();
    }

    void Lock()
    {
        TankName.enabled = false;
        Locked.SetActive(true);
        // The number shown is the NeedLevel entry for the current stage plus one. For example, an
        // entry of 4 displays as 5.
        LockedText.text = I2.Loc.ScriptLocalization.Get("NeedLevel") + ' ' + (te.NeedLevel[te.UpgradeStage] + 1);
        TankImage.sprite = LockedTankSprite;
    }

    void Unlock()
    {
        TankName.enabled = true;
        Locked.SetActive(true);
        Locked.SetActive(false);
        TankName.text = te.Name;
        TankImage.sprite = te.GetImage();
    }

    void OnDestroy()
    {
        // Removes the handler so the entity no longer calls Draw on this destroyed panel.
        te.OnChanged -= Draw;
    }

    //Выбор данного танка
    void Select()
    {
        GameManager.SelectTankById(te.Id);
    }
}
