/*
 * Makes an object flicker. After startDelay, each cycle squashes the Y scale to zero and tweens it
 * back to the scale captured in Awake, FlickCount times, with DOTween. Then it waits a random
 * pause between minDeley and maxDelay.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class UI_Flicker : MonoBehaviour
{
    [SerializeField]
    private float startDelay;
    [SerializeField]
    private float minDeley;
    [SerializeField]
    private float maxDelay;
    [SerializeField]
    private int FlickCount;
    [SerializeField]
    private float FlickDeley;
    private Coroutine myRoutine;
    private WaitForSeconds waitFlickDelay;
    private Vector3 defaultLocalScale;

    void Awake()
    {
        // The wait is cached once here, so changing FlickDeley later does not change the waits.
        waitFlickDelay = new WaitForSeconds(FlickDeley);
        defaultLocalScale = transform.localScale;
    }

    void OnEnable()
    {
        if (myRoutine != null)
        {
            StopCoroutine(myRoutine);
        }
        myRoutine = StartCoroutine(RunFlicker());
    }

    IEnumerator RunFlicker()
    {
        yield return new WaitForSeconds(startDelay);
        while (gameObject.activeInHierarchy)
        {
            // Kills leftover scale tweens on this transform before a new cycle starts.
            transform.DOKill(false);
            float delay = Random.Range(minDeley, maxDelay);
            // Each flick takes two waits. With FlickCount 3 and FlickDeley 0.1, the flicks last
            // about 0.6 seconds.
            for (int i = 0; i < FlickCount; i++)
            {
                transform.localScale = new Vector3(defaultLocalScale.x, 0, defaultLocalScale.z);
                yield return waitFlickDelay;
                transform.DOScaleY(defaultLocalScale.y, FlickDeley).SetEase(Ease.OutQuart);
                yield return waitFlickDelay;
            }
            yield return new WaitForSeconds(delay);
        }
    }
}
