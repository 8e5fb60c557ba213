/*
 * Spins the object around its z axis by Speed degrees each frame while it is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_WindMill : MonoBehaviour
{
    GameObject myObject;
    Coroutine myRoutine;

    [SerializeField]float Speed = 1.0f;

    void Awake(){
        myObject = gameObject;
    }
    void OnEnable() {
        if (myRoutine != null) StopCoroutine(myRoutine);
        myRoutine = StartCoroutine(Rotate());
    }

    IEnumerator Rotate(){
        // The step is per frame, so speed follows frame rate: Speed 1 at 60 fps gives 60° per
        // second.
        var angle = Vector3.forward * Speed;

        while(myObject.activeInHierarchy){
            transform.Rotate(angle);
            yield return null;
        }
    }
    
}
