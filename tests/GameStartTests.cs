/*
 * Starts the Main scene and checks what the game sets up for the player. Each test goes through
 * Start, which builds the scene and runs the engine for a span of game time before reading
 * GameManager.Instance. Server time comes from an NtpResponder made by Clock, which answers only
 * inside its using block. The constructor clears the GPGS and AdMob singletons and the two
 * environment variables, so scores, banners, sign-in results and phone language set by one test
 * never reach the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game start: loading, player data, screens, language, hot time, ads timers, leaderboards, achievements, tables.
public class GameStartTests : SceneTest
{
    public GameStartTests()
    {
        // Both managers are reached through a static Instance, so their recorded scores,
        // achievements and banner state outlive a test unless reset here.
        GPGS_Manager.Instance.Reset();
        AdMob_Manager.Instance.Reset();
        // Setting a variable to null removes it, so a test that sets neither runs the game's
        // default language and sign-in path.
        Environment.SetEnvironmentVariable("PHONE_LANGUAGE", null);
        Environment.SetEnvironmentVariable("GPGS_SIGNIN", null);
    }

    static TableDataManager Tables => Singleton<TableDataManager>.Instance;
    static GPGS_Manager Gpgs => GPGS_Manager.Instance;

    /// <summary>
    /// One second by default is enough for the start-up work to reach the main screen; the ads test
    /// passes longer spans to cross its timers.
    /// </summary>
    GameManager Start(float seconds = 1f)
    {
        Load("Main");
        EngineLoop.Run(seconds);
        return GameManager.Instance;
    }

    /// <summary>
    /// SceneTest points NTP_SERVER at the local host, so only while this responder lives does a
    /// time request get an answer at the given day, hour and minute in UTC.
    /// </summary>
    static NtpResponder Clock(int day, int hour, int minute) => new NtpResponder(new DateTime(2024, 5, day, hour, minute, 0, DateTimeKind.Utc));

    [Fact]
    public void FirstRunSetsUpThePlayerAndTheNextRunReadsItBack()
    {
        Environment.SetEnvironmentVariable("PHONE_LANGUAGE", "ko");
        GameManager game = Start();
        Assert.True(UI_Main.Instance.m_LoadingEnd);
        Assert.Equal(10, UI_Main.Instance.m_Progress);
        Assert.Same(UI_Main.Instance, game.m_CrruntUI);
        // Of the four UI roots, only the first (the main screen) is active after loading.
        Assert.Equal(new[] { true, false, false, false }, game.m_UIRootInfo.Select(ui => ui.gameObject.activeSelf));
        Assert.Equal(MissionType.OrderS, game.m_WorldData.m_DicMissionType["2"]);
        Assert.True(game.m_GameData.GamePlayFirst);
        Assert.Equal(TableDataManager.Language.KO, Tables.currentLanguage);
        Assert.True(game.m_GameData.LoginChk);
        Assert.Contains("\"truckgrade\":0", PlayerPrefs.GetString("myfoodtruckdata"));
        NoExceptions();

        // Second run: the engine and GPGS manager are reset but PlayerPrefs stay, so GamePlayFirst
        // is false; the phone now says en, yet the language stays KO because the saved choice wins
        // after the first run.
        EngineLoop.Reset();
        Gpgs.Reset();
        Environment.SetEnvironmentVariable("PHONE_LANGUAGE", "en");
        game = Start();
        Assert.False(game.m_GameData.GamePlayFirst);
        Assert.Equal(TableDataManager.Language.KO, Tables.currentLanguage);
        Assert.Single(game.m_GameData.MyFoodTruckData.gradelist);
        Assert.True(Gpgs.IsLoggedIn);
        NoExceptions();
    }

    [Fact]
    public void SetGameStateSwitchesScreensAndTheWorldCamera()
    {
        GameManager game = Start();
        // CarPort shows only the fourth root and turns the world camera off; going back to Main
        // turns it on again, with the world map still hidden.
        game.SetGameState(GAMESTATE.CarPort);
        Assert.Equal(GAMESTATE.CarPort, game.GetGameState());
        Assert.Equal(new[] { false, false, false, true }, game.m_UIRootInfo.Select(ui => ui.gameObject.activeSelf));
        Assert.False(game.WorldCamera.enabled);
        game.SetGameState(GAMESTATE.Main);
        Assert.Equal(new[] { true, false, false, false }, game.m_UIRootInfo.Select(ui => ui.gameObject.activeSelf));
        Assert.True(game.WorldCamera.enabled);
        Assert.False(game.m_WorldMap.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void HotTimeRewardsOncePerWindowEachDayAndNoAnswerChangesNothing()
    {
        GameManager game;
        // Day 1 at 03:00 lies in the first window (2:00 to 4:59), so the start grants the reward;
        // GetCurrentTime in the same window finds it claimed and clears the flag, and a restart in
        // that window grants nothing.
        using (Clock(1, 3, 0))
        {
            game = Start();
            Assert.True(game.dailyrewardchk);
            game.GetCurrentTime();
            Assert.False(game.dailyrewardchk);
            EngineLoop.Reset();
            game = Start();
            Assert.False(game.dailyrewardchk);
        }
        // The responder is gone here, so this request gets no answer and the saved window stays as
        // it was: HotTimeHour1 is still 1.
        game.GetCurrentTime();
        Assert.Equal(1, PlayerPrefs.GetInt("HotTimeHour1"));
        Assert.True(game.m_GameData.HotTimeHour1);
        // Day 2 at 04:00 is a new day, so the first window grants again and HotTimeDay becomes 2.
        using (Clock(2, 4, 0))
            game.GetCurrentTime();
        Assert.True(game.dailyrewardchk);
        Assert.Equal(2, PlayerPrefs.GetInt("HotTimeDay"));
        NoExceptions();
    }

    /// <summary>
    /// Traced edges: 1:59 none, 2:00 to 4:59 window 1, 5:00 none, 10:00 to 12:59 window 2, 13:00
    /// none, 19:00 to 21:59 window 3, 22:00 none; a start inside a window also sets TimeManager's
    /// supersaletimechk.
    /// </summary>
    [Theory]
    [InlineData(1, 59, 0)] [InlineData(2, 0, 1)] [InlineData(4, 59, 1)] [InlineData(5, 0, 0)]
    [InlineData(9, 59, 0)] [InlineData(10, 0, 2)] [InlineData(12, 59, 2)] [InlineData(13, 0, 0)]
    [InlineData(18, 59, 0)] [InlineData(19, 0, 3)] [InlineData(21, 59, 3)] [InlineData(22, 0, 0)]
    public void HotTimeWindowEdges(int hour, int minute, int window)
    {
        using (Clock(1, hour, minute))
        {
            GameManager game = Start();
            Assert.Equal(window > 0, game.dailyrewardchk);
            Assert.Equal(window > 0, Singleton<TimeManager>.Instance.supersaletimechk);
        }
        // Only the matching window's HotTimeHour key is saved as 1; the other two stay 0.
        for (int w = 1; w <= 3; w++)
            Assert.Equal(w == window ? 1 : 0, PlayerPrefs.GetInt("HotTimeHour" + w));
        NoExceptions();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AdsTimersAndBannerOnlyWithoutAdsFree(bool adsFree)
    {
        PlayerPrefs.SetInt("AdsFreeChk", adsFree ? 1 : 0);
        // After 59 s the ad flag is still off; it turns on between 59 and 61 s, and the
        // result-screen flag and banner between 61 and 121 s, but never with AdsFreeChk 1.
        GameManager game = Start(59f);
        Assert.False(game.m_add_displaychk);
        EngineLoop.Run(2f);
        Assert.Equal(!adsFree, game.m_add_displaychk);
        Assert.False(game.m_gameresult_add_displaychk);
        EngineLoop.Run(60f);
        Assert.Equal(!adsFree, game.m_gameresult_add_displaychk);
        Assert.Equal(!adsFree, AdMob_Manager.Instance.BannerShown);
        NoExceptions();
    }

    [Theory]
    [InlineData(null)]
    [InlineData("fail")]
    public void LeaderboardsAndAchievementsReportOnlyWhenLoggedIn(string signIn)
    {
        Environment.SetEnvironmentVariable("GPGS_SIGNIN", signIn);
        GameManager game = Start();
        // Type 0 reports to the best-score board and type 3 to the combo board; achievement type 2
        // with 10 reaches the first MEGA_STAR step.
        game.GPGS_LeaderBoardUpdate(0, 1200);
        game.GPGS_LeaderBoardUpdate(3, 7);
        game.GPGS_AchivenmentCompare(2, 10);
        if (signIn == null)
        {
            Assert.Equal(1200, Gpgs.Scores["LEADERBOARD_MY_BEST_SCORE_ID"]);
            Assert.Equal(1200, PlayerPrefs.GetInt("GPGSmybestscore"));
            Assert.Equal(7, Gpgs.Scores["LEADERBOARD_COMBO_ID"]);
            Assert.Equal(new[] { "ACHIEVEMENT_MEGA_STAR_1_ID" }, Gpgs.Achievements.Keys);
        }
        else
        {
            // With sign-in failing, LoginChk stays false, nothing reaches the manager and
            // NowMyStarIndex stays 0.
            Assert.False(game.m_GameData.LoginChk);
            Assert.Empty(Gpgs.Scores);
            Assert.Empty(Gpgs.Achievements);
            Assert.Equal(0, game.m_GameData.NowMyStarIndex);
        }
        NoExceptions();
    }

    [Theory]
    [InlineData(0, "ACHIEVEMENT_FINISH_STAGE_", "GPGSclearstageindex")]
    [InlineData(1, "ACHIEVEMENT_TRUCK_LEVEL_", "GPGSmybesttruckindex")]
    [InlineData(2, "ACHIEVEMENT_MEGA_STAR_", "GPGSmystarindex")]
    [InlineData(3, "ACHIEVEMENT_COMBO_", "GPGScomboindex")]
    [InlineData(4, "ACHIEVEMENT_CUMULATIVE_POINTS_", "GPGSclearpoint")]
    public void AchievementIndexWalksThroughItsType(int type, string id, string key)
    {
        GameManager game = Start();
        // The thresholds of this type, in table order; the loop needs at least three to walk more
        // than one step.
        List<int> values = Tables.m_achivement.Where(a => a.type == type).Select(a => a.value).ToList();
        Assert.True(values.Count >= 3);
        for (int n = 0; n < values.Count; n++)
        {
            // One below the n-th threshold adds nothing, so n achievements are still recorded; the
            // threshold itself adds step n+1 (for n = 0 the id ending _1_ID) and saves n+1 under
            // the type's key.
            game.GPGS_AchivenmentCompare(type, values[n] - 1);
            Assert.Equal(n, Gpgs.Achievements.Count);
            game.GPGS_AchivenmentCompare(type, values[n]);
            Assert.True(Gpgs.Achievements.ContainsKey(id + (n + 1) + "_ID"));
            Assert.Equal(n + 1, PlayerPrefs.GetInt(key));
        }
        // A value past the last threshold adds nothing more, so the count stops at the number of
        // rows of this type.
        game.GPGS_AchivenmentCompare(type, int.MaxValue);
        Assert.Equal(values.Count, Gpgs.Achievements.Count);
        NoExceptions();
    }

    [Fact]
    public void TablesLoadFromTheirFilesAndTextFollowsTheLanguage()
    {
        Start();
        TableDataManager t = Tables;
        // Each key is a file name under Resources/Table; every list must hold one entry per line
        // of its file.
        var lists = new Dictionary<string, ICollection> {
            ["Text"] = t.m_LocalizingData, ["1_gateway"] = t.m_GateWay, ["2_goldbox"] = t.m_GoldBoxStage, ["4_daily_reward"] = t.m_DailyReward,
            ["5_store"] = t.m_ShopList, ["6_foodcar"] = t.m_Foodtruck, ["7_mission"] = t.m_missiongold, ["8_buyprice"] = t.m_buyprice,
            ["9_gpgs"] = t.m_achivement, ["10_cp"] = t.m_cp, ["11_freecoin"] = t.m_FreeRewardlist, ["12_specialitem"] = t.m_packageitem };
        foreach (var l in lists)
            Assert.Equal(File.ReadAllLines(Path.Combine(Dir, "Resources", "Table", l.Key + ".txt")).Length, l.Value.Count);
        Assert.Equal(50, t.m_GoldBoxStage.Find(r => r.stage == 15).gold);
        t.currentLanguage = TableDataManager.Language.KO;
        // Index 183 has its own KO and EN texts; an index with no row returns "NULL Data".
        Assert.Equal("이미 사용한 쿠폰입니다.", t.GetLocalizeText(183));
        t.currentLanguage = TableDataManager.Language.EN;
        Assert.Equal("This coupon has already been used.", t.GetLocalizeText(183));
        Assert.Equal("NULL Data", t.GetLocalizeText(999));
        NoExceptions();
    }

    [Fact]
    public void ATableRowThatFailsToParseEndsThatTableKeepingTheRowsBefore()
    {
        // The second row's middle column is not a number, so parsing stops there: the first row is
        // kept and the third is never read.
        File.WriteAllText(Path.Combine(Dir, "Resources", "Table", "2_goldbox.txt"), "0|3|10\n1|six|20\n2|10|30\n");
        var log = new List<string>();
        // Debug.Output is redirected to capture the log and restored in finally even if Start
        // throws.
        Action<string> output = Debug.Output;
        Debug.Output = log.Add;
        try { Start(); }
        finally { Debug.Output = output; }
        Assert.Single(Tables.m_GoldBoxStage);
        Assert.Contains("Error: Load_GoldBox", log);
        // A table that fails to parse does not stop the tables loaded after it.
        Assert.NotEmpty(Tables.m_ShopList);
        NoExceptions();
    }
}
