// Small working replacement for the NGUI widget kit: the widgets, the slider, the tweens and the
// event trigger that the scripts call. Tweens really move their value from `from` to `to` over
// `duration` in the frame loop; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get => color.a;
        set => color.a = value;
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public float fillAmount = 1f;
}

public class UISprite : UIWidget { }

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    public string text = string.Empty;
    public FontStyle fontStyle;
    public Effect effectStyle;
    public int fontSize = 20;
}

public class UISlider : MonoBehaviour
{
    float current = 1f;

    /// <summary>Run when the value changes.</summary>
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get => current;
        set
        {
            if (current == value) return;
            current = value;
            foreach (var d in onChange) d.Execute();
        }
    }

    /// <summary>Redraws the slider after its value was set from code; there is nothing to draw here.</summary>
    public void ForceUpdate() { }
}

public class EventDelegate
{
    readonly MonoBehaviour target;
    readonly string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool Execute()
    {
        if (!target) return false;
        Engine.Call(target, methodName);
        return true;
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

/// <summary>
/// Moves a factor from 0 to 1 (forward) or 1 to 0 (reverse) over duration seconds while enabled,
/// samples it into the target value, and disables itself at the end (PingPong turns back instead).
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    /// <summary>Once stops at the end; PingPong turns back at each end until disabled (a blink).</summary>
    public enum Style { Once, PingPong }

    public Style style;
    public float duration = 1f;
    public float tweenFactor;
    float direction = 1f;

    void Update()
    {
        tweenFactor += duration > 0f ? direction * Time.deltaTime / duration : direction;
        bool done = tweenFactor >= 1f || tweenFactor <= 0f;
        tweenFactor = Mathf.Clamp01(tweenFactor);
        OnUpdate(tweenFactor);
        if (done && style == Style.PingPong) direction = -direction;
        else if (done) enabled = false;
    }

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);

    public void ResetToBeginning()
    {
        tweenFactor = direction < 0f ? 1f : 0f;
        OnUpdate(tweenFactor);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void OnUpdate(float factor)
    {
        var widget = GetComponent<UIWidget>();
        if (widget) widget.alpha = Mathf.Lerp(from, to, factor);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void OnUpdate(float factor)
    {
        var widget = GetComponent<UIWidget>();
        if (widget) widget.color = Color.Lerp(from, to, factor);
    }
}
