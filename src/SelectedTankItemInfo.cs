/*
 * Stat panel filled by SelectTankWindow. SetGunTypeData picks the shot-type icon and greys out the
 * ricochet and shard icons the gun lacks. SetTankParams writes hp, damage, speed, fire rate and
 * ammo into their widgets.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedTankItemInfo : MonoBehaviour
{

    public ViewObject hpView;
    public Slider damageSlider;
    public Slider speedSlider;
    public Slider fireRateSlider;
    public Text roundsText;
    public Image ricochetImg, shardImg;
    [Header("TypeShoot")]
    public Image typeShootImg;
    public Sprite multiShoot, oneShoot;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SetGunTypeData(WeaponManager.TypeShoot shootType, bool isRicochet, bool isShards)
    {
        switch (shootType)
        {
            case WeaponManager.TypeShoot.multiShot:
                typeShootImg.sprite = multiShoot;
                break;
            case WeaponManager.TypeShoot.oneShot:
                typeShootImg.sprite = oneShoot;
                break;
            // Other shot types keep the previous sprite.
            default: break;
        }
        // White marks a feature the gun has, and grey one it lacks.
        ricochetImg.color = (isRicochet) ? Color.white : Color.grey;
        shardImg.color = (isShards) ? Color.white : Color.grey;
    }

    public void SetTankParams(float hp,
        float damage,
        float speed,
        int maxAmmo,
        float fireRate
        )
    {
        // The same hp value is passed to both Init and Set.
        hpView.Init(hp);
        hpView.Set(hp);
        // Raw values are written straight to the sliders, so the min and max set on each slider
        // define the scale.
        damageSlider.value = damage;
        speedSlider.value = speed;
        fireRateSlider.value = fireRate;
        roundsText.text = maxAmmo.ToString();
    }
}
