// Stand-in for NGUI's tweeners (global namespace): UITweener and TweenAlpha/Position/Rotation/Scale, advanced in Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f, delay;

    float m_Factor, m_Direction = 1f, m_Waited;
    readonly List<Action> m_OnFinished = new List<Action>();

    // Adds (or reuses) the tweener on go and starts it forward from the beginning, with its finish listeners cleared.
    public static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.m_Factor = comp.m_Waited = 0f;
        comp.m_Direction = 1f;
        comp.duration = duration;
        comp.delay = delay;
        comp.style = Style.Once;
        comp.m_OnFinished.Clear();
        comp.enabled = true;
        return comp;
    }

    public void AddOnFinished(Action callback) { m_OnFinished.Add(callback); }

    public void ResetToBeginning()
    {
        m_Waited = 0f;
        m_Factor = m_Direction < 0f ? 1f : 0f;
        OnUpdate(m_Factor);
    }

    // Once stops at the end (enabled = false) and calls the finish listeners; Loop starts over; PingPong turns back.
    void Update()
    {
        // Time.deltaTime follows the time scale; NGUI tweeners by default set ignoreTimeScale and
        // step by real time instead.
        float dt = Time.deltaTime;
        if (m_Waited < delay)
        {
            m_Waited += dt;
            if (m_Waited < delay) return;
            dt = m_Waited - delay;
        }
        m_Factor += duration > 0f ? m_Direction * dt / duration : m_Direction;
        if (style == Style.Loop && m_Factor > 1f) m_Factor -= (float)Math.Floor(m_Factor);
        else if (style == Style.PingPong && (m_Factor > 1f || m_Factor < 0f))
        {
            m_Factor = m_Factor > 1f ? 2f - m_Factor : -m_Factor;
            m_Factor -= (float)Math.Floor(m_Factor);
            m_Direction = -m_Direction;
        }
        if (style == Style.Once && (duration <= 0f || m_Factor > 1f || m_Factor < 0f))
        {
            m_Factor = Math.Clamp(m_Factor, 0f, 1f);
            OnUpdate(m_Factor);
            enabled = false;
            foreach (Action a in m_OnFinished.ToArray()) a();
        }
        else OnUpdate(m_Factor);
    }

    protected abstract void OnUpdate(float factor);
}

// Fades the UIWidget on the same object, or its SpriteRenderer when it has no widget.
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    public float value
    {
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            SpriteRenderer r = GetComponent<SpriteRenderer>();
            if (w != null) w.alpha = value;
            else if (r != null)
            {
                Color c = r.color;
                c.a = value;
                r.color = c;
            }
        }
    }

    protected override void OnUpdate(float factor) { value = from + (to - from) * factor; }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    /// <summary>
    /// For a duration of 0 or less, NGUI's Begin sets the end value and disables the tween at once;
    /// here that waits for the next Update.
    /// </summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration, 0f);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return comp;
    }

    protected override void OnUpdate(float factor) { transform.localPosition = from + (to - from) * factor; }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    public Quaternion value { set { transform.localRotation = value; } }

    protected override void OnUpdate(float factor) { value = Quaternion.Euler(from + (to - from) * factor); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    /// <summary>
    /// Unlike NGUI, a duration of 0 or less does not set the end scale at once; the next Update
    /// does it.
    /// </summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration, 0f);
        comp.from = go.transform.localScale;
        comp.to = scale;
        return comp;
    }

    protected override void OnUpdate(float factor) { transform.localScale = from + (to - from) * factor; }
}
