/*
 * Hides every listed object on Awake. On each enable it turns them on one at a time, 0.1 seconds
 * apart. On disable it stops that sequence and hides them all again, skipping null entries
 * throughout.
 */
using System.Collections;
using UnityEngine;
public class ObjectControl : MonoBehaviour
{
	public const float m_DelayTime = 0.1f;
	public System.Collections.Generic.List<GameObject> m_ListObj;
	void Awake()
	{
		for (int i = 0; i < m_ListObj.Count; ++i)
		{
			if (m_ListObj[i] == null)
				continue;

			m_ListObj[i].SetActive(false);
		}
	}

	void OnEnable()
	{
		// Stopping first ensures only one reveal sequence runs after a re-enable.
		StopAllCoroutines();
		StartCoroutine(Co_Active());
	}

	IEnumerator Co_Active()
	{
		int i = 0;
		while (i < m_ListObj.Count)
		{
			if (m_ListObj[i] == null)
			{
				++i;
				continue;
			}

			m_ListObj[i].SetActive(true);
			yield return new WaitForSeconds(m_DelayTime);
			++i;
		}
	}

	void OnDisable()
	{
		StopAllCoroutines();

		// Walks in reverse, but every non-null object is hidden at once, so order has no visible
		// effect.
		for (int i = m_ListObj.Count - 1; i >= 0; --i)
		{
			if (m_ListObj[i] == null)
			{
				continue;
			}

			m_ListObj[i].SetActive(false);
		}
	}
}
