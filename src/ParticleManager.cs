/*
 * Spawns named effect prefabs loaded from Resources/Prefab/Effects and tracks each instance in a
 * list. A coroutine prunes that list every five seconds, dropping entries Unity has since
 * destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParticleManager : MonoBehaviour
{
	public static ParticleManager shared;


	public List<GameObject> pParticles_ = new List<GameObject>();

	public List<GameObject> pActiveParticles_ = new List<GameObject>();
	
	void Awake()
	{
		shared = this;
	}
	
	void Start()
	{
		pParticles_.AddRange( Resources.LoadAll<GameObject>("Prefab/Effects") );
		StartCoroutine("CheckForDeletedParticles");
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Places the effect as a sibling of the given transform, at that transform's local position.
	/// </summary>
	public void play( string sName, Transform pTransform )
	{
		GameObject pParticle = spawnParticle( sName );
		pParticle.transform.parent = pTransform.parent;
		pParticle.transform.localPosition = pTransform.localPosition;
	}
	
	public void play( string sName, Transform pParent, Vector3 vPosition )
	{
		GameObject pParticle = spawnParticle( sName );
		pParticle.transform.parent = pParent;
		pParticle.transform.position = vPosition;
	}
	
	/// <summary>
	/// Returns null when no loaded prefab has the name; looping particle systems get stop and
	/// self-destruct components, so the prune pass can later drop them.
	/// </summary>
	private GameObject spawnParticle( string sName )
	{
		GameObject pObject = null;
		foreach( GameObject pPrefab in pParticles_ )
		{
			if( pPrefab.name == sName )
			{
				pObject = (GameObject)Instantiate( pPrefab );
			}
		}
		
		if( pObject == null )
		{
			return null;
		}
		
		pObject.transform.position = Vector3.zero;
		
		pObject.SetActive( true );
		ParticleSystem pParticleSystem = pObject.GetComponent<ParticleSystem>();
		if( pParticleSystem != null && pParticleSystem.loop )
		{
			pParticleSystem.gameObject.AddComponent<CFX_AutoStopLoopedEffect>();
			pParticleSystem.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		}
		
		pActiveParticles_.Add( pObject );
		return pObject;
	}
	
	IEnumerator CheckForDeletedParticles()
	{
		while( true )
		{
			yield return new WaitForSeconds(5);
			
			int iCount = pActiveParticles_.Count-1; 
			// Walking backwards lets RemoveAt run without shifting entries still to be checked.
			while( iCount >= 0 )
			{
				if( pActiveParticles_[iCount] == null )
				{
					pActiveParticles_.RemoveAt(iCount);
				}
				iCount--;
			}
		}
	}
	
	private void destroyParticles()
	{
		
		// Destroys live instances and empties the list; entries already destroyed are only
		// removed.
		for( int i = pActiveParticles_.Count-1; i >= 0; --i )
		{
			if( pActiveParticles_[i] != null )
			{
				Destroy( pActiveParticles_[i] );
			}
			pActiveParticles_.RemoveAt(i);
		}
	}
}
