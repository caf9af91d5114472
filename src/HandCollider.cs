/*
 * When the thrown hand touches a hooking object, stops the throw, attaches the hand to that object
 * at the height of its collider's center, and puts the player into the Hook state.
 */
using UnityEngine;


class HandCollider : MonoBehaviour
{
	[SerializeField]
	Player			pPlayer_;
	Transform 		pTransform_;
	
	private void Awake()
	{
		pTransform_ = transform;
	}
	
	private void OnTriggerEnter2D(Collider2D _cOther)
	{
		if( _cOther.tag.Contains( "HookingObject" ) && pPlayer_.IsThrow() == true )
		{
			pPlayer_.StopThrow();
			pTransform_.parent = _cOther.transform;
			Vector2 vTransformPosition = pTransform_.position;
			vTransformPosition.y = _cOther.collider2D.bounds.center.y;
			pTransform_.position = vTransformPosition;
			pPlayer_.ChangeState( ePlayerState.Hook );
		}
	}
}
