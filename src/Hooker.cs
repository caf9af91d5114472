/*
 * Moves a player's hook: once thrown, it extends each frame while the touch pad is held and is
 * pulled back on release or at y 350. Its state lives in the parent HKPlayer's e_HookerState_,
 * written by Throw, Attach and DragBack and read every frame by UpdateByState. A trigger hit on a
 * collider whose tag contains HookingObject during Throw attaches the hook and puts the player
 * into Hooking until Detach brings it back.
 */
using UnityEngine;

public class Hooker : MonoBehaviour {
	private HKPlayer p_HKPlayer_;
	private SpriteRenderer p_Renderer_;
	public SpriteRenderer pArmRenderer_;
	public SpriteRenderer pBorderRenderer_;

	private readonly Vector2 v_DefaultLocalPosition_ = new Vector2(5, 5);
	private readonly Vector3 v_DefaultAngle_ = new Vector3(0, 0, -45);
	private Vector2 v_Direction_ = Vector2.one;

	[HideInInspector]public bool b_Hooked_;
	private Vector3 v_HookedPos_;

	private Vector3 v_Difference_;

	void Awake() {
		p_HKPlayer_  = GetComponentInParent<HKPlayer>();
		p_Renderer_ = GetComponent<SpriteRenderer>();
		p_Renderer_.enabled = false;
		pArmRenderer_.enabled = false;
		pBorderRenderer_.enabled = false;

		Set();
	}

	void Update() {
		UpdateByState();
	}

	void OnTriggerEnter2D(Collider2D _c_Other) {
		if (_c_Other.tag.Contains("HookingObject") && p_HKPlayer_.e_HookerState_ == eHookerState.Throw) {
			Attach(_c_Other.transform);
		}
	}

	/// <summary>
	/// Multiplies the current direction, so calls compound: fHandSpeed_ 2 gives a factor of 3 and
	/// turns (1,1) into (3,3), and a second call turns it into (9,9).
	/// </summary>
	public void Ref(Character _p_Character) {
		float fScale = _p_Character.fHandSpeed_ * 1.5f;
		v_Direction_.x *= fScale;
		v_Direction_.y *= fScale;
	}

	void Set() {
		transform.localPosition = v_DefaultLocalPosition_;
		transform.localEulerAngles = v_DefaultAngle_;
	}

	public void Throw() {
		p_Renderer_.enabled = true;
		pArmRenderer_.enabled = true;
		pBorderRenderer_.enabled = true;
		p_HKPlayer_.e_HookerState_ = eHookerState.Throw;
	}

	public void DragBack() {
		transform.localPosition = v_DefaultLocalPosition_;
		p_Renderer_.enabled = false;
		pArmRenderer_.enabled = false;
		pBorderRenderer_.enabled = false;
		p_HKPlayer_.e_HookerState_ = eHookerState.Normal;
	}

	private void Attach(Transform _p_HookingObject) {
		p_HKPlayer_.e_HookerState_ = eHookerState.Attach;
		// Parented first so the hook then moves with the object; only y is snapped to the
		// collider's center, and x stays where the hit happened.
		transform.parent = _p_HookingObject;

		Vector2 vPosition = transform.position;
		vPosition.y = _p_HookingObject.collider2D.bounds.center.y;
		transform.position = vPosition;

		p_HKPlayer_.SetState(eCharacterState.Hooking);

		ParticleManager.shared.play("CFXM_Hit_C White", transform);
	}

	public void Detach() {
		// Reparented before DragBack, so the localPosition it resets is relative to the player
		// again.
		transform.parent = p_HKPlayer_.transform;
		transform.localEulerAngles = v_DefaultAngle_;

		DragBack();
	}

	private void UpdateByState() {
		switch (p_HKPlayer_.e_HookerState_) {
			case eHookerState.Throw:
				v_Difference_ = p_HKPlayer_.transform.position - transform.position;
				if (TouchPad.b_Touching_) {
					if (transform.position.y < 350) {
						MakeHookLonger();
					}
				}
				else {
					DragBack();
					return;
				}

				if (transform.position.y >= 350) {
					DragBack();
				}
				break;
			case eHookerState.Attach:
				p_HKPlayer_.RotateHand();
				break;
		}
	}

	private void MakeHookLonger() {
		// Scales the step by the number of 60 fps frames elapsed: at 30 fps deltaTime is about
		// 0.0333, giving a factor near 2, so the speed per second stays the same.
		transform.position += new Vector3(v_Direction_.x, v_Direction_.y, 0) * (Time.deltaTime / 0.016667f);
	}
}
