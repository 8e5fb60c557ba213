/*
 * Unity component holding a UI Text and a Data reference, with an empty Start and a
 * one-second-wait coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TestDataScript : MonoBehaviour
{
    public Text m_text = null;

    public Data m_Data = null;
    private int i = 0;

	void Start ()
	{
	
	}

    IEnumerator ccc()
    {
        yield return new WaitForSeconds(1f);
    }
}
