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

    public void Init() { }

    public void Popup_Push()
    {
        popup_list[popup_index].SetActive(true);
    }

    public void AddFreePopSetting() { }
}
