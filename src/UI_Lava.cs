/*
 * Animates lava as slots, where index i pairs LavaUps[i] with LavaBubbles[i]. Run takes a free
 * index from m_availableIndexs, and RunLavaAnimation builds a DOTween sequence for that slot. The
 * sequence grows the rising blob, swaps it for a bubble, then fades and enlarges the bubble. When
 * the sequence completes, the index goes back in the queue. Live sequences are kept in m_Sequences
 * so OnDisable can kill them. One TweenAlpha per index is cached and rewound for each reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UI_Lava : MonoBehaviour
{
    [SerializeField]float minDelay = 0.2f;
    [Range(0f, 1f)][SerializeField]float minSize;
    [Range(0f, 1f)][SerializeField]float maxSize;
    [SerializeField]float bubbleScale;

    [SerializeField]float minTime;
    [SerializeField]float maxTime;

    [SerializeField] GameObject[] LavaUps;
    [SerializeField] GameObject[] LavaBubbles;

    Coroutine myRoutine;

    WaitForSeconds waitDelay;
    WaitUntil waitUntilAvailable;

    /// <summary>
    /// Holds indices into LavaBubbles, which also index LavaUps, so LavaUps needs at least as many
    /// entries.
    /// </summary>
    Queue<int> m_availableIndexs = new Queue<int>();
    System.Collections.Generic.Dictionary<int, Sequence> m_SequencesDict = new System.Collections.Generic.Dictionary<int, Sequence>();
    System.Collections.Generic.Dictionary<int, TweenAlpha> m_AlphaTweensDict = new System.Collections.Generic.Dictionary<int, TweenAlpha>();
    System.Collections.Generic.List<Sequence> m_Sequences = new System.Collections.Generic.List<Sequence>();

    void Awake(){
        waitDelay = new WaitForSeconds(minDelay);
        waitUntilAvailable = new WaitUntil(()=> m_availableIndexs.Count > 0);
    }

    void OnEnable() {
        StopAllCoroutines();

        // Killed sequences do not run OnComplete, so their indices never return; the queue is
        // rebuilt here with every index.
        m_availableIndexs.Clear();
        for (int i = 0; i < LavaBubbles.Length; i++)
        {
            m_availableIndexs.Enqueue(i);
        }

        for (int i = 0; i < LavaUps.Length; i++)
        {
            LavaUps[i].SetActive(false);
        }
        for (int i = 0; i < LavaBubbles.Length; i++)
        {
            LavaBubbles[i].SetActive(false);
        }

        
        myRoutine = StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        while(gameObject.activeInHierarchy){
            var index = m_availableIndexs.Dequeue();
            RunLavaAnimation(index);

            // Starts are at least minDelay apart, and the next wait blocks while every slot is
            // busy.
            yield return waitDelay;

            yield return waitUntilAvailable;
        }
    }

    void RunLavaAnimation(int index)
    {
        // Captured by the sequence callbacks below.
        var copied_index = index;
        var runtime = Random.Range(minTime, maxTime);
        var scale = Random.Range(minSize, maxSize);

        LavaUps[copied_index].transform.localScale = Vector3.one * 0.1f;
        LavaUps[copied_index].SetActive(true);

        LavaBubbles[copied_index].SetActive(false);
        LavaBubbles[copied_index].transform.localScale = Vector3.one * scale;

        // With runtime 2, the blob grows from 0.1 to scale over 2 s. Both callbacks then fire at
        // the 2 s mark, and the 1 s interval covers the bubble fade, so the index returns at 3 s.
        var seq = DOTween.Sequence().Append(LavaUps[copied_index].transform.DOScale(scale ,runtime).SetEase(Ease.Linear)).
        AppendCallback(()=>{
            LavaUps[copied_index].gameObject.SetActive(false);
            LavaBubbles[copied_index].gameObject.SetActive(true);
        }).
        AppendCallback(()=>
        {
            RunAlphaTween(copied_index, runtime * 0.5f);

            // This scale tween is started on its own and is not part of seq.
            LavaBubbles[copied_index].transform.DOScale(scale * bubbleScale , runtime * 0.5f).SetEase(Ease.OutQuad);
        }).
        AppendInterval(runtime * 0.5f);
        m_Sequences.Add(seq);

        // The sequence removes itself from the list so the list only holds live sequences.
        seq.OnComplete(()=>{
            m_Sequences.Remove(seq);
            seq.Kill();
            m_availableIndexs.Enqueue(copied_index);
        });
    }

    void RunAlphaTween(int index,float runtime)
    {
        TweenAlpha tweenAlpha;
        // Created only the first time an index is used; later calls rewind the cached tween to
        // alpha 1 and restart it.
        if(!m_AlphaTweensDict.TryGetValue(index, out tweenAlpha))
        {
            tweenAlpha = UITweener.Begin<TweenAlpha>(LavaBubbles[index],runtime, 0f);
            tweenAlpha.style = UITweener.Style.Once;
            tweenAlpha.from = 1;
            tweenAlpha.to = 0;

            m_AlphaTweensDict.Add(index, tweenAlpha);
        }

        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;
    }

    void OnDisable()
    {
        StopAllCoroutines();
        foreach(var seq in m_Sequences)
        {
            seq.Kill();
        }
        m_Sequences.Clear();
    }
}
