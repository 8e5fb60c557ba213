/*
 * Holds a tutorial's stage data in two forms: a scene component, TutorialInfo, and a plain saved
 * form, TutorialSaveInfo. TutorialManager reads the saved form and expands it into phase objects.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TutorialInfo : MonoBehaviour
{
	public int m_Stage;        //해당 튜토리얼의 종류.
	public List<TutorialPase> Pases = new List<TutorialPase>();
	public List<ColorType> List_Seed;
	public List<int> m_TextTableIndex = new List<int>();

	public void ResetTutorial()
	{
		foreach (var item in Pases)
		{
			item.ResetPase();
		}
	}
}

public class TutorialSaveInfo
{
	public int Stage;
	public int PanelY;
	public float PlayTimeSpeed = 1;

	public List<ColorType> List_Seed;
	public List<TutorialPaseInfo> PaseInfos = new List<TutorialPaseInfo>();

	/// <summary>
	/// -1 means no item cover is granted; any other value is the cover index LoadTutorial may
	/// unlock.
	/// </summary>
	public int OnItemCover = -1;
}
