/*
 * Spawns visual effects on the match board for the whole scene. Awake publishes the component
 * through the static Instance. Start caches MatchManager.Instance and pre-fills the pool for the
 * default effect. Each public method then asks ObjectPool.Instance.GetObject for an instance of
 * one prefab field, passing the game field's transform. Most methods start a ParticleManager at a
 * world position, and some forward an extra index to its Play call. The Get methods hand the
 * pooled component back without starting it, so the caller sets it up.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and other scripts reach the manager through it; if several EffectManagers
    /// exist, the last one to run Awake overwrites it.
    /// </summary>
    public static EffectManager Instance;

    /// <summary>
    /// Cached in Start, not Awake; every effect method reads matchMgr.GameField, so none of them
    /// may be called before this component's Start has run.
    /// </summary>
    MatchManager matchMgr;

    /// <summary>
    /// Prefab templates assigned in the inspector; each is handed to the pool by the method with
    /// the matching name.
    /// </summary>
    public GameObject PF_DefaultEffect;
    public GameObject PF_BombEffect;
    public GameObject PF_BombBigEffect;
    public GameObject PF_SpiralEffect;
    public GameObject PF_DonutEffect;
    public GameObject PF_TimeBombEffect;
    public GameObject PF_CashItemEffect;
    public GameObject PF_RainbowEffect;
    public GameObject PF_GhostEffect;
    public GameObject PF_SmokeEffect;
    public GameObject PF_WaferEffect;
    public GameObject PF_BreadEffect;
    public GameObject PF_LollyCageEffect;
    public GameObject PF_IceCageEffect;
    public GameObject PF_IceCreamEffect;
    public GameObject PF_CakeEffect;
    public GameObject PF_JamEffect;
    public GameObject PF_CrackerEffect;
    public GameObject PF_BottleEffect;
    public GameObject PF_BottleShine;
    public GameObject PF_MagicColorEffect;
    public GameObject PF_S_TreeEffect;
    public GameObject PF_JewelTreeEffect;
    public GameObject PF_LineEffect;
    public GameObject PF_BigShotEffect;
    public GameObject PF_ItemChangeEffect;
    public GameObject PF_SignEffect;
    public GameObject PF_BigBrustEffect;
    public GameObject PF_RainbowBigBrustEffect;

    void Awake()
    {
        // Assigned in Awake so it is ready for other components' Start methods, which Unity runs
        // after every Awake of objects present at scene load.
        Instance = this;
    }
    
    void Start()
    {
        matchMgr = MatchManager.Instance;
        // Only the default effect is pre-filled here, with 50 instances; the other prefabs are
        // requested from the pool without a pool being created in this class.
        ObjectPool.Instance.CreatePool(PF_DefaultEffect, 50);
    }

    public ItemEffect GetDefaultEffect()
    {
        // Returns the ItemEffect without calling anything on it; positioning and starting it is
        // left to the caller.
        return ObjectPool.Instance.GetObject<ItemEffect>(PF_DefaultEffect, matchMgr.GameField.transform);
    }

    public void BombEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_BombEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }

    public void BombBigEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_BombBigEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }

    public void SpiralEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_SpiralEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }

    public void DonutEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_DonutEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }

    public void TimeBombEffect(Vector3 pos, int index)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_TimeBombEffect, matchMgr.GameField.transform);
        // index is passed to ParticleManager.Play unchanged; this class does not interpret it.
        effect.Play(pos, index);
    }

    public RainbowEffect GetRainbowEffect()
    {
        // Like the other Get methods this only hands back the component; the caller must call its
        // SetInfo, which also schedules its return to the pool after one second.
        return ObjectPool.Instance.GetObject<RainbowEffect>(PF_RainbowEffect, matchMgr.GameField.transform);
    }

    public GhostEffect GetGhostEffect()
    {
        return ObjectPool.Instance.GetObject<GhostEffect>(PF_GhostEffect, matchMgr.GameField.transform);
    }

    public void CashItemEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_CashItemEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }

    public void SmokeEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_SmokeEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }

    public void WaferEffect(Vector3 pos, int index)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_WaferEffect, matchMgr.GameField.transform);
        effect.Play(pos, index);
    }

    public void BreadEffect(Vector3 pos, int index)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_BreadEffect, matchMgr.GameField.transform);
        effect.Play(pos, index);
    }

    public void LollyCageEffect(Vector3 pos, int index)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_LollyCageEffect, matchMgr.GameField.transform);
        effect.Play(pos, index);
    }

    public void IceCageEffect(Vector3 pos, int index)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_IceCageEffect, matchMgr.GameField.transform);
        effect.Play(pos, index);
    }

    public void IceCreamEffect(Vector3 pos, int index)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_IceCreamEffect, matchMgr.GameField.transform);
        effect.Play(pos, index);
    }

    public void CakeEffect(Vector3 pos, int index)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_CakeEffect, matchMgr.GameField.transform);
        effect.Play(pos, index);
    }

    public void JamEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_JamEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }

    public void CrackerEffect(Vector3 pos, int index)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_CrackerEffect, matchMgr.GameField.transform);
        effect.Play(pos, index);
    }

    public void BottleEffect(Vector3 pos, int index)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_BottleEffect, matchMgr.GameField.transform);
        effect.Play(pos, index);
        // A second instance of the same prefab plays at the same position with index 6 when index
        // is 0 and 7 for any other value, e.g. index 3 gives plays with 3 and 7.
        var glow_effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_BottleEffect, matchMgr.GameField.transform);
        if (index == 0)
        {
            glow_effect.Play(pos, 6);
        }
        else
        {
            glow_effect.Play(pos, 7);
        }
    }

    public ParticleManager BottleShine(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_BottleShine, matchMgr.GameField.transform);
        effect.Play(pos);

        // Unlike the other play methods this returns the started effect so the caller keeps a
        // handle to it.
        return effect;
    }

    public void MagicColorEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_MagicColorEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }

    public void S_TreeEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_S_TreeEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }

    public void JewelTreeEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_JewelTreeEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }


    public LineEffect GetLineEffect()
    {
        return ObjectPool.Instance.GetObject<LineEffect>(PF_LineEffect, matchMgr.GameField.transform);
    }

    public void BigShotEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_BigShotEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }

    public void ItemChangeEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_ItemChangeEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }

    public void SignEffect(SpriteRenderer spr, float time)
    {
        // Works on a SpriteRenderer for a duration rather than at a position; spr and time go
        // straight to SignEffect.Play.
        var effect = ObjectPool.Instance.GetObject<SignEffect>(PF_SignEffect, matchMgr.GameField.transform);
        effect.Play(spr, time);
    }

    public void BigBrustEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_BigBrustEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }

    public void RainbowBigBrustEffect(Vector3 pos)
    {
        var effect = ObjectPool.Instance.GetObject<ParticleManager>(PF_RainbowBigBrustEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }
}
