public class SoundManager : Singleton<SoundManager>
{
    public void PlayEffect(string name, bool loop = false, float volume = 1f) { }
    public void PlayBGM(string name, bool loop, bool fade, float volume) { }
}
