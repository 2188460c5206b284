/*
 * Drives a two-panel loading curtain. StartClose slides the left and right panels to the centre,
 * and when the left panel's tween ends, OnClosedAnimEnd does the one pending request: reopen the
 * last screen, open a menu Animator through screenManager, or load a scene by name or index. After
 * a menu switch it waits one second, then StartOpen slides the panels apart and OnOpenAnimEnd
 * deactivates them. The pending request is held in _openLast, _openAnim, _sceneName and _sceneId,
 * checked in that order. Only the left tweener carries the end callback, so both panels are
 * expected to finish together.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Закрытие и открытие проихходит влево и вправо, но заметим что анимации независимы,
/// анимация закрывания сама указывает при каком событии в меню игры откроется нужное меню
/// </summary>
public class LoadingUI : MonoBehaviour
{
    public const string ANIM_OPEN_NAME = "LoadingPanelOpen";
    public const string ANIM_CLOSE_NAME = "LoadingPanelClose";
    public bool IsAutoStart = true;
    /// <summary>
    /// Static handle set in Awake; the last instance to wake replaces it, and SelectTankWindow
    /// reaches the curtain through it.
    /// </summary>
    public static LoadingUI instance;
    public ScreenManager screenManager;
    public GameObject leftPanel, rightPanel;
    /// <summary>
    /// An empty name and an id of -1 mean no scene is pending; OnClosedAnimEnd loads a scene only
    /// if one of them differs from these values.
    /// </summary>
    string _sceneName = string.Empty;
    int _sceneId = -1;
    float _percent { get; set; }
    bool showHiddenObj;
    public GameObject hiddenObject;
    Animator _openAnim;///menu to anim
	bool _openLast;
    Animator _animator;
    bool _canMove = false;
    void Awake()
    {
        instance = this;
    }
    public bool ShowHiddenObj
    {
        get
        {
            return showHiddenObj;
        }
        set
        {
            showHiddenObj = value;
        }
    }
    void Start()
    {
        _animator = GetComponent<Animator>();
        // The Animator is switched off because the motion is done by UIMoveTweener; _animator is
        // only used for its transform when reordering siblings.
        _animator.enabled = false;
        if (IsAutoStart)
        {
            // Panels start wherever they sit in the scene and slide outwards, so an auto-start
            // scene opens by uncovering itself.
            StartOpen();
        }
    }
    public void ResetAnim()
    {
        Debug.Log("Reset");
        // Puts both panels back at the centre, covering the screen, and clears the left tween's
        // end callback so a stopped tween cannot fire a stale handler.
        leftPanel.transform.localPosition = Vector2.zero;
        rightPanel.transform.localPosition = Vector2.zero;
        leftPanel.GetComponent<UIMoveTweener>().endMoveDelegate = null;
        leftPanel.GetComponent<UIMoveTweener>().Stop();
        rightPanel.GetComponent<UIMoveTweener>().Stop();

    }
    /// <summary>
    /// May run before Start, as when an inactive panel is shown for it, so the animator is fetched
    /// here if not yet cached.
    /// </summary>
    public void LoadSceneByName(string sceneName)
    {
        if (_animator == null)
        {
            _animator = GetComponent<Animator>();
        }
		if (_animator != null)
		{
			Show();
			// Moving the curtain to last sibling draws it above every other UI element under the
			// same parent.
			_animator.transform.SetAsLastSibling();
			_sceneName = sceneName;
			StartClose();
		}
    }
    public void LoadSceneById(int sceneId)
    {
        // Unlike LoadSceneByName, this uses _animator without fetching it, so Start must already
        // have run.
        Show();
        _animator.transform.SetAsLastSibling();
        _sceneId = sceneId;
        StartClose();
    }
    /// <summary>
    /// Закким будет идти закрытие панелей
    /// </summary>
    public void OpenMenu(Animator anim)
    {
        if (_animator == null)
        {
            _animator = GetComponent<Animator>();
        }
        // While showHiddenObj is on, hiddenObject is hidden for the menu transition and shown
        // again in OnOpenAnimEnd.
        if (showHiddenObj && hiddenObject != null)
        {
            hiddenObject.SetActive(false);
        }
        Show();
        _animator.transform.SetAsLastSibling();
        _openAnim = anim;
        StartClose();
    }
    public void OpenLastMenu()
    {
        Show();
        _animator.transform.SetAsLastSibling();
        _openLast = true;
        StartClose();
    }
    void OnClosedAnimEnd()
    {
        // The handler removes itself first, so each close performs its action only once.
        leftPanel.GetComponent<UIMoveTweener>().endMoveDelegate -= OnClosedAnimEnd;

        //меню если назначено, меню нету, грузим сцену
        if (_openLast)
        {
            _openLast = false;
            screenManager.OpenLast();
            // The one-second pause gives the newly opened screen time before the curtain slides
            // away.
            StartCoroutine(WaitAndPlayAnim(1f, ANIM_OPEN_NAME));
        }
        else if (_openAnim != null)
        {
            screenManager.OpenPanel(_openAnim);
            _openAnim = null;
            StartCoroutine(WaitAndPlayAnim(1f, ANIM_OPEN_NAME));
        }
        else
        {
            // The name is checked before the index; both are tested, not chosen with else.
            if (_sceneName != string.Empty)
            {
                Application.LoadLevel(_sceneName);
            }
            if (_sceneId != -1)
            {
                Application.LoadLevel(_sceneId);
            }
        }
    }
    void OnOpenAnimEnd()
    {
        if (showHiddenObj && hiddenObject != null)
        {
            hiddenObject.SetActive(true);
        }
        leftPanel.GetComponent<UIMoveTweener>().endMoveDelegate = null;
        Hide();
    }
    public void Hide()
    {
        leftPanel.SetActive(false);
        rightPanel.SetActive(false);
    }
    public void Show()
    {
        leftPanel.SetActive(true);
        rightPanel.SetActive(true);
    }
    IEnumerator WaitAndPlayAnim(float sec, string animName)
    {
        yield return new WaitForSeconds(sec);
        StartOpen();
    }
    private void StartOpen()
    {
        // Targets are half the monitor resolution width, with integer division: a width of 1920
        // sends the left panel to x -960 and the right panel to +960.
        leftPanel.GetComponent<UIMoveTweener>().StartMoveToPos(new Vector2(-Screen.currentResolution.width / 2, 0));
		// Setting the delegate to null before += drops any handler left from a previous close, so
		// only OnOpenAnimEnd fires.
		leftPanel.GetComponent<UIMoveTweener> ().endMoveDelegate = null;
        leftPanel.GetComponent<UIMoveTweener>().endMoveDelegate += OnOpenAnimEnd;

        rightPanel.GetComponent<UIMoveTweener>().StartMoveToPos(new Vector2(Screen.currentResolution.width / 2, 0));
    }
    private void StartClose()
    {
        leftPanel.GetComponent<UIMoveTweener>().StartMoveToPos(Vector2.zero);
		leftPanel.GetComponent<UIMoveTweener> ().endMoveDelegate = null;
        leftPanel.GetComponent<UIMoveTweener>().endMoveDelegate += OnClosedAnimEnd;

        rightPanel.GetComponent<UIMoveTweener>().StartMoveToPos(Vector2.zero);
    }

}
