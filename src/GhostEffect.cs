/*
 * Draws a lightning bolt between two objects with a particle marker riding on the end object, then
 * returns itself to the pool one second after SetInfo starts it.
 */
using UnityEngine;

public class GhostEffect : MonoBehaviour
{
    public DigitalRuby.LightningBolt.LightningBoltScript m_LightningBolt;
    public ParticleSystem m_Point;
    GameObject m_Start;
    GameObject m_End;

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

        // Invoke finds ReStore by its name string, so renaming that method stops the return to the
        // pool.
        Invoke("ReStore", 1.0f);
    }

    void Update()
    {
        m_Point.transform.position = m_End.transform.position + new Vector3(0.0f, 0.0f, -2.0f);
    }

    public void ReStore()
    {
        ObjectPool.Instance.Restore(gameObject);
    }
}
