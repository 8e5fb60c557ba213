/*
 * Makes the object pulse by reusing its TweenScale in ping-pong style. Each pass sets the tween to
 * go from the scale the object had in Awake to a random uniform scale. The random value taken from
 * minDelay/maxDelay is used as the tween duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(TweenScale))]
public class UI_Scalebounce : MonoBehaviour
{
    TweenScale myTween;
    Vector3 defaultScale;

    [SerializeField]float minDelay, maxDelay;
    [SerializeField]float minValue, maxValue;

    void Awake(){
        myTween = GetComponent<TweenScale>();
        defaultScale = transform.localScale;
    }
    void OnEnable()
    {
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        while(gameObject.activeInHierarchy)
        {
            var randomScale = Random.Range(minValue, maxValue);
            var randomTime = Random.Range(minDelay, maxDelay);

            myTween.style = UITweener.Style.PingPong;
            // The tween is disabled while its values change and then enabled again to restart it.
            myTween.enabled = false;
            myTween.from = defaultScale;
            myTween.to = Vector3.one * randomScale;
            myTween.duration = randomTime;

            myTween.enabled = true;

            // One ping-pong swing out and back takes twice the duration.
            yield return new WaitForSeconds(randomTime * 2f);
        }
    }
}
