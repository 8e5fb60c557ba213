/*
 * Plays a one-shot sprite animation. Awake finds the UISprite and Animation, and SetSprite swaps
 * the sprite and plays the clip. When the clip's length has passed, the object goes back to the
 * ObjectPool.
 */
using UnityEngine;

public class Anim_Text : MonoBehaviour 
{
    UISprite    m_UISpr ;
    Animation   m_Anim  ;

    public void Awake()
    {
        m_UISpr     = GetComponent<UISprite>() ;
        m_Anim      = GetComponent<Animation>() ;

        if ( null == m_UISpr )
        {
            m_UISpr = GetComponentInChildren<UISprite>() ;
        }

        if ( null == m_Anim )
        {
            m_Anim = GetComponentInChildren<Animation>() ;
        }
    }

    /// <summary>
    /// Restore is scheduled by name for the clip's length. If m_Anim has no clip, reading its
    /// length throws.
    /// </summary>
    public void SetSprite( string spritename )
    {
        m_UISpr.spriteName = spritename ;

        m_UISpr.MakePixelPerfect() ;

        m_Anim.Play() ;

        Invoke( "Restore", m_Anim.clip.length ) ; 
    }

    public void Restore()
    {
        ObjectPool.Instance.Restore(gameObject) ;
    }
}
