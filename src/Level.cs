/*
 * Builds a read-only level record from one XML node: its id, speed and tile count, plus a
 * comma-separated list of pattern ids parsed into integers.
 */
using UnityEngine;
using System;
using System.Xml;

public class Level 
{
    #region variable

    // 번호
    public readonly int i_ID_;

    // 속도
    public readonly float f_Speed_;

    // 타일 수
    public readonly int i_TileNum_;

    // 패턴 배열
    public int[] i_Patterns_;

    #endregion

    #region function

	// 생성
    public Level(XmlNode _p_LevelNode)
    {
        i_ID_ = XmlFunction.iGetAttribute(_p_LevelNode, "id", 0);
        f_Speed_ = XmlFunction.fGetAttribute(_p_LevelNode, "speed", 0f);
		i_TileNum_ = XmlFunction.iGetAttribute(_p_LevelNode, "tileNum", 0);
		
		// For example, "3,5,7" becomes {3, 5, 7}. An empty entry such as "3,,7" makes
		// Convert.ToInt32 throw.
		string[] sPatterns = XmlFunction.sGetAttribute(_p_LevelNode, "patterns", null).Split(new char[]{','});
		
		i_Patterns_ = new int[sPatterns.Length];
		for( int i = 0; i < i_Patterns_.Length; i++ )
		{
			i_Patterns_[i] = Convert.ToInt32(sPatterns[i]);
		}
    }

    #endregion
}
