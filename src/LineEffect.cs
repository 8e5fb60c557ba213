/*
 * Pooled effect for line bursts: most methods move the object to the given position, and Restore
 * returns it to ObjectPool.
 */
using UnityEngine;

public class LineEffect : MonoBehaviour
{
    public void LineXEffect(Vector3 pos, ColorType color)
    {
        transform.position = pos;
    }

    public void LineYEffect(Vector3 pos, ColorType color)
    {
        transform.position = pos;
    }

    public void LineCEffect(Vector3 pos, ColorType color, bool big = false)
    {
        transform.position = pos;
    }

    /// <summary>
    /// Unlike the other effect methods, this one takes no position and leaves the object where it
    /// is.
    /// </summary>
    public void LineShotEffect(ColorType color, LineType type, bool big)
    {
    }

    public void LineShotBigEffect(Vector3 pos, ColorType color, LineType type)
    {
        transform.position = pos;
    }

    public void CombineBrust_Sprite(Vector3 pos, ColorType color, bool big = false)
    {
        transform.position = pos;
    }

    public void Restore()
    {
        ObjectPool.Instance.Restore(gameObject);
    }
}
