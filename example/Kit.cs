using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Helpers that make the objects a scene would hold, for Screens and Levels. Each object is made
/// as a scene file would leave it: named, parented, with its components and blank placeholder art.
/// </summary>
public static class Kit {

    /// <summary>A world-space object at a local position under parent (or at the root).</summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
        GameObject go = new GameObject(name);
        if(parent != null) {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A UI object with a RectTransform at a screen position (the canvas sits at the origin).</summary>
    public static GameObject UI(string name, GameObject parent, float x = 0, float y = 0) {
        GameObject go = new GameObject(name);
        RectTransform rect = go.GetComponent<RectTransform>();
        if(rect == null) {
            rect = go.AddComponent<RectTransform>();
        }
        if(parent != null) {
            go.transform.SetParent(parent.transform, false);
        }
        rect.anchoredPosition = new Vector2(x, y);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static Text Label(string name, GameObject parent, string text) {
        Text label = UI(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>Image + Button, with a child Text that shows the label (the name when none is given).</summary>
    public static Button Button(string name, GameObject parent, UnityAction onClick, string label = null) {
        GameObject go = UI(name, parent);
        Image image = go.AddComponent<Image>();
        image.sprite = Sprite(name);
        Button button = go.AddComponent<Button>();
        button.image = image;
        if(onClick != null) {
            button.onClick.AddListener(onClick);
        }
        Label("Text", go, label ?? name);
        return button;
    }

    public static Toggle Toggle(string name, GameObject parent, UnityAction onChange, ToggleGroup group = null, bool isOn = false) {
        GameObject go = UI(name, parent);
        go.AddComponent<Image>().sprite = Sprite(name);
        Toggle toggle = go.AddComponent<Toggle>();
        toggle.isOn = isOn;
        if(group != null) {
            toggle.group = group;
        }
        if(onChange != null) {
            toggle.onValueChanged.AddListener(delegate(bool value) { onChange(); });
        }
        Label("Label", go, name);
        return toggle;
    }

    /// <summary>An Animator with these states; the first is the entry state.</summary>
    public static Animator Animator(GameObject go, params string[] states) {
        Animator animator = go.AddComponent<Animator>();
        foreach(string state in states) {
            animator.AddState(state);
        }
        return animator;
    }

    /// <summary>An AnimationManager whose bool moves its animator from offState to onState and back.</summary>
    public static AnimationManager BoolAnimation(GameObject go, string boolName, string offState, string onState) {
        AnimationManager manager = go.AddComponent<AnimationManager>();
        manager.focusBoolName = boolName;
        manager.animator = Animator(go, offState, onState);
        manager.animator.AddTransition(offState, onState, boolName, true);
        manager.animator.AddTransition(onState, offState, boolName, false);
        return manager;
    }

    public static GameObject Canvas() {
        return UI("Canvas", null);
    }

    public static EventSystem EventSystem() {
        return new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    public static Camera MainCamera(float x, float y, float z) {
        GameObject go = Obj("Main Camera", null, x, y, z);
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        go.AddComponent<AudioListener>();
        go.transform.LookAt(Vector3.zero);
        return camera;
    }

    public static Sprite Sprite(string name) {
        return Resources.Load<Sprite>(name);
    }

    public static AudioClip Clip(string name) {
        return Resources.Load<AudioClip>(name);
    }

    /// <summary>
    /// The inactive full-screen "FadePanel": FadeOutAnimator with an Animator that goes
    /// "Idle" -> "FadingOut" (bool StartFade) -> "FadedOutAnimation" (after 1 s).
    /// </summary>
    public static GameObject FadePanel(GameObject canvas) {
        GameObject go = UI("FadePanel", canvas);
        go.AddComponent<Image>().sprite = Sprite("FadePanel");
        FadeOutAnimator fade = go.AddComponent<FadeOutAnimator>();
        fade.animator = Animator(go, "Idle", "FadingOut", "FadedOutAnimation");
        fade.animator.AddTransition("Idle", "FadingOut", "StartFade", true);
        fade.animator.AddTransition("FadingOut", "FadedOutAnimation", null, true, 1f);
        go.SetActive(false);
        return go;
    }
}
