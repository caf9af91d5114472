using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the lobby's four item slots: frame, item image, count and the select marker.
/// </summary>
public class ItemSlot_Lobby : MonoBehaviour
{
	#region Managed Resources
	[SerializeField]
	private Image pFrame_;
	[SerializeField]
	private Image pItem_;
	[SerializeField]
	private Text pCount_;
	[SerializeField]
	private Animator pSelectAnim_;
	#endregion
	
	#region Function
	/// <summary>
	/// Shows the frame when one is given, the item image only when an item sprite is given, and the
	/// count when above 0.
	/// </summary>
	public void SetItemSlot( eItemSlot _eKind, Sprite _pFrame, Sprite _pItem, int _iCount )
	{
		pFrame_.enabled = ( _pFrame != null );
		if( _pFrame != null )
			pFrame_.sprite = _pFrame;
		
		pItem_.enabled = ( _pItem != null );
		if( _pItem != null )
			pItem_.sprite = _pItem;
		
		pCount_.enabled = ( _iCount > 0 );
		pCount_.text = _iCount.ToString();
	}
	
	// The select Animator's "iState": 0 hidden, 1 open, 2 chosen.
	public void SetSelectToOpen()
	{
		pSelectAnim_.SetInteger( "iState", 1 );
	}
	public void SetSelectToChoice()
	{
		pSelectAnim_.SetInteger( "iState", 2 );
	}
	public void SetSelectHide()
	{
		pSelectAnim_.SetInteger( "iState", 0 );
	}
	#endregion
}
