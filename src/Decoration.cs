/*
 * Scrolls eight magma pieces left at 80 units per second as a ring, moving the front piece to the
 * far right once it passes x = -144; Init must run before the first update.
 */
using UnityEngine;

public class Decoration : MonoBehaviour
{
	private const float MAGMA_DEFAULT_SPEED = -80.0f;

	private int iMagmaFront_ = 0;
	private Transform[] pMagma_ = new Transform[8];

	private Vector2 vMagmaTransVector_ = Vector2.zero;

	/// <summary>
	/// The piece just behind the front in the ring: with front 0 this is 7.
	/// </summary>
	private int iMagmaLast_
	{
		get
		{
			return (iMagmaFront_+7) % 8;
		}
	}

	private int iMagmaNext_
	{
		get
		{
			return (iMagmaFront_+1) % 8;
		}
	}

	// Use this for initialization
	public void Init()
	{
		string sMagmaName = "Magma_{0}";
		for( int i = 0; i < 8; ++i )
		{
			pMagma_[i] = transform.Find( string.Format( sMagmaName, i ) );
		}
	}
	
	// Update is called once per frame
	public void UpdateByDeltaTime( float _fDeltaTime )
	{
		vMagmaTransVector_.x = MAGMA_DEFAULT_SPEED * _fDeltaTime;
		for( int i = 0; i < 8; ++i )
		{
			pMagma_[i].Translate( vMagmaTransVector_ );
		}
		if( pMagma_[iMagmaFront_].position.x < -144.0f )
		{
			// Placing the piece 96 past the last one keeps the strip unbroken; y stays zero
			// because only x of this vector is ever set.
			vMagmaTransVector_.x = pMagma_[iMagmaLast_].position.x + 96.0f;
			pMagma_[iMagmaFront_].position = vMagmaTransVector_;
			
			iMagmaFront_ = iMagmaNext_;
		}
	}
}
