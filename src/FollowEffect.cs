/*
 * Moves this object each frame to a target's position plus an offset once Init sets them; a null
 * target leaves it in place.
 */
using UnityEngine;

public class FollowEffect : MonoBehaviour
{
    public GameObject m_Target;
    public Vector3 m_Offset = Vector3.zero;

    public void Init(GameObject target, Vector3 offset)
    {
        m_Target = target;
        m_Offset = offset;
    }

    void Update()
    {
        if (m_Target != null)
        {
            // While the target is at y 20 or above, following pauses and the object keeps its last
            // position.
            if (m_Target.transform.position.y < 20.0f)
            {
                transform.position = m_Target.transform.position + m_Offset;
            }
        }
    }
}
