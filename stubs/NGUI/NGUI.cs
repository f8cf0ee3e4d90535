// Stand-in for the NGUI user-interface kit: widgets hold the state the scripts read and write;
// as in NGUI, a click, or a change of isChecked, sliderValue or selection (also when set from
// code), sends the control's functionName to its eventReceiver with the new value (a click sends
// true). Nothing is drawn: the host prints the labels.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public float alpha { get => color.a; set => color.a = value; }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget { }

public class UIPanel : MonoBehaviour { }

// Base of the controls that report to a receiver.
public class UIControl : MonoBehaviour
{
    public GameObject eventReceiver;
    public string functionName = "";
    protected void Send(object value)
    {
        if (eventReceiver != null && functionName.Length > 0) eventReceiver.SendMessage(functionName, value);
    }
}

public class UIButtonClick : UIControl
{
    public void Click() => Send(true);
}

public class UIButton : UIButtonClick
{
    public bool isEnabled = true;
}

public class UIButtonKeys : MonoBehaviour
{
    public UIButtonKeys selectOnUp, selectOnDown, selectOnLeft;
}

public class UICheckbox : UIControl
{
    bool check = true;
    public bool isChecked
    {
        get => check;
        set { if (check != value) { check = value; Send(value); } }
    }
}

public class UISlider : UIControl
{
    float val = 1;
    public float sliderValue
    {
        get => val;
        set { value = Mathf.Clamp01(value); if (val != value) { val = value; Send(value); } }
    }
}

public class UIPopupList : UIControl
{
    public List<string> items = new List<string>();
    string sel;
    public string selection
    {
        get => sel;
        set { if (sel != value) { sel = value; Send(value); } }
    }
}

public class UICamera : MonoBehaviour
{
    public static GameObject selectedObject;
}

// Fades every widget on the object and its children to `to` over `duration` seconds.
public class TweenAlpha : MonoBehaviour
{
    public float from, to = 1, duration = 1, elapsed;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tw = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        UIWidget w = go.GetComponentInChildren<UIWidget>();
        tw.from = w != null ? w.alpha : 1;
        tw.to = alpha; tw.duration = duration; tw.elapsed = 0; tw.enabled = true;
        return tw;
    }

    public void Update()
    {
        elapsed += Time.deltaTime;
        float a = Mathf.Lerp(from, to, duration <= 0 ? 1 : elapsed / duration);
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.alpha = a;
        if (elapsed >= duration) enabled = false;
    }
}

// Moves the object's local position to `to` over `duration` seconds.
public class TweenPosition : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1, elapsed;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tw = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
        tw.from = go.transform.localPosition;
        tw.to = pos; tw.duration = duration; tw.elapsed = 0; tw.enabled = true;
        return tw;
    }

    public void Update()
    {
        elapsed += Time.deltaTime;
        transform.localPosition = Vector3.Lerp(from, to, duration <= 0 ? 1 : elapsed / duration);
        if (elapsed >= duration) enabled = false;
    }
}
