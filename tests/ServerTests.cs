/*
 * Runs the Main scene against SelreDexRest as the server NetWorkManager talks to, and checks mail,
 * coupons, backup and restore, hot time by server time, purchase checks, quitting and the Encrypt
 * round trip. The constructor resets the server, clears its time, sets the device UUID to user1
 * and runs Main for a second, so every test starts in a running game. Answers arrive only as the
 * engine runs, so each request is followed by Step or Run. Text reads a localized line by index,
 * which the tests compare with labels.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;

// The server features NetWorkManager reaches through the SelreDexRest stand-in, in the Main scene.
public class ServerTests : SceneTest
{
    GameManager Game => GameManager.Instance;
    NetWorkManager Net => NetWorkManager.instance;
    static string Text(int index) => Singleton<TableDataManager>.Instance.GetLocalizeText(index);
    static string Label(string path) => Find(path).GetComponent<UILabel>().text;

    public ServerTests()
    {
        SelreDexRest.Instance.Reset();
        SelreDexRest.Instance.Time = null;
        Native_Brige.SetUUID("user1");
        Load("Main");
        EngineLoop.Run(1f);
    }

    [Fact]
    public void MailListAddsEachMailsGoldAndEmptiesTheMailbox()
    {
        int gold = Game.m_GameData.MyGold;
        // Two mails are sent; one list request adds their 200000 gold and saves it, and a second
        // request adds nothing, since the first emptied the mailbox.
        Net.requestSendMail();
        Net.requestSendMail();
        EngineLoop.Step();
        Net.requestGetMailList();
        EngineLoop.Run(0.1f);
        Assert.Equal(gold + 200000, Game.m_GameData.MyGold);
        Assert.Equal(gold + 200000, SecurityPlayerPrefs.GetInt("MyGold", 0));
        Net.requestGetMailList();
        EngineLoop.Run(0.1f);
        Assert.Equal(gold + 200000, Game.m_GameData.MyGold);
        NoExceptions();
    }

    [Fact]
    public void RequestsPendingTogetherAreEachAnsweredOnce()
    {
        int gold = Game.m_GameData.MyGold;
        // Popup 1 is the option popup, open as a coupon needs; one mail gives 100000, the coupon
        // 500, and 11:30 with HotTimeHour2 off falls in the second window.
        Popup_Manager.INSTANCE.popup_list[1].SetActive(true);
        SelreDexRest.Instance.Time = new DateTime(2024, 5, 1, 11, 30, 0);
        Game.m_GameData.HotTimeDay = 1;
        Game.m_GameData.HotTimeHour2 = false;
        Net.requestSendMail();
        EngineLoop.Step();
        Net.requestGetMailList();
        Net.Req_confirmCoupon("WELCOME500");
        Net.requestGetCurrentTime();
        EngineLoop.Run(0.1f);
        Assert.Equal(gold + 100000, Game.m_GameData.MyGold);
        Assert.Equal(500, Game.m_coupongold);
        Assert.True(Game.dailyrewardchk);
        NoExceptions();
    }

    [Fact]
    public void GoodCouponGivesItsGoldOnceAndClosesTheOptionPopup()
    {
        GameObject option = Popup_Manager.INSTANCE.popup_list[1];
        option.SetActive(true);
        Net.Req_confirmCoupon("WELCOME500");
        EngineLoop.Step();
        Assert.Equal(500, Game.m_coupongold);
        Assert.True(Game.m_coupongoldechk);
        Assert.False(option.activeSelf);
        // The coupon is already used, so text 183 is written into the option popup's input field.
        Net.Req_confirmCoupon("WELCOME500");
        EngineLoop.Step();
        Assert.Equal(Text(183), option.GetComponent<OptionPop>().lb_InputField.text);
        NoExceptions();
    }

    [Theory]
    [InlineData("NOSUCHCODE", 182)]
    [InlineData("SPRING2019", 189)]
    public void RefusedCouponWritesItsReason(string code, int text)
    {
        // Each refused code writes its own text into the input field and grants no coupon gold.
        Net.Req_confirmCoupon(code);
        EngineLoop.Step();
        Assert.Equal(Text(text), Label("Popups/OptionPop/InputField"));
        Assert.False(Game.m_coupongoldechk);
    }

    [Fact]
    public void RestoreBringsBackAnotherDevicesBackup()
    {
        Game.m_GameData.MyGold = 777;
        Game.m_GameData.m_ListSSD.Add(new StageSaveData { stage = 3 });
        Loading.Instance.SetShow(true, LoadingType.Circle);
        // The backup is stored under user1; the loading circle is hidden and notice 192 is shown.
        Net.Req_userDataBackup(JsonFx.Json.JsonWriter.Serialize(Game.m_GameData));
        EngineLoop.Step();
        Assert.False(Find("Loading/Circle").activeSelf);
        Assert.Equal(Text(192), Label("Popups/NoticePop/Text"));
        // The notice is closed and cleared so the restore's notice can be seen fresh.
        Find("Popups/NoticePop").SetActive(false);
        Find("Popups/NoticePop/Text").GetComponent<UILabel>().text = "";

        Native_Brige.SetUUID("new-phone");
        Game.m_GameData.MyGold = 5;
        Game.m_GameData.m_ListSSD.Clear();
        // Restoring user1 on a new device brings back the gold, saves it, restores stage 3 and
        // sets the UUID back to user1, with notice 195.
        Net.Req_userDataRestore("user1");
        EngineLoop.Step();
        Assert.Equal(777, Game.m_GameData.MyGold);
        Assert.Contains(Game.m_GameData.m_ListSSD, s => s.stage == 3);
        Assert.Equal(777, SecurityPlayerPrefs.GetInt("MyGold", 0));
        Assert.Equal("user1", Native_Brige.GetUUID());
        Assert.Equal(Text(195), Label("Popups/NoticePop/Text"));
        Assert.True(Find("Popups/NoticePop").activeSelf);
        NoExceptions();
    }

    [Fact]
    public void RestoreWithNoBackupShowsTheFailure()
    {
        Game.m_GameData.MyGold = 5;
        Net.Req_userDataRestore("nobody");
        EngineLoop.Step();
        Assert.Equal(5, Game.m_GameData.MyGold);
        // With no backup, data stays as it was and the notice shows text 196 followed by 1023.
        Assert.Equal(Text(196) + "1023", Label("Popups/NoticePop/Text"));
        NoExceptions();
    }

    // Same day as HotTimeDay: windows 2-5, 10-13, 19-22; a new day: 3-5, 12-14, 20-22, whatever was claimed the day
    // before; once the new day is kept, the same day's windows follow.
    [Theory]
    [InlineData(1, 11, true, false)]
    [InlineData(2, 11, false, true)]
    [InlineData(2, 13, true, false)]
    [InlineData(1, 13, false, false)]
    [InlineData(1, 2, true, false)]
    [InlineData(2, 2, false, true)]
    public void ServerTimeGrantsTheHotTimeRewardOncePerWindow(int hotTimeDay, int hour, bool granted, bool grantedAgain)
    {
        SelreDexRest.Instance.Time = new DateTime(2024, 5, 1, hour, 30, 0);
        Game.m_GameData.HotTimeDay = hotTimeDay;
        // Flags are on when HotTimeDay is 2, as if the previous day's windows were claimed, and
        // off on the same day.
        Game.m_GameData.HotTimeHour1 = Game.m_GameData.HotTimeHour2 = Game.m_GameData.HotTimeHour3 = hotTimeDay != 1;
        Net.requestGetCurrentTime();
        EngineLoop.Step();
        Assert.Equal(granted, Game.dailyrewardchk);
        Assert.Equal(1, Game.m_GameData.HotTimeDay);
        Net.requestGetCurrentTime();
        EngineLoop.Step();
        Assert.Equal(grantedAgain, Game.dailyrewardchk);
        NoExceptions();
    }

    [Fact]
    public void PurchaseChecksAnswerUnpaidAndUnlockNothing()
    {
        var log = new List<string>();
        Action<string> output = Debug.Output;
        // Log lines are captured and still passed to the original output.
        Debug.Output = s => { log.Add(s); output(s); };
        try
        {
            string before = JsonFx.Json.JsonWriter.Serialize(Game.m_GameData);
            // The receipt nests its order JSON as escaped strings; the log shows it unwrapped as
            // purchaseData.
            string receipt = "{\"Payload\":\"{\\\"json\\\":\\\"{\\\\\\\"orderId\\\\\\\":\\\\\\\"GPA.1\\\\\\\"}\\\"}\"}";
            Net.Req_getGooglePayLoad(3, 1200);
            Net.Req_verifyGooglePayLoad(receipt);
            Net.Req_verifyiOSPurchase(receipt, 1200);
            EngineLoop.Run(0.1f);
            Assert.Contains(log, s => s.StartsWith("Server getGooglePayLoad {\"userId\":\"user1\",\"itemId\":3,\"price\":1200} -> {\"success\":false}"));
            Assert.Contains(log, s => s.StartsWith("Server verifyGooglePayLoad {\"purchaseData\": {\"orderId\":\"GPA.1\"}} -> {\"success\":false}"));
            Assert.Contains(log, s => s.StartsWith("Server verifyiOSPurchase {\"userId\":\"user1\",\"price\":1200,\"receipt\":") && s.EndsWith("-> {\"success\":false}"));
            // Every check answers success false and GameData serializes the same as before.
            Assert.Equal(before, JsonFx.Json.JsonWriter.Serialize(Game.m_GameData));
            NoExceptions();
        }
        finally { Debug.Output = output; }
    }

    [Fact]
    public void GameQuitQuitsThroughThePhone()
    {
        Native_Brige.QuitRequested = false;
        Net.GameQuit();
        Assert.True(Native_Brige.QuitRequested);
    }

    [Theory]
    [InlineData("")]
    [InlineData("{\"MyGold\":5}")]
    [InlineData("sixteen bytes!!!")]
    public void EncryptRoundTrips(string text)
    {
        byte[] plain = Encoding.UTF8.GetBytes(text);
        byte[] sealedBytes = Encrypt.EncryptByteArray(plain);
        // Sealed bytes differ from the input and come in whole 16-byte blocks, so even the empty
        // string gives a nonempty output; the 16-byte text checks input filling one block exactly.
        Assert.NotEqual(plain, sealedBytes);
        Assert.Equal(0, sealedBytes.Length % 16);
        Assert.Equal(plain, Encrypt.DecryptByteArray(sealedBytes));
    }
}
