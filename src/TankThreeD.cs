using UnityEngine;

/// <summary>
/// Shows a tank's model with its own camera.
/// </summary>
public class TankThreeD : MonoBehaviour
{
    public Camera Camera;
    public Transform Place;

    GameObject _model;

    public void Init(TankEntity tank)
    {
        if (_model)
            Destroy(_model);
        _model = Instantiate(tank.GetPrefab(), Place.position, Place.rotation);
        _model.transform.SetParent(Place);
        Camera.enabled = true;
    }

    public void DisableCamera()
    {
        Camera.enabled = false;
    }
}
