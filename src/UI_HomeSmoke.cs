/*
 * Drifts smoke puffs from a fixed pool of images, with several possibly on screen at once. A local
 * queue holds the indices of idle images. Each pass takes one index, shows that image, and tweens
 * its scale up to one and its position to movePosition. When the position tween finishes, its
 * callback hides the image, resets it and puts the index back in the queue. The coroutine waits a
 * random gap, then waits until some index is free again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_HomeSmoke : MonoBehaviour
{
    [SerializeField]Vector3 movePosition;
    [SerializeField]float DefaultTime;
    Vector3 defaultPosition;
    WaitForSeconds waitForTween;
    Coroutine myRoutine;
    [SerializeField]GameObject[] SmokeImages = new GameObject[2];

    void Awake(){
        waitForTween = new WaitForSeconds(DefaultTime);
        defaultPosition = transform.localPosition;
    }

    void OnEnable() {
        if (myRoutine != null) StopCoroutine(myRoutine);
        
        for (int i = 0; i < SmokeImages.Length; i++)
        {
            // Images left visible by an earlier run are hidden and shrunk back to the 0.2 start
            // scale before a new run begins.
            if(SmokeImages[i].activeInHierarchy){
                SmokeImages[i].SetActive(false);
                SmokeImages[i].transform.localScale = Vector3.one * 0.2f;
            }
        }
        
        myRoutine = StartCoroutine(RunSmoke());
    }

    IEnumerator RunSmoke(){
        Queue<int> avaibleIndexs = new Queue<int>();
        for (int i = 0; i < SmokeImages.Length; i++)
            avaibleIndexs.Enqueue(i);

        while (gameObject.activeInHierarchy)
        {
            // The random part is rounded to a step of 0.5, from 0 to 2; for example 1.3 becomes
            // 2.6, then 3, then 1.5, so with DefaultTime 1 the puff lasts 2.5 s.
            var myTime = Mathf.Round(Random.Range(0f, 2f) * 2) * 0.5f + DefaultTime;

            // Dequeue throws on an empty queue, and the WaitUntil at the end of the loop keeps
            // this from happening after the first pass.
            var copiedIndex = avaibleIndexs.Dequeue();

            SmokeImages[copiedIndex].SetActive(true);
            TweenScale.Begin(SmokeImages[copiedIndex], myTime, Vector3.one);
            var tween = TweenPosition.Begin(SmokeImages[copiedIndex], myTime, movePosition);
            tween.AddOnFinished(()=>{
                SmokeImages[copiedIndex].SetActive(false);
                SmokeImages[copiedIndex].transform.localPosition = Vector3.zero;
                SmokeImages[copiedIndex].transform.localScale = Vector3.one * 0.2f;

                avaibleIndexs.Enqueue(copiedIndex);
            });
            
            yield return new WaitForSeconds(Random.Range(DefaultTime * 0.5f, DefaultTime * 1.5f));

            // The loop stalls here while every image is still mid-tween.
            yield return new WaitUntil(()=> avaibleIndexs.Count > 0);
        }
    }
}
