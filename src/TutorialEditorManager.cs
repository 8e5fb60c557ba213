/*
 * Drives a tutorial in the editor scene. On start it hands the configured TutorialInfo, phase
 * index and playback speed to the TutorialManager, hides every phase object and starts playback.
 * SaveTutorial gathers the stage, phase data and text indices into a TutorialSaveInfo and passes
 * it to DataManager under the stage number.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialEditorManager : MonoBehaviour
{
    public TutorialManager TutorialManager;

    public List<TutorialPase> TutorialPases = new List<TutorialPase>();
    public List<GameObject> Particles = new List<GameObject>();
    [HideInInspector] public eActivateItem ActivateItem = eActivateItem.None;

    public TutorialInfo InfoToBeCreated;
    public string TutorialInfoPath = "Assets/Prefab/7Tutorial/Objet/";

    public GameObject RootObj;
    public TutorialPase PaseObj;
    [HideInInspector] public int PanelX;
    [HideInInspector] public int PanelY;
    [HideInInspector] public int Stage;
    [Range(0.1f, 3.0f)] public float PlayTimeSpeed = 1f;
    [HideInInspector] public int PaseIndex;

    [HideInInspector]
    public int ListOrder
    {
        get
        {
            int maxOrder = 0;
            TutorialOrder[] items = this.GetComponentsInChildren<TutorialOrder>();
            for(int i = 0; i < items.Length; i++)
            {
                if(maxOrder < items[i].Order)
                {
                    maxOrder = items[i].Order;
                }
            }

            return maxOrder;
        }
    }

    private void Awake()
    {
        // Loads the localizing table in Awake so it is ready before Start begins playback.
        Singleton<TableDataManager>.Instance.Load_LocalizingTable();
    }

    private void Start()
    {
        TutorialManager.CurrentInfo = InfoToBeCreated;
        TutorialManager.PaseIndex = PaseIndex;
        TutorialManager.PlayTimeSpeed = PlayTimeSpeed;
        foreach (var item in TutorialManager.CurrentInfo.Pases)
            item.gameObject.SetActive(false);
        TutorialManager.Actor();
    }

    public void SaveTutorial()
    {
        TutorialManager.Awake();
        TutorialManager.CurrentInfo = InfoToBeCreated;

        TutorialSaveInfo info = new TutorialSaveInfo();
        info.Stage = Stage;
        info.PanelY = PanelY;
        info.List_Seed = InfoToBeCreated.List_Seed;
        List<TutorialPaseInfo> li = new List<TutorialPaseInfo>();
        for (int i = 0; i < TutorialPases.Count; i++)
        {
            TutorialPaseInfo item = TutorialPases[i].GetInfo();

            // Phases beyond the end of the table reuse its last entry: with 2 entries and 4
            // phases, phase indices 2 and 3 both take entry 1. An empty table leaves the index as
            // GetInfo set it.
            if(InfoToBeCreated.m_TextTableIndex.Count > i)
            {
                item.TextTableIndex = InfoToBeCreated.m_TextTableIndex[i];
            }
            else if (InfoToBeCreated.m_TextTableIndex.Count > 0)
            {
                item.TextTableIndex = InfoToBeCreated.m_TextTableIndex[InfoToBeCreated.m_TextTableIndex.Count - 1];
            }

            li.Add(item);
        }
        info.PlayTimeSpeed = PlayTimeSpeed;
        info.PaseInfos = li;
        // The eActivateItem choice is saved as its integer value.
        info.OnItemCover = (int)ActivateItem;

        DataManager.SaveTutorial(Stage, info);
    }
}
