/*
 * Soul pickups: each Enable call sets the score (blue 3, yellow 50), plays that colour's animation
 * and, when reversed, turns on the fade component. Disappear plays the vanish trigger, turns off
 * the collider, resets the fade and adds the score. Yellow souls also feed static counters that
 * all souls share, and call Combo when a pattern's count reaches its maximum.
 */
using UnityEngine;
using System;

public class SoulScript : MonoBehaviour {
	public SoulDisappear pSoulDisappear_;
	public int i_Score_;

	private Animator p_Anim_;
	public int i_PatternIndex_;
	public int i_MaxYellowSoulNum_;
	private static int i_CountedYellowSoulNum_;
	/// <summary>
	/// Starting at -1 makes the first yellow soul whose pattern index differs begin a fresh count
	/// at 1.
	/// </summary>
	private static int i_CountedPatternIndex_ = -1;


	int i_BlueNormal_ = Animator.StringToHash("BlueNormal");
	int i_YellowNormal_ = Animator.StringToHash("YellowNormal");


	void Awake() {
		p_Anim_ = GetComponent<Animator>();
	}


	public void EnableBlueSoul(bool bReverse) {
		i_Score_ = 3;
		p_Anim_.enabled = true;
		p_Anim_.Play(i_BlueNormal_);
		if(bReverse) {
			pSoulDisappear_.enabled = true;
		}
	}

	public void EnableYellowSoul(bool bReverse) {
		i_Score_ = 50;
		p_Anim_.enabled = true;
		p_Anim_.Play(i_YellowNormal_);
		if(bReverse) {
			pSoulDisappear_.enabled = true;
		}
	}

	public void Disappear(){
		p_Anim_.SetTrigger("t_Disappear");
		collider2D.enabled = false;
		pSoulDisappear_.ResetColor();

		UIManager_Play.shared.UpdateScore(i_Score_);
		// A score of 50 is what marks a yellow soul here, so changing the yellow score changes
		// this branch.
		if(i_Score_ == 50){
			// With a max of 3, three souls from one pattern count 1, 2, 3, and Combo fires on the
			// third. A soul from another pattern resets the count to 1.
			if(i_CountedPatternIndex_ == i_PatternIndex_) {
				++i_CountedYellowSoulNum_;
				if(i_CountedYellowSoulNum_ == i_MaxYellowSoulNum_) {
					UIManager_Play.shared.Combo(i_CountedYellowSoulNum_);
				}
			}
			else {
				i_CountedPatternIndex_ = i_PatternIndex_;
				i_CountedYellowSoulNum_ = 1;
				if(i_CountedYellowSoulNum_ == i_MaxYellowSoulNum_) {
					UIManager_Play.shared.Combo(i_CountedYellowSoulNum_);
				}
			}
			// Maps progress to 0..4 across the five red sounds eItemRed0..eItemRed4. Example 3 of 6
			// gives 2; a full set would give 5, so it is kept on eItemRed4.
			int iRatio = Mathf.Min((int)((float)i_CountedYellowSoulNum_ / i_MaxYellowSoulNum_ * 5f), 4);
			SFXManager.shared.play(SFXKey.eItemRed0 + iRatio);
			UIManager_Play.shared.UpdateYellowSoul();
		}
		else {
			// The integer upper bound is exclusive, so this picks one of three blue sounds.
			int iRandom = UnityEngine.Random.Range(0,3);
			SFXManager.shared.play(SFXKey.eItemBlue0 + iRandom);
			UIManager_Play.shared.UpdateBlueSoul();
		}
	}

	public void DisableSoul() {
		p_Anim_.enabled = false;
		pSoulDisappear_.enabled = false;
	}
}
