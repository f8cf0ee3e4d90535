// Helpers that build scene objects in code, in place of the engine's scene files: objects with
// their names, components and inspector values; art and sound are blank placeholders.
using System;
using UnityEngine;

public static class Build
{
    public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static Texture2D Tex(string name, int w = 512, int h = 512) => new Texture2D(w, h) { name = name };

    public static Texture2D[] Texs(string name, int n)
    {
        var t = new Texture2D[n];
        for (int i = 0; i < n; i++) t[i] = Tex(name + i);
        return t;
    }

    public static AudioClip Clip(string name) => new AudioClip { name = name };

    // A source given its clip here loops from the start, as a scene's play-on-awake sound does.
    public static AudioSource Sound(GameObject go, float volume = 1, string clip = null) =>
        Add<AudioSource>(go, a => { a.volume = volume; a.clip = clip == null ? null : Clip(clip); a.loop = clip != null; if (a.loop) a.Play(); });

    // A camera's image effects, medium and high, for CameraFX to switch by the effects option.
    public static CameraFX Effects(GameObject cam) =>
        Add<CameraFX>(cam, c => { c.mediumFX = new Behaviour[] { Add<Bloom>(cam) }; c.highFX = new Behaviour[] { Add<SunShafts>(cam) }; });

    public static Animation Anim(GameObject go, params string[] states)
    {
        Animation a = Add<Animation>(go);
        foreach (string s in states) a.AddClip(new AnimationClip { name = s, length = 2 }, s);
        return a;
    }

    public static Renderer Ren(GameObject go, int materials = 1)
    {
        Renderer r = Add<Renderer>(go);
        r.sharedMaterials = new Material[materials];
        for (int i = 0; i < materials; i++) r.sharedMaterials[i] = new Material { name = go.name + i };
        return r;
    }

    public static BoxCollider Box(string name, Transform parent, Vector3 min, Vector3 max, string material = null)
    {
        GameObject go = Go(name, parent);
        go.transform.position = (min + max) * 0.5f;
        return Add<BoxCollider>(go, b =>
        {
            b.size = max - min;
            if (material != null) b.sharedMaterial = new PhysicMaterial(material);
        });
    }

    public static UILabel Label(string name, Transform parent, string text = "") => Add<UILabel>(Go(name, parent), l => l.text = text);

    public static T Control<T>(string name, Transform parent, GameObject receiver, string function) where T : UIControl =>
        Add<T>(Go(name, parent), c => { c.eventReceiver = receiver; c.functionName = function; });

    // A button with its caption in a child Label.
    public static UIButton Button(string name, Transform parent, GameObject receiver, string function)
    {
        UIButton b = Control<UIButton>(name, parent, receiver, function);
        Label("Label", b.transform, name);
        return b;
    }

    public static UISlider Slider(string name, Transform parent, GameObject receiver, string function) =>
        Control<UISlider>(name, parent, receiver, function);

    // An options slider with the label that shows its value.
    public static (UISlider, UILabel) Option(string name, Transform parent, GameObject receiver, string function) =>
        (Slider(name, parent, receiver, function), Label(name + "Label", parent));

    public static UICheckbox Check(string name, Transform parent, GameObject receiver, string function) =>
        Control<UICheckbox>(name, parent, receiver, function);

    public static UIPopupList Popup(string name, Transform parent, GameObject receiver, string function) =>
        Control<UIPopupList>(name, parent, receiver, function);

    public static UIButtonKeys Keys(Component c) => Add<UIButtonKeys>(c.gameObject);

    public static UIPanel Panel(string name, Transform parent) => Add<UIPanel>(Go(name, parent));

    public static GUISkin Skin() => new GUISkin { name = "Skin" };
}
