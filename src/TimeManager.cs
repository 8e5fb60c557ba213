using System;

// Day settings store today's date (yyyyMMdd) in SecurityPlayerPrefs; a check answers whether a later day has come.
// A sale timer runs for the rest of the day it is started on.
public class TimeManager : Singleton<TimeManager>
{
    public bool timemanagerInitchk;
    public bool supersaletimechk;
    public bool missiontimechk;
    public bool trucksaletimechk;

    static readonly string[] SaleTimerKeys = { "supersaletimer", "missiontimer", "trucksaletimer" };

    static int Today
    {
        get { DateTime d = DateTime.Now; return d.Year * 10000 + d.Month * 100 + d.Day; }
    }

    static void DaySetting(string key) { SecurityPlayerPrefs.SetInt(key, Today); }
    static bool DayPassed(string key) { return Today > SecurityPlayerPrefs.GetInt(key, Today); }

    public void AddFreeSetting() { DaySetting("addfreeday"); }
    public bool AddFreeCheck() { return DayPassed("addfreeday"); }
    public void SuperSaleDaySetting() { DaySetting("supersaleday"); }
    public bool SuperSaleDayChk() { return DayPassed("supersaleday"); }
    public void MissionDaySetting() { DaySetting("missionday"); }
    public bool MissionDayChk() { return DayPassed("missionday"); }
    public void FoodTruckSaleSetting() { DaySetting("foodtrucksaleday"); }
    public bool FoodTruckSalechk() { return DayPassed("foodtrucksaleday"); }

    // 0: super sale, 1: mission, 2: food truck sale
    public void SetSaleTimer(int type)
    {
        SecurityPlayerPrefs.SetInt(SaleTimerKeys[type], Today);
        SaleOn(type);
    }

    public void Init()
    {
        timemanagerInitchk = true;
        for (int i = 0; i < SaleTimerKeys.Length; i++)
            if (SecurityPlayerPrefs.GetInt(SaleTimerKeys[i], 0) == Today)
                SaleOn(i);
    }

    void SaleOn(int type)
    {
        if (type == 0) supersaletimechk = true;
        else if (type == 1) missiontimechk = true;
        else trucksaletimechk = true;
    }
}
