/*
 * Shows the same lightning bolt and end marker as the ghost effect, plus a line renderer whose
 * opaque end slides from start to end over about a third of a second. SetInfo starts everything
 * and schedules the return to the pool after one second.
 */
using UnityEngine;

public class RainbowEffect : MonoBehaviour
{
    public DigitalRuby.LightningBolt.LightningBoltScript m_LightningBolt;
    public ParticleSystem m_Point;
    public LineRenderer m_LineRenderer;

    GameObject m_Start;
    GameObject m_End;

    float Line_Alpha;

    public void SetInfo(GameObject start, GameObject end, float dis, float start_z = -2.0f, float end_z = -2.0f)
    {
        m_Start = start;
        m_End = end;

        m_LightningBolt.StartObject = m_Start;
        m_LightningBolt.EndObject = m_End;
        m_LightningBolt.StartPosition = new Vector3(0.0f, 0.0f, start_z);
        m_LightningBolt.EndPosition = new Vector3(0.0f, 0.0f, end_z);

        m_LightningBolt.Trigger();

        m_Point.transform.position = m_End.transform.position + new Vector3(0.0f, 0.0f, -2.0f);
        m_Point.Play();

        Invoke("ReStore", 1.0f);

        
        // Resetting to 0 matters because the object is reused from the pool; without it a second
        // use would skip the fade.
        Line_Alpha = 0.0f;

        m_LineRenderer.startColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        m_LineRenderer.endColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }

    void Update()
    {
        // Guarded because m_End is set only by SetInfo.
        if(m_End != null)
        {
            m_Point.transform.position = m_End.transform.position + new Vector3(0.0f, 0.0f, -2.0f);

            if (Line_Alpha < 1.0f)
            {
                // Rises by 3 per second, so it reaches 1 after about 0.33 s, e.g. at 60 fps each
                // frame adds 0.05 and the fade takes about 20 frames; at 1 or above the colours
                // stop changing.
                Line_Alpha += Time.deltaTime * 3.0f;

                m_LineRenderer.startColor = new Color(1.0f, 1.0f, 1.0f, 1.0f - Line_Alpha);
                m_LineRenderer.endColor = new Color(1.0f, 1.0f, 1.0f, Line_Alpha);
            }
        }
    }

    public void ReStore()
    {
        ObjectPool.Instance.Restore(gameObject);
    }
}
