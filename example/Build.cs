// Scene-building helpers of the example host: they make the objects that Unity would load from the
// game's scene and prefab files. UI objects are placed in screen pixels.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
    {
        // SetParent with worldPositionStays false makes the position given next local to the
        // parent; a null parent puts the object at the scene root, where local and world positions
        // match.
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, Vector3 position = default) where T : Component
    {
        // Add makes a fresh object and returns only the new component; the object is reached
        // through its gameObject.
        return Obj(name, parent, position).AddComponent<T>();
    }

    public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float w = 200, float h = 60)
    {
        // The RectTransform is given at creation so the object's transform is a RectTransform,
        // which is what lets the cast below succeed.
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rect = (RectTransform)go.transform;
        rect.SetParent(parent, false);
        // x and y are in the parent's local units, which are pixels under the 1920 by 1080
        // canvases the scenes build; the default size is 200 by 60.
        rect.localPosition = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(w, h);
        return go;
    }

    public static T Ui<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
    {
        return Ui(name, parent, x, y).AddComponent<T>();
    }

    public static Text Txt(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        Text t = Ui<Text>(name, parent, x, y);
        t.text = text;
        return t;
    }

    public static Button Btn(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0)
    {
        Button button = Ui<Button>(name, parent, x, y);
        // The label's text is the button's own name, on a child named after it: Btn("Resume", ...)
        // gets a child "ResumeLabel" that reads "Resume".
        Txt(name + "Label", button.transform, name);
        // A null action leaves the button with no listener; the menu's Play button is built this
        // way.
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    public static Animator Anim(GameObject go, RuntimeAnimatorController controller)
    {
        Animator animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = controller;
        return animator;
    }

    /// <summary>
    /// A window's open and close states; endMessage is sent when either clip ends.
    /// </summary>
    public static RuntimeAnimatorController Window(string endMessage = null)
    {
        return new RuntimeAnimatorController().When("Open", true, "Open", endMessage).When("Open", false, "GenericMenuClose", endMessage);
    }

    public static Sprite Art(string name)
    {
        // Art makes only a named Sprite with no texture; a sprite is told apart by its name.
        return new Sprite { name = name };
    }

    public static MeshRenderer Mesh(string name, Transform parent, params Material[] materials)
    {
        MeshRenderer renderer = Add<MeshRenderer>(name, parent);
        renderer.materials = materials;
        return renderer;
    }

    public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
    {
        // An existing BoxCollider is reused, so a second call on the same object sets the one box
        // again instead of adding another.
        BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The game's loading curtain: two panels that slide over the screen.
    /// </summary>
    public static LoadingUI Loading(Transform canvas, ScreenManager screens)
    {
        // The curtain panels are its children, and each carries its own UIMoveTweener.
        GameObject go = Ui("Loading", canvas);
        go.AddComponent<Animator>();
        LoadingUI loading = go.AddComponent<LoadingUI>();
        loading.screenManager = screens;
        loading.leftPanel = Ui("CurtainLeft", go.transform);
        loading.leftPanel.AddComponent<UIMoveTweener>();
        loading.rightPanel = Ui("CurtainRight", go.transform);
        loading.rightPanel.AddComponent<UIMoveTweener>();
        return loading;
    }

    /// <summary>
    /// The ad services' object; it outlives scene loads, so a later copy removes itself.
    /// </summary>
    public static void AdServices()
    {
        // The ad object has no parent and is placed at the scene root; both managers share it, and
        // AdsManager is handed the AdcashManager directly.
        GameObject go = Obj("Ads");
        Ads.AdcashManager adcash = go.AddComponent<Ads.AdcashManager>();
        adcash.adcashID = "interstitial";
        Ads.AdsManager ads = go.AddComponent<Ads.AdsManager>();
        ads.adcash = adcash;
        ads.unityAdsAndroid = "game";
    }
}
