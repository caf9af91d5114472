using UnityEngine;

public class FloatingTexture : MonoBehaviour 
{
	Material pMaterial_;
	float fTimer_;
	public float fMulSpeed_ = 0.3f;
	public float fAddSpeed_ = 0.3f;

	// Use this for initialization
	void Start()
	{
		pMaterial_ = renderer.material;
	}
	
	// Update is called once per frame
	void Update()
	{
		// The scroll speed has a part that stops when play is paused and a constant part that
		// always runs.
		fTimer_ += Time.deltaTime * fMulSpeed_ * MainPlayManager.shared.getBGSpeed() + Time.deltaTime * fAddSpeed_;
		// Wrapping the offset within 0 to 1 keeps it small, since the texture repeats anyway.
		if( fTimer_ > 1.0f )
		{
			fTimer_--;
		}
		pMaterial_.SetTextureOffset( "_MainTex", new Vector2( fTimer_, 0 ) );
	}
}
