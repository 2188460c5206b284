/*
 * Scrolls the level-map camera along x. Each FixedUpdate, getTo turns touch movement into a
 * per-step x offset plus fling momentum from AddForce, and that momentum decays over forceTime.
 * While a target is set, the camera lerps to it instead. Outside the limiterPosX range, twinLimit
 * pulls the camera back, and limitMax beyond that range stops movement. Mouse press and release in
 * Update start and end a drag, and a release without movement selects the LevelDrawlerThreeD under
 * the press.
 */
using UnityEngine;
using Twin;

public class SelectLevelCamera : MonoBehaviour {


    [Header("Camera settings")]
    public Transform camera;
    public Vector3 camPosOffset = new Vector3(0f, 10f, 8f);
    public Vector3 camRotation = new Vector3(45f, 0f, 0f);
    public float speed = 1f;
    public float speedLimit = 20;
    public Vector2 limiterPosX = new Vector2(0f, 200f);


    public float limitMax = 300;
    /// <summary>
    /// With a target, to is a lerp destination; otherwise it is a translation per second. setTarget
    /// copies the camera's y and z into it so the lerp changes only x, and zeroes them so
    /// translation moves only along x.
    /// </summary>
    public Vector3 to = new Vector3(0f, 0f, 0f);

    public Transform target;
    GameObject _objectHit;
    LevelDrawlerThreeD _drawler;
    bool _move;
    float _mouseOldX;
    bool left = true;
    public TwinObject twinLimit;

    float delta;
    public float deltaForce;
    public float force;
    public float forceTime;
    public float addFoceValue;
    public float addForceTime;

    public void OnInputActiv(bool value)
    {
        enabled = value;
        camera.GetComponent<CameraDragable>().enabled = value;
    }
    
    void Awake()
    {
        // Subscribes in Awake, so MainMenuController's own Awake must already have set
        // MainMenuController.i.
        MainMenuController.i.InputActive += OnInputActiv;
    }

    public void setTarget(Transform t)
    {
        if ( t != null )
        {
            to.y = camera.position.y;
            to.z = camera.position.z;
        } else
        {
            to.y = 0;
            to.z = 0;
        }

        target = t;
    }

    // Use this for initialization
    void Start () {
        
    }
    
    /// <summary>
    /// EVENT
    /// </summary>
    public void Init()
    {
        _mouseOldX = Input.mousePosition.x;

        camera.position = camPosOffset;
        camera.localRotation = Quaternion.Euler(camRotation);
    }

	void FixedUpdate () {

        getTo();
        

        if (target != null)
        {
            var posTarget = target.position.x;
            var diff = Mathf.Abs(camera.position.x - posTarget);
            if (diff > 0.1f)
            {
                to.x = posTarget;
                // Lerp moves a fixed fraction of the remaining gap: with speed 1 and a 0.02 step
                // it closes 2% per step, and the target is cleared once within 0.1.
                camera.position = Vector3.Lerp(camera.position, to, speed * Time.fixedDeltaTime);
            }
            else
            {
                setTarget(null);
            }
        }
        else
        {
            // Moves while dragging or while fling time remains, but only inside the outer bound;
            // CheckLimitsPosMax also stops the drag once the camera is past it.
            if ((_move || forceTime > 0) && CheckLimitsPosMax)
            {
                camera.Translate(to * speed * Time.fixedDeltaTime);

                if (!_move)
                {
                    // forceTime only counts down after release; when it reaches zero the fling
                    // force is cleared.
                    forceTime -= Time.fixedDeltaTime;
                    if (forceTime <= 0)
                    {
                        forceTime = 0;
                        force = 0;
                    }
                }
            } else
            if (CheckLimitsPos)
            {
                
                // The spring-back tween is started once per return; Move calls Default to cancel
                // it when a new drag begins.
                if ( !twinLimit.active )
                {
                    twinLimit.Enable(camera.position, new Vector3(left? limiterPosX.x : limiterPosX.y, camera.position.y, camera.position.z));
                }

                camera.position = twinLimit.getPos();
            }
        }
        
    }

    void Update()
    {
        CheckMouseInput();
    }
    void CheckMouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _drawler = null;
            _objectHit = null;
            Move(true);
        }
        if (Input.GetMouseButtonUp(0))
        {
            CheckAndOpenSelectedLevel();
            Move(false);
        }
    }

    void getTo()
    {
        if (Input.touches.Length > 0)
        {
            // delta is finger travel since the previous step, positive when the finger moves left,
            // and 0 when not dragging; only touch input updates it.
            delta = _move ? _mouseOldX - Input.touches[0].position.x : 0;
            _mouseOldX = Input.touches[0].position.x;
        }

        // For example, with deltaForce 5 a delta of 8 calls AddForce(true).
        if ( Mathf.Abs( delta ) > deltaForce )
        {
            AddForce(delta > 0);
        }

        to.x = delta + force;
    }

    void AddForce( bool right )
    {
        // Reversing direction first drops the old force, so a fling never fights the new swipe;
        // each call adds addFoceValue and extends forceTime.
        if ( ( force < 0 && right ) || ( force > 0 && !right ) )
            force = 0;

        if (right)
        {
            force += addFoceValue;
        }
        else
        {
            force -= addFoceValue;
        }

        forceTime += addForceTime;
    }

    bool CheckLimitsPos
    {
        get
        {
            // Besides answering, crossing either limit records the side in left, clears force and
            // resets CameraDragable.
            if (camera.position.x < limiterPosX.x)
            {
                left = true;
                force = 0;
                camera.GetComponent<CameraDragable>().Reset();
                return true;
            }
            if (camera.position.x > limiterPosX.y)
            {
                left = false;
                force = 0;
                camera.GetComponent<CameraDragable>().Reset();
                return true;
            }
            return false;
        }
    }

    bool CheckLimitsPosMax
    {
        get
        {
            // For example, with limits (35, 500) and limitMax 300, movement stops below -265 or
            // above 800.
            if ( camera.position.x < (limiterPosX.x - limitMax) || camera.position.x > (limiterPosX.y + limitMax) )
            {
                _move = false;
                return false;
            }
            return true;
        }
    }

    public void Move(bool value)
    {
        if (value)
        {
            Ray ray = camera.gameObject.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // The pressed object is only recorded when delta is exactly 0, that is, when no swipe
            // is in progress.
            if (Physics.Raycast(ray, out hit) && delta == 0) {

                _objectHit = hit.transform.gameObject;

                _drawler = _objectHit.GetComponent<LevelDrawlerThreeD> ();
            }

        }
        twinLimit.Default();
        _mouseOldX = Input.mousePosition.x;
        _move = value;
    }

    public void AutoMoveToPos(Vector3 targetPos)
    {
        Vector3 pos = camPosOffset;
        pos.x = targetPos.x;
        camera.position = pos;
    }

    void CheckAndOpenSelectedLevel()
    {
        // Selection needs no swipe, a recorded marker, and Select returning true; the camera then
        // jumps to the marker's x.
        if (delta == 0 && _drawler != null && _drawler.Select() )
        {
            AutoMoveToPos(_objectHit.transform.position);
        }

        _drawler = null;
        _objectHit = null;
    }
}
