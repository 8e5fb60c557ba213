/*
 * A creator panel that never bursts. AddAction plays a short spin on its handle sprite.
 */
using UnityEngine;
using DG.Tweening;

public class CreatorPanel : Panel
{	
	public SpriteRenderer sr_handle = null;

	public override void Init( Board board, PanelType type, int def, int val, string addInfo ) 
	{
		base.Init(board, type, def, val, null);
	}

    public override void Brust( Board arroundRoot, System.Action<bool, Panel> Complete ) 
	{
        Complete( false, this );
    }

	public override void AddAction()
	{
		if( sr_handle != null )
		{
			// Rotates one full turn to -360 over 0.5 s. FastBeyond360 makes the full turn play
			// instead of being read as no rotation, and OnComplete resets the angle to zero so
			// each call starts from the same pose.
			Tweener tween = sr_handle.transform.DOLocalRotate( new Vector3( 0f, 0f, -360f ), 0.5f, RotateMode.FastBeyond360 );
			tween.SetEase( Ease.OutQuart );
			tween.OnComplete( 
				() =>
				{
					sr_handle.transform.localEulerAngles = Vector3.zero;
				}
			);
		}
	}
}
