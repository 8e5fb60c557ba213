/*
 * Makes the UIRoot fit screen width, switching to fit height only when the screen aspect ratio
 * exactly equals one of the listed x/y ratios.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class FitController : MonoBehaviour
{
	UIRoot uiroot;
	public List<Vector2> m_ListPPI_Ratio;

	private void Awake()
	{
		uiroot = this.transform.GetComponent<UIRoot>();
		uiroot.fitWidth = true;
		uiroot.fitHeight = false;
		float ScreenRatio = (float)Screen.width / (float)Screen.height;
		float PPIRatio = 0;
		for(int i=0;i< m_ListPPI_Ratio.Count;i++)
		{
			PPIRatio = m_ListPPI_Ratio[i].x/ m_ListPPI_Ratio[i].y;
			if (ScreenRatio == PPIRatio)
			{
				uiroot.fitWidth = false;
				uiroot.fitHeight = true;
				break;
			}
		}
	}
}
