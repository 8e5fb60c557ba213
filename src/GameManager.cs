/*
 * Boots the game and then switches between its screens. Awake stores the static Instance, sets
 * tween capacity and frame rate, and resets a few flags. Start enters the Main state and runs
 * Process, which loads the world, saved player data, language and table data one step at a time.
 * After each step it advances the loading UI and yields a frame. SetGameState swaps the world
 * camera and map and activates the UI root matching the requested state. The class also opens
 * daily hot-time reward windows from NTP time, runs ad-display timers and reports leaderboard
 * scores and tiered achievements through GPGS_Manager, persisting progress indices with
 * SecurityPlayerPrefs.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is ready before any Start runs; MyDataload itself reaches the game
    /// data through it when saving the food truck data.
    /// </summary>
    static public GameManager Instance;

    public Camera WorldCamera;
    public Camera UICamera;
    public Camera MatchCamera;

    /// <summary>
    /// SetGameState activates only the entries whose m_GameState matches and deactivates the rest;
    /// null entries are skipped. Process touches index 3 directly, so the list needs at least four
    /// entries.
    /// </summary>
    public List<UI_Base> m_UIRootInfo = new List<UI_Base>();

    public GameData m_GameData = new GameData();

    public GameObject m_WorldMap = null;

    /// <summary>
    /// Null until the first SetGameState finds a matching root; GetGameState reads through it
    /// without a null check, so it must not be called before then.
    /// </summary>
    [HideInInspector] public UI_Base m_CrruntUI = null;

    public WorldData m_WorldData = null;

    /// <summary>
    /// Read from SecurityPlayerPrefs in MyDataload, defaulting to 0 when no value is saved.
    /// </summary>
    public int FreeUseTruckGrade = 0;
    public int FreeUsecnt = 0;

    /// <summary>
    /// When true, Process skips every loading step, jumps straight to the ThreeMatch state and
    /// never calls ProgressLoadingEnd.
    /// </summary>
    public bool isPlayFromEditor = false;
    public int rewardTruckgrade = 0;
    public int m_FoodTruckAlbumIndex = 0;
    public bool carportmovechk = false;
    public int m_fulladdisplaycnt = 0;
    /// <summary>
    /// Cleared by Init and set true by AddTimechk once its 120 second wait ends.
    /// </summary>
    public bool m_gameresult_add_displaychk = false;
    /// <summary>
    /// Cleared each time ResumeAdsTimechk is called and set true 60 seconds later by
    /// Add_Display_Time.
    /// </summary>
    public bool m_add_displaychk = false;
    public bool playstatechk = false;
    public bool gameresultchk = false;

    public bool resumechk = false;
    public bool OnResumechk = false;

    /// <summary>
    /// GetCurrentTime sets this true only on the first entry into a hot-time window on a given day;
    /// it is cleared at the start of every GetCurrentTime call.
    /// </summary>
    public bool dailyrewardchk = false;

    public bool playquitchk = false;
    public bool newstageclear = false;

    public bool unclokgoldchk = false;

    public bool m_specialmissionchk = false;

    public bool m_specialmissionstart = false;

    public bool m_restatchk = false;

    public bool m_replaychk = false;

    public bool m_isTouch = true;

    public bool m_addfreedisplaychk = false;

    public bool m_Achivementloginchk = false;

    public bool m_LeadBoardloginchk = false;

    public bool m_coupongoldechk = false;
    public int m_coupongold = 0;
    /// <summary>
    /// The initializer gives 0, but Init overwrites it with 20 during Awake.
    /// </summary>
    public int m_rewardtrucklevel = 0;

    public bool m_trucktutorialstatus = false;

    public bool m_specialPopchk = false;

    public bool gamecontinuefree = false;

    public bool freemovechk = false;

    public bool m_ratechk = false;

    public bool m_ratepopchk = false;

    public bool m_startCarport = false;

    public int m_randomGrade = 0;
    public bool m_randombestgrade = false;

    public bool m_adsRewardchk = false;

    void Awake()
    {
        Instance = this;

        // Preallocates DOTween pools for 3000 tweeners and 1000 sequences so the pools do not have
        // to grow while the game is running.
        DOTween.SetTweensCapacity(3000, 1000);

        // With vSync on, Unity ignores targetFrameRate, so vSync is turned off first for the 60
        // fps cap below to apply.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        // Runs every Awake, so these flags start from known values no matter what the inspector
        // holds.
        Init();
    }

    void Init()
    {
        m_gameresult_add_displaychk = false;
        m_add_displaychk = false;
        m_rewardtrucklevel = 20;

        playstatechk = false;
        gameresultchk = false;

        m_isTouch = true;
    }

    void Start()
    {
        // Shows the Main UI right away. Process calls SetGameState(Main) again after loading; that
        // second call reapplies the camera and map settings and then returns early because the
        // current UI is already Main.
        SetGameState(GAMESTATE.Main);
        StartCoroutine(Process());
    }

    /// <summary>
    /// Each TableLoadPlus followed by yield return null advances the loading indicator and gives up
    /// one frame, so the progress UI can redraw between blocking loads.
    /// </summary>
    IEnumerator Process()
    {
        if (!isPlayFromEditor)
        {
            UI_Main.Instance.ProgressLoading();
            TableLoadPlus();
            yield return null;

            // Loads world index 0 into m_WorldData before any player data is read.
            m_WorldData = DataManager.LoadWorld(0);

            TableLoadPlus();
            yield return null;

            // Loads saved player data into m_GameData; the GamePlayFirst check below reads the
            // value it leaves there.
            MyDataload();

            TableLoadPlus();
            yield return null;

            // On first play the language comes from the device through Native_Brige; otherwise the
            // stored "CurrenLanguage" integer, default 0, is cast to the Language enum.
            if (m_GameData.GamePlayFirst == true)
            {
                Singleton<TableDataManager>.Instance.LocalTextSetting(Native_Brige.GetLanguage());
            }
            else
            {
                Singleton<TableDataManager>.Instance.currentLanguage = (TableDataManager.Language)(SecurityPlayerPrefs.GetInt("CurrenLanguage", 0));
            }

            // Loaded only after currentLanguage is set, since the localizing table follows that
            // selection.
            Singleton<TableDataManager>.Instance.Load_LocalizingTable();

            TableLoadPlus();
            yield return null;

            Singleton<TableDataManager>.Instance.Load_GateWay();
            Singleton<TableDataManager>.Instance.Load_GoldBox();

            TableLoadPlus();
            yield return null;

            Singleton<TableDataManager>.Instance.Load_Shop();
            Singleton<TableDataManager>.Instance.Load_DailyReward();
            Singleton<TableDataManager>.Instance.Load_FoodTruck();
            Singleton<TableDataManager>.Instance.Load_MissionGold();
            Singleton<TableDataManager>.Instance.Load_BuyGold();

            Singleton<TableDataManager>.Instance.Load_Achivement();

            Singleton<TableDataManager>.Instance.Load_Cp();

            Singleton<TableDataManager>.Instance.Load_FreeCoinReward();

            Singleton<TableDataManager>.Instance.Load_PackageItem();

            TableLoadPlus();
            yield return null;
        }
        else
        {
            // Editor test path: goes straight into the three-match state and ends the coroutine
            // without loading tables or data.
            SetGameState(GAMESTATE.ThreeMatch);
            yield break;
        }

        SetGameState(GAMESTATE.Main);
        TableLoadPlus();
        yield return null;

        // Runs synchronously in this frame; when online, the NTP request can block for up to the 3
        // second receive timeout.
        GetCurrentTime();
        TableLoadPlus();
        yield return null;

        StageItemManager.Instance.Init();
        TableLoadPlus();
        yield return null;

        // Turning the object on and then off runs its Awake and OnEnable once while it stays
        // hidden.
        m_UIRootInfo[3].gameObject.SetActive(true);
        m_UIRootInfo[3].gameObject.SetActive(false);
        TableLoadPlus();
        yield return null;

        // One more frame passes before the loading screen is closed.
        yield return null;      

        UI_Main.Instance.ProgressLoadingEnd();
    }

    /// <summary>
    /// Sends a 48-byte NTP client request over UDP port 123 to the host named by the NTP_SERVER
    /// environment variable or the built-in default. It returns the reply's transmit timestamp as a
    /// UTC DateTime. Any exception, including a DNS failure or a receive timeout, returns new
    /// DateTime(0), which callers detect through Ticks == 0.
    /// </summary>
    public static DateTime GetNetworkTime()
    {
        try
        {
            string ntpServer = Environment.GetEnvironmentVariable("NTP_SERVER") ?? "time3.google.com";

            // NTP message size - 16 bytes of the digest (RFC 2030)
            var ntpData = new byte[48];

            //Setting the Leap Indicator, Version Number and Mode values
            ntpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)

            // Only the first resolved address is used; a failed lookup throws and is handled by
            // the catch below.
            var addresses = Dns.GetHostEntry(ntpServer).AddressList;

            //The UDP port number assigned to NTP is 123
            var ipEndPoint = new IPEndPoint(addresses[0], 123);
            //NTP uses UDP

            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // For a UDP socket, Connect only fixes the default peer, so Send and Receive need
                // no address.
                socket.Connect(ipEndPoint);

                //Stops code hang if NTP is blocked
                socket.ReceiveTimeout = 3000;

                // Receive fills the same 48-byte buffer with the server reply; if nothing arrives
                // within 3000 ms it throws and the catch returns DateTime(0).
                socket.Send(ntpData);
                socket.Receive(ntpData);
                socket.Close();
            }

            //Offset to get to the "Transmit Timestamp" field (time at which the reply 
            //departed the server for the client, in 64-bit timestamp format."
            const byte serverReplyTime = 40;

            //Get the seconds part
            ulong intPart = BitConverter.ToUInt32(ntpData, serverReplyTime);

            //Get the seconds fraction
            ulong fractPart = BitConverter.ToUInt32(ntpData, serverReplyTime + 4);

            //Convert From big-endian to little-endian
            intPart = SwapEndianness(intPart);
            // NTP sends both 32-bit words big-endian, so both are byte-reversed before arithmetic.
            fractPart = SwapEndianness(fractPart);

            // The fraction counts units of 1/2^32 second. Example: intPart 3 and fractPart
            // 0x80000000 give 3000 + 2147483648000 / 4294967296 = 3000 + 500 = 3500 ms; fractPart
            // * 1000 stays well within ulong.
            var milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);

            //**UTC** time
            return (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds((long)milliseconds);
        }
        catch (Exception)
        {
            Debug.Log("인터넷이 안돼서 시간못가져옴");
            // A zero-tick DateTime signals failure to GetCurrentTime.
            return new DateTime(0);
        }
    }

    /// <summary>
    /// Reverses the byte order of the low 32 bits; for example 0x11223344 becomes 0x44332211.
    /// </summary>
    static uint SwapEndianness(ulong x)
    {
        return (uint)(((x & 0x000000ff) << 24) +
                       ((x & 0x0000ff00) << 8) +
                       ((x & 0x00ff0000) >> 8) +
                       ((x & 0xff000000) >> 24));
    }

    /// <summary>
    /// Clears dailyrewardchk and m_adsRewardchk, and when online reads UTC time from
    /// GetNetworkTime. Offline or on a failed request both flags stay false and nothing else
    /// changes.
    /// </summary>
    public void GetCurrentTime()
    {
        dailyrewardchk = false;
        m_adsRewardchk = false;
        if (Native_Brige.isOnline()) // 인터넷이 연결되어있으면.
        {
            DateTime dateTime = GetNetworkTime();
            Debug.Log("현재 시간 : " + dateTime);
            if (dateTime.Ticks == 0)
                return;

            // Day is the day of the month and hour is the UTC hour, because GetNetworkTime returns
            // a UTC DateTime.
            int Day = dateTime.Day;
            int hour = dateTime.Hour;

            // A day different from the stored HotTimeDay starts a new day, so the three window
            // flags are cleared in memory and in prefs before any window is checked.
            if(m_GameData.HotTimeDay != Day)
            {
                SecurityPlayerPrefs.SetInt("HotTimeDay", Day);
                SecurityPlayerPrefs.SetInt("HotTimeHour1", 0);
                SecurityPlayerPrefs.SetInt("HotTimeHour2", 0);
                SecurityPlayerPrefs.SetInt("HotTimeHour3", 0);
                m_GameData.HotTimeDay = Day;
                m_GameData.HotTimeHour1 = m_GameData.HotTimeHour2 = m_GameData.HotTimeHour3 = false;
            }

            // Three hot-time windows, each with an exclusive end: hours 2–4, 10–12 and 19–21. For
            // example, at hour 11 the second branch runs: if HotTimeHour2 is false it grants
            // dailyrewardchk and marks and persists the window. supersaletimechk is set in any
            // case.
            if (2 <= hour && hour < 5)
            {
                if (m_GameData.HotTimeHour1 == false)
                { 
                    dailyrewardchk = true;
                    m_GameData.HotTimeHour1 = true;
                    SecurityPlayerPrefs.SetInt("HotTimeHour1", 1);
                }

                // Set true whenever the hour is inside a window, even if that window's reward was
                // already taken; this method never sets it back to false.
                Singleton<TimeManager>.Instance.supersaletimechk = true;
            }
            else if(10 <= hour && hour < 13)
            {
                if (m_GameData.HotTimeHour2 == false)
                {
                    dailyrewardchk = true;
                    m_GameData.HotTimeHour2 = true;
                    SecurityPlayerPrefs.SetInt("HotTimeHour2", 1);
                }

                Singleton<TimeManager>.Instance.supersaletimechk = true;
            }
            else if(19 <= hour && hour < 22)
            {
                if (m_GameData.HotTimeHour3 == false)
                {
                    dailyrewardchk = true;
                    m_GameData.HotTimeHour3 = true;
                    SecurityPlayerPrefs.SetInt("HotTimeHour3", 1);
                }

                Singleton<TimeManager>.Instance.supersaletimechk = true;
            }
        }
    }

    /// <summary>
    /// Starts a single 120 second timer that leaves m_gameresult_add_displaychk true when it ends.
    /// </summary>
    public void GameResultAddChk()
    {
        StartCoroutine(AddTimechk());
    }

    IEnumerator AddTimechk()
    {
        yield return new WaitForSeconds(120f); // 2분있다가 체크

        m_gameresult_add_displaychk = true;
    }

    /// <summary>
    /// Clears the flag and starts a new 60 second timer. Calling this again before an earlier timer
    /// finishes does not cancel that timer, which can still set the flag sooner.
    /// </summary>
    public void ResumeAdsTimechk()
    {

        Debug.Log("ResumeAdsTimechk::::::::" +  m_add_displaychk);
        m_add_displaychk = false;
        StartCoroutine(Add_Display_Time());
    }

    IEnumerator Add_Display_Time()
    {
        yield return new WaitForSeconds(60.0f);

        m_add_displaychk = true;
        
    }

    /// <summary>
    /// Advances the loading progress display by one step; Process calls this between each loading
    /// stage.
    /// </summary>
    public void TableLoadPlus()
    {
        UI_Main.Instance.ProgressState();
    }

    /// <summary>
    /// Must run after the world load in Process. It fills m_GameData from prefs and then reads the
    /// GamePlayFirst, LoginChk, AdsFreeChk and BeforeSuperSale fields that the load sets.
    /// </summary>
    void MyDataload()
    {
        m_GameData.LoadData_PlayerPrefs(false);
        FreeUseTruckGrade = SecurityPlayerPrefs.GetInt("FreeUseTruckGrade", 0);
        FreeUsecnt = SecurityPlayerPrefs.GetInt("FreeUsecnt", 0);
        // A stored 1 means true; any other value, including the default 0, means false.
        m_specialPopchk = SecurityPlayerPrefs.GetInt("SpecialPopchk", 0) == 1 ? true : false;
        // On first play it signs in to GPGS, stores 0 under "GamePalyFirst" and initialises every
        // TimeManager schedule. Later launches sign in only if LoginChk was saved as true.
        if (m_GameData.GamePlayFirst == true)
        {
            GPGS_Manager.Instance.LoginGPGS();
            SecurityPlayerPrefs.SetInt("GamePalyFirst", 0);
            Singleton<TimeManager>.Instance.AddFreeSetting();
            Singleton<TimeManager>.Instance.SuperSaleDaySetting();
            Singleton<TimeManager>.Instance.MissionDaySetting();
            Singleton<TimeManager>.Instance.FoodTruckSaleSetting();
        }
        else
        {
            if(m_GameData.LoginChk == true)
                GPGS_Manager.Instance.LoginGPGS();
        }

        // Without the ad-free purchase, both ad timers start and the banner is initialised.
        if (m_GameData.AdsFreeChk == false)
        {
            GameResultAddChk();
            ResumeAdsTimechk();
            AdMob_Manager.Instance.Init_Banner();
        }

        if (Singleton<TimeManager>.Instance.AddFreeCheck() == true)
        {
            m_addfreedisplaychk = true;
        }

        // When a super sale day is due, timer 0 always starts if the last check had no sale.
        // Otherwise it starts with a 50% chance. The outcome is saved under "beforesupersale" and
        // the schedule is then reset.
        if (Singleton<TimeManager>.Instance.SuperSaleDayChk() == true)
        {
            if(m_GameData.BeforeSuperSale == false)
            {
                Singleton<TimeManager>.Instance.SetSaleTimer(0);
                SecurityPlayerPrefs.SetInt("beforesupersale", 1);
            }
            else if(m_GameData.BeforeSuperSale == true)
            {
                // Random.Range with int bounds excludes the upper bound and yields 0–99, so values
                // below 50 occur half the time.
                if(UnityEngine.Random.Range(0, 100) < 50)
                {
                    Singleton<TimeManager>.Instance.SetSaleTimer(0);
                    SecurityPlayerPrefs.SetInt("beforesupersale", 1);
                }
                else
                {
                    SecurityPlayerPrefs.SetInt("beforesupersale", 0);
                }
            }

            Singleton<TimeManager>.Instance.SuperSaleDaySetting();
        }

        // A new mission day starts timer 1 and resets the mission level to 0 both in prefs and in
        // m_GameData.
        if (Singleton<TimeManager>.Instance.MissionDayChk() == true)
        {
            Singleton<TimeManager>.Instance.SetSaleTimer(1);

            Singleton<TimeManager>.Instance.MissionDaySetting();
           SecurityPlayerPrefs.SetInt("nowmissionlevel", 0);
            m_GameData.NowMissionLevel = 0;
        }

        if (Singleton<TimeManager>.Instance.FoodTruckSalechk() == true)
        {
            
            // The food truck sale timer 2 starts with a 50% chance, but the schedule is reset
            // either way.
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                Singleton<TimeManager>.Instance.SetSaleTimer(2);
            }

            Singleton<TimeManager>.Instance.FoodTruckSaleSetting();
        }

        // A missing or empty truck list is replaced by one truck of grade 0 and index 0, saved at
        // once, so the list below always has at least one entry.
        if(m_GameData.MyFoodTruckData == null || m_GameData.MyFoodTruckData.gradelist.Count <= 0)
        {
            m_GameData.MyFoodTruckData = new myfoodtruckdata();
            m_GameData.MyFoodTruckData.m_MyFoodTruckGrade = 0;
            Mytruck firsttruck = new Mytruck();
            firsttruck.truckgrade = 0;
            firsttruck.truckindex = 0;
            m_GameData.MyFoodTruckData.gradelist.Add(firsttruck);
            DataManager.SaveToPlayerPrefs<myfoodtruckdata>("myfoodtruckdata", GameManager.Instance.m_GameData.MyFoodTruckData);

        }

        // Raises m_MyFoodTruckGrade to the highest truckgrade in the list; for example, a stored
        // grade of 0 and grades [0, 3, 2] end at 3.
        for (int i = 0; i < m_GameData.MyFoodTruckData.gradelist.Count; i++)
        {
            if (m_GameData.MyFoodTruckData.gradelist[i].truckgrade >= m_GameData.MyFoodTruckData.m_MyFoodTruckGrade)
            {
                m_GameData.MyFoodTruckData.m_MyFoodTruckGrade = m_GameData.MyFoodTruckData.gradelist[i].truckgrade;
            }
        }
    }

    /// <summary>
    /// Reports the state of the active UI root rather than a separately stored value.
    /// </summary>
    public GAMESTATE GetGameState()
    {
        return m_CrruntUI.m_GameState;
    }

    /// <summary>
    /// The camera and world map are switched before the early return, so they are reapplied even
    /// when the state is unchanged. ThreeMatch and CarPort disable the world camera, Main hides the
    /// map and WorldMap shows it.
    /// </summary>
    public void SetGameState(GAMESTATE gamestate)
    {
        switch (gamestate)
        {
            case GAMESTATE.Main:
                WorldCamera.enabled = true;
                m_WorldMap.SetActive(false);
                break;
            case GAMESTATE.WorldMap:
                WorldCamera.enabled = true;
                m_WorldMap.SetActive(true);
                break;
            case GAMESTATE.ThreeMatch:
                WorldCamera.enabled = false;
                m_WorldMap.SetActive(false);
                break;
            case GAMESTATE.CarPort:
                WorldCamera.enabled = false;
                m_WorldMap.SetActive(false);
                break;
        }

        // A different state ends the current UI before another is chosen; the same state returns
        // here without calling EndUI or StartUI.
        if (m_CrruntUI != null)
        {
            if (m_CrruntUI.m_GameState != gamestate)
            {
                m_CrruntUI.EndUI();
            }
            else
            {
                return;
            }
        }

        // Every root with a matching state is activated; if several match, the last one becomes
        // m_CrruntUI and is the only one started.
        for (int i = 0, imax = m_UIRootInfo.Count; i < imax; ++i)
        {

            if (m_UIRootInfo[i] == null)
                continue;

            if (m_UIRootInfo[i].m_GameState == gamestate)
            {

                m_UIRootInfo[i].gameObject.SetActive(true);
                m_CrruntUI = m_UIRootInfo[i];
            }
            else
            {
                m_UIRootInfo[i].gameObject.SetActive(false);
            }
        }

        m_CrruntUI.StartUI();
    }

    public void GameStart(int stage)
    {
        StartCoroutine(Co_GameStart(stage));
    }


    /// <summary>
    /// Waits one frame, so MatchManager.StartGame runs on the frame after GameStart was called.
    /// </summary>
    private IEnumerator Co_GameStart(int stage)
    {
        yield return null;
        MatchManager.Instance.StartGame(stage);
    }

    /// <summary>
    /// Does nothing unless LoginChk is true. Type 0 also stores the value as MyBestScore in memory
    /// and prefs before reporting; types 1–3 only report, and any other type is ignored.
    /// </summary>
    public void GPGS_LeaderBoardUpdate(int type, int value)
    {
        if (m_GameData.LoginChk == false)
            return;

        switch (type)
        {
            case 0:

                GameManager.Instance.m_GameData.MyBestScore = value;
                SecurityPlayerPrefs.SetInt("GPGSmybestscore", GameManager.Instance.m_GameData.MyBestScore);
                GPGS_Manager.Instance.ReportScore("LEADERBOARD_MY_BEST_SCORE_ID", value);
                break;
            case 1:
                GPGS_Manager.Instance.ReportScore("LEADERBOARD_POINT_RUSH_ID", value);
                break;

            case 2:
                GPGS_Manager.Instance.ReportScore("LEADERBOARD_MEGA_STARS_ID", value);
                break;

            case 3:
                GPGS_Manager.Instance.ReportScore("LEADERBOARD_COMBO_ID", value);
                break;

        }
    }

    /// <summary>
    /// For each achievement table entry of the given type at index i, it checks the entry at i plus
    /// that type's current progress index. A candidate that falls past the table end is skipped. If
    /// any such entry has the same type and value reaches its threshold, one GPGS_AchivementUpdate
    /// call follows.
    /// </summary>
    public void GPGS_AchivenmentCompare(int type, int value)
    {
        if (m_GameData.LoginChk == false)
            return;

        bool chk = false;
        // chk only records that at least one entry qualified, so at most one tier is unlocked per
        // call even if value clears several thresholds.
        for (int i = 0; i < Singleton<TableDataManager>.Instance.m_achivement.Count; i++)
        {
            if (type == Singleton<TableDataManager>.Instance.m_achivement[i].type)
            {
                switch (type)
                {
                    case 0:
                        if (i + m_GameData.NowClearStageIndex >= Singleton<TableDataManager>.Instance.m_achivement.Count)
                            continue;
                        if (Singleton<TableDataManager>.Instance.m_achivement[i + m_GameData.NowClearStageIndex].type == type && value >= Singleton<TableDataManager>.Instance.m_achivement[i + m_GameData.NowClearStageIndex].value)
                        {
                            chk = true;
                        }
                        break;
                    case 1:
                        if (i + m_GameData.NowMyBestTruckIndex >= Singleton<TableDataManager>.Instance.m_achivement.Count)
                            continue;
                        if (Singleton<TableDataManager>.Instance.m_achivement[i + m_GameData.NowMyBestTruckIndex].type == type && value >= Singleton<TableDataManager>.Instance.m_achivement[i + m_GameData.NowMyBestTruckIndex].value)
                        {
                            chk = true;
                        }
                        break;
                    case 2:
                        if (i + m_GameData.NowMyStarIndex >= Singleton<TableDataManager>.Instance.m_achivement.Count)
                            continue;
                        if (Singleton<TableDataManager>.Instance.m_achivement[i + m_GameData.NowMyStarIndex].type == type && value >= Singleton<TableDataManager>.Instance.m_achivement[i + m_GameData.NowMyStarIndex].value)
                        {
                            chk = true;
                        }
                        break;
                    case 3:
                        if (i + m_GameData.NowComboIndex >= Singleton<TableDataManager>.Instance.m_achivement.Count)
                            continue;
                        if (Singleton<TableDataManager>.Instance.m_achivement[i + m_GameData.NowComboIndex].type == type && value >= Singleton<TableDataManager>.Instance.m_achivement[i + m_GameData.NowComboIndex].value)
                        {
                            chk = true;
                        }
                        break;
                    case 4:
                        if (i + m_GameData.NowClearPointIndex >= Singleton<TableDataManager>.Instance.m_achivement.Count)
                            continue;
                        if (Singleton<TableDataManager>.Instance.m_achivement[i + m_GameData.NowClearPointIndex].type == type && value >= Singleton<TableDataManager>.Instance.m_achivement[i + m_GameData.NowClearPointIndex].value)
                        {
                            chk = true;
                        }
                        break;
                }
            }
        }

        if (chk == true)
        {
            GPGS_AchivementUpdate(type);
        }
    }

    /// <summary>
    /// Picks the achievement id from the current progress index of the given type. It then advances
    /// that index, persists it and reports the id at 100 progress.
    /// </summary>
    public void GPGS_AchivementUpdate(int type)
    {
        string id = string.Empty;
        switch (type)
        {
            case 0:
                switch (m_GameData.NowClearStageIndex)
                {
                    case 0:
                        id = "ACHIEVEMENT_FINISH_STAGE_1_ID";
                        break;
                    case 1:
                        id = "ACHIEVEMENT_FINISH_STAGE_2_ID";
                        break;
                    case 2:
                        id = "ACHIEVEMENT_FINISH_STAGE_3_ID";
                        break;
                    case 3:
                        id = "ACHIEVEMENT_FINISH_STAGE_4_ID";
                        break;
                    case 4:
                        id = "ACHIEVEMENT_FINISH_STAGE_5_ID";
                        break;
                    case 5:
                        id = "ACHIEVEMENT_FINISH_STAGE_6_ID";
                        break;
                    case 6:
                        id = "ACHIEVEMENT_FINISH_STAGE_7_ID";
                        break;
                    case 7:
                        id = "ACHIEVEMENT_FINISH_STAGE_8_ID";
                        break;
                    case 8:
                        id = "ACHIEVEMENT_FINISH_STAGE_9_ID";
                        break;
                    case 9:
                        id = "ACHIEVEMENT_FINISH_STAGE_10_ID";
                        break;
                    case 10:
                        id = "ACHIEVEMENT_FINISH_FINAL_STAGE_ID";
                        break;
                }

                // The index advances only after the id is picked, so the next unlock of this type
                // targets the next tier; the saved key keeps the progress across launches.
                m_GameData.NowClearStageIndex += 1;
                SecurityPlayerPrefs.SetInt("GPGSclearstageindex", m_GameData.NowClearStageIndex);
                break;
            
            case 1:
                switch (m_GameData.NowMyBestTruckIndex)
                {
                    case 0:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_1_ID";
                        break;
                    case 1:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_2_ID";
                        break;
                    case 2:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_3_ID";
                        break;
                    case 3:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_4_ID";
                        break;
                    case 4:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_5_ID";
                        break;
                    case 5:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_6_ID";
                        break;
                    case 6:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_7_ID";
                        break;
                    case 7:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_8_ID";
                        break;
                    case 8:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_9_ID";
                        break;
                    case 9:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_10_ID";
                        break;
                    case 10:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_11_ID";
                        break;
                    case 11:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_12_ID";
                        break;
                    case 12:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_13_ID";
                        break;
                    case 13:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_14_ID";
                        break;
                    case 14:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_15_ID";
                        break;
                    case 15:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_16_ID";
                        break;
                    case 16:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_17_ID";
                        break;
                    case 17:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_18_ID";
                        break;
                    case 18:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_19_ID";
                        break;
                    case 19:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_20_ID";
                        break;
                    case 20:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_21_ID";
                        break;
                    case 21:
                        id = "ACHIEVEMENT_TRUCK_LEVEL_22_ID";
                        break;

                }
                // The truck tiers cover indices 0–21, one id for each truck level from 1 to 22.
                m_GameData.NowMyBestTruckIndex += 1;
                SecurityPlayerPrefs.SetInt("GPGSmybesttruckindex", m_GameData.NowMyBestTruckIndex);
                break;


            case 2:
                switch (m_GameData.NowMyStarIndex)
                {
                    case 0:
                        id = "ACHIEVEMENT_MEGA_STAR_1_ID";
                        break;
                    case 1:
                        id = "ACHIEVEMENT_MEGA_STAR_2_ID";
                        break;
                    case 2:
                        id = "ACHIEVEMENT_MEGA_STAR_3_ID";
                        break;
                    case 3:
                        id = "ACHIEVEMENT_MEGA_STAR_4_ID";
                        break;
                    case 4:
                        id = "ACHIEVEMENT_MEGA_STAR_5_ID";
                        break;
                    case 5:
                        id = "ACHIEVEMENT_MEGA_STAR_6_ID";
                        break;
                    case 6:
                        id = "ACHIEVEMENT_MEGA_STAR_7_ID";
                        break;
                    case 7:
                        id = "ACHIEVEMENT_MEGA_STAR_8_ID";
                        break;
                    case 8:
                        id = "ACHIEVEMENT_MEGA_STAR_9_ID";
                        break;
                    case 9:
                        id = "ACHIEVEMENT_MEGA_STAR_10_ID";
                        break;
                }
                // The mega star tiers cover indices 0–9 and are stored under "GPGSmystarindex".
                m_GameData.NowMyStarIndex += 1;
                SecurityPlayerPrefs.SetInt("GPGSmystarindex", m_GameData.NowMyStarIndex);
                break;

            case 3:
                switch (m_GameData.NowComboIndex)
                {
                    case 0:
                        id = "ACHIEVEMENT_COMBO_1_ID";
                        break;
                    case 1:
                        id = "ACHIEVEMENT_COMBO_2_ID";
                        break;
                    case 2:
                        id = "ACHIEVEMENT_COMBO_3_ID";
                        break;
                    case 3:
                        id = "ACHIEVEMENT_COMBO_4_ID";
                        break;
                    case 4:
                        id = "ACHIEVEMENT_COMBO_5_ID";
                        break;
                }
                // The combo tiers cover indices 0–4 and are stored under "GPGScomboindex".
                m_GameData.NowComboIndex += 1;
                SecurityPlayerPrefs.SetInt("GPGScomboindex", m_GameData.NowComboIndex);
                break;


            case 4:
                switch (m_GameData.NowClearPointIndex)
                {
                    case 0:
                        id = "ACHIEVEMENT_CUMULATIVE_POINTS_1_ID";
                        break;
                    case 1:
                        id = "ACHIEVEMENT_CUMULATIVE_POINTS_2_ID";
                        break;
                    case 2:
                        id = "ACHIEVEMENT_CUMULATIVE_POINTS_3_ID";
                        break;
                    case 3:
                        id = "ACHIEVEMENT_CUMULATIVE_POINTS_4_ID";
                        break;
                    case 4:
                        id = "ACHIEVEMENT_CUMULATIVE_POINTS_5_ID";
                        break;
                    case 5:
                        id = "ACHIEVEMENT_CUMULATIVE_POINTS_6_ID";
                        break;
                    case 6:
                        id = "ACHIEVEMENT_CUMULATIVE_POINTS_7_ID";
                        break;
                    case 7:
                        id = "ACHIEVEMENT_CUMULATIVE_POINTS_8_ID";
                        break;
                }
                // The cumulative point tiers cover indices 0–7 and are stored under
                // "GPGSclearpoint".
                m_GameData.NowClearPointIndex += 1;
                SecurityPlayerPrefs.SetInt("GPGSclearpoint", m_GameData.NowClearPointIndex);
                break;

        }

        // Runs for every type, including one that matched no case above, in which case id is still
        // string.Empty.
        GPGS_Manager.Instance.ReportProgress(id, 100.0f);
       
    }
}
