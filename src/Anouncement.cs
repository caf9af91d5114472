/*
 * Drives an announcement UI element: each Set method resizes or moves its RectTransform, then
 * fires an Animator trigger or jumps to the Empty state. Awake caches the transform and Animator,
 * so it must run before any Set call.
 */
using UnityEngine;

public class Anouncement : MonoBehaviour
{
	RectTransform		p_Transform_;
	Animator 			p_Anim_;
	int i_Empty_ = Animator.StringToHash("Empty");
	Vector2 v_LittleUpPosition_ = new Vector2(0f, 35f);
	string[] sTrigger_ = new string[]{ "t_Good", "t_Great", "t_Excellent", "t_Awesome" };
	
	void Awake()
	{
		p_Transform_ = transform as RectTransform;
		p_Anim_ = GetComponent<Animator>();
	}
	
	public void SetReadyGo()
	{
		p_Transform_.sizeDelta = new Vector2(164f, 40f );
		
		p_Anim_.SetTrigger( "t_ReadyGo" );
	}
	
	public void SetPause()
	{
		p_Anim_.Play(i_Empty_);
	}
	
	public void SetContinue()
	{
		p_Transform_.anchoredPosition = Vector2.zero;
		p_Transform_.sizeDelta = new Vector2(42f, 62f );	// 42 62
		
		p_Anim_.SetTrigger( "t_Continue" );
	}
	
	/// <summary>
	/// Undoes the pause by setting time scale back to 1 and reopening the touch pad and pause
	/// button statics.
	/// </summary>
	public void Continue()
	{
		// 애니메이션을 통해서 실행
		Time.timeScale = 1;
		TouchPad.b_CanTouch_ = true;
		PauseButton.b_CanPress_ = true;
	}
	
	public void SetBestScore()
	{
		// Playing Empty first cuts off the running clip before the best-score trigger fires.
		p_Anim_.Play(i_Empty_);
		p_Transform_.anchoredPosition = v_LittleUpPosition_;
		p_Transform_.sizeDelta = new Vector2(236f, 32f );
		
		p_Anim_.SetTrigger( "t_BestScore" );
	}
	
	public void SetBonus( int iGrade )
	{
		// iGrade indexes sTrigger_, so only 0 to 3 are valid; any other value throws before the
		// bonus sound plays.
		p_Anim_.SetTrigger( sTrigger_[ iGrade ] );
		
		SFXManager.shared.play( SFXKey.eBonus );
	}
}
