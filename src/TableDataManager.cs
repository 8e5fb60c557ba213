/*
 * Holds the game's data tables as plain row classes and loads each one from a pipe-separated text
 * asset under Resources/Table into a public list on the TableDataManager singleton. Each Load_
 * method splits the asset on '\n', stops at the first empty row, splits each row on '|', and fills
 * the row object's fields by column position. Any exception, such as a missing asset, too few
 * columns or a non-integer where int.Parse is used, is caught and logged, and rows added before it
 * stay in the list. GetLocalizeText then reads text by index in the language that LocalTextSetting
 * picks.
 */
using System.Collections.Generic;
using UnityEngine;

// 로컬라이징
public class LocalizingT
{
    /// <summary>
    /// Columns map in this order: index, kor, eng, ja, zh_TW, zh_CN, hi, ar, ru, de, pl, fr, so a
    /// row needs at least twelve '|'-separated fields; only index is parsed as an integer.
    /// </summary>
    public int index = 0;
    public string kor = null;
    public string eng = null;
    public string ja = null;
    public string zh_TW = null; // table에 대만
    public string zh_CN = null; // table에 중국
    public string hi = null; // table에 인도
    public string ar = null; // table에 아랍
    public string ru = null; // table에 러시안
    public string de = null; // table에 독일
    public string pl = null; // table에 폴란드
    public string fr = null; // table에 프랑스
}

// 테마
public class GateWay
{
    /// <summary>
    /// Filled from four integer columns in field order; for example the row "3|12|5|2" gives index
    /// 3, stage 12, needstar 5, theme 2.
    /// </summary>
    public int index = 0;
    public int stage = 0;
    public int needstar = 0;
    public int theme = 0;  
}

// 스테이지별 골드박스 획득량
public class GoldBoxStage
{
    public int index = 0;
    public int stage = 0;
    public int gold = 0;  
}

// 상점
public class ShopList
{
    /// <summary>
    /// Column order is index, saletype, price, gold, salegold; price is kept as the raw string
    /// while the other four go through int.Parse.
    /// </summary>
    public int index = 0;
    public int saletype = 0;
    public string price = null;
    public int gold = 0;
    public int salegold = 0;
}

//데일리리워드
public class DailyReward
{
    public int index = 0;
    public int type = 0;
    public int reward1 = 0;
    public int reward2 = 0;
}

//포드트럭
public class FoodTruckinfo
{
    public int index = 0;
    public int grade = 0;
    public int openlevel = 0;
    public int moveplus = 0;
    public int scoreplus = 0;
    public int goldplus = 0;
    public int bonusplus = 0;
}

//테마골드
public class MissionGold
{
    public int index = 0;
    public int theme = 0;
    public int rewardgold = 0;
    public int rewardtruck = 0;
}

/// <summary>
/// Only type is kept as text; a row "1|gold|2|300" gives index 1, type "gold", typeindex 2,
/// buyprice 300.
/// </summary>
public class BuyPrice
{
    public int index = 0;
    public string type = null;
    public int typeindex = 0;
    public int buyprice = 0;
}

public class GPGSAchivement
{
    public int index = 0;
    public int point= 0;
    public int type = 0;
    public int value = 0;
}

/// <summary>
/// Has no index field: the first column is stored as the string num and the second is parsed into
/// value.
/// </summary>
public class CpInfo
{
    public string num = null;
    public int value = 0;
}

public class FreeReward
{
    public int index = 0;
    public int cooltime = 0;
    public int type = 0;
    public int kind = 0;
    public int reward = 0;
}

/// <summary>
/// The last column, price, is a string, so if the asset uses "\r\n" line ends it keeps the trailing
/// '\r'; int.Parse columns tolerate it as trailing white space.
/// </summary>
public class Packageitem
{
    public int index = 0;
    public int itemcnt = 0;
    public int glodcnt = 0;
    public string price = null;
}

public class TableDataManager : Singleton<TableDataManager>
{
    // Localizing
    public enum Language
    {
        /// <summary>
        /// The order here must match the code array in LocalTextSetting, which casts an array
        /// position straight to Language; with KO = 0 the rest count up, so ZH_CN is 4 and FR is
        /// 10.
        /// </summary>
        KO = 0,
        EN,
        JA,
        ZH_TW,
        ZH_CN,
        HI,
        AR,
        RU,
        DE,
        PL,
        FR,
    }

    /// <summary>
    /// Selects which column GetLocalizeText returns; it starts as EN until LocalTextSetting finds a
    /// matching code.
    /// </summary>
    public Language currentLanguage = Language.EN;
    public Language changeLanguage = Language.EN;

    /// <summary>
    /// Each list is filled only by its Load_ method, which appends rows; nothing in this class
    /// clears them, so calling a loader twice leaves every row in twice.
    /// </summary>
    public List<LocalizingT> m_LocalizingData = new List<LocalizingT>();
    public List<GateWay> m_GateWay = new List<GateWay>();
    public List<GoldBoxStage> m_GoldBoxStage = new List<GoldBoxStage>();
    public List<ShopList> m_ShopList = new List<ShopList>();
    public List<DailyReward> m_DailyReward = new List<DailyReward>();
    public List<FoodTruckinfo> m_Foodtruck = new List<FoodTruckinfo>();
    public List<MissionGold> m_missiongold = new List<MissionGold>();
    public List<BuyPrice> m_buyprice = new List<BuyPrice>();
    public List<GPGSAchivement> m_achivement = new List<GPGSAchivement>();
    public List<CpInfo> m_cp = new List<CpInfo>();
    public List<FreeReward> m_FreeRewardlist = new List<FreeReward>();
    public List<Packageitem> m_packageitem = new List<Packageitem>();

    public void Load_LocalizingTable()
    {
        // Declared outside the try so the catch can report which row failed, e.g. "Error :3
        // Load_LocalizingTable" when the fourth row breaks, with rows 0 to 2 already added.
        int i = 0;
        try 
        {
            TextAsset file = Resources.Load("Table/Text", typeof(TextAsset)) as TextAsset;
            // A trailing newline at the end of the asset leaves an empty last element, which the
            // empty-row check below turns into the end of the loop.
            string[] row = file.text.Split('\n');

            for (i = 0; i < row.Length; ++i)
            {
                // Any blank row, not only the last, ends loading, so rows after it are never read.
                if (row[i] == string.Empty)
                    break;
                // The pattern is a character class holding one pipe, so it splits on every '|';
                // columns past the ones read below are ignored.
                string[] words = System.Text.RegularExpressions.Regex.Split(row[i], @"[|]" );

                LocalizingT localizing = new LocalizingT();

                int nCnt = 0;
                localizing.index = int.Parse(words[nCnt++]);
                localizing.kor = words[nCnt++];
                localizing.eng = words[nCnt++];
                localizing.ja = words[nCnt++];
                localizing.zh_TW = words[nCnt++];
                localizing.zh_CN = words[nCnt++];
                localizing.hi = words[nCnt++];
                localizing.ar = words[nCnt++];
                localizing.ru = words[nCnt++];
                localizing.de = words[nCnt++];
                localizing.pl = words[nCnt++];
                localizing.fr = words[nCnt++];

                m_LocalizingData.Add(localizing);
            }

        }
        catch
        {
            Debug.LogError("Error :" + i + "  Load_LocalizingTable");
        }
    }

    public void LocalTextSetting(string getlanguagetype)
    {
        // Position in this array is the Language value, so "zh_CN" at position 4 selects
        // Language.ZH_CN.
        string[] settinglanguage = { "ko", "en", "ja", "zh_TW", "zh_CN", "hi", "ar", "ru", "de", "pl", "fr"};

        for (int i = 0; i < settinglanguage.Length; ++i)
        {
            // Equals is an exact, case-sensitive match: "EN" or "en-US" matches nothing, and then
            // currentLanguage keeps its previous value.
            if (settinglanguage[i].Equals(getlanguagetype))
            {
                currentLanguage = (Language)i;
                break;
            }
        }
        // Stores the language as its integer under the key "CurrenLanguage"; the value is read
        // through the singleton Instance, which is this object's field only when this object is
        // that instance.
        SecurityPlayerPrefs.SetInt("CurrenLanguage", (int)Singleton<TableDataManager>.Instance.currentLanguage);
    }

    public string GetLocalizeText(int nIndex)
    {
        // Checking Exists first means the Find calls in the switch below always get a row; on a
        // missing index the caller gets the literal "NULL Data" instead.
        if (m_LocalizingData.Exists(r => r.index == nIndex) == false)
        {
            Debug.LogError(nIndex + " : Localizing Data NULL");
            return "NULL Data";
        }

        // With duplicate indexes Find returns the first loaded row; HI, AR, RU and PL return the
        // English column although their own columns are loaded into the row.
        switch (currentLanguage)
        {
            case Language.KO:
                return m_LocalizingData.Find(r => r.index == nIndex).kor;
            case Language.EN:
                return m_LocalizingData.Find(r => r.index == nIndex).eng;
            case Language.JA:
                return m_LocalizingData.Find(r => r.index == nIndex).ja;
            case Language.ZH_TW:
                return m_LocalizingData.Find(r => r.index == nIndex).zh_TW;
            case Language.ZH_CN:
                return m_LocalizingData.Find(r => r.index == nIndex).zh_CN;
            case Language.HI:
                return m_LocalizingData.Find(r => r.index == nIndex).eng;
            case Language.AR:
                return m_LocalizingData.Find(r => r.index == nIndex).eng;
            case Language.RU:
                return m_LocalizingData.Find(r => r.index == nIndex).eng;
            case Language.DE:
                return m_LocalizingData.Find(r => r.index == nIndex).de;
            case Language.PL:
                return m_LocalizingData.Find(r => r.index == nIndex).eng;
            case Language.FR:
                return m_LocalizingData.Find(r => r.index == nIndex).fr;
            default:
                return m_LocalizingData.Find(r => r.index == nIndex).eng;
        }
    }

    public void Load_GateWay()
    {
        try
        {
            // Each row needs four integer columns; a missing Table/1_gateway asset makes file null
            // and the resulting exception is caught below.
            TextAsset file = Resources.Load("Table/1_gateway", typeof(TextAsset)) as TextAsset;
            string[] row = file.text.Split('\n');

            for (int i = 0; i < row.Length; ++i)
            {
                if (row[i] == string.Empty)
                    break;

                string[] words = System.Text.RegularExpressions.Regex.Split(row[i], @"[|]");
             

                GateWay gateway = new GateWay();
                int nCnt = 0;
                gateway.index = int.Parse(words[nCnt++]);
                gateway.stage = int.Parse(words[nCnt++]);
                gateway.needstar = int.Parse(words[nCnt++]);
                gateway.theme = int.Parse(words[nCnt++]);

                m_GateWay.Add(gateway);
            }

        }
        catch
        {
            Debug.LogError("Load_GateWay");
        }
    }

    public void Load_GoldBox()
    {
        try
        {
            // Reads three integer columns per row from Table/2_goldbox.
            TextAsset file = Resources.Load("Table/2_goldbox", typeof(TextAsset)) as TextAsset;
            string[] row = file.text.Split('\n');

            for (int i = 0; i < row.Length; ++i)
            {
                if (row[i] == string.Empty)
                    break;

                string[] words = System.Text.RegularExpressions.Regex.Split(row[i], @"[|]");
          

                GoldBoxStage goldbox = new GoldBoxStage();
                int nCnt = 0;
                goldbox.index = int.Parse(words[nCnt++]);
                goldbox.stage = int.Parse(words[nCnt++]);
                goldbox.gold = int.Parse(words[nCnt++]);
       
                m_GoldBoxStage.Add(goldbox);
            }

        }
        catch
        {
            Debug.LogError("Load_GoldBox");
        }
    }

    public void Load_Shop()
    {
        try
        {
            // Reads five columns per row from Table/5_store; price is the only column not parsed.
            TextAsset file = Resources.Load("Table/5_store", typeof(TextAsset)) as TextAsset;
            string[] row = file.text.Split('\n');

            for (int i = 0; i < row.Length; ++i)
            {
                if (row[i] == string.Empty)
                    break;

                string[] words = System.Text.RegularExpressions.Regex.Split(row[i], @"[|]");
           

                ShopList shoptable = new ShopList();
                int nCnt = 0;
                shoptable.index = int.Parse(words[nCnt++]);
                shoptable.saletype = int.Parse(words[nCnt++]);
                shoptable.price = words[nCnt++];
                shoptable.gold = int.Parse(words[nCnt++]);
                shoptable.salegold = int.Parse(words[nCnt++]);

                m_ShopList.Add(shoptable);
            }

        }
        catch
        {
            Debug.LogError("Load_Shop");
        }
    }

    public void Load_DailyReward()
    {
        try
        {
            // Reads four integer columns per row from Table/4_daily_reward.
            TextAsset file = Resources.Load("Table/4_daily_reward", typeof(TextAsset)) as TextAsset;
            string[] row = file.text.Split('\n');

            for (int i = 0; i < row.Length; ++i)
            {
                if (row[i] == string.Empty)
                    break;

                string[] words = System.Text.RegularExpressions.Regex.Split(row[i], @"[|]");
              

                DailyReward dailyreward = new DailyReward();
                int nCnt = 0;
                dailyreward.index = int.Parse(words[nCnt++]);
                dailyreward.type = int.Parse(words[nCnt++]);
                dailyreward.reward1 = int.Parse(words[nCnt++]);
                dailyreward.reward2 = int.Parse(words[nCnt++]);

                m_DailyReward.Add(dailyreward);
            }

        }
        catch
        {
            Debug.LogError("Load_DailyReward");
        }
    }

    public void Load_FoodTruck()
    {
        try
        {
            // Reads seven integer columns per row from Table/6_foodcar into FoodTruckinfo in field
            // order.
            TextAsset file = Resources.Load("Table/6_foodcar", typeof(TextAsset)) as TextAsset;
            string[] row = file.text.Split('\n');

            for (int i = 0; i < row.Length; ++i)
            {
                if (row[i] == string.Empty)
                    break;

                string[] words = System.Text.RegularExpressions.Regex.Split(row[i], @"[|]");
             

                FoodTruckinfo foodtruck = new FoodTruckinfo();
                int nCnt = 0;
                foodtruck.index = int.Parse(words[nCnt++]);
                foodtruck.grade = int.Parse(words[nCnt++]);
                foodtruck.openlevel = int.Parse(words[nCnt++]);
                foodtruck.moveplus = int.Parse(words[nCnt++]);
                foodtruck.scoreplus = int.Parse(words[nCnt++]);
                foodtruck.goldplus = int.Parse(words[nCnt++]);
                foodtruck.bonusplus = int.Parse(words[nCnt++]);

                m_Foodtruck.Add(foodtruck);
            }

        }
        catch
        {
            Debug.LogError("Load_DailyReward");
        }
    }

    public void Load_MissionGold()
    {
        try
        {
            // Reads four integer columns per row from Table/7_mission.
            TextAsset file = Resources.Load("Table/7_mission", typeof(TextAsset)) as TextAsset;
            string[] row = file.text.Split('\n');

            for (int i = 0; i < row.Length; ++i)
            {
                if (row[i] == string.Empty)
                    break;

                string[] words = System.Text.RegularExpressions.Regex.Split(row[i], @"[|]");
     
                MissionGold missiongold = new MissionGold();
                int nCnt = 0;
                missiongold.index = int.Parse(words[nCnt++]);
                missiongold.theme = int.Parse(words[nCnt++]);
                missiongold.rewardgold = int.Parse(words[nCnt++]);
                missiongold.rewardtruck = int.Parse(words[nCnt++]);

                m_missiongold.Add(missiongold);
            }

        }
        catch
        {
            Debug.LogError("Load_DailyReward");
        }
    }

    public void Load_BuyGold()
    {
        try
        {
            // Reads four columns from Table/8_buyprice; the second, type, stays a string.
            TextAsset file = Resources.Load("Table/8_buyprice", typeof(TextAsset)) as TextAsset;
            string[] row = file.text.Split('\n');

            for (int i = 0; i < row.Length; ++i)
            {
                if (row[i] == string.Empty)
                    break;

                string[] words = System.Text.RegularExpressions.Regex.Split(row[i], @"[|]");
            

                BuyPrice buyprice = new BuyPrice();
                int nCnt = 0;
                buyprice.index = int.Parse(words[nCnt++]);
                buyprice.type = words[nCnt++];
                buyprice.typeindex = int.Parse(words[nCnt++]);
                buyprice.buyprice = int.Parse(words[nCnt++]);

                m_buyprice.Add(buyprice);
            }

        }
        catch
        {
            Debug.LogError("Load_BuyGold error");
        }
    }


    public void Load_Achivement()
    {
        try
        {
            // Reads four integer columns per row from Table/9_gpgs.
            TextAsset file = Resources.Load("Table/9_gpgs", typeof(TextAsset)) as TextAsset;
            string[] row = file.text.Split('\n');

            for (int i = 0; i < row.Length; ++i)
            {
                if (row[i] == string.Empty)
                    break;

                string[] words = System.Text.RegularExpressions.Regex.Split(row[i], @"[|]");
         

                GPGSAchivement achivement = new GPGSAchivement();
                int nCnt = 0;
                achivement.index = int.Parse(words[nCnt++]);
                achivement.point = int.Parse(words[nCnt++]);
                achivement.type = int.Parse(words[nCnt++]);
                achivement.value = int.Parse(words[nCnt++]);

                m_achivement.Add(achivement);
            }
        }
        catch
        {
            Debug.LogError("Load_Achivement error");
        }
    }

    public void Load_Cp()
    {
        try
        {
            // Reads two columns from Table/10_cp; a row "A1|50" gives num "A1" and value 50.
            TextAsset file = Resources.Load("Table/10_cp", typeof(TextAsset)) as TextAsset;
            string[] row = file.text.Split('\n');

            for (int i = 0; i < row.Length; ++i)
            {
                if (row[i] == string.Empty)
                    break;

                string[] words =  System.Text.RegularExpressions.Regex.Split(row[i], @"[|]");

                CpInfo cpinfo = new CpInfo();
                int nCnt = 0;
                cpinfo.num = words[nCnt++];
                cpinfo.value = int.Parse(words[nCnt++]);
         

                m_cp.Add(cpinfo);
            }
        }
        catch
        {
            Debug.LogError("Load_cp error");
        }
    }

    public void Load_FreeCoinReward()
    {
        try
        {
            // Reads five integer columns per row from Table/11_freecoin.
            TextAsset file = Resources.Load("Table/11_freecoin", typeof(TextAsset)) as TextAsset;
            string[] row = file.text.Split('\n');

            for (int i = 0; i < row.Length; ++i)
            {
                if (row[i] == string.Empty)
                    break;

                string[] words = System.Text.RegularExpressions.Regex.Split(row[i], @"[|]");
                
                FreeReward freereward = new FreeReward();
                int nCnt = 0;
                freereward.index = int.Parse(words[nCnt++]);
                freereward.cooltime = int.Parse(words[nCnt++]);
                freereward.type = int.Parse(words[nCnt++]);
                freereward.kind = int.Parse(words[nCnt++]);
                freereward.reward = int.Parse(words[nCnt++]);

                m_FreeRewardlist.Add(freereward);
            }
        }
        catch
        {
            Debug.LogError("Load_cp error");
        }
    }

    public void Load_PackageItem()
    {
        try
        {
            // Reads four columns from Table/12_specialitem; the last, price, stays a string.
            TextAsset file = Resources.Load("Table/12_specialitem", typeof(TextAsset)) as TextAsset;
            string[] row = file.text.Split('\n');

            for (int i = 0; i < row.Length; ++i)
            {
                if (row[i] == string.Empty)
                    break;

                string[] words = System.Text.RegularExpressions.Regex.Split(row[i], @"[|]");
           
                Packageitem packageITem = new Packageitem();
                int nCnt = 0;
                packageITem.index = int.Parse(words[nCnt++]);
                packageITem.itemcnt = int.Parse(words[nCnt++]);
                packageITem.glodcnt = int.Parse(words[nCnt++]);
                packageITem.price = words[nCnt++];

                m_packageitem.Add(packageITem);
            }
        }
        catch
        {
            Debug.LogError("Load_cp error");
        }
    }
}
