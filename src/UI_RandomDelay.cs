/*
 * Gives the sibling UITweener random pauses and durations. OnFinish stops the tweener, and Reset
 * waits a random delay. Reset then picks a random duration, rewinds the tweener and enables it
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UITweener))]
public class UI_RandomDelay : MonoBehaviour
{
    [SerializeField]float MinDelay;
    [SerializeField]float MaxDelay;
    [SerializeField]float MinDuration;
    [SerializeField]float MaxDuration;
    
    UITweener MyTweener_internal;
    UITweener MyTweener {
        get {
            // Caches the component on first use, and looks it up again if the cached object was
            // destroyed.
            if(MyTweener_internal != null) return MyTweener_internal;

            MyTweener_internal = GetComponent<UITweener>();
            return MyTweener_internal;
        }
    }

    public void OnFinish(){
        var myDelay = Random.Range(MinDelay, MaxDelay);
        MyTweener.enabled = false; 
        // Each call starts its own coroutine; overlapping calls each restart the tweener.
        StartCoroutine(Reset(myDelay));
    }

    public IEnumerator Reset(float delay){
        yield return new WaitForSeconds(delay);

        MyTweener.duration = Random.Range(MinDuration, MaxDuration); 
        MyTweener.ResetToBeginning();
        MyTweener.enabled = true; 
        

        yield break;
    }
}
