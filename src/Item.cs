using UnityEngine;

/// <summary>
/// Shop item data, fixed at construction; values are stored as given with no checks.
/// </summary>
public class Item
{
	public readonly string sNameKey_;							// 아이템 이름(한글)
	
	public readonly int iEquipLimit_;							// 장착 제한 수
	public readonly int iRunTime_;							// 아이템 지속 시간
	public readonly int iCoolTime_;							// 쿨 타임
	
	public readonly bool bBlueSpend_;							// 파랑 소지량
	public readonly int iSpend_;								// 구매 비용
	public readonly string sDescKey_;							// 설명
	public readonly int iEtc_;
	
	public Item( string _sNameKey, int _iEquipLimit, int _iRunTime, int _iCoolTime, bool _bBlueSpend, int _iSpend, string _sDescKey, int _iEtc )
	{
		sNameKey_		= _sNameKey;
		
		iEquipLimit_	= _iEquipLimit;
		iRunTime_		= _iRunTime;
		iCoolTime_		= _iCoolTime;
		
		bBlueSpend_		= _bBlueSpend;
		iSpend_			= _iSpend;
		sDescKey_		= _sDescKey;
		iEtc_			= _iEtc;
	}
}
