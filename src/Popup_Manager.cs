using System.Collections.Generic;
using UnityEngine;

public class Popup_Manager : MonoBehaviour
{
    public enum Popup_Index
    {
        ADDFREEPOP = 31,
        RATECHACHA = 32,
        NOTICE = 33,
    }

    public static Popup_Manager INSTANCE;

    public List<GameObject> popup_list = new List<GameObject>();
    public int popup_index;
    public bool addfree_popupchk;
    public bool add_displaychk;

    void Awake()
    {
        INSTANCE = this;
    }

    // Each visit to the map: the ad-free offer is due when a new day has come (GameManager.m_addfreedisplaychk).
    public void Init()
    {
        addfree_popupchk = false;
        add_displaychk = GameManager.Instance.m_addfreedisplaychk;
    }

    public void Popup_Push()
    {
        popup_list[popup_index].SetActive(true);
        Debug.Log("Popup " + popup_index + " " + popup_list[popup_index].name);
    }

    // The offer is shown once that day, unless the player has already bought the ad-free pack.
    public void AddFreePopSetting()
    {
        GameManager.Instance.m_addfreedisplaychk = false;
        Singleton<TimeManager>.Instance.AddFreeSetting();
        addfree_popupchk = !GameManager.Instance.m_GameData.AdsFreeChk;
    }
}
