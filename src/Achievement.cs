using UnityEngine;

/// <summary>
/// Achievement
/// </summary>
public enum eCalculationType
{
  /// <summary>
  /// Int 계산 합
  /// </summary>
  Sum_Int = 0 ,
    
  /// <summary>
  /// Time 계산 합
  /// </summary>
  Sum_Time,
    
  /// <summary>
  /// 기존 값을 덮어씀
  /// </summary>
  Replace,

  /// <summary>
  /// Greater presumably keeps the larger of old and new value.
  /// </summary>
  Greater,
}

/// <summary>
/// Statistic kinds; EndOf markers separate the groups, so a new entry must go before the marker of
/// its group.
/// </summary>
public enum eStatsType
{
  #region int
  /// <summary>
  /// 총 플레이 시간 int
  /// </summary>
  TotalPlayTime = 0,
    
  /// <summary>
  /// 지난 플레이시간
  /// </summary>
  LastPlayTime,

  /// <summary>
  /// 최고 점프 시간
  /// </summary>
  BestJumpTime,

	/// <summary>
	/// Marker ending the time-valued statistics; values below it are times.
	/// </summary>
	EndOfNormalTimeType,
	
  /// <summary>
  /// 총 플레이 횟수
  /// </summary>
  TotalPlayCount,

  /// <summary>
  /// 연속으로 게임을 플레이한 횟수
  /// </summary>
  ConsecutivePlayCount,

  /// <summary>
  /// 클리어 횟수
  /// </summary>
  ClearCount,

  /// <summary>
  /// 점수
  /// </summary>
  TotalScore,

  /// <summary>
  /// 최고 점수
  /// </summary>
  LocalBestScore,

  /// <summary>
  /// 온라인 최고 점수
  /// </summary>
  GlobalBestScore,

  /// <summary>
  /// 지난 점수
  /// </summary>
  LastScore,
		
  /// <summary>
  /// 총 달린 거리
  /// </summary>
  TotalDistance,
    
  /// <summary>
  /// 최고의 거리
  /// </summary>
  BestDistance,

  /// <summary>
  /// 지난 거리
  /// </summary>
  LastDistance,
    
  /// <summary>
  /// 총 파란 솜사탕 얻은 카운트
  /// </summary>
  TotalBlueCount,
    
  /// <summary>
  /// 총 노란 솜사탕 얻은 카운트
  /// </summary>
  TotalYellowCount,
    
  /// <summary>
  /// 훅킹에 성공한 카운트
  /// </summary>
  HookingSuccessCount,
    
  /// <summary>
  /// 가장 최대 훅킹한 카운트 (최대 목표 갯수)
  /// </summary>
  HookingCombo,

  /// <summary>
  /// 해당 난이도 클리어 카운트
  /// </summary>
  ClearCountOfLevel,
  
  /// <summary>
  /// 최고의 점프 거리
  /// </summary>
  BestJumpDistance,

  /// <summary>
  /// 보너스 칸 갯수
  /// </summary>
  BonusCount,

  /// <summary>
  /// 가장 최대 점프한 횟수
  /// </summary>
  TotalJumpCount,
    
  /// <summary>
  /// 캐릭터별 플레이 횟수
  /// </summary>
  CharPlayCount,
    
  /// <summary>
  /// 캐릭터별 클리어 횟수
  /// </summary>
  CharClearCount,

  /// <summary>
  /// 트위터 포스팅
  /// </summary>
  TwitterPostingCount,

  /// <summary>
  /// 페이스북 포스팅
  /// </summary>
  FacebookPostingCount,

	/// <summary>
	/// Marker ending the general integer statistics.
	/// </summary>
	EndOfNormalIntType,
  /// <summary>
  /// 아이템 구매 카운트
  /// </summary>
  ItemBuyCount,

  /// <summary>
  /// 아이템 사용 카운트
  /// </summary>
  ItemUseCount,

	/// <summary>
	/// Marker ending the item statistics.
	/// </summary>
	EndOfItemIntType,

	/// <summary>
	/// 네트워크 플레이 카운트
	/// </summary>
	NetworkPlayCount,

	/// <summary>
	/// 네트워크 승리 카운트
	/// </summary>
	NetworkWinCount,

	/// <summary>
	/// 네트워크 패배 카운트
	/// </summary>
	NetworkLoseCount,

	/// <summary>
	/// 네트워크 승률
	/// </summary>
	NetworkWinningRate,

	/// <summary>
	/// 네트워크 연속 플레이
	/// </summary>
	NetworkContinuousPlayCount,

	/// <summary>
	/// 네트워크 연속 승리 카운트
	/// </summary>
	NetworkContinuousWinCount,

	/// <summary>
	/// 네트워크 연속 패배 카운트
	/// </summary>
	NetworkContinuousLoseCount,

	/// <summary>
	/// 상대와 플레이한 횟수
	/// </summary>
	NetworkPlayWithOthersCount,

	/// <summary>
	/// 상대를 이기고 플레이한 횟수
	/// </summary>
	NetworkPlayWithOthersWinCount,

	/// <summary>
	/// 아이템을 반사시킨 횟수
	/// </summary>
	NetworkItemReflectCount,
	
	/// <summary>
	/// 아이템을 반사 당한 횟수
	/// </summary>
	NetworkItemReflectedCount,

	/// <summary>
	/// Marker ending the network statistics.
	/// </summary>
	EndOfNetworkIntType,
  #endregion

  #region None
  /// <summary>
  /// 없음
  /// </summary>
  Null = 42,
  #endregion
}
/// <summary>
/// Achievement ids are explicit and not in declaration order, so values, not positions, must be
/// used for lookups and saving.
/// </summary>
public enum eAchievementType
{
  /// <summary>
  /// 난이도 클리어
  /// </summary>
  ModeClear1 = 1,
  ModeClear2 = 2,
  ModeClear3 = 3,

  /// <summary>
  /// 난이도 플레이
  /// </summary>
  ModePlay1 = 4,
  ModePlay2 = 5,
  ModePlay3 = 6,

  /// <summary>
  /// 총 점프시간
  /// </summary>
  JumpTime1 = 7,
  JumpTime2 = 8,
  JumpTime3 = 9,

  /// <summary>
  /// 총 점프횟수
  /// </summary>
  JumpCount1 = 10,
  JumpCount2 = 11,
  JumpCount3 = 12,

  /// <summary>
  /// 총 파란솜사탕 획득
  /// </summary>
  TotalItem1_1 = 13,
  TotalItem1_2 = 14,
  TotalItem1_3 = 15,

  /// <summary>
  /// 총 노란솜사탕 획득
  /// </summary>
  TotalItem2_1 = 16,
  TotalItem2_2 = 17,
  TotalItem2_3 = 18,

  /// <summary>
  /// 총 이동거리
  /// </summary>
  TotalDistance1 = 19,
  TotalDistance2 = 20,
  TotalDistance3 = 21,

  /// <summary>
  /// 훅킹성공 목표갯수
  /// </summary>
  HookCombo1 = 22,
  HookCombo2 = 23,
  HookCombo3 = 24,

  /// <summary>
  /// 보너스 콤보 갯수
  /// </summary>
  BonusCombo1 = 25,
  BonusCombo2 = 26,
  BonusCombo3 = 27,

  /// <summary>
  /// 튜토리얼 마스터 (튜토리얼 완료)
  /// </summary>
  TutorialMaster = 28,

  /// <summary>
  /// 전 세계 순위
  /// </summary>
  GlobalRanker1 = 29,
  GlobalRanker2 = 30,
  GlobalRanker3 = 31,

  /// <summary>
  /// 해원하기 1단계 해원
  /// </summary>
  UnlockDespair = 38,

  /// <summary>
  /// 조작 마스터 라이트무게 획득
  /// </summary>
  Control1 = 32,
    
  /// <summary>
  /// 조작 마스터 헤비무게 획득
  /// </summary>
  Control2 = 33,

  /// <summary>
  /// 조작 마스터 틈새로 통과한 횟수
  /// </summary>
  Control3 = 34,

  /// <summary>
  /// 조작 마스터 반전 획득
  /// </summary>
  Control4 = 35,

  /// <summary>
  /// 플레이타임
  /// </summary>
  PlayTime = 36,

  /// <summary>
  /// 연속 5일 게임하기
  /// </summary>
  ConsecutivePlay = 37,

  /// <summary>
  /// 캐릭터별로 플레이해보기
  /// </summary>
  AllCharacterPlay = 39,

  /// <summary>
  /// 캐릭터별로 클리어하기
  /// </summary>
  AllCharacterClear = 40,

  /// <summary>
  /// 격동의 골짜기 영혼의 벌판의 최고점수
  /// </summary>
  ValleySoulScore = 41,

  /// <summary>
  /// 격동의 골짜기 절망의 협곡의 최고점수
  /// </summary>
  ValleyDespairScore = 42,

  /// <summary>
  /// 격동의 골짜기 절망의 협곡의 최고거리
  /// </summary>
  ValleyDespairDistance = 43,

  /// <summary>
  /// 격동의 골짜기 뼈무덤의 최고점수
  /// </summary>
  ValleyBoneScore = 44,

  /// <summary>
  /// 격동의 골짜기 뼈무덤의 최고거리
  /// </summary>
  ValleyBoneDistance = 45,

	/// <summary>
	/// NetworkPlay1st takes 88, out of sequence with its neighbours.
	/// </summary>
	NetworkPlay1st = 88,

	/// <summary>
	/// 연속으로 네트워크 매치에서 승리
	/// </summary>
	NetworkPlayWin = 46,

	/// <summary>
	/// 연속으로 네트워크 매치에서 패배
	/// </summary>
	NetworkPlayLose = 47,

	/// <summary>
	/// 네트워크 연속 플레이
	/// </summary>
	NetworkContinuousPlay1 = 48,
	NetworkContinuousPlay2 = 49,
	NetworkContinuousPlay3 = 50,
	NetworkContinuousPlay4 = 51,

	/// <summary>
	/// 네트워크 연속으로 이기면서 플레이
	/// </summary>
	NetworkContinuousWin1 = 52,
	NetworkContinuousWin2 = 53,
	NetworkContinuousWin3 = 54,
	NetworkContinuousWin4 = 55,

	/// <summary>
	/// 네트워크 연속으로 플레이하면서 지기
	/// </summary>
	NetworkContinuousLose1 = 56,
	NetworkContinuousLose2 = 57,
	NetworkContinuousLose3 = 58,
	NetworkContinuousLose4 = 59,

	/// <summary>
	/// 네트워크 다른 사람과 플레이
	/// </summary>
	NetworkPlayWithOthers1 = 60,
	NetworkPlayWithOthers2 = 61,
	NetworkPlayWithOthers3 = 62,
	NetworkPlayWithOthers4 = 63,

	/// <summary>
	/// 네트워크 다른 사람과 지니 플레이
	/// </summary>
	NetworkPlayWithOthersWin1 = 64,
	NetworkPlayWithOthersWin2 = 65,
	NetworkPlayWithOthersWin3 = 66,
	NetworkPlayWithOthersWin4 = 67,

	/// <summary>
	/// 네트워크 목숨 아이템 획득
	/// </summary>
	NetworkItemLife1 = 68,
	NetworkItemLife2 = 69,
	NetworkItemLife3 = 70,

	/// <summary>
	/// The first attack tier is 89 while the next tiers continue from 71.
	/// </summary>
	NetworkItemAttack1 = 89,
	NetworkItemAttack2 = 71,
	NetworkItemAttack3 = 72,
	NetworkItemAttack4 = 73,

	/// <summary>
	/// 네트워크 미러반사 아이템 사용
	/// </summary>
	NetworkItemReflect1 = 74,
	NetworkItemReflect2 = 75,
	NetworkItemReflect3 = 76,

	/// <summary>
	/// 네트워크 미러반사 아이템 반사당함
	/// </summary>
	NetworkItemReflected1 = 77,
	NetworkItemReflected2 = 78,
	NetworkItemReflected3 = 79,

	/// <summary>
	/// 글로벌 랭킹 1위
	/// </summary>
	GlobalRankerOverall1 = 80,

	/// <summary>
	/// 글로벌 랭킹 3위권
	/// </summary>
	GlobalRankerOverall2 = 81,

	/// <summary>
	/// 글로벌 랭킹 10위권
	/// </summary>
	GlobalRankerOverall3 = 82,

	/// <summary>
	/// 글로벌 랭킹 50위권
	/// </summary>
	GlobalRankerOverall4 = 83,

	/// <summary>
	/// SNS 포스팅 1회
	/// </summary>
	SNSPosting1 = 84,

	/// <summary>
	/// SNS 포스팅 10회
	/// </summary>
	SNSPosting2 = 85,

	/// <summary>
	/// SNS 포스팅 100회
	/// </summary>
	SNSPosting3 = 86,

	/// <summary>
	/// SNS 포스팅 1000회
	/// </summary>
	SNSPosting4 = 87,

	/// <summary>
	/// 업적 카운트
	/// </summary>
	Count = 90
}
/// <summary>
/// Definition of a tracked statistic: its name key and how new values merge into it.
/// </summary>
public class Statistics
{
  #region Variables
  public readonly string sNameKey_;
  public readonly eCalculationType eCalcType_;
  #endregion
	
  #region Function
  public Statistics(string _sNameKey, 
                    eCalculationType _eCalcType
                    )
  {
    sNameKey_ = _sNameKey;
    eCalcType_ = _eCalcType;
  }
  #endregion
}
/// <summary>
/// One tier of an achievement: reached when the stat compared with iValue_ by eValueCondition_
/// holds, giving iPoint_ points.
/// </summary>
public class SubAchievement
{
  #region Variables
  public readonly int iStep_;
  public readonly int iValue_;
  public readonly eCondition eValueCondition_;
  public readonly int iPoint_;
  public readonly string sTitleKey_;
  public readonly string sDescriptionKey_;
  #endregion
	
  #region Function
  public SubAchievement( int _iStep, 
                         int _iValue, 
                         eCondition _eValueCondition, 
                         int _iPoint, 
                         string _sTitleKey, 
                         string _sDescriptionKey 
                        )
  {
    iStep_ = _iStep;
    iValue_ = _iValue;
    eValueCondition_ = _eValueCondition;
    iPoint_ = _iPoint;
    sTitleKey_ = _sTitleKey;
    sDescriptionKey_ = _sDescriptionKey;
  }
  #endregion	
}

/// <summary>
/// Values match the iBGMTheme_ numbers the sound page stores, 0 and 1.
/// </summary>
public enum eBGMTheme
{
  /// <summary>
  /// 데빌
  /// </summary>
  Devi = 0,

  /// <summary>
  /// 아스타로스
  /// </summary>
  Astaroth
}
