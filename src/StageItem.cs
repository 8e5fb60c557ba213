/*
 * Represents one stage button on the stage-select map, keeping its zero-based stage number, the
 * stars it needs and the best stars earned. Setup goes through GateWaySetting, GoldBoxSetting,
 * BGSetting, StageNumberSetting and stagestarsetting. StageSelect starts the stage through flags
 * shared on GameManager and StageItemManager. aquiredStarSetting animates newly earned stars
 * before handing off to the gold-box reward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class StageItem : MonoBehaviour {

    public UISprite BG;
    public UILabel stageNumberLabel;
    private int m_stageNumber;
    private int m_NeedStar;
    /// <summary>
    /// Best star count shown so far, exposed as acquiredStar; StarDisplay only ever raises it.
    /// </summary>
    private int m_MaxStar;
    private int m_nowStar;
    private float chapter;
    public int gold;
    public int missiontype;
    public UISprite[] star;
    public UISprite[] starbg;
    public GameObject GateWay;
	public GoldBox closeGoldBox;
	public UISprite openGoldBox;

    public GoldBox cgoldbox;
    public UISprite ogoldbox;
    
    public int theme;

    public bool openchk;

    public int stagePart;

    public void StageSelect()
    {
        StageItemManager.Instance.laststageitemhck();
        // laststageitemhck runs first so laststagechk is current; when it is set, the
        // newstageclear block below is lifted.
        if (StageItemManager.Instance.laststagechk)
        {
            GameManager.Instance.newstageclear = false;
        }

        if (GameManager.Instance.newstageclear)
        {
            return;
        }

        // Stages past TotalnowStage are locked and ignore clicks.
        if (m_stageNumber > StageItemManager.Instance.TotalnowStage)
        {
            return;
        }
        
        SoundManager.Instance.PlayEffect("play_click", false, 1.0f);
        GameManager.Instance.newstageclear = false;
        StageItemManager.Instance.nowplaystage = m_stageNumber;
        StageItemManager.Instance.stageclickchk = true;
        StageItemManager.Instance.nowPart = stagePart;
        // Choosing the newest unlocked stage sets nextplaychk instead of stageclickchk and hides
        // every active part object.
        if (m_stageNumber == StageItemManager.Instance.TotalnowStage)
        {
            StageItemManager.Instance.stageclickchk = false;
            StageItemManager.Instance.nextplaychk = true;
            for (int i = 0; i < StageItemManager.Instance.part.Length; i++)
            {
                if(StageItemManager.Instance.part[i].activeSelf)
                    StageItemManager.Instance.part[i].SetActive(false);
            }
        }
        GameManager.Instance.m_specialmissionchk = false;
        GameManager.Instance.m_specialmissionstart = false;

        GameManager.Instance.SetGameState(GAMESTATE.ThreeMatch);
        // m_stageNumber is zero-based, so stage item 4 starts game stage 5, matching the label
        // from StageNumberSetting.
        GameManager.Instance.GameStart(m_stageNumber + 1);
    }

    public int StageNumber
    {
        get { return m_stageNumber; }
        set { m_stageNumber = value; }
    }

    public int NeedStar
    {
        get { return m_NeedStar; }
        set { m_NeedStar = value; }
    }

    public int acquiredStar
    {
        get { return m_MaxStar; }
        set { m_MaxStar = value; }
    }

    public void GateWaySetting(int index)
    {
        GameObject gw = Instantiate(this.GateWay);
        gw.transform.parent = this.transform;
        gw.transform.localPosition = Vector3.zero;
        gw.GetComponentInChildren<UILabel>().text = m_NeedStar.ToString();
        gw.GetComponent<gateway>().gatewaybgsetting(index);
        gw.gameObject.SetActive(true);
    }

    public void GoldBoxSetting()
    {
        // Clones the prefabs and links them, so the closed copy's ChangeGoldBox reveals this
        // item's open copy; only the closed one starts visible.
        cgoldbox = Instantiate(closeGoldBox);
        ogoldbox = Instantiate(openGoldBox);
        cgoldbox.OpenGoldBox = ogoldbox;

        cgoldbox.transform.parent = this.transform;
        ogoldbox.transform.parent = this.transform;

        cgoldbox.transform.localPosition = new Vector3(0, -12.5f, 0);
        ogoldbox.transform.localPosition = new Vector3(0, -12.5f, 0);
        
        cgoldbox.gameObject.SetActive(true);
        ogoldbox.gameObject.SetActive(false);
    }

    public void BGSetting(string iconName, bool graychk = false)
    {
        BG.spriteName = iconName;
        if (graychk == true)
        {
            BG.GrayScale(true);
        }
        else if(graychk == false)
        {
            BG.GrayScale(false);
        }
    }

    public void StageNumberSetting()
    {
        stageNumberLabel.text = (m_stageNumber + 1).ToString();
    }
    public void stagestarsetting(int cnt)
    {
        acquiredStar = cnt;
        
        for (int i = 0; i < 3; ++i)
        {
            starbg[i].gameObject.SetActive(true);
        }

        // cnt must not exceed the star array length; stars beyond cnt are left as they were.
        for (int i = 0; i < cnt; ++i)
        {
            
            star[i].gameObject.SetActive(true);
        }
    }
    
    public void aquiredStarSetting(int cnt)
    {
        m_nowStar = cnt;
        StartCoroutine(StarDisplay());
    }
    IEnumerator StarDisplay()
    {
        GameManager.Instance.m_isTouch = false;
        int shownStarCnt = m_MaxStar;
        // Example: with 1 star shown and 3 earned, stars 1 and 2 appear 0.3 s apart; if the new
        // count is not higher, nothing appears.
        if(m_MaxStar < m_nowStar)
        {
            m_MaxStar = m_nowStar;
        }

        while(shownStarCnt < m_MaxStar)
        {
            star[shownStarCnt].gameObject.SetActive(true);
            shownStarCnt++;
            SoundManager.Instance.PlayEffect("star_c", false, 1.0f);
            yield return new WaitForSeconds(0.3f);
        }

        yield return null;

        // Touch stays blocked until the stars finish, then the gold-box reward follows when
        // StageSelect set nextplaychk.
        GameManager.Instance.m_isTouch = true;

        if(StageItemManager.Instance.nextplaychk)
        {
            StageItemManager.Instance.GoldBoxAchive();    
        }
        
    }

	/// <summary>
	/// Toggles the closeGoldBox and openGoldBox fields themselves, not the cgoldbox and ogoldbox
	/// copies made by GoldBoxSetting.
	/// </summary>
	public void ChangeGoldBox()
	{
        closeGoldBox.gameObject.SetActive(false);
		openGoldBox.gameObject.SetActive(true);
	}

}
