using UnityEngine;

public class SignEffect : MonoBehaviour
{
    public void Play(SpriteRenderer spr, float time)
    {
        transform.position = spr.transform.position;
    }
}
