using UnityEngine;

// There is no audio device here: the manager keeps and logs what it is asked to play.
public class SoundManager : Singleton<SoundManager>
{
    public string m_BGM;
    public string m_LastEffect;

    public void PlayEffect(string name, bool loop = false, float volume = 1f)
    {
        m_LastEffect = name;
        Debug.Log("Sound: " + name);
    }

    public void PlayBGM(string name, bool loop, bool fade, float volume)
    {
        m_BGM = name;
        Debug.Log("BGM: " + name);
    }
}
