/*
 * Drives one floor tile: each Change method shows a sprite or a pooled prefab block and turns its
 * glow effects off, and each Hide method removes it and turns them on. The Reverse variants set
 * the collider opposite to the visuals, so a hidden tile stays solid and a shown one is passable.
 * It also toggles the colliders of its queued souls, and each updateLight call fades its light by
 * the player's horizontal distance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BlockSet : MonoBehaviour 
{
	bool				bIsSoulActivated_;

	[HideInInspector]
	public Transform	p_HookingObject_;
	Light				pBlockLight_;
	GameObject			pFlame_;
	GameObject			pLandmine_;
	public SpriteRenderer	p_Renderer_;
	Prefab				pBlock_;
	Collider2D			p_Collider_;
	public Queue<SoulScript>	p_SoulQueue_ = new Queue<SoulScript>();
	public Queue<Transform>		p_BlueSoulQueue_ = new Queue<Transform>();
	public Queue<Transform>		p_YellowSoulQueue_ = new Queue<Transform>();
	
	void Awake()
	{
		p_Renderer_ = GetComponent<SpriteRenderer>();
		p_Collider_ = GetComponent<Collider2D>();
		pBlockLight_ = GetComponentInChildren<Light>();
		pFlame_ = this.FindTransform("Eternal Flame").gameObject;
		pLandmine_ = this.FindTransform("Landmine").gameObject;
	}
	
	/// <summary>
	/// Enabling or disabling always restarts the light at zero intensity; later updateLight calls
	/// raise it again.
	/// </summary>
	private void setEffectActive( bool bActive )
	{
		pBlockLight_.enabled = bActive;
		pBlockLight_.intensity = 0;
		pFlame_.SetActive( bActive );
		pLandmine_.SetActive( bActive );
	}
	
	public void ChangeFloor( Sprite _p_Sprite )
	{
		p_Renderer_.enabled = true;
		p_Renderer_.sprite = _p_Sprite;
		p_Collider_.enabled = true;
		
		setEffectActive( false );
	}
	
	public void HideFloor()
	{
		p_Renderer_.enabled = false;
		p_Collider_.enabled = false;
		
		setEffectActive( true );
	}
	
	public void ChangeFloorReverse( Sprite _pSprite )
	{
		p_Renderer_.enabled = true;
		p_Renderer_.sprite = _pSprite;
		p_Collider_.enabled = false;
		
		setEffectActive( false );
	}
	
	public void HideFloorReverse()
	{
		p_Renderer_.enabled = false;
		p_Collider_.enabled = true;
		
		setEffectActive( true );
	}
	
	public void ChangeFloorBlock( Prefab pBlock )
	{
		// The previous prefab block is released before the new one is attached, so a tile never
		// holds two.
		if( pBlock_ != null )
		{
			pBlock_.deactivate();
		}
		
		pBlock_ = pBlock;
		pBlock_.activate( transform );
		p_Collider_.enabled = true;
		
		setEffectActive( false );
	}
	
	public void HideFloorBlock()
	{
		if( pBlock_ != null )
		{
			pBlock_.deactivate();
		}
		
		pBlock_ = null;
		p_Collider_.enabled = false;
		
		setEffectActive( true );
	}
	
	public void ChangeFloorBlockReverse( Prefab pBlock )
	{
		if( pBlock_ != null )
		{
			pBlock_.deactivate();
		}
		
		pBlock_ = pBlock;
		pBlock_.activate( transform );
		p_Collider_.enabled = false;
		
		setEffectActive( false );
	}
	
	public void HideFloorBlockReverse()
	{
		if( pBlock_ != null )
		{
			pBlock_.deactivate();
		}
		
		pBlock_ = null;
		p_Collider_.enabled = true;
		
		setEffectActive( true );
	}

	/// <summary>
	/// Skips the loop when the state is unchanged, so repeated calls with the same value do no
	/// work.
	/// </summary>
	public void setSoulActivate( bool bActivate )
	{
		if( bIsSoulActivated_ == bActivate )
		{
			return;
		}
		
		bIsSoulActivated_ = bActivate;
		
		foreach( SoulScript pSoul in p_SoulQueue_ )
		{
			pSoul.collider2D.enabled = bIsSoulActivated_;
		}
	}

	/// <summary>
	/// Reflects only the prefab block; sprite floors set by ChangeFloor leave this true.
	/// </summary>
	public bool isEmpty()
	{
		return pBlock_ == null;
	}
	
	public void clearEffects()
	{
		Transform[] pChildren = transform.FindTransform( LayerMask.NameToLayer( "TransparentFX" ) );
		foreach( Transform pChild in pChildren )
		{
			Destroy( pChild.gameObject );
		}
	}
	
	public void updateLight()
	{
		if( pBlockLight_.enabled )
		{
			pBlockLight_.transform.LookAt(MainPlayManager.shared.pHKPlayer_.transform.position);
			
			float fDistance = Mathf.Abs( pBlockLight_.transform.position.x - MainPlayManager.shared.pHKPlayer_.transform.position.x );
			if( fDistance > 200 )
			{
				pBlockLight_.intensity = 0;
			}
			else
			{
				// Linear falloff over 200 units: a player 50 units away gives (200-50)/200 = 0.75.
				pBlockLight_.intensity = (200-fDistance) / 200;
			}
		}
	}
}
