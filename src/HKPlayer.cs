/*
 * Drives a side-scrolling player character in Unity. MakePlayer builds the body, hand, arm, shadow
 * and trailing after-images from the selected character's data, and turns each height/time pair
 * into a gravity and launch speed. Update runs every frame whatever the state: it stretches the
 * arm toward the hook, shifts the after-image history and places the shadow. Callers pass a jump
 * flag each tick to UpdateByState, which moves between states through SetState; SetState runs the
 * entry actions first and stores the new state last. The weight setters move the parabola inputs
 * by gaps fixed at MakePlayer and write the result into the global Physics2D.gravity, so
 * MakePlayer must run before any of them.
 */
using UnityEngine;

public class HKPlayer : MonoBehaviour
{
	
	/// <summary>
	/// Every entry of pAfterImageIndex_ must be below this, and that array needs at least as many
	/// entries as pAfterImage_, because Update indexes it by after-image slot.
	/// </summary>
	private const int MAX_AFTER_RECORD = 10; // max record 10, but use 2 only. to change more 4 or 6 change pAfterImageIndex_
	/// <summary>
	/// Frames of delay shown by each after-image object: the first trails 2 frames behind, the
	/// second 5.
	/// </summary>
	private int[] pAfterImageIndex_ = new int[]{ 2, 5 };
	/// <summary>
	/// Shift buffers for the trail: slot 0 holds the newest frame and slot 9 the oldest.
	/// </summary>
	Sprite[] pAfterImageSprite = new Sprite[MAX_AFTER_RECORD];
	Vector2[] vAfterImagePos_ = new Vector2[MAX_AFTER_RECORD];
	Quaternion[] qAfterImageRotation = new Quaternion[MAX_AFTER_RECORD];
	
	// Player
	[SerializeField] private Transform pPlayer_;
	[SerializeField] private Transform pBody_;
	private SpriteRenderer pBodyRenderer_;
	/// <summary>
	/// Each transform here needs a SpriteRenderer; they are unparented in MakePlayer so they stay
	/// in world space.
	/// </summary>
	[SerializeField] private Transform[] pAfterImage_;
	private SpriteRenderer[] pAfterImageRenderer_;
	[SerializeField] private Transform pShadow_;
	private Vector3 vShadowPosition_;
	private Vector3 vShadowScale_;
	[SerializeField] private BoxCollider2D pBodyCollider_;
	[SerializeField] private Transform pHand_;
	[SerializeField] private Transform pArm_;
	[SerializeField] private Sprite[] pArmSprite_;
	[SerializeField] private Color[] pArmColor_;
	[SerializeField] private Animator pAnim_;
	/// <summary>
	/// Hover budget per jump, refilled on each entry to Jump; fCurrFlyingTime_ counts it down.
	/// </summary>
	private float fFlyingTime_ = 0.0f;
	private float fCurrFlyingTime_ = 0.0f;
	
	
	// Physics Params
	private float fJumpTime_ = 0.0f;
	private float fCurrJumpHeight_ = 0.0f;
	private float fJumpMoveY_ = 0.0f;
	private float fJumpMaxHeight_ = 0.0f; // Set from DataBase
	private float fJumpMaxTime_ = 0.0f; // Set from DataBase
	/// <summary>
	/// Seconds into a jump before the hover and landing checks in UpdateByState apply.
	/// </summary>
	private float f_JumpMidTime_ = 0.25f;
	private float f_JumpMaxHeight2_ = 74.0f;
	float fTumbleMaxHeight_ = 0.0f;
	float fTumbleMaxTime_ = 0.0f;
	private float f_TumbleMidTime_ = 0.29f;
	private float f_TumbleMaxHeight2_ = 82.0f;
	/// <summary>
	/// These gaps are a percentage of the base values, fixed once in MakePlayer so the weight
	/// setters add and subtract the same amounts.
	/// </summary>
	private float fLightGapJumpMaxHeight_ = 0.0f;
	private float fLightGapJumpMaxTime_ = 0.0f;
	private float fLightGapTumbleMaxHeight_ = 0.0f;
	private float fLightGapTumbleMaxTime_ = 0.0f;
	private float fHeavyGapJumpMaxHeight_ = 0.0f;
	private float fHeavyGapJumpMaxTime_ = 0.0f;
	private float fHeavyGapTumbleMaxHeight_ = 0.0f;
	private float fHeavyGapTumbleMaxTime_ = 0.0f;

	private float fJumpSpeed_ = 0.0f;
	private float fTumbleSpeed_ = 0.0f;
	private float fJumpGravity_ = 0.0f;
	private float fTumbleGravity_ = 0.0f;
	/// <summary>
	/// Scaled shortening factor k; the reeled-in amount after t seconds of hooking is k*t*t.
	/// </summary>
	private float fShortenArmConst_;
	private Vector2 vDefaultBodyPos_;
	private Vector2 vThrowVector_;
	[SerializeField] private Transform pCalcPoint_;
	[SerializeField] private Transform pGroundCheck_;
	/// <summary>
	/// Radius of the overlap circle IsGround tests at pGroundCheck_.
	/// </summary>
	private float f_GroundRadius_ = 4.8f;
	private Vector2 v_Difference_;
	private Vector2 v_ScaleOfHookingLine_;
	private Vector3 v_RotationOfHookingLine_;
	
	// Characters' OriasClones
	private int i_DieAniCount_;
	public GameObject pOrias_;
	private GameObject pOriasClone_;
	
	// Hooker.cs
	private Hooker p_Hooker_;
	private float f_DoTumbleRatio_;
	private float f_JumpMaxHeight_;
	private float f_JumpMaxTime_;
	private float f_JumpConstAlpha_;
	private float f_TumbleMaxHeight_;
	private float f_TumbleMaxTime_;
	private float f_TumbleConstAlpha_;
	/// <summary>
	/// Squared distance between body and hand, captured on entering Hooking and reduced while the
	/// touch is held.
	/// </summary>
	private float f_HookArmSquareLength_;
	/// <summary>
	/// Shortening total already applied, so each tick subtracts only the new increment.
	/// </summary>
	private float f_PrevShortenLength_;
	
	// Horizontal Constantant
	private const float HAND_POS_X = 120.0f;
	private const float HAND_POS_Y = 88.5f;
	private const float ARM_POS_X = 128.5f; // KERBEROS : 125.0f, Orias : 127.0f
	private const float ARM_POS_Y = 108.5f;
	private const float KERBEROS_ARM_POS_X = 125.0f;
	private const float ORIAS_ARM_POS_X = 127.0f;
	
	
	public eCharacterState e_State_ = eCharacterState.Run;
	public eHookerState e_HookerState_ = eHookerState.Detach;
	private eDieState e_DieState_;
	public LayerMask c_WhatIsGround_;

	float f_ArmLength_;

	public AudioClip[] p_JumpSounds_;
	/// <summary>
	/// Time since the last bubble effect while hooked; it limits the spawn rate.
	/// </summary>
	float fBubbleTimer_ = 0.0f;
	
	float f_HookingTime_;
	float f_ClearSpeed_ = 0.0f;
	
	/// <summary>
	/// Turns the hand so its local up axis points from the arm pivot toward the hand, then copies
	/// the raw x and y quaternion components from the hand's current rotation and keeps z and w
	/// from the new one.
	/// </summary>
	public void RotateHand() // to use bend of hand
	{
		Vector3 vDir = pHand_.position - pArm_.position;
		Quaternion q_New = Quaternion.FromToRotation( Vector3.up, vDir );
		q_New.x = pHand_.rotation.x;
		q_New.y = pHand_.rotation.y;
		pHand_.rotation = q_New;
	}
	
	/// <summary>
	/// Captures the arm's authored scale and the hand's angles so Update changes only x scale and z
	/// angle and keeps the other components.
	/// </summary>
	void Awake()
	{
		v_ScaleOfHookingLine_ = pArm_.localScale;
		v_RotationOfHookingLine_ = pHand_.localEulerAngles;
		pBodyRenderer_ = pBody_.GetComponent<SpriteRenderer>();
		// One renderer per after-image transform, in the same order as pAfterImage_.
		pAfterImageRenderer_ = new SpriteRenderer[pAfterImage_.Length];
		for( int n=0; n<pAfterImageRenderer_.Length; n++ )
			pAfterImageRenderer_[n] = pAfterImage_[n].GetComponent<SpriteRenderer>();
	}
	
	void Update()
	{
		// The arm is reshaped only while the hook is out or holding; in other states it keeps its
		// last shape.
		switch( e_HookerState_ )
		{
		case eHookerState.Throw:
		case eHookerState.Attach:
			// The arm sprite is stretched to the hand distance and turned to atan2 in degrees, so it
			// spans from shoulder to hook.
			v_Difference_ = pHand_.position - pArm_.position;
			v_ScaleOfHookingLine_.x = v_Difference_.magnitude;
			pArm_.localScale = v_ScaleOfHookingLine_;
			// Example: a difference of (30, 40) gives x scale 50 and an angle of about 53.13
			// degrees.
			v_RotationOfHookingLine_.z = Mathf.Atan2( v_Difference_.y, v_Difference_.x ) * Mathf.Rad2Deg;
			pArm_.localEulerAngles = v_RotationOfHookingLine_;
			break;
		}
		
		// record moving position for AfterImage
		for( int n=0; n<MAX_AFTER_RECORD; n++ )
			vAfterImagePos_[n].x = pPlayer_.position.x + MainPlayManager.shared.getMapSpeed() * -n;
		// Runs from the back so each slot is copied one older before it is overwritten; slot 9's
		// old contents drop off.
		for( int n=MAX_AFTER_RECORD-2; n>=0; n-- ) // y value
		{
			vAfterImagePos_[n+1].y = vAfterImagePos_[n].y;
			qAfterImageRotation[n+1] = qAfterImageRotation[n];
			pAfterImageSprite[n+1] = pAfterImageSprite[n];
		}
		// The newest frame goes into slot 0 after the shift.
		vAfterImagePos_[0].y = pPlayer_.position.y;
		qAfterImageRotation[0] =  pBody_.rotation;
		pAfterImageSprite[0] = pBodyRenderer_.sprite;
		// Each after-image object shows the recorded frame its index in pAfterImageIndex_ points
		// to.
		for( int n=0; n<pAfterImage_.Length; n++ )
		{
			pAfterImage_[n].position = vAfterImagePos_[pAfterImageIndex_[n]];
			pAfterImage_[n].rotation = qAfterImageRotation[pAfterImageIndex_[n]];
			pAfterImageRenderer_[n].sprite = pAfterImageSprite[pAfterImageIndex_[n]];
		}
		
		// Three shadow cases: standing on ground, airborne over an empty block, and airborne over
		// a platform.
		if( IsGround() == true )
		{
			vShadowPosition_ = pPlayer_.position;
			// Grounded: a fixed-size, fully opaque shadow on the ground line.
			vShadowPosition_.y = 79.01f;
			vShadowScale_ = new Vector3( 70.0f, 70.0f, 70.0f );
			pShadow_.renderer.material.color = new Color( 0.0f, 0.0f, 0.0f, 1.0f ); 
		}
		else if( Stage.shared.isCurrBlockEmpty() == true )
		{
			vShadowPosition_ = pPlayer_.position;
			vShadowPosition_.y = -10.01f;
			float f_Gap = Mathf.Clamp( pPlayer_.position.y - 100.0f, 0.0f, 100.0f );
			vShadowScale_ = new Vector3( 100.0f + f_Gap, 100.0f + f_Gap, 100.0f + f_Gap );
			float f_Alpha = 1.0f - f_Gap * 0.01f;
			pShadow_.renderer.material.color = new Color( 0.0f, 0.0f, 0.0f, f_Alpha * 0.5f );
		}
		else // Continew PlatForm
		{
			// Over a platform it stays on the ground line. At y 125 the gap term is 25, so scale
			// is 95 and alpha 0.5; from y 150 up the alpha is 0.
			vShadowPosition_ = pPlayer_.position;
			vShadowPosition_.y = 79.01f;
			float f_Gap = Mathf.Clamp( pPlayer_.position.y - 100.0f, 0.0f, 50.0f );
			vShadowScale_ = new Vector3( 70.0f + f_Gap, 70.0f + f_Gap, 70.0f + f_Gap );
			float f_Alpha = 1.0f - f_Gap * 0.02f;
			pShadow_.renderer.material.color = new Color( 0.0f, 0.0f, 0.0f, f_Alpha ); 
		}
		
		pShadow_.position = vShadowPosition_;
		pShadow_.localScale = vShadowScale_;
	}
	
	/// <summary>
	/// Sets up everything from the chosen character and costume and has to run before gameplay
	/// ticks, since it assigns p_Hooker_, the physics values and the after-image buffers.
	/// </summary>
	public void MakePlayer()
	{
		GameData pGameData = GameMaster.shared.GameData;
		Character pCharacter = pGameData.GetCharacter();
		Vector2 vTemp = Vector2.zero;
		vTemp = pCharacter.vPosition_;
		
		// shadow
		pPlayer_.position = vDefaultBodyPos_ = vTemp;
		vShadowPosition_ = pPlayer_.position;
		vShadowPosition_.y = 79.01f;
		vShadowScale_ = new Vector3( 70.0f, 70.0f, 70.0f );
		// Unparented so the shadow is placed in world coordinates and does not move with the
		// player.
		pShadow_.parent = null;
		pShadow_.position = vShadowPosition_;
		pShadow_.localScale = vShadowScale_;
		
		// Body
		float f_NewPos_X = HAND_POS_X;
		float f_TempBodyY = 78.0f;
		// Centers the collider half its height above 78, so its bottom rests at 78. A boundary
		// height of 60 puts the center at 108.
		float f_BodyPos_Y = f_TempBodyY + (pCharacter.vBoundary_.y*(0.5f));
		vTemp.x = f_NewPos_X;
		vTemp.y = f_BodyPos_Y;
		pBodyCollider_.transform.position = vTemp;
		vTemp = pCharacter.vBoundary_;	
		pBodyCollider_.size = vTemp;
		vTemp.x = f_NewPos_X;
		// The ground check sits at the collider's bottom edge, 78 in the example above.
		vTemp.y = f_BodyPos_Y - (pCharacter.vBoundary_.y*(0.5f));
		pGroundCheck_.position = vTemp;
		
		// Hooker
		vTemp.x = HAND_POS_X;
		vTemp.y = HAND_POS_Y;
		pHand_.position = vTemp;
		pCalcPoint_.position = vTemp;
		vTemp.x = pCharacter.fHandWidth_;
		vTemp.y = pCharacter.fHandHeight_;
		pHand_.GetComponent<BoxCollider2D>().size = vTemp;
		
		// Resource names are the character enum name plus "_0" and the costume number, so costume
		// 3 gives "_03"; the literal "_0" makes two digits only for costumes 0 to 9.
		string s_FileName = "Sprite/Character/" + (eCharacter)pGameData.iCharacter + "_0" + pGameData.iCostume;
		Sprite[] sprites = Resources.LoadAll<Sprite>(s_FileName);
		// The last sprite of the sheet becomes the hand; the path must load at least one sprite,
		// or indexing Length-1 throws.
		pHand_.GetComponent<SpriteRenderer>().sprite = sprites[sprites.Length-1];
		sprites = null;
		
		// Expects a child named "ArmRenderer" under the arm.
		Transform pTrans = pArm_.Find("ArmRenderer");
		SpriteRenderer pRenderer = pTrans.GetComponent<SpriteRenderer>();
		Transform pArmTrans = pRenderer.transform;
		vTemp.x = ARM_POS_X;
		vTemp.y = ARM_POS_Y;
		// Per-character arm tint, thickness and offset. Characters not listed keep the prefab's
		// renderer settings and ARM_POS_X. pArmColor_ needs at least seven entries and pArmSprite_
		// at least two.
		switch( (eCharacter)pGameData.iCharacter )
		{
		case eCharacter.Astaroth:
			pRenderer.color = pArmColor_[0];
			pArmTrans.localScale = new Vector3( pArmTrans.localScale.x, 1.5f, pArmTrans.localScale.z );
			pArmTrans.localPosition = new Vector3( pArmTrans.localPosition.x, 0.0f, pArmTrans.localPosition.z );
			break;
		case eCharacter.Devi:
			// Devi costumes other than 1 and 3 keep the renderer's current color.
			if( pGameData.iCostume == 1) pRenderer.color = pArmColor_[1];
			else if( pGameData.iCostume == 3) pRenderer.color = pArmColor_[2];
			pArmTrans.localScale = new Vector3( pArmTrans.localScale.x, 1.2f, pArmTrans.localScale.z );
			pArmTrans.localPosition = new Vector3( pArmTrans.localPosition.x, 1.0f, pArmTrans.localPosition.z );
			break;
		case eCharacter.Floris:
			pRenderer.color = pArmColor_[3];
			pArmTrans.localScale = new Vector3( pArmTrans.localScale.x, 1.2f, pArmTrans.localScale.z );
			pArmTrans.localPosition = new Vector3( pArmTrans.localPosition.x, 1.0f, pArmTrans.localPosition.z );
			break;
		case eCharacter.Kerberos:
			vTemp.x = KERBEROS_ARM_POS_X;
			pRenderer.sprite = pArmSprite_[0];
			pRenderer.color = pArmColor_[4];
			pArmTrans.localScale = new Vector3( pArmTrans.localScale.x, 1.0f, pArmTrans.localScale.z );
			pArmTrans.localPosition = new Vector3( pArmTrans.localPosition.x, 4.0f, pArmTrans.localPosition.z );
			break;
		case eCharacter.Orias:
			vTemp.x = ORIAS_ARM_POS_X;
			pRenderer.sprite = pArmSprite_[1];
			if( pGameData.iCostume == 3 )
			{
				pRenderer.color = pArmColor_[6];
				pArmTrans.localScale = new Vector3( pArmTrans.localScale.x, 0.6f, pArmTrans.localScale.z );
				pArmTrans.localPosition = new Vector3( pArmTrans.localPosition.x, 0.0f, pArmTrans.localPosition.z );
			}
			else
			{
				pRenderer.color = pArmColor_[5];
				pArmTrans.localScale = new Vector3( pArmTrans.localScale.x, 0.6f, pArmTrans.localScale.z );
				pArmTrans.localPosition = new Vector3( pArmTrans.localPosition.x, 2.0f, pArmTrans.localPosition.z );
			}
			break;
		}
		// Places the shoulder; x is the per-character value chosen above.
		pArm_.position = vTemp;
		
		s_FileName = "AnimController/" + ((eCharacter)pGameData.iCharacter).ToString() + "_0" + pGameData.iCostume;
		pAnim_.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(s_FileName);
		
		string s_NormalFile = "Sprite/Character/Normal/" + (eCharacter)pGameData.iCharacter + "_0" + pGameData.iCostume + "_NORMALS";
		Texture2D pTex = Resources.Load<Texture2D>( s_NormalFile );
		SpriteRenderer pRend = pBody_.GetComponent<SpriteRenderer> ();
		// Reading .material gives this renderer its own material instance, so the normal map
		// affects only this body.
		pRend.material.SetTexture( "_BumpMap", pTex );
		
		// Fills the whole history with the current pose so the trail starts on top of the player
		// instead of showing stale frames.
		for( int n=0; n<MAX_AFTER_RECORD; n++ )
		{
			pAfterImageSprite[n] = pBodyRenderer_.sprite;
			vAfterImagePos_[n] = pPlayer_.position;
			qAfterImageRotation[n] = pBody_.rotation;
		}
		for( int n=0; n<pAfterImageRenderer_.Length; n++ )
		{
			pAfterImage_[n].parent = null;
			pAfterImageRenderer_[n].sprite = pAfterImageSprite[pAfterImageIndex_[n]];
		}
		
		fCurrFlyingTime_ = fFlyingTime_ = pCharacter.fFlyingTime_;
		fJumpMaxHeight_ = pCharacter.fJumpMaxHeight_;
		fJumpMaxTime_ = pCharacter.fJumpMaxTime_;
		fTumbleMaxHeight_ = pCharacter.fTumbleMaxHeight_;
		fTumbleMaxTime_ = pCharacter.fTumbleMaxTime_;
		
		// The item value is read as a percent: a base jump height of 200 with item 10 gives a gap
		// of 20.
		float f_Item = pGameData.GetItemEtc( eItemSlot.LightWeight );
		fLightGapJumpMaxHeight_ = fJumpMaxHeight_ * f_Item * 0.01f;
		fLightGapJumpMaxTime_ = fJumpMaxTime_ * f_Item * 0.01f;
		fLightGapTumbleMaxHeight_ = fTumbleMaxHeight_ * f_Item * 0.01f;
		fLightGapTumbleMaxTime_ = fTumbleMaxTime_ * f_Item * 0.01f;
		
		f_Item = pGameData.GetItemEtc( eItemSlot.HeavyWeight );
		fHeavyGapJumpMaxHeight_ = fJumpMaxHeight_ * f_Item * 0.01f;
		fHeavyGapJumpMaxTime_ = fJumpMaxTime_ * f_Item * 0.01f;
		fHeavyGapTumbleMaxHeight_ = fTumbleMaxHeight_ * f_Item * 0.01f;
		fHeavyGapTumbleMaxTime_ = fTumbleMaxTime_ * f_Item * 0.01f;
		
		// Half the total time is passed as the time to the apex. Only the jump call may write
		// global gravity here; the tumble result is stored until tumbling starts.
		CalculateParabolaValues( fJumpMaxTime_ * 0.5f, fJumpMaxHeight_, true,  ref fJumpGravity_, ref fJumpSpeed_ );
		CalculateParabolaValues( fTumbleMaxTime_ * 0.5f, fTumbleMaxHeight_, false,  ref fTumbleGravity_, ref fTumbleSpeed_ );
		
		vThrowVector_ = new Vector2( pCharacter.fHandSpeed_, pCharacter.fHandSpeed_ );
		// Copies the first four bonus grades, so the character's iBonusScore_ needs at least four
		// entries.
		for( int n=0; n<4; n++ )
			MainPlayManager.shared.iBonusScoreGrade_[n] = pCharacter.iBonusScore_[n];
		
		fShortenArmConst_ = pGameData.fShortenArmAcceleration_ * 100000.0f;
		f_DoTumbleRatio_ = pGameData.fDoTumbleRatio_;
		
		// Needs a child named "Hand" with a Hooker; the character data is passed to it.
		p_Hooker_ = transform.Find("Hand").GetComponent<Hooker>();
		p_Hooker_.Ref( pCharacter );
	}
	
	/// <summary>
	/// Undoes an earlier SetLightWeight or SetHeavyWeight by subtracting the same gaps. The flag
	/// has to match the setter that was applied, or the values drift.
	/// </summary>
	public void SetNormalWeight( bool _bLight )
	{
		if( _bLight == true )
		{
			fJumpMaxHeight_ -= fLightGapJumpMaxHeight_;
			fJumpMaxTime_ -= fLightGapJumpMaxTime_;
			fTumbleMaxHeight_ -= fLightGapTumbleMaxHeight_;
			fTumbleMaxTime_ -= fLightGapTumbleMaxTime_;
		}
		else
		{
			fJumpMaxHeight_ -= fHeavyGapJumpMaxHeight_;
			fJumpMaxTime_ -= fHeavyGapJumpMaxTime_;
			fTumbleMaxHeight_ -= fHeavyGapTumbleMaxHeight_;
			fTumbleMaxTime_ -= fHeavyGapTumbleMaxTime_;
		}
		
		// Whichever parabola fits the current state (tumble while tumbling, jump otherwise) gets
		// to write Physics2D.gravity.
		if( e_State_ != eCharacterState.Tumble )
		{
			CalculateParabolaValues( fJumpMaxTime_ * 0.5f, fJumpMaxHeight_, true,  ref fJumpGravity_, ref fJumpSpeed_ );
			CalculateParabolaValues( fTumbleMaxTime_ * 0.5f, fTumbleMaxHeight_, false,  ref fTumbleGravity_, ref fTumbleSpeed_ );
		}
		else
		{
			CalculateParabolaValues( fJumpMaxTime_ * 0.5f, fJumpMaxHeight_, false,  ref fJumpGravity_, ref fJumpSpeed_ );
			CalculateParabolaValues( fTumbleMaxTime_ * 0.5f, fTumbleMaxHeight_, true,  ref fTumbleGravity_, ref fTumbleSpeed_ );
		}
		
	}
	
	/// <summary>
	/// Adds the light gaps. Calling it twice without SetNormalWeight in between stacks them.
	/// </summary>
	public void SetLightWeight()
	{
		fJumpMaxHeight_ += fLightGapJumpMaxHeight_;
		fJumpMaxTime_ += fLightGapJumpMaxTime_;
		fTumbleMaxHeight_ += fLightGapTumbleMaxHeight_;
		fTumbleMaxTime_ += fLightGapTumbleMaxTime_;
		
		if( e_State_ != eCharacterState.Tumble )
		{
			CalculateParabolaValues( fJumpMaxTime_ * 0.5f, fJumpMaxHeight_, true,  ref fJumpGravity_, ref fJumpSpeed_ );
			CalculateParabolaValues( fTumbleMaxTime_ * 0.5f, fTumbleMaxHeight_, false,  ref fTumbleGravity_, ref fTumbleSpeed_ );
		}
		else
		{
			CalculateParabolaValues( fJumpMaxTime_ * 0.5f, fJumpMaxHeight_, false,  ref fJumpGravity_, ref fJumpSpeed_ );
			CalculateParabolaValues( fTumbleMaxTime_ * 0.5f, fTumbleMaxHeight_, true,  ref fTumbleGravity_, ref fTumbleSpeed_ );
		}
	}
	
	/// <summary>
	/// Adds the heavy gaps; it stacks and recomputes the same way as SetLightWeight.
	/// </summary>
	public void SetHeavyWeight()
	{
		fJumpMaxHeight_ += fHeavyGapJumpMaxHeight_;
		fJumpMaxTime_ += fHeavyGapJumpMaxTime_;
		fTumbleMaxHeight_ += fHeavyGapTumbleMaxHeight_;
		fTumbleMaxTime_ += fHeavyGapTumbleMaxTime_;
		
		if( e_State_ != eCharacterState.Tumble )
		{
			CalculateParabolaValues( fJumpMaxTime_ * 0.5f, fJumpMaxHeight_, true,  ref fJumpGravity_, ref fJumpSpeed_ );
			CalculateParabolaValues( fTumbleMaxTime_ * 0.5f, fTumbleMaxHeight_, false,  ref fTumbleGravity_, ref fTumbleSpeed_ );
		}
		else
		{
			CalculateParabolaValues( fJumpMaxTime_ * 0.5f, fJumpMaxHeight_, false,  ref fJumpGravity_, ref fJumpSpeed_ );
			CalculateParabolaValues( fTumbleMaxTime_ * 0.5f, fTumbleMaxHeight_, true,  ref fTumbleGravity_, ref fTumbleSpeed_ );
		}
	}
	
	/// <summary>
	/// Solves y(t) = v0*t + g*t*t/2 for a peak of height H at time m. The quotients reduce to g =
	/// -2H/m² and v0 = 2H/m; for example H 100 and m 0.5 give g -800 and v0 400, peaking at 0.5 s
	/// and landing at 1.0 s. An m of zero divides by zero.
	/// </summary>
	private void CalculateParabolaValues( float _f_MidTime, float _f_MaxHeight, bool _b_Adjust, ref float _f_AccelerationOfGravity, ref float _f_InitialSpeed )
	{
		float fUpQuotient = _f_MaxHeight * ( _f_MidTime * 2.0f );
		float fDownQuotient = 0.5f * _f_MidTime * _f_MidTime * ( _f_MidTime * 2.0f ) -
							  0.5f * ( _f_MidTime * 2.0f ) * ( _f_MidTime * 2.0f ) * _f_MidTime;
		_f_AccelerationOfGravity = fUpQuotient / fDownQuotient;
		// Physics2D.gravity is global and affects every 2D rigidbody in the scene.
		if( _b_Adjust == true )
			Physics2D.gravity = new Vector2( 0.0f, _f_AccelerationOfGravity );
		
		_f_InitialSpeed = _f_MaxHeight / _f_MidTime - 0.5f * _f_AccelerationOfGravity * _f_MidTime;
	}
	
	/// <summary>
	/// Runs the entry actions for the new state and stores it last; a nested call that returns
	/// early keeps its own state.
	/// </summary>
	public void SetState( eCharacterState _e_NewState )
	{
		switch( _e_NewState )
		{
		case eCharacterState.Run:
			SFXManager.shared.play( SFXKey.eJump );
			pAnim_.SetTrigger("t_Run");
			ParticleManager.shared.play( "CFXM_SmokePuffs", Stage.shared.getClosest().transform, pShadow_.position );
			// Landing below 80 turns into death; the return stops the assignment at the end from
			// overwriting Die with Run.
			if( pPlayer_.position.y < 80.0f )
			{
				Debug.Log( "fix to die" );
				SetState( eCharacterState.Die );
				return;
			}
			break;
		case eCharacterState.Jump:
			pAnim_.SetTrigger("t_Jump");
			fCurrFlyingTime_ = fFlyingTime_;
			SFXManager.shared.play( SFXKey.eJump );
			break;
		case eCharacterState.Hooking:
			// The body goes kinematic so physics stops moving it while it is reeled in. The
			// squared body-to-hand distance is recorded as the starting rope length.
			f_HookingTime_ = 0.0f;
			rigidbody2D.isKinematic = true;
			pBody_.transform.rotation = Quaternion.Euler( Vector3.zero );
			float f_X = pPlayer_.position.x - pHand_.position.x;
			float f_Y = pHand_.position.y - pPlayer_.position.y;
			f_HookArmSquareLength_ = f_X * f_X + f_Y * f_Y;
			f_PrevShortenLength_ = 0.0f;
			pAnim_.SetTrigger("t_Hook");
			// Hook Sound
			fBubbleTimer_ = 0.0f;
			SFXManager.shared.play( SFXKey.eHookOK );
			break;
		case eCharacterState.Tumble:
			// Tumbling switches global gravity to the tumble value and launches upward. The jump
			// gravity is put back when UpdateByState sees a landing.
			Physics2D.gravity = new Vector2( 0.0f, fTumbleGravity_ );
			rigidbody2D.isKinematic = false;
			p_Hooker_.Detach();
			pAnim_.SetTrigger("t_Tumble");
			rigidbody2D.velocity = new Vector2( 0.0f, fTumbleSpeed_ );
			SFXManager.shared.play( SFXKey.eTumble );
			break;
		case eCharacterState.Fall:
			// The collider is switched off and the body gets a small upward push of 40% of the
			// jump speed.
			pBodyCollider_.enabled = false;
			rigidbody2D.velocity = new Vector2( 0.0f, fJumpSpeed_ * 0.4f );
			pAnim_.SetTrigger("t_FallDown");
			break;
		case eCharacterState.Die:
			Debug.Log( "DIE!!!!!!!!!!!!" );
			// Restarts the scripted bob animation that UpdateByState plays in Die.
			i_DieAniCount_ = 0;
			e_DieState_ = eDieState.First;
			MainPlayManager.shared.LimitUpdate();
			p_Hooker_.DragBack();
			rigidbody2D.isKinematic = true;
			
			UIManager_Play.shared.CanUseLifeItem();
			
			SFXManager.shared.play( SFXKey.eFalling );
			ParticleManager.shared.play( "CFXM_Splash", null, new Vector3( transform.position.x, 0.0f, transform.position.z ) );
			break;
		case eCharacterState.NewLife:
			// Spawns the helper clone and hands it the player transform through SendMessage.
			pOriasClone_ = Instantiate(pOrias_) as GameObject;
			pOriasClone_.SendMessage( "SetOrias", pPlayer_ );
			break;
		case eCharacterState.NewLifeFall:
			pBodyCollider_.enabled = true;
			rigidbody2D.isKinematic = false;
			break;
		}
		e_State_ = _e_NewState;
	}
	
	/// <summary>
	/// Advances the current state by one tick; _b_Jump carries this tick's jump input.
	/// </summary>
	public void UpdateByState( float _fDeltaTime, bool _b_Jump )
	{
		switch( e_State_ )
		{
		case eCharacterState.Run:
			if( IsGround() == false )
			{
				SetState( eCharacterState.Fall );
			}
			else
			{
				// While grounded, y is held at 100 or above.
				if( pPlayer_.transform.position.y < 100.0f )
					pPlayer_.transform.position = new Vector3( pPlayer_.transform.position.x, 100.0f, pPlayer_.transform.position.z );
				if( _b_Jump == true && IsGround() == true )
				{
					rigidbody2D.velocity = new Vector2( 0.0f, fJumpSpeed_ );
					fJumpTime_ = 0.0f;
					ParticleManager.shared.play( "CFXM_SmokePuffs", Stage.shared.getClosest().transform, pShadow_.position );
					SetState( eCharacterState.Jump );
				}
			}
			break;
		case eCharacterState.Jump:
			fJumpTime_ += Time.deltaTime;
			// Before the mid time, hover and landing are not checked, so the ground still under
			// the check circle just after take-off is not read as a landing.
			if( fJumpTime_ > f_JumpMidTime_ )
			{
				// While hover time remains, the body is kinematic and gravity does not act; when
				// the budget runs out it falls.
				if( fCurrFlyingTime_ > 0.0f )
				{
					rigidbody2D.isKinematic = true;
					fCurrFlyingTime_ -= Time.deltaTime;
				}
				else
				{
					rigidbody2D.isKinematic = false;
				}
				
				if( IsGround() == true )
				{
					p_Hooker_.DragBack();
					SetState( eCharacterState.Run );
					break;
				}
			}
			
			if( transform.position.y < -20.0f )
			{
				pAnim_.SetTrigger("t_FallDown");
				SetState( eCharacterState.Die );
			}
			else if( _b_Jump == true )
			{
				// A throw starts only when the hook is free.
				if( e_HookerState_ == eHookerState.Detach || e_HookerState_ == eHookerState.Normal )
				{
					pAnim_.SetTrigger("t_Throw");
					p_Hooker_.Throw();
					SFXManager.shared.play( SFXKey.eHooking );
				}
			}
			break;
		case eCharacterState.Tumble:
			// Spins the body at 2000 degrees per second, about 33 degrees per frame at 60 fps.
			pBody_.Rotate( Vector3.forward * Time.deltaTime * 2000.0f );
			if( transform.position.y < -20.0f )
			{
				pBody_.rotation = Quaternion.Euler( Vector3.zero );
				pAnim_.SetTrigger("t_FallDown");
				SetState( eCharacterState.Die );
			}
			else if( IsGround() == true )
			{
				pBody_.rotation = Quaternion.Euler( Vector3.zero );
				p_Hooker_.DragBack();
				Physics2D.gravity = new Vector2( 0.0f, fJumpGravity_ );
				SetState( eCharacterState.Run );
			}
			else if( _b_Jump == true ) 
			{
				p_Hooker_.Throw();
			}
			break;
		case eCharacterState.Fall:
			if( IsGround() == true )
			{
				Physics2D.gravity = new Vector2( 0.0f, fJumpGravity_ );
				SetState( eCharacterState.Run );
			}
			else if( transform.position.y < -20.0f )
			{
				SetState( eCharacterState.Die );
			}
			break;
		case eCharacterState.Hooking:
			f_HookingTime_ += Time.deltaTime;
			fBubbleTimer_ += Time.deltaTime;
			// Holding the touch reels the player toward the hand.
			if( TouchPad.b_Touching_ == true )
			{
				float f_X = pPlayer_.position.x - pHand_.position.x;
				float f_Y = pHand_.position.y - pPlayer_.position.y;
				// Horizontal over vertical distance. 60 over 40 gives 1.5, which tumbles if the
				// ratio setting is below that. A vertical of zero gives infinity and tumbles; a
				// negative vertical gives a negative ratio and does not.
				if( f_X / f_Y > f_DoTumbleRatio_ )
				{
					SetState( eCharacterState.Tumble );
					break;
				}
				// Only the growth in k*t*t since the last tick is taken off the squared length.
				float f_ShortenLength = fShortenArmConst_ * f_HookingTime_ * f_HookingTime_;
				f_HookArmSquareLength_ = f_HookArmSquareLength_ - ( f_ShortenLength - f_PrevShortenLength_ );
				f_PrevShortenLength_ = f_ShortenLength;
				// The square root of L² minus x² is the vertical offset the shortened rope allows
				// below the hand, and the move is f_Y minus it. Hand 100 above, horizontal 60 and
				// L² 8000 give about 66.3, so a step of about 33.7. When the remainder is not
				// positive, the whole f_Y is used.
				float f_ComplicatedExpressionY = f_HookArmSquareLength_ - ( f_X * f_X );
				if( f_ComplicatedExpressionY > 0.0f )
					f_Y = f_Y - ( Mathf.Sqrt( f_ComplicatedExpressionY ) );
				pPlayer_.Translate( 0.0f, f_Y, 0.0f );
				// Below y 30, bubbles spawn at most once every 0.3 s.
				if( pPlayer_.position.y < 30.0f && fBubbleTimer_ > 0.3f )
				{
					fBubbleTimer_ = 0.0f;
					ParticleManager.shared.play( "Bubble", pBody_ );
				}
				// A single step above 220 ends the reel in a tumble.
				if( f_Y > 220.0f )
				{
					SetState( eCharacterState.Tumble );
					break;
				}
			}
			else
			{
				// On release, a hook held longer than 0.07 s turns into a tumble; a shorter one
				// goes back to Jump, which refills the hover time, and lets go of the hook.
				if( f_HookingTime_ > 0.07f )
				{
					SetState( eCharacterState.Tumble );
					break;
				}
				rigidbody2D.isKinematic = false;
				SetState( eCharacterState.Jump );
				
				p_Hooker_.Detach();
			}
			break;
		case eCharacterState.Die:
			// Scripted death bob with fixed per-tick steps: it rises to 35, swings between 20 and
			// 35, and on the seventh return to the top sinks below -30.
			Vector2 v_NewPosition = transform.position;
			switch( e_DieState_ )
			{
			case eDieState.First:
				v_NewPosition.y += 4.0f;
				transform.position = v_NewPosition;
				if( v_NewPosition.y > 35.0f )
				{
					e_DieState_ = eDieState.Down;
					SFXManager.shared.play( SFXKey.eGameOver );
				}
				break;
			case eDieState.Down:
				v_NewPosition.y -= 3.0f;
				transform.position = v_NewPosition;
				if( v_NewPosition.y < 20.0f )
				{
					e_DieState_ = eDieState.Up;
				}
				break;
			case eDieState.Up:
				v_NewPosition.y += 3.0f;
				transform.position = v_NewPosition;
				if( v_NewPosition.y > 35.0f )
				{
					if( ++i_DieAniCount_ > 6 )
					{
						e_DieState_ = eDieState.Final;
						SFXManager.shared.play( SFXKey.eFalling );
						ParticleManager.shared.play( "CFXM_Splash", null, new Vector3( transform.position.x, 0.0f, transform.position.z ) );
					}
					else
					{
						e_DieState_ = eDieState.Down;
					}
				}
				break;
			case eDieState.Final:
				v_NewPosition.y -= 3.0f;
				transform.position = v_NewPosition;
				if( v_NewPosition.y < -30.0f )
				{
					// GameOver is assigned directly, so SetState's entry actions do not run for
					// it.
					e_State_ = eCharacterState.GameOver;
					StartCoroutine( MainPlayManager.shared.GameOver() );
				}
				break;
			}
			break;
		case eCharacterState.Clear:
			// World x is compared with the screen width in pixels; until x passes it, the player
			// walks right at the speed StageClear set.
			if( transform.position.x > Screen.width )
			{
				PauseButton.b_CanPress_ = false;
				UIManager_Play.shared.MakeEndingView();
				e_State_ = eCharacterState.GameOver;
			}
			else
				transform.position += Vector3.right * f_ClearSpeed_ * Time.deltaTime;
			break;
			
		case eCharacterState.NewLifeEventWait:
			// A jump dismisses the helper clone; the state itself does not change here.
			if( _b_Jump == true )
			{
				pOriasClone_.SendMessage( "Leave" );
				pOriasClone_ = null;
			}
			break;
		case eCharacterState.NewLifeFall:
			// Same falling rules as Tumble, but without the spin.
			if( pPlayer_.position.y < -20.0f )
			{
				pAnim_.SetTrigger("t_FallDown");
				SetState( eCharacterState.Die );
			}
			else if( IsGround() == true )
			{
				p_Hooker_.DragBack();
				Physics2D.gravity = new Vector2( 0.0f, fJumpGravity_ );
				SetState( eCharacterState.Run );
			}
			else if( _b_Jump == true ) 
			{
				p_Hooker_.Throw();
			}
			break;
		}
	}
	
	/// <summary>
	/// True when any collider on the c_WhatIsGround_ layers overlaps the circle at pGroundCheck_.
	/// </summary>
	private bool IsGround()
	{
		if( Physics2D.OverlapCircle( pGroundCheck_.position, f_GroundRadius_, c_WhatIsGround_ ) == true )
			return true;
		else
			return false;
	}
	
	public void setAniSpeed(float fSpeed)
	{
		pAnim_.speed = fSpeed;
	}
	
	/// <summary>
	/// Enters Clear directly without SetState. When not running, it blocks touch input and triggers
	/// the run animation first; from Run, that animation is already playing.
	/// </summary>
	public void StageClear( float _f_Speed )
	{
		f_ClearSpeed_ = _f_Speed;
		if( e_State_ == eCharacterState.Run )
		{
			e_State_ = eCharacterState.Clear;
		}
		else
		{
			TouchPad.b_CanTouch_ = false;
			pAnim_.SetTrigger("t_Run");
			e_State_ = eCharacterState.Clear;
		}
	}
}
