/*
 * Makes souls vanish on contact: any trigger whose tag contains "Soul" is sent a Disappear
 * message.
 */
using UnityEngine;


class BodyCollider : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D _c_Other)
	{
		if( _c_Other.tag.Contains( "Soul" ) )
		{
			_c_Other.gameObject.SendMessage( "Disappear" );
		}
	}
}
