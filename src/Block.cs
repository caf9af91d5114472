/*
 * Parses one block element from XML into its id, floor and hook flags and, when present, its list
 * of soul items, counting the items of kind 2 into i_YellowSoulNum_.
 */
using System.Xml;
using UnityEngine;

public class Block
{
	public readonly int i_ID_;
	public readonly bool b_Floor_;
	public readonly bool b_Hook_;

	public readonly Soul[] p_Items_;
	public readonly int i_YellowSoulNum_;

	public Block( XmlNode _p_BlockNode )
	{
		i_ID_ = XmlFunction.iGetAttribute( _p_BlockNode, "id", 0 );
		
		int iFloor = XmlFunction.iGetAttribute( _p_BlockNode, "floor", 0 );
		b_Floor_ = iFloor == 0 ? false : true;
		
		int iHook = XmlFunction.iGetAttribute( _p_BlockNode, "hook", 0 );
		b_Hook_ = iHook == 0 ? false : true;
		
		// Items are read only when the element carries exactly four attributes.
		if( _p_BlockNode.Attributes.Count == 4 )
		{
			string[] sItems = XmlFunction.sGetAttribute( _p_BlockNode, "items", null ).Split( new char[]{ ',' } );
			p_Items_ = new Soul[sItems.Length];
			for( int i = 0; i < p_Items_.Length; ++i )
			{
				int iNum = System.Convert.ToInt32( sItems[i] );
				int iKind = iNum / 100;
				
				if( iKind == 2 )
				{
					++i_YellowSoulNum_;
				}
				
				// Codes count from 1 in rows of four: 207 gives kind 2, cell 6, column 2, row 1.
				int iPosition = ( iNum - 1 ) % 100;
				p_Items_[i] = new Soul( iKind, iPosition % 4, iPosition / 4 );
			}
		}
	}
}
