// Stand-in for the NGUI user interface library: widgets keep their values, sliders snap and call their
// onChange delegates, grids lay out their children, listeners take the player's taps. Not NGUI itself.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100, height = 100, depth;
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UIBasicSprite : UIWidget { public float fillAmount = 1; }
public class UISprite : UIBasicSprite { public string spriteName = ""; }
public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Shader shader;
}
public class UILabel : UIWidget { public string text = ""; }

public class UIPanel : MonoBehaviour { public float alpha = 1; }

/// <summary>A delegate NGUI keeps by target and method name; two with the same pair are equal.</summary>
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }
    public void Execute()
    {
        var m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try { m.Invoke(target, null); } catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
    }
    public static void Execute(List<EventDelegate> list) { foreach (var d in list.ToArray()) if (d.target != null) d.Execute(); }
    public override bool Equals(object o) { return o is EventDelegate d && d.target == target && d.methodName == methodName; }
    public override int GetHashCode() { return methodName.GetHashCode(); }
}

/// <summary>Value 0..1, snapped to numberOfSteps; a change runs onChange with current set to this bar.</summary>
public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;
    [SerializeField] float mValue = 1;
    [SerializeField] int mSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public Transform thumb;

    public int numberOfSteps { set { mSteps = value; this.value = mValue; } }
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mSteps > 1) v = Mathf.RoundToInt(v * (mSteps - 1)) / (float)(mSteps - 1);
            if (v == mValue) return;
            mValue = v;
            var w = GetComponent<UIWidget>();
            if (thumb != null && w != null) thumb.localPosition = new Vector3((v - 0.5f) * w.width, thumb.localPosition.y, 0);
            Start();
        }
    }
    /// <summary>Runs onChange with this bar as current, as at start, so the labels show the value.</summary>
    protected void Start()
    {
        var before = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = before;
    }
}
public class UISlider : UIProgressBar { }

public class UIToggle : MonoBehaviour
{
    public bool value;
    void OnClick() { if (enabled) value = !value; }
}

/// <summary>Lays out its active children by cellWidth (Horizontal) or cellHeight (Vertical, top down).</summary>
public class UIGrid : MonoBehaviour
{
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public enum Arrangement { Horizontal, Vertical }
    public Sorting sorting;
    public Arrangement arrangement;
    public float cellWidth = 200, cellHeight = 200;
    public bool repositionNow;

    void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

    public void Reposition()
    {
        var list = transform.children.Where(t => t.gameObject.activeSelf && !t.gameObject.destroyed).ToList();
        if (sorting == Sorting.Vertical) list = list.OrderByDescending(t => t.localPosition.y).ToList();
        for (int i = 0; i < list.Count; i++)
            list[i].localPosition = arrangement == Arrangement.Horizontal ? new Vector3(i * cellWidth, 0, 0) : new Vector3(0, -i * cellHeight, 0);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public VoidDelegate onClick, onDragOver;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go) { return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>(); }
    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool pressed) { if (onPress != null) onPress(gameObject, pressed); }
    void OnDragOver() { if (onDragOver != null) onDragOver(gameObject); }
}

/// <summary>A picture that the pointer can carry; dropped, it asks its grid to lay the items out anew.</summary>
public class UIDragDropItem : MonoBehaviour
{
    void OnDragDropRelease(Vector3 world)
    {
        transform.position = world;
        var grid = transform.parent == null ? null : transform.parent.GetComponent<UIGrid>();
        if (grid != null) grid.Reposition();
    }
}

public class UITweener : MonoBehaviour { public float duration = 1; }
public class TweenPosition : UITweener { public Vector3 from; }

/// <summary>While enabled it runs its widget's alpha from `from` to `to` and back.</summary>
public class TweenAlpha : UITweener
{
    public float from = 0, to = 1;
    float t;
    void Update()
    {
        var w = GetComponent<UIWidget>();
        if (w == null || duration <= 0) return;
        t += Time.deltaTime;
        float k = t / duration % 2;
        w.alpha = from + (to - from) * (k > 1 ? 2 - k : k);
    }
}

public class TypewriterEffect : MonoBehaviour { }
