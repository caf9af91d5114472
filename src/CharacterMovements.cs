/*
 * Moves a 2D character from per-call input: Move applies crouch, horizontal velocity, facing and
 * jumps, while FixedUpdate refreshes the grounded flag that Move reads. Start derives gravity and
 * the initial jump speed from the jump mid time and peak height, and writes that gravity into the
 * global Physics2D setting. Awake must find the GroundCheck, CeilingCheck and Hook children and
 * the Animator before Move or FixedUpdate runs.
 */
using UnityEngine;

public class CharacterMovements : MonoBehaviour
{
	Transform	c_GroundCheck_;									// 페어리(바닥) 확인 체크
	Transform	c_CeilingCheck_;									// 페어리(천장) 확인 체크
	Transform c_Hook_;										// 대롱
	Animator 	c_Anim_;											// 애니메이션 재생
	
	public bool b_CanAirControl_;							// 공중에서 제어 가능 여부	

	public LayerMask c_WhatIsGround_;						// 페어리가 설 수 있는 바닥면
	
	// 움직임
	public float f_MaxSpeed_					= 6f;				// 최대 이동 속도
	
	// 점프
	[Range (0f, 2f)]
	public float f_JumpMidTime_					= 0.25f;		// 최고점에서 상승 멈출 때까지 걸리는 시간
	[Range (0f, 4f)]
	public float f_JumpMaxHeight_				= 2.5f;		// 최고 높이
	public bool b_CanDoubleJump_;							// 더불 점프 여부
	float f_InitialJumpVelocity_;							// 점프를 처음 할 때 초기 y축 속도
	float f_AccelerationOfGravity_;							// 가속도
	
	// 숙이기
	[Range (0f, 1f)]
	public float f_CrouchSpeed_					= 0.36f;		// 숙일 때 이동속도 감소 
	
	// 기본정보
	bool b_FacingRight_ 							= true;		// 오른쪽 보고 있는지
	bool b_Grounded_;											// 바닥에 있는지
	bool b_DoubleJump_;										// 땅에 있지 않은데 점프했는가?
	float f_GroundRadius_						= 0.2f;		
	float f_CeilingRadius_						= 0.34f;

	public void Move( float _f_HorizontalShift, bool _b_Crouch, bool _b_Jump )
	{
		// Leaving a crouch is refused while the ceiling circle overlaps ground, so the character
		// stays crouched under a low roof.
		if ( c_Anim_.GetBool( "b_Crouch" ) && !_b_Crouch )
		{
			if ( Physics2D.OverlapCircle( c_CeilingCheck_.position, f_CeilingRadius_, c_WhatIsGround_ ) )
			{
				_b_Crouch = true;
			}
		}
		
		c_Anim_.SetBool( "b_Crouch", _b_Crouch );
		
		// 움직이기
		if ( b_Grounded_ || b_CanAirControl_ )
		{	
			// Crouching scales the input by f_CrouchSpeed_; with the default 0.36, an input of 1
			// becomes 0.36, which is 2.16 units per second at f_MaxSpeed_ 6.
			_f_HorizontalShift = _b_Crouch ? f_CrouchSpeed_ * _f_HorizontalShift : _f_HorizontalShift;
				
			c_Anim_.SetFloat( "f_Speed", Mathf.Abs( _f_HorizontalShift ) );
		
			// Only x is set; y keeps the physics velocity, so gravity and jumps are not
			// overridden.
			rigidbody2D.velocity = new Vector2( _f_HorizontalShift * f_MaxSpeed_, rigidbody2D.velocity.y);

			if ( _f_HorizontalShift > 0 && !b_FacingRight_ )
				Flip();
			else if ( _f_HorizontalShift < 0 && b_FacingRight_ )
				Flip();
		}
		
		// Jump
		if ( _b_Jump )
		{
			// A jump is allowed on the ground, or once in the air when double jump is enabled;
			// b_DoubleJump_ then blocks further air jumps until FixedUpdate sees ground again.
			if ( b_Grounded_ || (b_CanDoubleJump_ && !b_DoubleJump_) )
			{
				rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, f_InitialJumpVelocity_);
				
				if ( !b_DoubleJump_ && !b_Grounded_ )
				{
					b_DoubleJump_ = true;
				}
			}
		}
	}
	
	void Awake()
	{
		c_GroundCheck_ = transform.Find("GroundCheck");
		c_CeilingCheck_ = transform.Find ("CeilingCheck");
		c_Hook_ = transform.Find ("Hook");
		
		c_Anim_ = GetComponent<Animator>();
	}
	
	void Start()
	{
		// The logs below check the solved values: the height at T should equal f_JumpMaxHeight_
		// and the height at 2T should be 0, which gives 2.5 and 0 with the defaults.
		CalculateSimultaneousEquation( f_JumpMidTime_, f_JumpMaxHeight_ );
		
		float f_Time		= f_JumpMidTime_;			// yMaxTime

		float f_MidHeight	= CalculateJumpHeight( f_Time );
		
		Debug.Log("최고 높이가 나와야됭: " + f_MidHeight );
		
		f_MidHeight			= CalculateJumpHeight( f_Time * 2f );
		
		Debug.Log( "높이가 0이 나와야됭: " + f_MidHeight );
	}
	
	void CalculateSimultaneousEquation( float _f_MidTime, float _f_MaxHeight )
	{
		// Solves height H at time T and height 0 at time 2T for gravity; f_B reduces to -T^3, so
		// gravity is -2H/T^2. The defaults T 0.25 and H 2.5 give -80.
		float f_A = (_f_MaxHeight * (_f_MidTime * 2) );
		float f_B = ( 0.5f * _f_MidTime * _f_MidTime * (_f_MidTime * 2) ) - ( 0.5f * (_f_MidTime * 2) * (_f_MidTime * 2) * _f_MidTime );
		
		f_AccelerationOfGravity_ = f_A / f_B;
		
		// 화면 조절용
		Physics2D.gravity = new Vector2( 0, f_AccelerationOfGravity_ );
		
		// Follows from H = v0*T + g*T^2/2; with the defaults, 2.5/0.25 + 0.5*80*0.25 gives 20.
		f_InitialJumpVelocity_ = _f_MaxHeight / _f_MidTime - 0.5f * f_AccelerationOfGravity_ * _f_MidTime;
		
		Debug.Log( "중력 가속도: " + f_AccelerationOfGravity_ + " , 초기 속도: " + f_InitialJumpVelocity_);
	}
	
	float CalculateJumpHeight( float f_Time )
	{
		// Kinematic height after f_Time seconds of a jump, measured from the take-off point.
		return f_InitialJumpVelocity_ * f_Time + 0.5f * f_AccelerationOfGravity_ * f_Time * f_Time;
	}
	
	void FixedUpdate()
	{
		// Ground is any c_WhatIsGround_ collider within 0.2 units of GroundCheck; landing also
		// restores the air jump.
		b_Grounded_ = Physics2D.OverlapCircle( c_GroundCheck_.position, f_GroundRadius_, c_WhatIsGround_ );
		
		c_Anim_.SetBool( "b_Grounded", b_Grounded_ );

		if ( b_Grounded_ )
			b_DoubleJump_ = false;
		
		c_Anim_.SetFloat( "f_VerticalSpeed", rigidbody2D.velocity.y );
	}
	
	/// <summary>
	/// Mirrors the character by negating the x scale, which also mirrors the child check points.
	/// </summary>
	void Flip()
	{
		b_FacingRight_ = !b_FacingRight_;
		
		Vector3 v_Scale = transform.localScale;
		v_Scale.x *= -1;
		
		transform.localScale = v_Scale;
	}
}
