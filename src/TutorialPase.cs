/*
 * Represents one tutorial phase. Init rebuilds the phase from a TutorialPaseInfo: it sets the
 * border, position and three root items, then instantiates each saved item from TutorialManager's
 * prefab lists. GetInfo writes the same fields back out. TutorialManager fills SectionrList and
 * plays it in order; each TutorialSection plays all its orders together and is ready once the
 * report count reaches its order count.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TutorialPase : MonoBehaviour
{
	public int PaseIndex;

	public GameObject ItemRoot;

	public GameObject PanelRoot;

	public GameObject PanelDefaultRoot;

	public List<TutorialSection> SectionrList = new List<TutorialSection>();

	public List<TutorialItem> Items = new List<TutorialItem>();

	public Border Border;

	public List<Point> Points = new List<Point>();

	[HideInInspector]
	public int PanelY;

	public void ResetPase()
	{
		foreach (var item in SectionrList)
		{
			item.ResetSection();
		}
	}

	public void SetBorder()
	{
		Border.SetBorderMesh(Points);
	}

	public void Init(TutorialPaseInfo info)
	{
		// Points is assigned by reference from the info, and the border mesh is built from it.
		Points = info.Points;
		Border.SetBorderMesh(Points);

		this.PaseIndex = info.PaseIndex;

		this.transform.localPosition = new Vector3(info.X, info.Y);

		ItemRoot.GetComponent<TutorialItem>().Init(info.ItemParent);

		PanelRoot.GetComponent<TutorialItem>().Init(info.PanelParent);

		PanelDefaultRoot.GetComponent<TutorialItem>().Init(info.PanelDefaultParent);

		foreach (var item in info.ItemInfos)
		{
			GameObject prefab = null;
			Transform trans = null;
			// ItemIndex picks the prefab from the manager list that matches the type; Parent
			// entries create no object.
			switch (item.Type)
			{
				case TutorialItemType.Item:
					prefab = TutorialManager.Instance.Items[item.ItemIndex].gameObject;
					trans = ItemRoot.transform;
					break;
				case TutorialItemType.Animation:
					prefab = TutorialManager.Instance.AnimationItems[item.ItemIndex].gameObject;
					trans = ItemRoot.transform;
					break;
				case TutorialItemType.Panel:
					prefab = TutorialManager.Instance.Panels[item.ItemIndex].gameObject;
					// item.ItemIndex 0은 화면 전체가 다 안나오게 하는 것.
					if(item.ItemIndex == 0)
					{
						trans = PanelDefaultRoot.transform;
					}
					else
					{
						trans = PanelRoot.transform;
					}
					break;
				case TutorialItemType.Parent:
					continue;
			}


			TutorialItem tutorialItem = Instantiate(prefab).GetComponent<TutorialItem>();
			
			tutorialItem.transform.parent = trans;
			tutorialItem.Init(item);
			Items.Add(tutorialItem);
		}
		// Next orders are found in a second pass, once every item of the phase exists.
		foreach (var item in Items)
		{
			item.FindNextOrder();
		}
	}

	/// <summary>
	/// Mirrors Init, so a phase written out and read back gets the same points, roots, position and
	/// items.
	/// </summary>
	public TutorialPaseInfo GetInfo()
	{
		TutorialPaseInfo tutorialPaseInfo = new TutorialPaseInfo();

		tutorialPaseInfo.Points = this.Points;

		tutorialPaseInfo.ItemParent = ItemRoot.GetComponent<TutorialItem>().GetInfo();

		tutorialPaseInfo.PanelParent = PanelRoot.GetComponent<TutorialItem>().GetInfo();

		tutorialPaseInfo.PanelDefaultParent = PanelDefaultRoot.GetComponent<TutorialItem>().GetInfo();

		tutorialPaseInfo.X = this.transform.localPosition.x;
		tutorialPaseInfo.Y = this.transform.localPosition.y;
		tutorialPaseInfo.PaseIndex = PaseIndex;
		foreach (var item in Items)
		{
			tutorialPaseInfo.ItemInfos.Add(item.GetInfo());
		}

		return tutorialPaseInfo;
	}

	public TutorialItem FindIDToItem(int id)
	{
		// Returns the first item with the ID, or null when none matches.
		return Items.Find(itme => itme.ID == id);
	}

	/// <summary>
	/// Searches items in list order and returns the first order with the ID, or null when none
	/// matches.
	/// </summary>
	public TutorialOrder FindIDToOrder(int id)
	{
		TutorialOrder item = null;
		for (int j = 0; j < Items.Count; j++)
		{
			item = Items[j].TutorialOrders.Find(order => order.ID == id);
			if (item != null) return item;
		}

		return null;
	}
}

[System.Serializable]
public class TutorialSection
{
	public int OrderIndex;
	public List<TutorialOrder> OrderList = new List<TutorialOrder>();

	/// <summary>
	/// Starts every order in the section at once; null entries are skipped.
	/// </summary>
	public void Actor()
	{
		foreach (var item in OrderList)
		{
			if(item != null)
				item.Play();
		}
	}

	/// <summary>
	/// True once count reaches the number of orders; for example, 2 orders need a count of 2, and
	/// an empty section is always ready.
	/// </summary>
	public bool isReady(int count)
	{
		return count >= OrderList.Count;
	}

	public void ResetSection()
	{
		foreach (var item in OrderList)
		{
			if(item != null)
				item.ResetOrder();
		}
	}
}
