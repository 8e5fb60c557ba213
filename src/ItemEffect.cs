/*
 * Pooled burst effect: it moves to the burst position, and Restore returns it to ObjectPool.
 */
using UnityEngine;

public class ItemEffect : MonoBehaviour
{
    public void DefaultBrustEffect(Vector3 pos, ColorType color)
    {
        transform.position = pos;
    }

    public void Restore()
    {
        ObjectPool.Instance.Restore(gameObject);
    }
}
