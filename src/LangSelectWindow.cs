using UnityEngine;

/// <summary>
/// Language choice shown at the first start; closing it gives the map its input back.
/// </summary>
public class LangSelectWindow : MonoBehaviour
{
    public void SelectLanguage(string lang)
    {
        PlayerPrefs.SetString("Lang", lang);
        I2.Loc.LocalizationManager.CurrentLanguage = lang;
        gameObject.SetActive(false);
        if (MainMenuController.i.InputActive != null)
            MainMenuController.i.InputActive(true);
    }
}
