using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    // index picks a colour variant of the effect, one child each (-1 = the effect as it is).
    public void Play(Vector3 pos, int index = -1)
    {
        transform.position = pos;
        if (index >= 0 && index < transform.childCount)
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.SetActive(i == index);
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
            particle.Play();
    }

    public void Restore()
    {
        ObjectPool.Instance.Restore(gameObject);
    }
}
