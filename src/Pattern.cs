/*
 * Builds a pattern from XML: its id, frequency and ordered block ids, plus the total kind-2 soul
 * count over those blocks.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class Pattern
{
	public readonly int i_ID_;
	public readonly int i_Frequency_;
	
	public readonly int[] i_Blocks_;
	public readonly int i_MaxYellowSoulNum_;
	
	public Pattern( XmlNode _p_PatternNode, Dictionary<int, Block> _pBlockDic )
	{
		i_ID_ = XmlFunction.iGetAttribute( _p_PatternNode, "id", 0 );
		i_Frequency_ = XmlFunction.iGetAttribute( _p_PatternNode, "frequency", 0 );
		
		string[] sBlock = XmlFunction.sGetAttribute( _p_PatternNode, "blocks", null ).Split( new char[]{ ',' } );
		i_Blocks_ = new int[sBlock.Length];
		for( int i1 = 0; i1 < i_Blocks_.Length; ++i1 )
		{
			i_Blocks_[i1] = System.Convert.ToInt32( sBlock[i1] );
			
			// Every id must already be a key in the block dictionary; a repeated id adds its count
			// again.
			i_MaxYellowSoulNum_ += _pBlockDic[i_Blocks_[i1]].i_YellowSoulNum_;
		}
	}
}
