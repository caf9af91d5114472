/*
 * Shows a speed-up announcement by firing the t_SpeedUp trigger on the Animator that Awake caches.
 */
using UnityEngine;

public class Anouncement2 : MonoBehaviour
{
	RectTransform 	pRectTransform_;
	Animator 		pAnim_;
	
	Vector2 		vLittleLeftPos_		= new Vector2(-65, 0f);
	Vector2 		vSizeTypeA_			= new Vector2(228, 40);
	Vector2			vSizeTypeB_			= new Vector2(206, 58);
	
	void Awake()
	{
		pRectTransform_ = transform as RectTransform;
		pAnim_ = GetComponent<Animator>();
	}
	
	public void SetSpeedUp()
	{
		pAnim_.SetTrigger( "t_SpeedUp" );
	}
}
