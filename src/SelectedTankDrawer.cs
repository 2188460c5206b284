/*
 * Fills a tank card with name, image and grade; UpgradeStage is 0-based, so stage 0 shows "1
 * GRADE".
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedTankDrawer : MonoBehaviour {

    public Text TankName;
    public Image TankImage;
    public Text TankLevel;

    public void Draw(TankEntity te)
    {
        TankName.text = te.Name;
        TankImage.sprite = te.GetImage();
        TankLevel.text = (te.UpgradeStage + 1) + " GRADE";
    }
}
