// Stand-in for the AdMob banner service: keeps the banner's state and logs each call.
using UnityEngine;

public class AdMob_Manager
{
    public static readonly AdMob_Manager Instance = new AdMob_Manager();

    public bool BannerShown;
    public bool BannerDestroyed;

    public void Reset() { BannerShown = BannerDestroyed = false; }

    public void Init_Banner()
    {
        BannerShown = !BannerDestroyed;
        Debug.Log("AdMob Init_Banner: shown " + BannerShown);
    }

    public void AdMob_Banner_Hide()
    {
        BannerShown = false;
        Debug.Log("AdMob AdMob_Banner_Hide");
    }

    public void AdMob_Banner_Destory()
    {
        BannerShown = false;
        BannerDestroyed = true;
        Debug.Log("AdMob AdMob_Banner_Destory");
    }
}
