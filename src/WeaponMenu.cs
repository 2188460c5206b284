using UnityEngine;
using UnityEngine.UI;
// Gun menu

public class WeaponMenu : MonoBehaviour
{
    private bool isVisible;
    private Animator anim;
    private Image panel;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        panel = GetComponent<Image>();
        // The panel image stays hidden until Show.
        panel.enabled = false;
    }

    /// <summary>
    /// Открывает панель
    /// </summary>
    public void Show()
    {
        if (isVisible)
            return;

        isVisible = true;
        panel.enabled = true;
        anim.SetTrigger("FadeIn");
    }

    /// <summary>
    /// Скрывает панель
    /// </summary>
    public void Hide()
    {
        if (!isVisible)
            return;

        isVisible = false;
        // Only starts the fade. The Image stays enabled until DisableMenu runs.
        anim.SetTrigger("FadeOut");
    }

    /// <summary>
    /// Отрубает зрение панели
    /// </summary>
    public void DisableMenu()
    {
        panel.enabled = false;
    }

    /// <summary>
    /// Выбор оружие из панелей
    /// </summary>
    /// <param name="gun"></param>
    public void SelectGun(int gun)
    {
        // Picks are ignored while the menu is hidden or fading out.
        if (!isVisible)
            return;

        InputManager.i.SelectGun(gun);
        Hide();
    }
}
