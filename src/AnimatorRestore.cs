/*
 * Returns its object to the pool once the current animation, restarted from its beginning on each
 * enable, has played through.
 */
using UnityEngine;
using Stores;
public class AnimatorRestore : BaseRestore {
	private Animator m_Animator;
	private AnimatorStateInfo m_AnimStateInfo;

	void Awake()
	{

		m_Animator = transform.GetComponent<Animator> ();
	}
	public void OnEnable()
	{
		m_AnimStateInfo = this.m_Animator.GetCurrentAnimatorStateInfo(0); 
		this.m_Animator.Play (m_AnimStateInfo.shortNameHash, -1, 0.0f);
		Invoke ("Restore", m_AnimStateInfo.length);
	}
}
