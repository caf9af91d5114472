/*
 * Runs the main play loop. Awake blocks input and initializes the stage and decoration, and Start
 * builds the UI, stage and player. Play begins only after Start has run and the camera has
 * rendered a frame; whichever of these comes second calls CheckForUpdate. While updating, each
 * frame's delta is capped and then scaled by the base speed rate times the item speed before it
 * reaches the stage and decoration, while the touch pad gets it unscaled. Limited mode, entered on
 * stage clear or game over, feeds only the touch pad.
 */
using UnityEngine;
using System.Collections;

public class MainPlayManager : MonoBehaviour
{
	public static		MainPlayManager shared;

	public Stage		pStage_;
	public HKPlayer		pHKPlayer_;
	public TouchPad 	pTouchPad_;
	public Decoration	pDecoration_;
	public bool			bEnoughFrame_;
	
	private bool bUpdate_;
	private bool bLimitUpdate_;
	private float fDeltaTime_;
	private bool bReadyMainPlay_;

	private int iWarning_;

	private bool bFast_;
	private bool bSlow_;

	private float fSpeedRate_ = 1.0f;
	public int[] iBonusScoreGrade_ = new int[4];

	private float fItemSpeed_ = 1.0f;

	private void Awake()
	{
		TouchPad.b_CanTouch_ = false;
		PauseButton.b_CanPress_ = false;

		shared = this;
		useGUILayout = false;
		
		pStage_.Init();
		pDecoration_.Init();
	}
	
	// Use this for initialization
	private void Start()
	{
		UIManager_Play.shared.MakeUI();
		pStage_.MakeStage();
		pHKPlayer_.MakePlayer();
		bReadyMainPlay_ = true;
		CheckForUpdate();
	}
	
	public void CheckForUpdate()
	{
		if( bEnoughFrame_ && bReadyMainPlay_ )
		{
			TouchPad.b_CanTouch_ = true;
			PauseButton.b_CanPress_ = true;

			StartUpdate();
			TimerManager.Add( UIManager_Play.shared.gameObject, "setReadyGo", 0.5f, null );
		}
	}
	
	// Update is called once per frame
	private void Update()
	{
		if( bUpdate_ )
		{
			fDeltaTime_ = Time.deltaTime;
			// A frame longer than 0.1 s is logged and replaced with 0.03 s, so the stage never
			// jumps far in one step.
			if( fDeltaTime_ > 0.1f )
			{
				iWarning_++;
				Debug.Log( "TimeDelta warning : " + fDeltaTime_ + " - " + iWarning_ ) ;
				fDeltaTime_ = 0.03f;
			}
			
			// input에서는 원본 deltatime를 가야함

			pTouchPad_.UpdateByDeltaTime( fDeltaTime_ );

			// Example: speed rate 1.2 and item speed 1.5 turn 0.02 s into 0.036 s.
			fDeltaTime_ = fDeltaTime_ * fSpeedRate_ * fItemSpeed_;
			pStage_.UpdateByDeltaTime( fDeltaTime_ );
			pDecoration_.UpdateByDeltaTime( fDeltaTime_ );
		}
		else if( bLimitUpdate_ )
		{
			fDeltaTime_ = Time.deltaTime;
			
			// input에서는 원본 deltatime를 가야함
			pTouchPad_.UpdateByDeltaTime( fDeltaTime_ );

			fDeltaTime_ = fDeltaTime_ * fSpeedRate_ * fItemSpeed_;
		}
	}

	public float getMapSpeed()
	{
		return fSpeedRate_ * fItemSpeed_;
	}

	public float getBGSpeed()
	{
		// Background scrolling is either on or off; it is not scaled by speed.
		return bUpdate_ ? 1.0f : 0.0f;
	}

	public void FastSpeed( float _fRate )
	{
		bFast_ = true;
		// Item effects stack by addition and NormalSpeed subtracts the same rate, so each call
		// needs a later NormalSpeed with a matching rate.
		fItemSpeed_ += _fRate;
	}
	
	public void SlowSpeed( float _fRate )
	{
		bSlow_ = true;
		fItemSpeed_ += _fRate;
	}

	public void NormalSpeed( float _fRate )
	{
		// The rate alone decides which flag is cleared: a rate above 1 clears the fast flag, and
		// any other rate clears the slow one.
		if( _fRate > 1 )
		{
			bFast_ = false;
		}
		else
		{
			bSlow_ = false;
		}

		fItemSpeed_ -= _fRate;
	}

	public void StartUpdate()
	{
		bUpdate_ = true;
	}
	
	public void StopUpdate()
	{
		bUpdate_ = false;
	}

	public void LimitUpdate()
	{
		bLimitUpdate_ = true;
		bUpdate_ = false;
	}
	
	public void SetSpeedRate( float _fNewSpeedRate )
	{
		fSpeedRate_ = _fNewSpeedRate;
		pHKPlayer_.setAniSpeed( fSpeedRate_ * 0.7f );
	}
	
	public void StageClear( float _fStageDefaultSpeed )
	{
		SFXManager.shared.play( SFXKey.eGameClear );
		pHKPlayer_.StageClear( fSpeedRate_ * _fStageDefaultSpeed * -1 );
		LimitUpdate();
	}
	
	public IEnumerator GameOver()
	{
		LimitUpdate();
		yield return new WaitForSeconds(0.5f);
		UIManager_Play.shared.MakeGameOverView();
		GameMaster.shared.UserData.ImsiSave();
	}
	
	public void LightWeight()
	{
		pHKPlayer_.SetLightWeight();
	}
	
	public void HeavyWeight()
	{
		pHKPlayer_.SetHeavyWeight();
	}
	
	public void NormalWeight( bool _bLight )
	{
		pHKPlayer_.SetNormalWeight( _bLight );
	}
	
	public void LifeItem()
	{
		pHKPlayer_.SetState(eCharacterState.NewLife);
	}
}
