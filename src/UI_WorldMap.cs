/*
 * Sets up the world map screen each time it starts. StartUI hides the banner, clears the
 * special-mission and ad-reward flags, and initializes the popup manager and time manager. It then
 * pushes at most one startup popup, in order of priority: daily reward, ad-free offer, rating
 * request. MyDataSetting refreshes currency, stage and truck displays and switches the sale,
 * mission and package icons. It then either runs the stage-29 notice popup or calls WorldmapStart.
 */
using UnityEngine;
using System.Collections;

public class UI_WorldMap : UI_Base
{
    public static UI_WorldMap Instance;

    public UI_CarPort ui_carport;
    public UISprite notice;
    public UISprite carporticon;

    void Awake()
    {
        Instance = this;
    }

    public override void StartUI()
    {
        AdMob_Manager.Instance.AdMob_Banner_Hide();

        GameManager.Instance.m_specialmissionchk = false;
        GameManager.Instance.m_specialmissionstart = false;
        GameManager.Instance.m_adsRewardchk = false;

        Popup_Manager.INSTANCE.Init();

        GoogleAnalytics_Manager.Instance.LogScreen("WorldMap Screen", -1);

        // The share icon shows only while sharechk is false.
        if (GameManager.Instance.m_GameData.sharechk)
            WorldMapUI.instance.Share_icon.gameObject.SetActive(false);
        else
            WorldMapUI.instance.Share_icon.gameObject.SetActive(true);

        if (Singleton<TimeManager>.Instance.timemanagerInitchk == false)
            Singleton<TimeManager>.Instance.Init();
        
        // The daily reward popup takes priority. When it shows, the ad-free and rating checks
        // below are skipped.
        if (GameManager.Instance.dailyrewardchk)
        {
            Popup_Manager.INSTANCE.popup_index = 0;
            Popup_Manager.INSTANCE.Popup_Push();
        }
        else
        {
            if(Popup_Manager.INSTANCE.add_displaychk)
            {
                Popup_Manager.INSTANCE.add_displaychk = false;
                Popup_Manager.INSTANCE.AddFreePopSetting();
            }

            // The display count is saved before it is incremented, so the stored value trails the
            // in-memory one by one.
            if (Popup_Manager.INSTANCE.addfree_popupchk)
            {
                SecurityPlayerPrefs.SetInt("Addfreepopupcnt", GameManager.Instance.m_GameData.AdsFreeDisplayCnt);
                GameManager.Instance.m_GameData.AdsFreeDisplayCnt++;                    
                Popup_Manager.INSTANCE.popup_index = (int)Popup_Manager.Popup_Index.ADDFREEPOP;
                Popup_Manager.INSTANCE.Popup_Push();
            }
            else 
            {
                // The rate popup fires when the current stage equals RateStageIndex and is below
                // 100, if rating was not yet recorded. The next trigger becomes index*2+1, so 5
                // leads to 11, 23, 47, 95, and then 191, which the under-100 check never reaches.
                if (GameManager.Instance.m_GameData.RateRecodeChk == false && StageItemManager.Instance.TotalnowStage == GameManager.Instance.m_GameData.RateStageIndex && StageItemManager.Instance.TotalnowStage < 100)
                {
                    GameManager.Instance.m_GameData.RateStageIndex = GameManager.Instance.m_GameData.RateStageIndex*2+1;
                    SecurityPlayerPrefs.SetInt("ratestageindex", GameManager.Instance.m_GameData.RateStageIndex);
                    if(GameManager.Instance.dailyrewardchk == false)
                    {
                        GameManager.Instance.m_ratepopchk = true;
                        Popup_Manager.INSTANCE.popup_index = (int)Popup_Manager.Popup_Index.RATECHACHA;
                        Popup_Manager.INSTANCE.Popup_Push();
                    }
                    
                }
            }
        }

        MyDataSetting();
        WorldMapUI.instance.FreeCoinSetting();

        carporticon.GetComponent<Animator>().SetBool("IDLE_ANI", false);
        notice.gameObject.SetActive(false);
        // The carport notice and its idle animation are on only while the truck sale is active and
        // the truck grade is under 29.
        if (Singleton<TimeManager>.Instance.trucksaletimechk && GameManager.Instance.m_GameData.MyFoodTruckData.m_MyFoodTruckGrade < 29)
        {
            notice.gameObject.SetActive(true);
            carporticon.GetComponent<Animator>().SetBool("IDLE_ANI", true);
        }
    }

    /// <summary>
    /// Waits one second, points the popup index at NOTICE, and fills that popup with localized text
    /// 202 before pushing it.
    /// </summary>
    IEnumerator SpecialPopDisplay()
    {
        yield return new WaitForSeconds(1.0f);
        Popup_Manager.INSTANCE.popup_index = (int)Popup_Manager.Popup_Index.NOTICE;
        Popup_Manager.INSTANCE.popup_list[Popup_Manager.INSTANCE.popup_index].GetComponent<NoticePop>().
            notice_setting(Singleton<TableDataManager>.Instance.GetLocalizeText(202), null);
        Popup_Manager.INSTANCE.Popup_Push();
    }

    public override void EndUI()
    {
        
    }

    /// <summary>
    /// Refreshes everything shown on the map. Called at the end of StartUI.
    /// </summary>
    public void MyDataSetting()
    {
        StageItemManager.Instance.MyPostionSetting();
        StageItemManager.Instance.MyBestFoodTruckSetting();

        // "N0" adds group separators and no decimals, so 12345 becomes "12,345" in cultures that
        // use commas.
        WorldMapUI.instance.MyGold.text = GameManager.Instance.m_GameData.MyGold.ToString("N0");
        WorldMapUI.instance.MyStar.text = GameManager.Instance.m_GameData.MyStar.ToString("N0");

        StageItemManager.Instance.EnterWorldMap();

        // The carport icon appears from stage m_rewardtrucklevel-1 onward. For example, level 10
        // shows it from stage 9.
        if (StageItemManager.Instance.TotalnowStage < GameManager.Instance.m_rewardtrucklevel-1)
            carporticon.gameObject.SetActive(false);
        else
            carporticon.gameObject.SetActive(true);

        if (Singleton<TimeManager>.Instance.supersaletimechk)
        {
            WorldMapUI.instance.supersaleicon.gameObject.SetActive(true);
            WorldMapUI.instance.supersaleAnimation.special_ani = true;
        }
        else
        {
            WorldMapUI.instance.supersaleicon.gameObject.SetActive(false);
            WorldMapUI.instance.supersaleAnimation.special_ani = false;
        }

        if(Singleton<TimeManager>.Instance.missiontimechk)
        {
            WorldMapUI.instance.missionicon.gameObject.SetActive(true);
        }
        else
        {
            WorldMapUI.instance.missionicon.gameObject.SetActive(false);
        }

        // Both package banners start hidden. From stage 29, one shows unless all four packages are
        // bought. Package1 shows when the mission icon is active and package2 otherwise, so they
        // never appear together.
        WorldMapUI.instance.package1.gameObject.SetActive(false);
        WorldMapUI.instance.package2.gameObject.SetActive(false);

        if(StageItemManager.Instance.TotalnowStage >= 29)
        {
            if(GameManager.Instance.m_GameData.Packageitem1buychk && GameManager.Instance.m_GameData.Packageitem2buychk && GameManager.Instance.m_GameData.Packageitem3buychk && GameManager.Instance.m_GameData.Packageitem4buychk)
            {
                WorldMapUI.instance.package1.gameObject.SetActive(false);
                WorldMapUI.instance.package2.gameObject.SetActive(false);
            }
            else
            {
                if (WorldMapUI.instance.missionicon.gameObject.activeSelf)
                {
                    WorldMapUI.instance.package1.gameObject.SetActive(true);
                    WorldMapUI.instance.package2.gameObject.SetActive(false);
                }
                else
                {
                    WorldMapUI.instance.package1.gameObject.SetActive(false);
                    WorldMapUI.instance.package2.gameObject.SetActive(true);
                }
            }
        }
        
        // The intro BGM restarts unless play continues straight into the next stage without
        // exiting.
        if (!StageItemManager.Instance.nextplaychk || StageItemManager.Instance.playExitchk)
            Singleton<SoundManager>.Instance.PlayBGM("intro_bgm", true, true, 1.0f);

        // The delayed notice runs only when no daily or ad-free popup opened this visit, the stage
        // is 29 and m_specialPopchk is false. That path does not call WorldmapStart.
        if(!GameManager.Instance.dailyrewardchk && !Popup_Manager.INSTANCE.addfree_popupchk)
        {
            if(StageItemManager.Instance.TotalnowStage == 29 && GameManager.Instance.m_specialPopchk == false)
            {
                StartCoroutine(SpecialPopDisplay());
            }
            else
            {
                WorldMapUI.instance.WorldmapStart();
            }
        }
        else
        {
            WorldMapUI.instance.WorldmapStart();
        }
    }
}
