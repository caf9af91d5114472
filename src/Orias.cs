/*
 * Carries the player through a revive. It flies to a point above the player, then lifts the player
 * to y = 250 while restarting main play. It waits until five seconds have passed since pickup,
 * releases the player to fall, and flies 600 units right before destroying itself.
 */
using UnityEngine;

public class Orias : MonoBehaviour
{
	enum eOriasState
	{
		Wait,
		Approach,
		Up,
		WaitTime,
		Leave
	}

	bool		bLeave_;
	eOriasState	eState_;
	Transform	pTarget_;
	Vector2		vTargetPos_;
	float		fTime_;
	float		fTimeLimit_ = 5;

	public void SetOrias( Transform _pPlayer )
	{
		pTarget_ = _pPlayer;
		vTargetPos_ = pTarget_.position;
		vTargetPos_.y += 35;
		eState_ = eOriasState.Approach;
	}

	void Update()
	{
		switch( eState_ )
		{
		case eOriasState.Approach:
			transform.position = Vector2.MoveTowards( transform.position, vTargetPos_, 110 * Time.deltaTime );
			// MoveTowards lands exactly on its target, so the exact comparisons here end each leg.
			if( transform.position.x == vTargetPos_.x )
			{
				eState_ = eOriasState.Up;
				vTargetPos_ = pTarget_.position;
				vTargetPos_.y = 250;
				pTarget_.parent = transform;
				MainPlayManager.shared.StartUpdate();
				pTarget_.SendMessage( "SetState", eCharacterState.NewLifeEventWait );
			}
			break;

		case eOriasState.Up:
			transform.position = Vector2.MoveTowards( transform.position, vTargetPos_, 130 * Time.deltaTime );
			// Time counts from pickup, so the climb uses part of the five-second limit.
			fTime_ += Time.deltaTime;
			if( transform.position.y == vTargetPos_.y )
			{
				eState_ = eOriasState.WaitTime;
			}
			break;

		case eOriasState.WaitTime:
			fTime_ += Time.deltaTime;
			if( fTime_ >= fTimeLimit_ )
			{
				Leave();
			}
			break;

		case eOriasState.Leave:
			transform.position = Vector2.MoveTowards( transform.position, vTargetPos_, 200 * Time.deltaTime );
			if( transform.position.x == vTargetPos_.x )
			{
				Destroy( gameObject );
			}
			break;
		}
	}

	public void Leave()
	{
		// Guarded so that an outside call and the timer cannot both release the player.
		if( bLeave_ == true ) return;

		bLeave_ = true;
		eState_ = eOriasState.Leave;
		vTargetPos_.x += 600;
		pTarget_.parent = transform.parent;
		pTarget_.SendMessage( "SetState", eCharacterState.NewLifeFall );
	}
}
