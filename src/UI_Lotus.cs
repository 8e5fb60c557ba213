/*
 * Sways the object left and right around its starting x. The start position is captured in Awake
 * and restored on each enable. Each pass kills any tweens on the transform, then picks a random
 * range and duration. It moves to one side, then to the mirrored side, and waits for both moves
 * plus a jittered pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UI_Lotus : MonoBehaviour
{
    [Range(0f, 1f)][SerializeField]float delay;
    [Range(0f, 50f)][SerializeField]float minMoveRange;
    [Range(0f, 50f)][SerializeField]float maxMoveRange;

    [SerializeField]float minTime;
    [SerializeField]float maxTime;

    Coroutine myRoutine;
    Vector3 defaultLocalPosition;

    void Awake(){
        defaultLocalPosition = transform.localPosition;
    }


    void OnEnable() {
        if (myRoutine != null) StopCoroutine(myRoutine);

        transform.localPosition = defaultLocalPosition;

        myRoutine = StartCoroutine(RunMove());
    }

    IEnumerator RunMove()
    {
        while(gameObject.activeInHierarchy){
            transform.DOKill();

            var runtime = Random.Range(minTime, maxTime);
            var moveRange = Random.Range(minMoveRange, maxMoveRange);
            // The int overload of Random.Range(-1,1) returns -1 or 0, and Mathf.Sign(0) is 1, so
            // the direction is -1 or +1.
            float randomSignal = Mathf.Sign(Random.Range(-1,1));

            var defaultPosX = defaultLocalPosition.x;

            // The snapping flag rounds positions to whole units; each pass ends on the opposite
            // side, and the next pass starts from there.
            var seq = DOTween.Sequence().Append(transform.DOLocalMoveX(defaultPosX + moveRange * randomSignal, runtime, true).SetEase(Ease.InSine)).
                                         Append(transform.DOLocalMoveX(defaultPosX + moveRange * -randomSignal, runtime, true).SetEase(Ease.InSine));

            yield return new WaitForSeconds(runtime * 2f + Random.Range(delay * 0.5f, delay * 1.5f));
        }
    }
}
