using System.Xml;
using UnityEngine;

/// <summary>
/// Costume stats read once from XML and immutable afterwards; any missing attribute takes the
/// default passed in.
/// </summary>
public class Character
{
	public readonly bool b_FreeVersionUnlockable_;			// 무료버전 연동
	
	public readonly float fJumpMaxHeight_;					// 점프 최고 높이값
	public readonly float fJumpMaxTime_;						// 점프 유지 시간
	public readonly float fJumpConstAlpha_;					// 상수 값
	
	public readonly float fTumbleMaxHeight_;					// 텀블링 최고 높이값
	public readonly float fTumbleMaxTime_;					// 텀블링 유지 시간
	public readonly float fTumbleConstAlpha_;				// 상수 값
	
	public readonly float fHandSpeed_;						// 손 움직이는 속도
	
	public readonly float fFlyingTime_;						// 날기 유지 시간
	public readonly int iYellowSpend_;						// 황금 소지량

	public readonly Vector2 vBoundary_;						// 경계선
	public readonly Vector2 vPosition_;						// 캐릭터 위치값

	public readonly float fSpriteWidth_;						// 캐릭터 sprite 가로 길이
	public readonly float fSpriteHeight_;					// 캐릭터 sprite 세로 길이
	public readonly float fHandX_;							// 손 원점
	public readonly float fHandY_;							// 손 원점
	public readonly float fHandWidth_;						// 바 길이
	public readonly float fHandHeight_;						// 바 높이
	public readonly float fArmWidth_;						// 팔 길이

	public readonly bool bRotateHand_;						// 손의 회전 유무 설정 값
	public readonly int[] iBonusScore_ = new int[4];
	
 	public Character( XmlNode _pCostumeNode )
	{
		// 무료 버전 연동
		b_FreeVersionUnlockable_ = XmlFunction.bGetAttribute( _pCostumeNode, "freeversionUnlockable", false );
		
		// 캐릭터 스텟
		XmlNode pStatNode;
		pStatNode = _pCostumeNode.SelectSingleNode( "stat" );
			
		fJumpMaxHeight_ 	= XmlFunction.fGetAttribute( pStatNode, "jumpMaxHeight", 0 );
		fJumpMaxTime_ 		= XmlFunction.fGetAttribute( pStatNode, "jumpMaxTime", 0 );
		// Leading coefficient of a parabola that is 0 at t = 0 and t = T and peaks at H at T/2.
		// Example: H = 2, T = 1 gives -8. jumpMaxTime must be nonzero, or the result is infinite
		// or NaN.
		fJumpConstAlpha_	= -4 * fJumpMaxHeight_ / (fJumpMaxTime_ * fJumpMaxTime_);
			
		fTumbleMaxHeight_ 	= XmlFunction.fGetAttribute( pStatNode, "tumbleMaxHeight", 0 );
		fTumbleMaxTime_ 	= XmlFunction.fGetAttribute( pStatNode, "tumbleMaxTime", 0 );
		// Same parabola for tumbling; tumbleMaxTime must be nonzero for the same reason.
		fTumbleConstAlpha_ 	= -4 * fTumbleMaxHeight_ / ( fTumbleMaxTime_ * fTumbleMaxTime_ );
		fHandSpeed_			= XmlFunction.fGetAttribute( pStatNode, "handSpeed", 0 );
		fFlyingTime_		= XmlFunction.fGetAttribute( pStatNode, "flyingTime", 0 );
		
		// 보너스 점수용
		pStatNode = _pCostumeNode.SelectSingleNode( "bonusScore" );
		iBonusScore_[0]	= XmlFunction.iGetAttribute( pStatNode, "grade0", 0 );
		iBonusScore_[1]	= XmlFunction.iGetAttribute( pStatNode, "grade1", 0 );
		iBonusScore_[2]	= XmlFunction.iGetAttribute( pStatNode, "grade2", 0 );
		iBonusScore_[3]	= XmlFunction.iGetAttribute( pStatNode, "grade3", 0 );
		
		// 황금 소지량
		pStatNode = _pCostumeNode.SelectSingleNode( "unlockCondition" );
		iYellowSpend_ 		= XmlFunction.iGetAttribute( pStatNode, "spend", 0 );
		
		// 경계선
		pStatNode = _pCostumeNode.SelectSingleNode( "bound" );
		vBoundary_.x	= XmlFunction.fGetAttribute( pStatNode, "width", 0 );
		vBoundary_.y	= XmlFunction.fGetAttribute( pStatNode, "height", 0 );
		
		// 시작위치
		pStatNode = _pCostumeNode.SelectSingleNode( "position" );
		vPosition_.x	= XmlFunction.fGetAttribute( pStatNode, "x", 0 );
		vPosition_.y	= XmlFunction.fGetAttribute( pStatNode, "y", 0 );

		// Sprite 및 Hand 관련
		pStatNode = _pCostumeNode.SelectSingleNode( "textureInfo" );
		fSpriteWidth_ = XmlFunction.fGetAttribute( pStatNode, "width", 0 );
		fSpriteHeight_ = XmlFunction.fGetAttribute( pStatNode, "height", 0 );
		fHandX_ = XmlFunction.fGetAttribute( pStatNode, "handX", 0 );
		fHandY_ = XmlFunction.fGetAttribute( pStatNode, "handY", 0 );
		fHandWidth_ = XmlFunction.fGetAttribute( pStatNode, "handWidth", 0 );
		fHandHeight_ = XmlFunction.fGetAttribute( pStatNode, "handHeight", 0 );
		fArmWidth_ = XmlFunction.fGetAttribute( pStatNode, "armWidth", 0 );

		bRotateHand_ = XmlFunction.bGetAttribute( pStatNode, "rotateHand", false );
	}
}
