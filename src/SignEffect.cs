using UnityEngine;

// A flash over the sprite, gone after time.
public class SignEffect : MonoBehaviour
{
    public void Play(SpriteRenderer spr, float time)
    {
        transform.position = spr.transform.position;
        GetComponent<BaseRestore>().SetRestoreTime(time);
    }
}
