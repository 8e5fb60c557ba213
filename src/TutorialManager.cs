/*
 * Runs the tutorial as a singleton. LoadTutorial builds phase objects from saved data, and
 * InitInfo groups each phase's orders into sections by their Order number. Actor and NextActor
 * then step through those sections, with NextActor called repeatedly for the next section index. A
 * section starts only once the current one has had enough calls; empty sections are skipped, and
 * after the last section play moves to the next phase, wrapping to phase 0 after the final one.
 * OnPlayButton closes the UI, resets the phases and runs the queued actions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class TutorialManager : MonoBehaviour
{
	[HideInInspector]
	public static TutorialManager Instance;
	public bool isTutorial = false;
	public bool isClose = false;

	public TutorialInfo CurrentInfo;


	public GameObject RootObj;
	public GameObject UIRootObj;
	public GameObject UIRootObjMini;
	public GameObject BGObj;
	public GameObject PaseObj;

	public UILabel Text;
	public UILabel TextMini;

	/// <summary>
	/// Index of the phase being played; SetText also uses it to pick the text-table entry.
	/// </summary>
	public int PaseIndex = 0;
	/// <summary>
	/// orderCount counts NextActor calls since the current section started, and orderIndex is that
	/// section. prevSectionEmpty lets the section after an empty one start without waiting.
	/// </summary>
	int orderCount = 0;
	int orderIndex = 0;
	bool prevSectionEmpty;

	public List<TutorialItem> Items = new List<TutorialItem>();
	public List<TutorialItem> AnimationItems = new List<TutorialItem>();
	public List<TutorialItem> Panels = new List<TutorialItem>();
	public List<GameObject> Particles = new List<GameObject>();

	/// <summary>
	/// Actions queued while loading; OnPlayButton runs them once, in queue order.
	/// </summary>
	public Queue<Action> OnPlayButtonInvocations = new Queue<Action>();

    public float PlayTimeSpeed = 1;
    // Use this for initialization
    public void Awake()
	{
		Instance = this;

		if (CurrentInfo == null)
		{
			CurrentInfo = GetComponent<TutorialInfo>();
		}

	}

	/// <summary>
	/// Restarts the current phase from section 0: it clears the counters, refreshes the text, shows
	/// the phase and starts section 0.
	/// </summary>
	public void Actor()
	{
		orderIndex = 0;
		orderCount = 0;
		SetText();
		CurrentInfo.Pases[PaseIndex].gameObject.SetActive(true);
		NextActor(0);
	}

	public void NextActor(int index)
	{
		// Past the last section, play moves to the next phase. After the final phase, every phase
		// is reset and play wraps to phase 0, so the tutorial loops until closed.
		if (CurrentInfo.Pases[PaseIndex].SectionrList.Count <= index)
		{
			SetText();
			if (CurrentInfo.Pases.Count <= PaseIndex + 1)
			{
				CurrentInfo.ResetTutorial();
				CurrentInfo.Pases[PaseIndex].gameObject.SetActive(false);
				PaseIndex = 0;
                Actor();
			}
			else
			{
				CurrentInfo.Pases[PaseIndex].gameObject.SetActive(false);
				PaseIndex++;
				Actor();
			}
		}
		else
		{
			// Each call counts one report against the current section. If section 1 has 2 orders,
			// the first NextActor(2) makes orderCount 1 and does nothing, and the second makes it
			// 2, so isReady passes and section 2 starts. Index 0 and the section after an empty
			// one skip this check.
			orderCount++;
			if (index == 0 || prevSectionEmpty || CurrentInfo.Pases[PaseIndex].SectionrList[orderIndex].isReady(orderCount))
			{
				if (CurrentInfo.Pases[PaseIndex].SectionrList[index].OrderList.Count == 0)
				{
					// A section that no order uses is skipped straight to the next index, with the
					// counter cleared.
					prevSectionEmpty = true;
					orderCount = 0;
					NextActor(index+1);
					
				}
				else
				{
					CurrentInfo.Pases[PaseIndex].SectionrList[index].Actor();
					orderCount = 0;
					prevSectionEmpty = false;
					orderIndex = index;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing when the phase has no text-table entry. Both labels get the same localized text
	/// because only one of the two UI roots is shown.
	/// </summary>
	void SetText()
	{
		if (CurrentInfo.m_TextTableIndex.Count > PaseIndex)
		{
			Text.text = Singleton<TableDataManager>.Instance.GetLocalizeText(CurrentInfo.m_TextTableIndex[PaseIndex]);
			TextMini.text = Singleton<TableDataManager>.Instance.GetLocalizeText(CurrentInfo.m_TextTableIndex[PaseIndex]);
		}
	}

	/// <summary>
	/// After loading, if the info belongs to this stage and has seeds, they are copied into
	/// Board.List_Seed. This checks CurrentInfo.m_Stage, so an info already loaded for the stage
	/// supplies seeds even when LoadTutorial returns false.
	/// </summary>
	public void Tutorial_Start(int stage,int start_page = 0, int end_page=10)
	{
		isClose = false;
		if (LoadTutorial(stage))
		{
			Actor();
		}

        if (CurrentInfo.m_Stage == stage && CurrentInfo.List_Seed != null && CurrentInfo.List_Seed.Count > 0)
        {
            Board.isTutorialSeed = true;
            Board.List_Seed.Clear();
            for (int i=0; i< CurrentInfo.List_Seed.Count; i++)
            {
                Board.List_Seed.Add(CurrentInfo.List_Seed[i]);
            }
        }

    }

    public bool LoadTutorial(int stage)
    {
        // Returns false when there is no saved tutorial for the stage.
        TutorialSaveInfo load = DataManager.LoadTutorial(stage);
        
        if (load != null)
        {
            // PanelY above 3 uses the full-size UI root; 3 or less uses the mini one.
            if (load.PanelY > 3)
            {
                UIRootObj.SetActive(true);
                UIRootObjMini.SetActive(false);
            }
            else
            {
                UIRootObjMini.SetActive(true);
                UIRootObj.SetActive(false);
            }
            RootObj.SetActive(true);
            BGObj.SetActive(true);

            // When a tutorial is already built, the existing phases are reset and reused, and the
            // save's phases and seeds are not read again.
            if (isTutorial)
            {
                CurrentInfo.ResetTutorial();
                return true;
            }
            isTutorial = true;
            CurrentInfo.Pases.Clear();
			CurrentInfo.m_TextTableIndex.Clear();

            for (int i = 0; i < load.PaseInfos.Count; i++)
            {
                // One phase object is made per saved phase, and only the first starts active. Text
                // indices are added alongside so SetText can index them by PaseIndex.
                GameObject newPaseObj = Instantiate(PaseObj);
                TutorialPase pase = newPaseObj.GetComponent<TutorialPase>();
                CurrentInfo.Pases.Add(pase);
				CurrentInfo.m_TextTableIndex.Add(load.PaseInfos[i].TextTableIndex);

                //내용을 채우고. 
                pase.transform.parent = RootObj.transform;
                pase.Init(load.PaseInfos[i]);
                if (i == 0)
                {
                    newPaseObj.SetActive(true);
                }
                else
                {
                    newPaseObj.SetActive(false);
                }
            }
			CurrentInfo.List_Seed = load.List_Seed;
			PlayTimeSpeed = load.PlayTimeSpeed;

			// Sections are built only after every phase is initialized, because InitInfo collects
			// the TutorialOrder components that pase.Init creates.
			InitInfo(CurrentInfo);
			CurrentInfo.m_Stage = stage;

            // The cover is granted at most once per index: the SecurityPlayerPrefs flag defaults
            // to true and is set false here. The UI setup waits in the queue until OnPlayButton.
            if(load.OnItemCover != -1 && SecurityPlayerPrefs.GetBool(string.Format("ItemCovers{0}",load.OnItemCover), true))
            {
                SecurityPlayerPrefs.SetBool(string.Format("ItemCovers{0}", load.OnItemCover), false);
                GameManager.Instance.m_GameData.CashItemCover[load.OnItemCover] = true;
                OnPlayButtonInvocations.Enqueue(() =>
                {
                    UI_ThreeMatch.Instance.TutorialCashItemInit(load.OnItemCover);
                });
            }

			return true;
        }
        return false;
    }

	/// <summary>
	/// Builds one section per Order value, from 0 to the highest found, in each phase. For example,
	/// orders numbered 0, 0 and 2 give three sections, with section 1 empty. Inactive children are
	/// included, and orders flagged isNotUseOrder are left out of sections but still raise the
	/// highest number.
	/// </summary>
	void InitInfo(TutorialInfo tutorialInfo)
	{
		

		//section 초기화. 
		foreach (var pase in tutorialInfo.Pases)
		{
			pase.SectionrList.Clear();
			List<TutorialOrder> tutorialOrders = new List<TutorialOrder>();
			tutorialOrders.AddRange(pase.GetComponentsInChildren<TutorialOrder>(true));

			TutorialSection[] section = new TutorialSection[FindListOrder(tutorialOrders)+1];

			for(int i=0;i< section.Length; i++)
            {
				section[i] = new TutorialSection();
			}
			
			foreach (var order in tutorialOrders)
			{				
				if (order != null && !order.isNotUseOrder)
				{
					section[order.Order].OrderIndex = order.Order;
					section[order.Order].OrderList.Add(order);
				}
			}
			pase.SectionrList.AddRange(section);
		}
	}

	/// <summary>
	/// Returns 0 for an empty list, which gives a single empty section.
	/// </summary>
	int FindListOrder(List<TutorialOrder> tutorialOrders)
	{
		int order = 0;
		foreach (TutorialOrder tutorialOrder in tutorialOrders)
		{
			if (tutorialOrder != null && order < tutorialOrder.Order)
				order = tutorialOrder.Order;
		}

		return order;
	}

	/// <summary>
	/// 액터와 order 그냥 ID로 찾자!
	/// </summary>
	public TutorialItem FindIDToItem(int id)
	{
		if (id >= 0)
		{
			// The phase index is the thousands part of the ID: 2015 × 0.001 = 2.015, truncated to
			// phase 2. Negative IDs return null.
			int paseId = (int)(id * 0.001f);

			return CurrentInfo.Pases[paseId].FindIDToItem(id);
		}

		return null;
	}

	public TutorialOrder FindIDToOrder(int id)
	{
		if (id >= 0)
		{
			int paseId = (int)(id * 0.001f);

			return CurrentInfo.Pases[paseId].FindIDToOrder(id);
		}

		return null;
	}

	#region UI_CS_StageTutorial 이식
	public void Tutorial_Show()
    {
        Singleton<SoundManager>.Instance.PlayEffect("popup");
    }
    
    #endregion

    /// <summary>
    /// Closes whichever UI root is shown, hides the tutorial roots, resets every phase and leaves
    /// only the first active, then drains the queued actions.
    /// </summary>
    public void OnPlayButton()
    {
      
        PaseIndex = 0;
        if (UIRootObj.activeInHierarchy)
        {
            UIRootObj.SetActive(false);
            UIRootObj.GetComponent<Parent_Pop>().ComeBackGame();
        }
        else if (UIRootObjMini.activeInHierarchy)
        {
            UIRootObjMini.GetComponent<Parent_Pop>().ComeBackGame();
            UIRootObjMini.SetActive(false);
        }
        Singleton<SoundManager>.Instance.PlayEffect("play_click");

        RootObj.SetActive(false);
        BGObj.SetActive(false);
        isClose = true;
        CurrentInfo.ResetTutorial();
        for (int i = 0; i < CurrentInfo.Pases.Count; i++)
        {
            if (i == 0)
            {
                CurrentInfo.Pases[i].gameObject.SetActive(true);
            }
            else
            {
                CurrentInfo.Pases[i].gameObject.SetActive(false);
            }
        }

        if (OnPlayButtonInvocations.Count > 0)
        {
            while (OnPlayButtonInvocations.Count>0)
            {
                // Each action is dequeued before it runs, so the queue ends empty.
                OnPlayButtonInvocations.Dequeue()();
            }
        }
        
	}

	/// <summary>
	/// Clearing isTutorial makes the next LoadTutorial rebuild the phases from the save; with
	/// pageinit true, nothing changes.
	/// </summary>
	public void Tutorial_Init(bool pageinit = false)
	{
		if (!pageinit)
		{
			isTutorial = false;
		}
	}
	public void Tutorial_End()
	{
		Debug.Log("----------------------Tutorial_End--------------------------");
		
		// Phase objects are destroyed but stay in CurrentInfo.Pases. Clearing isTutorial makes the
		// next load clear that list and rebuild it.
		for (int i = CurrentInfo.Pases.Count - 1; i >= 0; i--)
		{

			if (CurrentInfo.Pases != null && CurrentInfo.Pases[i] != null)
			{
				
				Destroy(CurrentInfo.Pases[i].gameObject);
				
			}

		}

		isTutorial = false;
	}

	public void OnClick_Skip()
	{
		Tutorial_Init();
		Singleton<SoundManager>.Instance.PlayEffect("play_click");
	}
}
