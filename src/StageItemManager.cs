using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageItemManager : MonoBehaviour
{
    public static StageItemManager Instance;
    public GameManager m_GameMgr;
    public StageItem StageItem;
    public GameObject Character;
    public float speed;
    public int nowPart;
    public UIPanel panel;
    public MotionPath[] motionPath;
    public GameObject[] part;
    [SerializeField]
    public int[] StageCount;
    public int MaxStage;
    public int CurrentPart;
    public int CurrentStage;
    public int TotalnowStage;
    public MotionPath TestPath;
    public int Gold;
    private List<StageItem> GoldBoxStage = new List<StageItem>();
    private List<StageItem> GateWayStage = new List<StageItem>();
    private List<StageItem> TotalStage = new List<StageItem>();
    public int NeedStar;
    public int NowStar;
    public bool goldboxchk;
    public bool playExitchk;
    public bool nextplaychk;
    public int rewardstar;
    public int nowplaystage;
    public bool stageclickchk;
    public bool carportclick;
    public ParticleSystem arrivedeffect;
    public GameObject nowworldpostion;
    public bool stagestarchange;
    float BGImageHeight;
    float LastBGPosition;
    public bool laststagechk;

    public bool charactermovechk;

    private float ResolutionOffset
    {
        get
        {
            return (BGImageHeight * (Screen.height / (float)Screen.width / (16 / 9f)) - BGImageHeight) * 0.5f;
        }
    }

    private bool isMaxHeight
    {
        get
        {
            if (part == null || Character == null)
            {
                Debug.LogError("Error : part == null");
                return false;
            }

            Transform BGRoot = part[part.Length - 1].transform.Find("BG");
            if (BGRoot == null)
            {
                Debug.LogError("Error : BGRoot == null");
                return false;
            }

            Transform lastBG = BGRoot.GetChild(BGRoot.childCount - 1);
            if (lastBG == null)
            {
                Debug.LogError("Error : lastBG == null");
                return false;
            }

            LastBGPosition = lastBG.position.y;
            return lastBG.position.y < Character.transform.position.y + 0.2f;
        }
    }



	void Awake()
	{
        Instance = this;
        StageCount = new int[motionPath.Length];
        for (int i = 0; i < motionPath.Length; i++)
        {
            motionPath[i].stageindex = new int[motionPath[i].controlPoints.Length];
            
            for (int j = 0; j < motionPath[i].controlPoints.Length; j++)
            {
                if (motionPath[i].controlPoints[j].z == 0)
                {
                    motionPath[i].stageindex[StageCount[i]] = j;
                    StageCount[i]++;
                    MaxStage++;
                }              
            }
        }
	    MaxStage -= motionPath.Length;

        if (part.Length > 0)
        {
            Transform bgTrans = part[0].transform.Find("BG/BG1");
            if (bgTrans != null)
            {
                BGImageHeight = bgTrans.GetComponent<UISprite>().height;
            }
        }
	}

	public void Init()
	{
        m_GameMgr = GameManager.Instance;
        CurrentPart = m_GameMgr.m_GameData.CurrentPart;
        CurrentStage = m_GameMgr.m_GameData.CurrentStage;
        TotalnowStage = 0;
        for (int i = 0; i < motionPath.Length; i++)
        {
            if (CurrentPart > i)
            {
                TotalnowStage += StageCount[i]-1;
            }
        }
        TotalnowStage += CurrentStage;
        Debug.Log("MaxStage:::::::::::::" + MaxStage);
        Debug.Log("TotalnowStage:::::::::::::" + TotalnowStage);
        arrivedeffect.Stop();
        arrivedeffect.gameObject.SetActive(false);
        stagestarchange = false;
        playExitchk = false;
        StageSetting();
	}
    //아이템을 생성하여 멈출 포지션과 게이트방향으로 보낸다
    public void StageSetting()
    {
        if (CurrentPart < 0)
        {
            return;
        }
        GoldBoxStage.Clear();
        GateWayStage.Clear();
        for (int i = 0; i < TotalStage.Count; i++)
        {
            Destroy(TotalStage[i].gameObject);
        }
        TotalStage.Clear();
        string BGImageName = string.Empty;
        int StageCnt = 0;
        bool bestfishcheck = false;
        for (int j = 0; j < motionPath.Length; j++)
        {
            for (int i = 0; i < motionPath[j].controlPoints.Length; i++)
            {
                if (StageCount[j] <= 0)
                {
                    break;
                }
                if (motionPath[j].controlPoints[i].z == 0&&i < motionPath[j].controlPoints.Length-1)
                {
                    StageItem StItem = Instantiate(StageItem);
                    StItem.theme = j;                 
                    StItem.transform.parent = part[j].transform;
                    StItem.gameObject.transform.localPosition = motionPath[j].controlPoints[i] + motionPath[j].transform.localPosition;
                    StItem.StageNumber = StageCnt;
                    StItem.stagePart = j;
                    StItem.StageNumberSetting();
                    BGImageName = string.Empty;
                    if (StItem.StageNumber >= TotalnowStage)
                    {
                        if (Singleton<TableDataManager>.Instance.m_GoldBoxStage.Find(r => r.stage == (StItem.StageNumber + 1)) != null)
                        {
                            //기어박스일때 넣기
                            if (MaxStage != TotalnowStage + 1)
                            {
                                StItem.gold = Singleton<TableDataManager>.Instance.m_GoldBoxStage.Find(r => r.stage == (StItem.StageNumber + 1)).gold;
                                StItem.GoldBoxSetting();
                                GoldBoxStage.Add(StItem);
                            }
                        }
                        bestfishcheck = false;
                        if (StItem.StageNumber > TotalnowStage)
                        {
                            bestfishcheck = true;
                            switch (GameManager.Instance.m_WorldData.m_DicMissionType[(StItem.StageNumber + 1).ToString()])
                            {
                                case MissionType.OrderN:
                                    BGImageName = "g0";
                                    break;

                                case MissionType.OrderS:
                                    BGImageName = "g1";
                                    break;

                                case MissionType.Wafer:
                                    BGImageName = "g2";
                                    break;

                                case MissionType.Food:
                                    BGImageName = "g3";
                                    break;

                                case MissionType.Bear:
                                    BGImageName = "g4";
                                    break;

                                case MissionType.IceCream:
                                    BGImageName = "g5";
                                    break;

                                case MissionType.Jam:
                                    BGImageName = "g6";
                                    break;
                            }
                        }
                    }
                    
                    if (!bestfishcheck)
                    {
                        StItem.stagestarsetting(GameManager.Instance.m_GameData.SSD_GetData((StItem.StageNumber + 1)).BestStartCnt);
                        switch (GameManager.Instance.m_WorldData.m_DicMissionType[(StItem.StageNumber + 1).ToString()])
                        {
                            case MissionType.OrderN:
                                BGImageName = "button0";
                                break;

                            case MissionType.OrderS:
                                BGImageName = "button1";
                                break;

                            case MissionType.Wafer:
                                BGImageName = "button2";
                                break;

                            case MissionType.Food:
                                BGImageName = "button3";
                                break;

                            case MissionType.Bear:
                                BGImageName = "button4";
                                break;

                            case MissionType.IceCream:
                                BGImageName = "button5";
                                break;

                            case MissionType.Jam:
                                BGImageName = "button6";
                                break;
                        }
                    }

                    StItem.BGSetting(BGImageName);

                    StItem.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                    StItem.gameObject.SetActive(true);
                    TotalStage.Add(StItem);
                    StageCnt++;       
                }
            }
        }
        for (int i = 0; i < TotalStage.Count; i++)
        {
            if (TotalnowStage == TotalStage[i].StageNumber)
            {
                //다음스테이지 해금
                if (TotalStage[i].acquiredStar > 0)
                {
					if(CurrentPart < motionPath.Length-1 && CurrentStage + 1 >= StageCount[CurrentPart]-1)
					{
						TotalnowStage++;
	                    CurrentStageSetting();
	                    switch (GameManager.Instance.m_WorldData.m_DicMissionType[(TotalnowStage + 1).ToString()])
	                    {
	                        case MissionType.OrderN:
	                            BGImageName = "button0";
	                            break;
	
	                        case MissionType.OrderS:
	                            BGImageName = "button1";
	                            break;
	
	                        case MissionType.Wafer:
	                            BGImageName = "button2";
	                            break;
	
	                        case MissionType.Food:
	                            BGImageName = "button3";
	                            break;
	
	                        case MissionType.Bear:
	                            BGImageName = "button4";
	                            break;
	
	                        case MissionType.IceCream:
	                            BGImageName = "button5";
	                            break;
	
	                        case MissionType.Jam:
	                            BGImageName = "button6";
	                            break;
	                    }
	                    if (i + 1 < TotalStage.Count)
	                    {
	                        TotalStage[i + 1].BGSetting(BGImageName);
                        }
                        SecurityPlayerPrefs.SetInt("CurrenPart", CurrentPart);
                        SecurityPlayerPrefs.SetInt("CurrentStage", CurrentStage);
                        m_GameMgr.m_GameData.CurrentPart = CurrentPart;
                        m_GameMgr.m_GameData.CurrentStage = CurrentStage;
					}
                }
            }
        }
    }


    public void EnterWorldMap()
    {
        
        WorldMapUI.instance.mytruckpostion.gameObject.SetActive(false);
        arrivedeffect.gameObject.SetActive(false);
        arrivedeffect.Stop();
        MyBestFoodTruckSetting();
        laststageitemhck();
        if(GameManager.Instance.newstageclear)
        {
            if (!playExitchk)
            {
                StartCoroutine(PartSetting(false));
            }
            else
            {
                StartCoroutine(PartSetting(true));
                StartCoroutine(mytruckpostionsetting());
            }
        }
        else
        {
            StartCoroutine(PartSetting(true));
            StartCoroutine(mytruckpostionsetting());
        }
    }

    public void laststageitemhck()
    {
        laststagechk = false;
        if(MaxStage - 1<= TotalnowStage)
        {
            laststagechk = true;
        }
    }

    IEnumerator PartSetting(bool loop = true)
    {
        while (true)
        {
            int nowpartidx = 0;
            for (int i = 0; i < part.Length; i++)
            {
                if (GameManager.Instance.WorldCamera.transform.localPosition.y > part[i].transform.localPosition.y)
                {
                    nowpartidx = i;
                }
                else
                {
                    break;
                }
            }
            for (int i = 0; i < part.Length; i++)
            {
                if (i == nowpartidx || i == nowpartidx - 1 || i == nowpartidx + 1)
                {
                    part[i].SetActive(true);
                }
                else
                {
                    part[i].SetActive(false);
                }
            }
            if (loop)
            {
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                yield break;
            }
        }
    }

    IEnumerator mytruckpostionsetting()
    {
        while(true)
        {
            if(Mathf.Abs(Character.transform.localPosition.y - GameManager.Instance.WorldCamera.transform.localPosition.y) > 600)
            {
                WorldMapUI.instance.mytruckpostion.gameObject.SetActive(true);
            }
            else
            {
                WorldMapUI.instance.mytruckpostion.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
	
	public void MyBestFoodTruckSetting()
	{
		FoodTruckinfo info = new FoodTruckinfo();
		info.grade = GameManager.Instance.m_GameData.MyFoodTruckData.m_MyFoodTruckGrade;
		Character.GetComponent<CarPortTruck>().SetInfo(info);
	}

    public void returnmypostion()
    {
        float normPos = motionPath[CurrentPart].GetNormalizedUV(motionPath[CurrentPart].stageindex[CurrentStage]);
        int totalindex = TotalnowStage < TotalStage.Count ? TotalnowStage : TotalStage.Count - 1;
        Vector3 newPos = TotalStage[totalindex].transform.position;
        Character.gameObject.SetActive(true);
        Character.GetComponent<CarPortTruck>().m_sprIcon.rawPivot = UIWidget.Pivot.Bottom;
        Character.transform.position = newPos;

        float dis = Character.transform.position.y + 0.2f;
        float disLocal = Character.transform.localPosition.y;
		if (CurrentPart == 0 && CurrentStage < 7)
		{
			GameManager.Instance.WorldCamera.transform.localPosition = new Vector3(0, ResolutionOffset, 0);
		}
		else if (isMaxHeight)
		{
			GameManager.Instance.WorldCamera.transform.position = new Vector3(0, LastBGPosition, 0);
			GameManager.Instance.WorldCamera.transform.localPosition += new Vector3(0, -ResolutionOffset + BGImageHeight * 0.25f, 0);
		}
		else
		{
			GameManager.Instance.WorldCamera.transform.position = new Vector3(0, dis, 0);
		}
        StartCoroutine(PartSetting(false));
    }

    public void MyPostionSetting()
    {
        if (!stageclickchk && !carportclick)
        {
            if (motionPath.Length <= CurrentPart)
            {
                return;
            }
            int totalindex = TotalnowStage < TotalStage.Count ? TotalnowStage : TotalStage.Count - 1;
            Vector3 newPos = TotalStage[totalindex].transform.position;
            
            Character.gameObject.SetActive(true);
            Character.GetComponent<CarPortTruck>().m_sprIcon.rawPivot = UIWidget.Pivot.Bottom;
            Character.transform.position = newPos;

            float dis = Character.transform.position.y + 0.2f;
            float disLocal = Character.transform.localPosition.y;
            if (CurrentPart == 0 && CurrentStage < 7)
            {
                GameManager.Instance.WorldCamera.transform.localPosition = new Vector3(0, ResolutionOffset, 0);
            }
            else if (isMaxHeight)
            {
                GameManager.Instance.WorldCamera.transform.position = new Vector3(0, LastBGPosition, 0); //render문제로 카메라가 포지션을 딴곳을 가르키는 버그가 발생하여 강제로 위치 변경
                GameManager.Instance.WorldCamera.transform.localPosition += new Vector3(0, -ResolutionOffset + BGImageHeight *0.25f, 0);
            }
            else if(nextplaychk || nowplaystage == TotalnowStage)
            {
                GameManager.Instance.WorldCamera.transform.position = new Vector3(0, dis, 0);
            }
        }
        carportclick = false;
        arrivedeffect.gameObject.SetActive(false);
        arrivedeffect.Stop();
    }

    IEnumerator WorldMapPostionchk()
    {
        while(true)
        {
            partdisplay(GameManager.Instance.WorldCamera.transform.localPosition.y);
            yield return new WaitForSeconds(0.2f);
        }
    }


    public void partdisplay(float pos)
    {
        if(CurrentPart == part.Length - 1)
        {
            part[CurrentPart].SetActive(true);
            return;
        }
        for (int i = 0; i < part.Length; i++)
        {
            if (i + 1 < part.Length)
            {
                if (pos >= part[i].transform.localPosition.y)
                {
                    if (pos <= part[i + 1].transform.localPosition.y)
                    {
                        if (!part[i].activeSelf)
                        {
                            part[i].SetActive(true);
                        }
                        continue;
                    }
                }
            }
            part[i].SetActive(false);
        }
        if (pos < 0)
        {
            part[0].SetActive(true);
        }
        for (int i = 0; i < part.Length; i++)
        {
            if (part[i].activeSelf)
            {
                if (i + 1 < part.Length)
                {
                    if (pos + 1000 >= part[i + 1].transform.localPosition.y)
                    {
                        if (!part[i + 1].activeSelf)
                        {
                            part[i + 1].SetActive(true);
                        }
                    } 
                }
                if (i > 0)
                {
                    if (pos - 1000 > part[i-1].transform.localPosition.y)
                    {
                        if (pos - 1000 <= part[i].transform.localPosition.y)
                        {
                            if (!part[i-1].activeSelf)
                            {
                                part[i-1].SetActive(true);
                            }
                        }
                    }
                }
            }
        }
    }

	public void CloudSetting()
	{
	}

    void MyDirSetting()
    {
		if(motionPath[CurrentPart].controlPoints[motionPath[CurrentPart].stageindex[CurrentStage]].x > 0)
		{
			Character.transform.rotation = Quaternion.Euler(0, 180, 0);
		}
		else
		{
			Character.transform.rotation = Quaternion.Euler(0, 0, 0);
		}
    }

    //게이트웨이 타는지 체크
    public bool GateWayChk()
    {    
        return true;
    }

    public void StageSartSetting(int cnt)
    {
        TotalStage[nowplaystage].aquiredStarSetting(cnt);
    }

    public void GoldBoxAchive()
    {
        StageItem goldBoxItem = null;
        foreach(StageItem item in GoldBoxStage)
        {
            if(item.StageNumber == TotalnowStage)
            {
                goldBoxItem = item;
                Gold = item.gold;
                goldboxchk = true;
                item.cgoldbox.openAniSetting();
            }
        }
        if(goldboxchk)
        {
            GoldBoxStage.Remove(goldBoxItem);
        }
        else
        {
            if(nextplaychk)
            {
                if (!GameManager.Instance.m_ratepopchk && !Popup_Manager.INSTANCE.addfree_popupchk)
                {
                    NextStageMove();
                }
            }
        }
    }

    public void NextStageMove()
    {
        if(laststagechk)
        {
            return;
        }
        if (GateWayChk())
        {
            Character.GetComponent<CarPortTruck>().MoveTruck();
            CharactermoveStart();
        }
        else
        {
            SecurityPlayerPrefs.SetInt("CurrenPart", CurrentPart);
            SecurityPlayerPrefs.SetInt("CurrentStage", CurrentStage);
            m_GameMgr.m_GameData.CurrentPart = CurrentPart;
            m_GameMgr.m_GameData.CurrentStage = CurrentStage;
        }
    }

    public void CharactermoveStart()
    {
        StartCoroutine(moveCharacter());
    }

    IEnumerator moveCharacter()
    {
        if (!motionPath[CurrentPart].IsRebuild)
        {
            motionPath[CurrentPart].Rebuild();
        }
        GameManager.Instance.m_isTouch = false;
        if (CurrentStage < StageCount[CurrentPart] - 1)
        {
            float speed = 1 / (float)(StageCount[CurrentPart] - 1);
            float progressMax = 1f;
            float progress = 0;
            float pathPos = 0;
          
            float startNormPos = motionPath[CurrentPart].GetNormalizedUV(motionPath[CurrentPart].stageindex[CurrentStage]);
            float nextNormPos = motionPath[CurrentPart].GetNormalizedUV(motionPath[CurrentPart].stageindex[CurrentStage + 1]);
            float normPosGap = nextNormPos - startNormPos;
            Debug.Log("CurrentStage::::::::::::::::::::::" + CurrentStage);
            Character.GetComponent<CarPortTruck>().m_sprIcon.rawPivot = UIWidget.Pivot.Bottom;
            Character.GetComponent<CarPortTruck>().IdleTruck();
            if (motionPath[CurrentPart].controlPoints[motionPath[CurrentPart].stageindex[CurrentStage + 1]].x > motionPath[CurrentPart].controlPoints[motionPath[CurrentPart].stageindex[CurrentStage]].x)
            {
                Character.transform.rotation = Quaternion.Euler(0, 180, 0);
            }
            else
            {
                Character.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
			Character.transform.position = motionPath[CurrentPart].PointOnNormalizedPath(startNormPos);
			#if UNITY_EDITOR
			yield return new WaitForSeconds(0.2f);
			#else
			yield return new WaitForSeconds(0.2f);
			#endif
            while (progress < progressMax)
            {
                progress += Time.deltaTime + 0.02f;
                if (progress > progressMax) progress = progressMax;
                pathPos = startNormPos + normPosGap * progress/ progressMax;
                Character.transform.position = motionPath[CurrentPart].PointOnNormalizedPath(pathPos);
				#if UNITY_EDITOR
				yield return new WaitForSeconds(0.2f);
				#else
				yield return null;
				#endif
            }
            CurrentStage++;
            TotalnowStage++;
            string BGImageName = string.Empty;
            switch (GameManager.Instance.m_WorldData.m_DicMissionType[(TotalnowStage + 1).ToString()])
            {
                case MissionType.OrderN:
                    BGImageName = "button0";
                    break;

                case MissionType.OrderS:
                    BGImageName = "button1";
                    break;

                case MissionType.Wafer:
                    BGImageName = "button2";
                    break;

                case MissionType.Food:
                    BGImageName = "button3";
                    break;

                case MissionType.Bear:
                    BGImageName = "button4";
                    break;

                case MissionType.IceCream:
                    BGImageName = "button5";
                    break;

                case MissionType.Jam:
                    BGImageName = "button6";
                    break;
            }
            TotalStage[TotalnowStage].BGSetting(BGImageName);
			arrivedeffect.transform.localPosition = Character.transform.localPosition + new Vector3(0,-10,0);
            Singleton<SoundManager>.Instance.PlayEffect("5m", false, 1f);
            arrivedeffect.gameObject.SetActive(true);
            arrivedeffect.Play();
			#if UNITY_EDITOR
			yield return new WaitForSeconds(0.7f);
			#else
			yield return new WaitForSeconds(0.7f);
			#endif
            arrivedeffect.gameObject.SetActive(false);
            arrivedeffect.Stop();
            Character.GetComponent<CarPortTruck>().m_sprIcon.rawPivot = UIWidget.Pivot.Bottom;
            if (CurrentStage >= StageCount[CurrentPart] - 1)
            {
                CurrentStageSetting();
            }
            GameManager.Instance.newstageclear = false;
            nextplaychk = false;
            SecurityPlayerPrefs.SetInt("CurrenPart", CurrentPart);
            SecurityPlayerPrefs.SetInt("CurrentStage", CurrentStage);   
            m_GameMgr.m_GameData.CurrentPart = CurrentPart;
            m_GameMgr.m_GameData.CurrentStage = CurrentStage;
            if (!playExitchk)
            {
                NextStagePlay();
            }
            GameManager.Instance.playquitchk = false;
            playExitchk = false;
            GameManager.Instance.m_isTouch = true;
        }
    }

    public void NextStagePlay()
    {
        nextplaychk = true;
        GameManager.Instance.playquitchk = false;
        Instance.nowPart = Instance.CurrentPart;
        Instance.nowplaystage = Instance.TotalnowStage;
        GameManager.Instance.SetGameState(GAMESTATE.ThreeMatch);
        GameManager.Instance.GameStart(Instance.TotalnowStage + 1);
        
    }

    public void CurrentStageSetting()
    {
        CurrentPart++;
        CurrentStage = 0;

        float speedtemp = motionPath[CurrentPart].GetNormalizedUVTruck(motionPath[CurrentPart].stageindex[CurrentStage]);
        Character.transform.position = TotalStage[TotalnowStage].transform.position;
        MyDirSetting();
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
    
}
