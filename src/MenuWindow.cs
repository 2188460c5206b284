using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A window that opens and closes through its Animator's "Open" parameter.
/// </summary>
public class MenuWindow : MonoBehaviour
{
    public Animator anim;
    public Text moneyText;

    public virtual void Show()
    {
        gameObject.SetActive(true);
        anim.SetBool("Open", true);
    }

    public virtual void Hide()
    {
        anim.SetBool("Open", false);
    }

    /// <summary>
    /// Sent by the animation when the show or hide clip ends: a hidden window goes inactive.
    /// </summary>
    public virtual void OnEndAnimate()
    {
        if (!anim.GetBool("Open"))
            gameObject.SetActive(false);
    }

    public void UpdateMoneyText()
    {
        moneyText.text = GameManager.Moneys.ToString();
    }
}
