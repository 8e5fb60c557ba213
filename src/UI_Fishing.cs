/*
 * Animates a fishing rod in the UI. One TweenRotation on RodPivot swings the rod ping-pong between
 * its start angle and a random angle, with random durations and pauses. A second coroutine makes
 * the rope pivot face its end point every frame.
 */
using UnityEngine;
using System.Collections;

public class UI_Fishing : MonoBehaviour
{
    private TweenRotation tweenRotation;
    private GameObject myObject;

    [SerializeField]
    private float minDelay;
    [SerializeField]
    private float maxDelay;

    [SerializeField]
    private float minRunTime;
    [SerializeField]
    private float maxRunTime;

    [SerializeField]
    private GameObject RodPivot;

    [SerializeField]
    private Transform RopePivotTransform;

    [SerializeField]
    private Transform RopeLookTransform;

    [Header("시작각도, 끝각도(최소, 최대)")]
    [SerializeField]
    private float RodStartZAixs;
    [SerializeField]
    private float minRotateZAixs;
    [SerializeField]
    private float maxRotateZAixs;

    void Awake()
    {
        myObject = this.gameObject;
    }

    void OnEnable()
    {
        // Re-enabling restarts both loops. Stopping first keeps the coroutines from running twice.
        StopAllCoroutines();
        if (tweenRotation == null)
        {
            InitializeTween();
        }
        StartCoroutine(RodRotate());
        StartCoroutine(RopeRotate());

    }

    /// <summary>
    /// Creates the tween with zero duration and from equal to to, then disables it, so the rod
    /// rests at RodStartZAixs until RodRotate sets a target.
    /// </summary>
    void InitializeTween()
    {
        tweenRotation = UITweener.Begin<TweenRotation>(RodPivot, 0, 0);
        tweenRotation.style = UITweener.Style.PingPong;
        tweenRotation.value = Quaternion.Euler(Vector3.forward * RodStartZAixs);
        tweenRotation.from = Vector3.forward * RodStartZAixs;
        tweenRotation.to = Vector3.forward * RodStartZAixs;
        tweenRotation.enabled = false;
    }

    /// <summary>
    /// from stays at the start angle and only to changes per cycle. With PingPong, one run out and
    /// back takes twice the duration. For example, RunningTime 1.5 waits 3 seconds before the tween
    /// is disabled and a random pause begins.
    /// </summary>
    IEnumerator RodRotate()
    {
        float RunningTime, RotateZAxis;
        while (myObject.activeInHierarchy)
        {
            RunningTime = Random.Range(minRunTime, maxRunTime);
            RotateZAxis = Random.Range(minRotateZAixs, maxRotateZAixs);
            tweenRotation.to = Vector3.forward * RotateZAxis;
            tweenRotation.duration = RunningTime;
            tweenRotation.enabled = true;
            yield return new WaitForSeconds(RunningTime * 2);
            tweenRotation.enabled = false;
            yield return new WaitForSeconds(Random.Range(minDelay, maxDelay));
        }
    }

    /// <summary>
    /// Runs once per frame while the object is active, so the rope keeps following the moving rod.
    /// </summary>
    IEnumerator RopeRotate()
    {
        while (myObject.activeInHierarchy)
        {
            LookAtRopeEnd();
            yield return null;
        }
    }

    void LookAtRopeEnd()
    {
        RopePivotTransform.LookAt(RopeLookTransform);
    }
}
