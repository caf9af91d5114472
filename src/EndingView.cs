/*
 * Runs an ending fade as a state machine stepped in Update: half a second after Start it fades out
 * the Ending1 shadow, then fades in the message image and three texts, and waits. An animation
 * event calls MakeScoreView to fade the message out, after which the play UI manager builds the
 * game over view. p_Color is shared across phases, falling to alpha 0 in one and rising again in
 * the next.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EndingView : MonoBehaviour
{
	enum eEndingState
	{
		Wait,
		FadeOutShadow,
		FadeInMessage,
		FadeOutMessage,
	}
	
	[SerializeField]
	eEndingState e_State_;
	
	Image p_Ending1_;
	Color p_Color;
	
	public Image p_EndingMessage_;
	public Text p_A_;
	public Text p_B_;
	public Text p_C_;
	Color p_YellowColor_;
	
	float f_FadeSpeed_							= 0.9f;
	
	void Awake()
	{
		p_Ending1_ = transform.Find( "Ending1" ).GetComponent<Image>();
		p_Color = p_Ending1_.color;
		// p_A_ keeps its own colour so it fades with its yellow tint, while the other texts use
		// p_Color.
		p_YellowColor_ = p_A_.color;
	}
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(0.5f);
		
		e_State_ = eEndingState.FadeOutShadow;
	}
	
	void Update()
	{
		switch ( e_State_ )
		{
		case eEndingState.FadeOutShadow:
			// At 0.9 per second, a full fade from alpha 1 takes about 1.1 seconds.
			p_Color.a -= f_FadeSpeed_ * Time.deltaTime;
			p_Ending1_.color = p_Color;
			
			if ( p_Color.a <= 0 )
			{
				p_Color.a = 0;
				
				e_State_ = eEndingState.FadeInMessage;
			}
			break;
		case eEndingState.FadeInMessage:
			p_Color.a += f_FadeSpeed_ * Time.deltaTime;
			p_YellowColor_.a += f_FadeSpeed_ * Time.deltaTime;
			
			p_EndingMessage_.color = p_Color;
			p_A_.color		= p_YellowColor_;
			p_B_.color		= p_Color;
			p_C_.color		= p_Color;
			
			if ( p_Color.a >= 1 )
			{
				p_Color.a = 1;
				
				e_State_ = eEndingState.Wait;
			}
			break;
		case eEndingState.FadeOutMessage:
			p_Color.a -= f_FadeSpeed_ * Time.deltaTime;
			p_YellowColor_.a -= f_FadeSpeed_ * Time.deltaTime;
			
			p_EndingMessage_.color = p_Color;
			p_A_.color		= p_YellowColor_;
			p_B_.color		= p_Color;
			p_C_.color		= p_Color;
			
			if ( p_Color.a <= 0 )
			{
				// Switching to Wait first means the game over view is built only once.
				e_State_ = eEndingState.Wait;
				
			    UIManager_Play.shared.MakeGameOverView();
			}
			break;
		}
	}
	
	// Anim 에서 호출됨.
	public void MakeScoreView()
	{
		e_State_ = eEndingState.FadeOutMessage;
	}
}
