using UnityEngine;

public class SoulDisappear : MonoBehaviour {
	private SpriteRenderer pSpriteRenderer_;
	private Transform pTransform_;

	// 리셋하지 않으면 이전 컬러값을 물려받으니 리셋을 위해 미리 쓰레기값 없도록 white 처리.
	private Color pColor_ = Color.white; 

	private void Awake() {
		this.pSpriteRenderer_ = GetComponent<SpriteRenderer>();
		this.pTransform_ = transform;
		// Starts disabled; fading runs only for souls enabled with bReverse.
		enabled = false;
	}

	private void OnEnable() {
		this.pColor_.a = 1f;
		this.pSpriteRenderer_.color = this.pColor_;
	}


	// update는 램이 많이 돌아간다기에 90도 찢어지는 카메라 상황에 특히 사용하지 않는 fixed update로.
	void FixedUpdate() {
		// Fading starts only once the soul passes x=300.
		if(this.pTransform_.position.x < 300f) { // 그냥 넉넉하게 잡아서 300. 360까지 갈 일은 없을 듯.
			// Alpha drops at 5 per second, so a soul fully fades in about 0.2 seconds.
			this.pColor_.a -= Time.deltaTime * 5f;
			this.pSpriteRenderer_.color = this.pColor_;
		}
	}

	public void ResetColor() {
		this.pColor_.a = 1f;
		this.pSpriteRenderer_.color = pColor_;
		this.enabled = false;
	}

}
