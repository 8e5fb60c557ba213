using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    // index picks a colour variant of the effect (-1 = the only one).
    public void Play(Vector3 pos, int index = -1)
    {
        transform.position = pos;
    }

    public void Restore()
    {
        ObjectPool.Instance.Restore(gameObject);
    }
}
