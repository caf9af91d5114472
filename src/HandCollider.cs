using UnityEngine;


class HandCollider : MonoBehaviour
{
	[SerializeField]
	Player			pPlayer_;
	Transform 		pTransfrom_;
	
	private void Awake()
	{
		pTransfrom_ = transform;
	}
	
	private void OnTriggerEnter2D(Collider2D _cOther)
	{
		// Only grabs while a throw is in flight, so touching a hook point at other times does
		// nothing.
		if( _cOther.tag.Contains( "HookingObject" ) && pPlayer_.IsThrow() == true )
		{
			pPlayer_.StopThrow();
			// The hand is parented to the hook so it moves with it, and is snapped to the
			// collider's vertical center.
			pTransfrom_.parent = _cOther.transform;
			Vector2 vTransformPosition = pTransfrom_.position;
			vTransformPosition.y = _cOther.collider2D.bounds.center.y;
			pTransfrom_.position = vTransformPosition;
			pPlayer_.ChangeState( ePlayerState.Hook );
		}
	}
}
