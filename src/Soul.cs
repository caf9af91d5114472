/*
 * Stores a soul's kind and converts its grid cell to pixel offsets: column 3, row 2 gives (72,
 * 54).
 */
using UnityEngine;

public class Soul
{
	public readonly int		i_ItemKind_;
	public readonly int		i_PositionX_;
	public readonly int		i_PositionY_;

	public Soul( int _i_Kind, int _i_PosX, int _i_PosY )
	{
		i_ItemKind_ = _i_Kind;

		i_PositionX_ = _i_PosX * 24;
		i_PositionY_ = _i_PosY * 24 + 6;
	}
}
