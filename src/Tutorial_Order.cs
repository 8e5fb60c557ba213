/*
 * A timed step in a tutorial, with TutorialOrderInfo as its saved form. Play starts Actor, which
 * shows an optional pooled particle effect and waits the scaled time. It then plays the linked
 * NextOrder and, unless isNotUseOrder is set, asks TutorialManager to start the steps with the
 * next Order value. NextOrder is saved as an ID and relinked by FindNextOrder, which needs
 * TutorialManager.Instance to hold the target order.
 */
using System.Collections;
using UnityEngine;

public class TutorialOrderInfo
{
    public int ID;
    public int Order;
    public bool isNotUseOrder;

    public int ParticleIndex;
    public float Time = 1f;
    public ColorType Color = ColorType.RED;

    public string Type = string.Empty;

    /// <summary>
    /// -1 marks an order with no follower.
    /// </summary>
    public int NextOrderID = -1;

    public string addData = string.Empty;
}

public class TutorialOrder : MonoBehaviour
{
    [HideInInspector] public int ID;
    [Range(0, 100)] public int Order;
    [HideInInspector] public int ParticleIndex;
    public TutorialOrder NextOrder;
    public bool isNotUseOrder;

    [Range(0.1f, 100)] public float Time = 1f;
    [HideInInspector] public ColorType Color = ColorType.RED;
    [HideInInspector] public int NextOrderID = -1;

    GameObject particle;
    TutorialExpansionEffect m_TutorialLine;

    public virtual void ResetOrder()
    {
        if (particle != null)
            ObjectPool.Instance.Restore(particle);

        if (m_TutorialLine != null)
            m_TutorialLine.ResetOrder();

        // Resetting walks the whole NextOrder chain.
        if (NextOrder != null)
            NextOrder.ResetOrder();

        this.gameObject.SetActive(true);
    }

    public virtual void Play()
    {
        StartCoroutine(Actor());
    }

    public virtual IEnumerator Actor()
    {
        yield return null;
        // ParticleIndex is one-based: 0 means no effect, and 3 takes
        // TutorialManager.Instance.Particles[2].
        if (ParticleIndex > 0)
        {
            particle = ObjectPool.Instance.GetObject(TutorialManager.Instance.Particles[ParticleIndex - 1].gameObject, transform);
            particle.SetActive(true);
            ParticleManager paraticle = particle.GetComponent<ParticleManager>();

            UI2DSpriteAnimation uI2DSpriteAnimationPaticle = particle.GetComponent<UI2DSpriteAnimation>();

            m_TutorialLine = particle.GetComponent<TutorialExpansionEffect>();

            // Only the first matching component is played: a ParticleManager with the colour value
            // minus one, then a sprite animation at the local origin, then the expansion line with
            // the raw colour value.
            if (paraticle != null)
            {
                paraticle.Play(transform.position, (int)Color - 1);
            }
            else if (uI2DSpriteAnimationPaticle != null)
            {
                uI2DSpriteAnimationPaticle.transform.localPosition = Vector3.zero;
                uI2DSpriteAnimationPaticle.Play();
            }
            else if (m_TutorialLine != null)
            {
                m_TutorialLine.Play(transform.position, (int)Color);
            }
        }


        yield return new WaitForSeconds(GetTime());

        if (NextOrder != null)
            NextOrder.Play();

        if (particle != null)
        {
            ObjectPool.Instance.Restore(particle);
            particle = null;
        }

        // Orders flagged isNotUseOrder run only through NextOrder links and do not advance the
        // sequence.
        if (!isNotUseOrder)
            TutorialManager.Instance.NextActor(Order + 1);
    }

    public virtual TutorialOrderInfo GetOrderInfo()
    {
        TutorialOrderInfo info = new TutorialOrderInfo();
        info.Order = Order;
        info.Time = Time;
        info.Color = Color;
        info.ID = ID;
        // Stores the runtime class name, which TutorialItem.Init resolves back to a type.
        info.Type = base.GetType().ToString();
        info.ParticleIndex = ParticleIndex;
        info.isNotUseOrder = isNotUseOrder;

        if(NextOrder != null)
        {
            info.NextOrderID = NextOrder.ID;
        }

        return info;
    }
    
    public virtual void Init(TutorialOrderInfo info)
    {
        Order = info.Order;
        Time = info.Time;
        Color = info.Color;
        ID = info.ID;
        NextOrderID = info.NextOrderID;
        ParticleIndex = info.ParticleIndex;
        isNotUseOrder = info.isNotUseOrder;
    }

    public virtual void FindNextOrder()
    {
        NextOrder = TutorialManager.Instance.FindIDToOrder(NextOrderID);
    }
    
    protected float GetTime()
    {
        // The speed multiplies the wait: Time 2 at speed 1.5 waits 3 seconds.
        return Time * TutorialManager.Instance.PlayTimeSpeed;
    }
}
