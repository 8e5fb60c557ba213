/*
 * An empty cell panel that never bursts. Init positions its child UIMask.
 */
using UnityEngine;
using DG.Tweening;

public class EmptyPanel : Panel
{
	private UIMask m_Mask = null;

	public override void Init( Board board, PanelType type, int def, int val, string addInfo ) 
	{
		base.Init(board, type, def, val, null);

		m_Mask = GetComponentInChildren<UIMask>();

		// Z cancels the panel's own local z and adds half the mask depth. For example, a local z
		// of 0.2 and depth 1 give -0.2 + 0.5 = 0.3. X and Y shift by -0.36.
		m_Mask.transform.localPosition = new Vector3( -0.36f, -0.36f, -transform.localPosition.z + (m_Mask.depth * 0.5f) );
	}

    public override void Brust( Board arroundRoot, System.Action<bool, Panel> Complete ) 
	{
        Complete( false, this );
    }
}
