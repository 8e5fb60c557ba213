/*
 * Makes a light flicker by driving one ping-pong TweenAlpha between startAlpha and a random end
 * alpha. The tween is created lazily on the first pass and then reused. Later passes change only
 * its duration and target. Each pass waits for one full out-and-back swing plus a jittered pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_IglooLight : MonoBehaviour
{
    [SerializeField]float delay;
    [Range(0f, 1f)][SerializeField]float startAlpha;
    [Range(0f, 1f)][SerializeField]float minEndAlpha;
    [Range(0f, 1f)][SerializeField]float maxEndAlpha;

    [SerializeField]float minTime;
    [SerializeField]float maxTime;
    
    Coroutine myRoutine;

    TweenAlpha tweenAlpha;

    void OnEnable() {
        if (myRoutine != null) StopCoroutine(myRoutine);
        myRoutine = StartCoroutine(RunLightAlpha());
    }

    void InitializeTween(float runtime, float endAlpha){
        // Begins with a zero duration; the loop sets the real duration right after this call.
        tweenAlpha = UITweener.Begin<TweenAlpha>(gameObject, runtime, 0f);
        tweenAlpha.style = UITweener.Style.PingPong;
        tweenAlpha.value = startAlpha;
        tweenAlpha.from = startAlpha;
        tweenAlpha.to = endAlpha;
    }
    IEnumerator RunLightAlpha()
    {
        while(gameObject.activeInHierarchy){
            float runtime = Random.Range(minTime, maxTime);
            float endAlpha = Random.Range(minEndAlpha,maxEndAlpha);

            if(tweenAlpha == null){
                InitializeTween(runtime, endAlpha);
            }

            tweenAlpha.duration = runtime;
            tweenAlpha.to = endAlpha;

            // With runtime 1 and delay 2, the wait is 2 plus a value from 1 to 3, so 3 to 5 s.
            yield return new WaitForSeconds(runtime * 2f + Random.Range(delay * 0.5f, delay * 1.5f));
        }
    }
}
