/*
 * Immutable pair of an in-app product ID and its description key.
 */
using UnityEngine;

public class InAppItem
{
	public readonly string sID_;
	public readonly string sDescKey_;
	
	public InAppItem( string _sID, string _sDescKey )
	{
		sID_ = _sID;
		sDescKey_ = _sDescKey;
	}
}
