using UnityEngine;

/// <summary>
/// 시간이 지나면, 부모 오브젝트를 포함한 모든 컴포넌트 자식을 없앱니다.
/// </summary>

public class DestroyTimer : MonoBehaviour
{
	public float	f_WaitTime_			= 0.5f;
	
	void Start()
	{
		// The delay counts from Start, not from instantiation.
		Destroy( gameObject, f_WaitTime_ );
	}
}
