using UnityEngine;
using UnityEngine.UI;

public class Player: MonoBehaviour {
	// 팔 길이에 상관없이 팔 시작 끝 지점은 변하지 않는다.
	private const float HAND_POS_X = 140f;
	private const float HAND_POS_Y = 118.5f;
	private const float ARM_POS_X = 128.5f;
	private const float ARM_POS_Y = 108.5f;
	private const float KERBEROS_ARM_POS_X = 125f;
	private const float ORIAS_ARM_POS_X = 127f;

	[SerializeField] private Transform pPlayer_; // 플레이어 몸.
	[SerializeField] private Transform[] pAfterImage_; // 잔상.
	[SerializeField] private Transform pBodyCollider_; // 몸 충돌체.
	[SerializeField] private Transform pHand_; // 손 (손목이 아닌 손 충돌체 그 자리).
	[SerializeField] private Transform pArm_; // 팔.
	[SerializeField] private Sprite[] pArmSprite_;
	[SerializeField] private Color[] pArmColor_;

	private float[] pArmPosY_;
	private float[] pArmScaleY_;

	// 아스타로트 / 데비 / 프로리스 / 케르베로스 / 오리아스
	[SerializeField] private Animator pAnim_; // 공용 플레이어 애니메이터. 각기 다른 애니메이션을 캐릭터에 맞게 출력한다.

	#region 플레이어 움직임 변수
		private float fFlyingTime_; // 최대 날기 가능 시간.
		private float fCurrFlyingTime_; // 현재 가능한 날기 시간.

		// 점프 (활 쏘기) 실험을 하니 난이도가 한계가 있어서 물리 계산으로만 변경한다.
		private float fJumpTime_; // 점프를 한 시간. 그냥 Time.deltaTime을 더해 나간다.
		private float fCurrJumpHeight_; // 현재 y (합산시간 t에 대한 y=-at(t-T) 그래프 (a는 3T^2 / 4H)).
		private float fJumpMoveY_; // 점프 시 이동할 y좌표.
		private float fJumpMaxHeight_;
		private float fJumpMaxTime_;
		private float fJumpConstAlpha_;

		// 낙하 부분.
		private float fTumbleMaxHeight_;
		private float fTumbleMaxTime_;
		private float fTumbleConstAlpha_;

		// 가벼운 몸.
		private float fLightGapJumpMaxHeight_; // 가벼운 몸 상태에서 바뀔 수치들.
		private float fLightGapJumpMaxTime_;
		private float fLightGapTumbleMaxHeight_;
		private float fLightGapTumbleMaxTime_;
		// 무거운 몸.
		private float fHeavyGapJumpMaxHeight_;
		private float fHeavyGapJumpMaxTime_;
		private float fHeavyGapTumbleMaxHeight_;
		private float fHeavyGapTumbleMaxTime_;

		private float fShortenArmConst_;
	#endregion

	#region 상태 변수
		private ePlayerState ePlayer_;
		private Vector2 vDefaultBodyPos_; // 플레이어가 서 있을 기본 위치.

		private eCrowState eCrow_;
		private float fCrowTime_;
		private int iLifeItemCount_;

		// 가벼운 몸 / 무거운 몸 / 까마귀 중첩 사용 가능하니 각각에 대해 구별 필요.
		private bool bCrow_; // 까마귀 아이템 효과를 받을 것인지.
		private bool bLight_;
		private bool bHeavy_;
		private int iLightItemCount_;
		private int iHeavyItemCount_;

		private eHandState eHand_;
		private Vector2 vThrowVector_;
		private Vector2 vArmSize_ = Vector2.one;
		private Vector3 vArmAngle_ = Vector3.zero;

		private Vector2[] vAfterImagePos_ = new Vector2[2];
		private Vector3[] vAfterImageAngle = new Vector3[2];

		// 팔 길이 변하는 양 제한을 위한 변수들.
		[SerializeField] private Transform pCalcPoint_; // 손을 넣을 때 계산용으로 놓을 똑같은 Transform.
		private float fHookArmSquareLength_;
		private float fHookTime_;
		private float fPrevShortenLength_;

		// 죽는 모션을 위해.
		private eDieAni eDie_;
		private int iDieAniCount_;
	#endregion

	#region 기타 변수
		[SerializeField] private Transform pGroundCheck_;
		[SerializeField] private LayerMask pWhatIsGround_;
		private float fGroundCheckRadius_ = 4f;
		private float fPrevJumpHeight_; // 점프 중 불안정한 충돌을 대비.
	#endregion
	private Vector3 vDefaultHandAngle_ = new Vector3(0f, 0f, -45f);


	// 캐릭터가 선택이 되었을 때 플레이어의 툴박스의 데이터들을 각각 입력한다.
	public void MakePlayer() {
		GameData pDatas = GameMaster.shared.GameData;
		Character pCharacter = pDatas.GetCharacter();

		Vector2 vPos = Vector2.zero;
		vPos = pCharacter.vPosition_;
		this.vDefaultBodyPos_ = pPlayer_.position = vPos;

		Vector2 vBound = pCharacter.vBoundary_;
		// 60 is half of the width and 20 is the gap to the background edge.
		float fX = 120f; // 20 = 배경 맨 가장자리와 캐릭터 맨 가장자리의 차이. 120 = 절반인 60에 20을 더한 값.
		float fY = 78f + (vBound.y * 0.5f);
		vPos.x = fX; vPos.y = fY;
		this.vAfterImagePos_[1] = this.vAfterImagePos_[0] = pBodyCollider_.localPosition = vPos;
		vPos = pCharacter.vBoundary_;
		pBodyCollider_.GetComponent<BoxCollider2D>().size = vPos;

		// 이제 손 좌표랑 크기 넣어주는데...ㅅㅂ
		// 하나로 통일 하기로 했으니 손 크기는 바꾸지 말고 손 위치만 바꾼다.
		vPos.x = HAND_POS_X;
		vPos.y = HAND_POS_Y;
		pHand_.localPosition = vPos;

		// 손 넓이랑 높이 변수.
		vPos.x = pCharacter.fHandWidth_;
		vPos.y = pCharacter.fHandHeight_;
		pHand_.GetComponent<BoxCollider2D>().size = vPos;
		
		// 리소스 입력 처리. 간단하게 하기 위해 리소스 배치 형식은 Sprite - [방향][캐릭터][코스툼] 로 맞추어 놓았다.
		SpriteRenderer pArmRenderer = pArm_.Find("ArmRenderer").GetComponent<SpriteRenderer>();
		vPos.x = ARM_POS_X;
		vPos.y = ARM_POS_Y;
		switch((eCharacter)pDatas.iCharacter) {
			case eCharacter.Astaroth:
				pArmRenderer.color = pArmColor_[0];
				break;
			case eCharacter.Devi:
				if(pDatas.iCostume == 1) {
					pArmRenderer.color = pArmColor_[1];
				}
				else if(pDatas.iCostume == 3) {
					pArmRenderer.color = pArmColor_[2];
				}
				break;
			case eCharacter.Floris:
				pArmRenderer.color = pArmColor_[3];
				break;
			case eCharacter.Kerberos:
				vPos.x = KERBEROS_ARM_POS_X;
				pArmRenderer.sprite = pArmSprite_[0];
				pArmRenderer.color = pArmColor_[4];
				break;
			case eCharacter.Orias:
				vPos.x = ORIAS_ARM_POS_X;
				pArmRenderer.sprite = pArmSprite_[1];
				if(pDatas.iCostume == 3) {
					pArmRenderer.color = pArmColor_[6];
				}
				else {
					pArmRenderer.color = pArmColor_[5];
				}
				break;
		}
		pArm_.localPosition = vPos;

		// Path is built as the folder, character name, "_0" and costume number, so costume numbers
		// must stay single digits for the "_0" prefix to fit.
		string sCharacterPath = string.Format("{0}{1}{2}{3}", "AnimController/", ((eCharacter)pDatas.iCharacter).ToString(), "_0", pDatas.iCostume);
		pAnim_.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(sCharacterPath);

		this.fFlyingTime_ = this.fCurrFlyingTime_ = pCharacter.fFlyingTime_;
		this.fJumpMaxHeight_ = pCharacter.fJumpMaxHeight_;
		this.fJumpMaxTime_ = pCharacter.fJumpMaxTime_;
		this.fJumpConstAlpha_ = pCharacter.fJumpConstAlpha_;
		this.fTumbleMaxHeight_ = pCharacter.fTumbleMaxHeight_;
		this.fTumbleMaxTime_ = pCharacter.fTumbleMaxTime_;
		this.fTumbleConstAlpha_ = pCharacter.fTumbleConstAlpha_;

		float fGap = pDatas.GetItemEtc(eItemSlot.LightWeight);
		// Item value is a percentage of the base stat. Example height 100 with value 20 gives a
		// gap of 20.
		this.fLightGapJumpMaxHeight_ = this.fJumpMaxHeight_ * fGap * 0.01f;
		this.fLightGapJumpMaxTime_ = this.fJumpMaxTime_ * fGap * 0.01f;
		this.fLightGapTumbleMaxHeight_ = this.fTumbleMaxHeight_ * fGap * 0.01f;
		this.fLightGapTumbleMaxTime_ = this.fTumbleMaxTime_ * fGap * 0.01f;

		fGap = pDatas.GetItemEtc(eItemSlot.HeavyWeight);
		this.fHeavyGapJumpMaxHeight_ = this.fJumpMaxHeight_ * fGap * 0.01f;
		this.fHeavyGapJumpMaxTime_ = this.fJumpMaxTime_ * fGap * 0.01f;
		this.fHeavyGapTumbleMaxHeight_ = this.fTumbleMaxHeight_ * fGap * 0.01f;
		this.fHeavyGapTumbleMaxTime_ = this.fTumbleMaxTime_ * fGap * 0.01f;

		this.vThrowVector_ = new Vector2(pCharacter.fHandSpeed_, pCharacter.fHandSpeed_);

		// 이제 목숨, 몬스터 영혼 보너스 설정.
		for(int i = 0; i < 4; i++) {	
			MainPlayManager.shared.iBonusScoreGrade_[i] = pCharacter.iBonusScore_[i];
		}

		// 팔 줄어들 때 가속도 넣기 전에 이게 G06_GameMaster를 참조하고 초기화하니까 여기서 값을 대입.
		this.fShortenArmConst_ = pDatas.fShortenArmAcceleration_ * 100000f;

		// Reset runs last because it uses vDefaultBodyPos_ set above.
		Reset();
	}

	// 초기화.
	private void Reset() {
		ePlayer_ = ePlayerState.Run;
		eHand_ = eHandState.Normal;
		pPlayer_.position = vDefaultBodyPos_;
		// 캐릭터마다 몸 비율과 팔 비율이 달라서 2로 맞췄었던 팔 위치는 쓸 수 없고 계산해서 나온 값을 손의 위치로 한다.
		pHand_.position = pCalcPoint_.position; 
		vAfterImagePos_[0] = vAfterImagePos_[1] = this.vDefaultBodyPos_;
		vAfterImageAngle[0] = vAfterImageAngle[1] = Vector3.zero;
		this.bLight_ = this.bHeavy_ = this.bCrow_ = false;

		UserData userdatas = GameMaster.shared.UserData;
		this.iLifeItemCount_ = 0;
		this.iLightItemCount_ = 0;
		this.iHeavyItemCount_ = 0;
		// Life, light weight and heavy weight slots are counted; other slot types are ignored
		// here.
		for(int i = 0; i < 4; i++) {
			if(userdatas.iSlotInfo_[i] == (int)eItemSlot.Life) {
				this.iLifeItemCount_ += userdatas.iItemCount_[i];
			}
			else if(userdatas.iSlotInfo_[i] == (int)eItemSlot.LightWeight) {
				this.iLightItemCount_ += userdatas.iItemCount_[i];
			}
			else if(userdatas.iSlotInfo_[i] == (int)eItemSlot.HeavyWeight) {
				this.iHeavyItemCount_ += userdatas.iItemCount_[i];
			}
		}
	}

	// 기본 상태로 돌아가면 기본으로 초기화할 변수들.
	private void SetDefaultPos() {
		pHand_.position = pCalcPoint_.position;
		vAfterImagePos_[0] = vAfterImagePos_[1] = vDefaultBodyPos_;
		vAfterImageAngle[0] = vAfterImageAngle[1] = Vector3.zero;
		ChangeState(ePlayerState.Run);
	}

	// 아이템 사용한 게 있는지 체크.
	private void CheckItemUse() {
		// Only the first death with life items left turns into the crow revive; bCrow_ stops it
		// from triggering twice.
		if(!this.bCrow_ && ePlayer_ == ePlayerState.Die) {
			if(this.iLifeItemCount_ != 0) {
				this.bCrow_ = true;
				ChangeState(ePlayerState.Crow);
				this.fCrowTime_ = 0f;
				this.eCrow_ = eCrowState.Up;
			}
		}
		else if(this.bCrow_ && this.iLifeItemCount_ == 0 && ePlayer_ == ePlayerState.Crow) {
			Crow();
		}

		// Weight changes are applied only while running so a jump in progress never switches arc
		// mid-air.
		if(ePlayer_ != ePlayerState.Run) {
			return; // 그 상태가 다 끝나면 적용.
		}

		// The bool flag makes each gap get added once and subtracted once; without it every frame
		// would stack the bonus again.
		if(!this.bLight_ && this.iLightItemCount_ != 0) { // 가벼운 몸 아이템 한번이라도 사용했다면.
			this.bLight_ = true;
			this.fJumpMaxHeight_ += this.fLightGapJumpMaxHeight_;
			this.fJumpMaxTime_ += this.fLightGapJumpMaxTime_;
			// Alpha must be rebuilt whenever height or time changes, otherwise the arc no longer
			// peaks at the new max height. Example H=100, T=2 gives -4*100/4 = -100.
			this.fJumpConstAlpha_ = (-4f * this.fJumpMaxHeight_) / (this.fJumpMaxTime_ * this.fJumpMaxTime_);
			this.fTumbleMaxHeight_ += this.fLightGapTumbleMaxHeight_;
			this.fTumbleMaxTime_ += this.fLightGapTumbleMaxTime_;
			this.fTumbleConstAlpha_ = (-4f * this.fTumbleMaxHeight_) / (this.fTumbleMaxTime_ * this.fTumbleMaxTime_);
		}
		else if(this.bLight_ && this.iLightItemCount_ == 0) {
			this.bLight_ = false;
			this.fJumpMaxHeight_ -= this.fLightGapJumpMaxHeight_;
			this.fJumpMaxTime_ -= this.fLightGapJumpMaxTime_;
			this.fJumpConstAlpha_ = (-4f * this.fJumpMaxHeight_) / (this.fJumpMaxTime_ * this.fJumpMaxTime_);
			this.fTumbleMaxHeight_ -= this.fLightGapTumbleMaxHeight_;
			this.fTumbleMaxTime_ -= this.fLightGapTumbleMaxTime_;
			this.fTumbleConstAlpha_ = (-4f * this.fTumbleMaxHeight_) / (this.fTumbleMaxTime_ * this.fTumbleMaxTime_);
		}
		
		// Light and heavy are checked separately so both bonuses can be active together and their
		// gaps sum.
		if(!this.bHeavy_ && this.iHeavyItemCount_ != 0) {
			this.bHeavy_ = true;
			this.fJumpMaxHeight_ += this.fHeavyGapJumpMaxHeight_;
			this.fJumpMaxTime_ += this.fHeavyGapJumpMaxTime_;
			this.fJumpConstAlpha_ = (-4f * this.fJumpMaxHeight_) / (this.fJumpMaxTime_ * this.fJumpMaxTime_);
			this.fTumbleMaxHeight_ += this.fHeavyGapTumbleMaxHeight_;
			this.fTumbleMaxTime_ += this.fHeavyGapTumbleMaxTime_;
			this.fTumbleConstAlpha_ = (-4f * this.fTumbleMaxHeight_) / (this.fTumbleMaxTime_ * this.fTumbleMaxTime_);
		}
		else if(this.bHeavy_ && this.iHeavyItemCount_ == 0) {
			this.bHeavy_ = false;
			this.fJumpMaxHeight_ -= this.fHeavyGapJumpMaxHeight_;
			this.fJumpMaxTime_ -= this.fHeavyGapJumpMaxTime_;
			this.fJumpConstAlpha_ = (-4f * this.fJumpMaxHeight_) / (this.fJumpMaxTime_ * this.fJumpMaxTime_);
			this.fTumbleMaxHeight_ -= this.fHeavyGapTumbleMaxHeight_;
			this.fTumbleMaxTime_ -= this.fHeavyGapTumbleMaxTime_;
			this.fTumbleConstAlpha_ = (-4f * this.fTumbleMaxHeight_) / (this.fTumbleMaxTime_ * this.fTumbleMaxTime_);
		}
	}

	// 상태 바뀌었을 때 한번만 실행하는.
	public void ChangeState(ePlayerState _eNewState) {
		ePlayer_ = _eNewState;
		switch(_eNewState) {
			case ePlayerState.Run:
				this.fJumpTime_ = 0f;
				this.fPrevJumpHeight_ = 0f;
				eHand_ = eHandState.Normal;
				pAnim_.SetTrigger("t_Run");
				break;
			case ePlayerState.Jump:
				this.fJumpTime_ = 0f;
				this.fPrevJumpHeight_ = 0f;
				pAnim_.SetTrigger("t_Jump"); // 쏘기 전까지 기본 모습이 쏘는 모습과 같음.
				this.fCurrFlyingTime_ = this.fFlyingTime_;
				break;
			case ePlayerState.Fall:
				// Fall enters the tumble arc it follows at its apex (t = T/2) so it starts with zero
				// vertical speed; the previous height is seeded to avoid a jump on the first frame.
				this.fJumpTime_ = this.fTumbleMaxTime_ * 0.5f;
				this.fPrevJumpHeight_ = this.fTumbleConstAlpha_ * this.fJumpTime_ * this.fJumpTime_ - this.fTumbleConstAlpha_ * this.fTumbleMaxTime_ * this.fJumpTime_;
				pAnim_.SetTrigger("t_FallDown");
				break;
			case ePlayerState.CrowFall:
				this.fJumpTime_ = this.fJumpMaxTime_ * 0.5f;
				this.fPrevJumpHeight_ = this.fJumpConstAlpha_ * this.fJumpTime_ * this.fJumpTime_ - this.fJumpConstAlpha_ * this.fJumpMaxTime_ * this.fJumpTime_;
				pAnim_.SetTrigger("t_FallDown");
				break;
			case ePlayerState.Hook:
				float fX = pHand_.position.x - pCalcPoint_.position.x;
				float fY = pHand_.position.y - pCalcPoint_.position.y;
				// Squared length is stored so later comparisons need no square root.
				this.fHookArmSquareLength_ = fX * fX + fY * fY;
				this.fHookTime_ = 0f;
				this.fPrevShortenLength_ = 0f;
				pAnim_.SetTrigger("t_Hook");
				eHand_ = eHandState.Hook;
				break;
			case ePlayerState.Skill:
				// Skill starts at 40% of jump time, still slightly before the apex, so it rises a
				// little before coming down.
				this.fJumpTime_ = this.fJumpMaxTime_*0.4f;
				this.fPrevJumpHeight_ = this.fJumpConstAlpha_ * this.fJumpTime_ * this.fJumpTime_ - this.fJumpConstAlpha_ * this.fJumpMaxTime_ * this.fJumpTime_;
				pAnim_.SetTrigger("t_Hook");
				break;
			case ePlayerState.Tumble:
				this.fJumpTime_ = 0f; // 그 상황에 점프를 추가하면.
				this.fPrevJumpHeight_ = 0f; // 욕이 나오겠지만 ㅅㅂ.
				eHand_ = eHandState.Normal;
				pAnim_.SetTrigger("t_Tumble");
				break;
			case ePlayerState.Die:
				eHand_ = eHandState.Normal;
				this.eDie_ = eDieAni.First;
				this.iDieAniCount_ = 0;
				pAnim_.SetTrigger("t_FallDown");
				MainPlayManager.shared.LimitUpdate();
				break;
			case ePlayerState.Clear:
				eHand_ = eHandState.Normal;
				break;
		}
	}

	// FlappyBird처럼 y값 점프.
	public void UpdateByDeltaTime(float _fDeltaTime) {
		// 잔상에 이전 프레임의 값이 들어갈 수 있도록 저장한다.
		this.vAfterImagePos_[1] = this.vAfterImagePos_[0];
		this.vAfterImagePos_[0] = pPlayer_.position;
		
		this.vAfterImageAngle[1] = this.vAfterImageAngle[0];
		this.vAfterImageAngle[0] = pPlayer_.eulerAngles;

		UpdateHand(_fDeltaTime);

		switch(ePlayer_) {
			case ePlayerState.Run:
				if(!CheckFloor()) {
					ChangeState(ePlayerState.Fall);
				}
				break;
			case ePlayerState.Jump:
				DrawAfterImage();
				// Past the apex (t > T/2) the arc is frozen and flying time is spent instead; once
				// it runs out the descent half of the parabola resumes.
				if(this.fJumpTime_ > this.fJumpMaxTime_ * 0.5f && this.fCurrFlyingTime_ > 0f) { // y=-x(x-T)/4이니 비행 시작함.
					this.fCurrFlyingTime_ -= _fDeltaTime;
				}
				else {
					this.fJumpTime_ += _fDeltaTime;
					// Parabola y = a*t*(t - T) with a negative: zero at t=0 and t=T, peak at T/2.
					// Example a=-4H/T^2, H=100, T=2 gives a=-100 and y(1)=100, the max height.
					this.fCurrJumpHeight_ = this.fJumpConstAlpha_ * this.fJumpTime_ * (this.fJumpTime_ - this.fJumpMaxTime_); // y=-x(x-T)/4.
					// Only the per-frame difference is applied with Translate, so position stays
					// relative to wherever the jump started.
					this.fJumpMoveY_ = this.fCurrJumpHeight_ - this.fPrevJumpHeight_;
					this.fPrevJumpHeight_ = this.fCurrJumpHeight_;

					// 올라가다가 바닥 충돌 체크.
					if(this.fJumpMoveY_ < 0f && CheckFloor()) {
						SetDefaultPos();
					}
					else {
						pPlayer_.Translate(0f, this.fJumpMoveY_, 0f);
						if(pPlayer_.position.y < -20f) {
							ChangeState(ePlayerState.Die);
						}
					}
				}
				break;
			case ePlayerState.Hook:
				DrawAfterImage();
				break;
			case ePlayerState.Tumble:
				DrawAfterImage();
				break;
			case ePlayerState.Fall:
				this.fJumpTime_ += _fDeltaTime;
				// Fall uses the tumble alpha and time with the jump's time counter, so the descent
				// speed follows the tumble curve.
				this.fCurrJumpHeight_ = this.fTumbleConstAlpha_ * this.fJumpTime_ * (this.fJumpTime_ - this.fTumbleMaxTime_); // y=-x(x-T)/4.
				this.fJumpMoveY_ = this.fCurrJumpHeight_ - this.fPrevJumpHeight_;
				this.fPrevJumpHeight_ = this.fCurrJumpHeight_;
				pPlayer_.Translate(0f, this.fJumpMoveY_, 0f);
				// Below -20 the player has dropped past the stage bottom, so the fall becomes a
				// death instead of continuing forever.
				if(pPlayer_.position.y < -20f) { // 지형 섞여있는 클리어 스테이지 고려.
					ChangeState(ePlayerState.Die);
				}
				break;
			// 죽는 모션으로 내려가는 skill 점프와 비슷한 느낌. 별도 구현.
			// 하늘까지 높게 날아간 뒤 머리부분부터 쭉 내려가는 모션.
			case ePlayerState.Die:
				switch(this.eDie_) {
					case eDieAni.First:
						pPlayer_.Translate(0f, 4f, 0f);
						if(pPlayer_.position.y > 35f) {
							this.eDie_ = eDieAni.Down;
						}
						break;
					case eDieAni.Down:
						pPlayer_.Translate(0f, -3f, 0f);
						if(pPlayer_.position.y < 20f) {
							this.eDie_ = eDieAni.Up;
						}
						break;
					case eDieAni.Up:
						pPlayer_.Translate(0f, 3f, 0f);
						if(pPlayer_.position.y > 35f) {
							// Down/Up bouncing repeats until the counter exceeds 6, then the final
							// drop begins.
							if(++this.iDieAniCount_ > 6) {
								this.eDie_ = eDieAni.Final;
							}
							else {
								this.eDie_ = eDieAni.Down;
							}
						}
						break;
					case eDieAni.Final:
						pPlayer_.Translate(0f, -3f, 0f);
						// GameOver is entered before starting the coroutine, so the Die branch is
						// not run again in later frames.
						if(pPlayer_.position.y < -30f) {
							ChangeState(ePlayerState.GameOver);
							StartCoroutine(MainPlayManager.shared.GameOver());
						}
						break;
				}
				break;
		}
	}

	// 손이 날아가거나 늘어나거나 하는 상태를 계속 갱신.
	private void UpdateHand(float _fDeltaTime) {
		switch(this.eHand_) {
			// 그냥 손을 비행 벡터량만큼 이동.
			case eHandState.Throw:
				pHand_.Translate(vThrowVector_ * _fDeltaTime);
				// Above 350 the thrown hand is treated as missed: it is reattached to the body and
				// reset to its rest pose.
				if(pHand_.position.y > 350f) {
					StopThrow();
					pHand_.parent = pPlayer_;
					pHand_.position = pCalcPoint_.position;
					pHand_.localEulerAngles = vDefaultHandAngle_;
				}
				SetArm();
				break;
			// 손의 위치는 그냥 bClear가 false가 될 때마다 끝 위치로 옮겨주면 된다. SetArm도 같이 호출하면 된다.
			case eHandState.Hook:
				// 팔의 위치에서 손의 위치로 가는 방향벡터를 UP 벡터로 하여 이동하게.
				Vector3 vDir = pHand_.position - pArm_.position;
				// Points the hand's up axis along the arm direction; x and y of the quaternion are
				// copied back from the current rotation.
				Quaternion quat = Quaternion.FromToRotation(Vector2.up, vDir);
				quat.x = pHand_.rotation.x;
				quat.y = pHand_.rotation.y;
				pHand_.rotation = quat;
				SetArm();
				break;
		}
	}

	// 팔 길이, 각도 처리.
	private void SetArm() {
		Vector2 vDir = pHand_.position - pArm_.position;
		this.vArmSize_.x = vDir.magnitude;
		pArm_.localScale = vArmSize_;
		// Arm sprite is stretched on x to the hand distance and rotated to match, so its pivot
		// must be at the shoulder end.
		this.vArmAngle_.z = Mathf.Atan2(vDir.y, vDir.x) * Mathf.Rad2Deg;
		pArm_.localEulerAngles = vArmAngle_;
	}

	// 손 거둬들이기.
	public void StopThrow() {
		this.eHand_ = eHandState.Normal;
	}

	// 다시 돌아갈 상태로 초기화.
	private void Crow() {
		this.bCrow_ = false;
		ChangeState(ePlayerState.CrowFall);
	}

	// 잔상 구현용.
	private void DrawAfterImage() {
		this.pAfterImage_[0].position = this.vAfterImagePos_[0];
		this.pAfterImage_[0].eulerAngles = this.vAfterImageAngle[0];
		
		this.pAfterImage_[1].position = this.vAfterImagePos_[1];
		this.pAfterImage_[1].eulerAngles = this.vAfterImageAngle[1];
	}

	// 바닥 충돌 위치 체크.
	private bool CheckFloor() {
		// 캐릭 옮기니 GroundCheck 위치는 변동 없고 몸 충돌체만 변동된 상황.

		// 다른 Layer를 체크하고 있는지 알고 싶으면 OverlapCircleAll 함수를 쓰고 Length를 출력해본다.
		return Physics2D.OverlapCircle(pGroundCheck_.position, fGroundCheckRadius_, pWhatIsGround_);
	}

	// 터치하면 점프 or 활 쏘기.
	public void DoAction() {
		switch(ePlayer_) {
			case ePlayerState.Crow:
				if(this.eCrow_ == eCrowState.Go) {
					Crow();
				}
				break;
			case ePlayerState.Run:
				ChangeState(ePlayerState.Jump);
				break;
			case ePlayerState.Jump:
			case ePlayerState.Tumble:
			case ePlayerState.CrowFall:
				if(eHand_ == eHandState.Normal) {
					// 공중에 있을 때 손을 내밀고 있는 상태가 아닐 때만 시행.
					eHand_ = eHandState.Throw;
					// Only the jump state plays the throw animation, so tumble and crow fall keep
					// their own animation.
					if(ePlayer_ == ePlayerState.Jump) { // 팔 내밀고 있을 때간 상태 변화시키기 없기.
						pAnim_.SetTrigger("t_Throw");
					}
				}
				break;
		}
	}

	// 슬라이딩이나 다른 상태 전환시 손이 날아갈 때만 참.
	public bool IsThrow() {
		if(eHand_ == eHandState.Throw) {
			return true;
		}
		return false;
	}
}
