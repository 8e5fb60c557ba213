/*
 * Replays the particle system in a loop, giving each play a random start delay and waiting for the
 * emission and the particles' lifetime to end before the next play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class UI_PlayParticle : MonoBehaviour
{
    [SerializeField]float minDelay, maxDelay;

    ParticleSystem particle;
    ParticleSystem.MainModule mainModule;

    float waitTime;

    void Awake(){
        particle = GetComponent<ParticleSystem>();
        // Changes made through this module struct apply to the particle system itself.
        mainModule = particle.main;
        // Only the constant start lifetime is read, so curve or two-value lifetimes are not
        // reflected in the wait.
        waitTime = mainModule.duration + mainModule.startLifetime.constant;
    }

    void OnEnable() {
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        while(gameObject.activeInHierarchy){
            var delay = Random.Range(minDelay, maxDelay);
            mainModule.startDelay = delay;
            particle.Play();

            yield return new WaitForSeconds(waitTime + delay);
        }
    }
}
