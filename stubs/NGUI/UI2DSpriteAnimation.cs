// Stand-in for NGUI's UI2DSpriteAnimation (global namespace): steps frames into the object's SpriteRenderer.
using System;
using UnityEngine;

// A negative framesPerSecond plays backwards; without loop it stops at the last frame and sets enabled = false.
// Like NGUI it moves at most one frame per Update.
public class UI2DSpriteAnimation : MonoBehaviour
{
    public int frameIndex;
    public int framesPerSecond = 20;
    public bool loop = true;
    public Sprite[] frames;

    float m_Wait;

    void Start() { Play(); }

    public void Play()
    {
        if (frames == null || frames.Length == 0) return;
        if (!enabled && !loop)
        {
            int next = framesPerSecond > 0 ? frameIndex + 1 : frameIndex - 1;
            if (next < 0 || next >= frames.Length) frameIndex = framesPerSecond < 0 ? frames.Length - 1 : 0;
        }
        enabled = true;
        ShowFrame();
    }

    public void ResetToBeginning()
    {
        frameIndex = framesPerSecond < 0 && frames != null ? frames.Length - 1 : 0;
        ShowFrame();
    }

    void Update()
    {
        if (frames == null || frames.Length == 0)
        {
            enabled = false;
            return;
        }
        if (framesPerSecond == 0) return;
        m_Wait -= Time.deltaTime;
        if (m_Wait > 1e-4f) return;
        int next = framesPerSecond > 0 ? frameIndex + 1 : frameIndex - 1;
        if (!loop && (next < 0 || next >= frames.Length))
        {
            enabled = false;
            return;
        }
        frameIndex = next;
        ShowFrame();
    }

    void ShowFrame()
    {
        if (frames == null || frames.Length == 0) return;
        frameIndex = (frameIndex % frames.Length + frames.Length) % frames.Length;
        m_Wait = framesPerSecond != 0 ? 1f / Math.Abs(framesPerSecond) : 0f;
        SpriteRenderer r = GetComponent<SpriteRenderer>();
        if (r != null) r.sprite = frames[frameIndex];
    }
}
