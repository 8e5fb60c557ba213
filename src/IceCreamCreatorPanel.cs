/*
 * A spinning creator panel that never bursts and keeps a shared count of enabled instances.
 */
using UnityEngine;
using DG.Tweening;

public class IceCreamCreatorPanel : Panel
{
	/// <summary>
	/// Shared by all instances, going up by one in OnEnable and down by one in OnDisable.
	/// </summary>
	public static int m_Count = 0;
	private const float rotate_speed = 150f;

	private void Update()
	{
        // Spins 150 degrees per second about the -Z axis, kept independent of frame rate by
        // Time.deltaTime.
        m_SpriteRender.transform.Rotate(Vector3.back * rotate_speed * Time.deltaTime);
	}

	public override void Init( Board board, PanelType type, int def, int val, string addInfo ) 
	{
		base.Init(board, type, def, val, null);
	}

    public override void Brust( Board arroundRoot, System.Action<bool, Panel> Complete ) 
	{
        Complete.Invoke( false, this );
    }

	void OnEnable()
	{
		m_Count++;
	}

	void OnDisable()
	{	
		m_Count--;
	}
}
