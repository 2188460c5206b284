/*
 * When enabled with a tank already selected, draws that tank and shows the current money;
 * RefreshView does the same for any tank.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopWindow : MonoBehaviour
{
    public SelectedTankDrawer SelectedTankDrawer;
    public Text MoneyText;

    void OnEnable()
    {
        if (GameManager.SelectedTank != null)
            RefreshView(GameManager.SelectedTank);
    }

    public void RefreshView(TankEntity tank)
    {
        SelectedTankDrawer.Draw(tank);
        MoneyText.text = GameManager.Moneys.ToString();
    }
}
