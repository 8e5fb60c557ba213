/*
 * Shows a random set of cloud sprites at a random height and drifts the object sideways a fixed
 * step per frame. Awake picks the layout and direction and offsets the position; OnEnable starts
 * the drift coroutine and OnDisable stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Cloud : MonoBehaviour {


    public List<UISprite> cloudlist = new List<UISprite>();
    int dir;
    Vector3 startpos;
    float nowpos;
    float despos;
    float movegab = 0.2f;
	// Use this for initialization

	public void Awake()
    {
        // Integer Random.Range excludes its upper bound, so style is 0 to 3 and dir is 0 or 1.
        int style = Random.Range(0, 4);
        dir = Random.Range(0, 2);

        nowpos = 0;
        despos = 0;

        for (int i = 0; i < cloudlist.Count; ++i)
        {
            cloudlist[i].gameObject.SetActive(false);
        }

        // Each case reads entries 0 to 2, so cloudlist needs at least three sprites.
        switch (style)
        {
            case 0:
                cloudlist[0].gameObject.SetActive(true);
                cloudlist[1].gameObject.SetActive(true);
                cloudlist[2].gameObject.SetActive(true);
                break;
            case 1:
                cloudlist[0].gameObject.SetActive(true);
                cloudlist[2].gameObject.SetActive(true);
                break;
            case 2:
                cloudlist[1].gameObject.SetActive(true);
                cloudlist[2].gameObject.SetActive(true);
                break;
            case 3:
                cloudlist[0].gameObject.SetActive(true);
                cloudlist[1].gameObject.SetActive(true);
                break;
        }

        Vector3 temppos = new Vector3(0, 0, 0);
        if (dir == 0)
        {
            
            temppos = new Vector3(300.0f, Random.Range(200, 300), 0.0f);
            movegab = -0.2f;
        }
        else if (dir == 1)
        {
            temppos = new Vector3(0, Random.Range(200, 300), 0.0f);
            movegab = 0.2f;
        }

        
        despos = 700.0f;
        gameObject.transform.localPosition += temppos;
        startpos = gameObject.transform.localPosition;
        
    }



    void OnEnable()
    {
        StartCoroutine(moveCloud());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator moveCloud()
    {
        // nowpos grows by 0.2 each frame whatever the direction, so the drift lasts about 3500
        // frames and covers about 700 units; it is never reset, so re-enabling afterwards leaves
        // the cloud still.
        while(despos > nowpos)
        {
            nowpos += 0.2f;
            this.gameObject.transform.localPosition += new Vector3(movegab, 0, 0);
            yield return null;
        }
        
    }



}
