using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DynamicFont : MonoBehaviour
{
	public bool		b_Update_;						// 표시할 폰트 수정
	public bool		b_LeftPivot_;						// 정렬 방식: 왼쪽으로 하고싶은 경우
	public bool		b_White_;							// Yellow인지 White인지.
	public bool		b_Meter_;							// 미터 폰트
	
	/// <summary>
	/// One Image per child, in hierarchy order; it must hold all digits, plus one slot in meter
	/// mode.
	/// </summary>
	List<Image> 	p_ImageList_ 				= new List<Image>();				// 왼쪽
	List<int>		p_SingleDigitList_			= new List<int>();
	/// <summary>
	/// Index 10 holds the m sign.
	/// </summary>
	public Sprite[] p_Whites_					= new Sprite[ 11 ];				// 숫자 0 ~ 9, m
	public Sprite[] p_Yellow_					= new Sprite[ 11 ];				// 숫자 0 ~ 9, m

	void Awake()
	{
		foreach ( Transform _Child in transform )
			p_ImageList_.Add( _Child.GetComponent<Image>() );
	}
	
	void Start()
	{
		
	}
	
	public void UpdateFont( int i_Value )
	{
		// Inserting at the front leaves digits most significant first. Example: 305 gives [3, 0,
		// 5], and 0 gives [0].
		do
			p_SingleDigitList_.Insert( 0, i_Value % 10);
		while ( ( i_Value /= 10 ) != 0 );
		
		// Only the images the number (and the m sign) takes are shown, so no older digit stays.
		for ( int i = 0 ; i < p_ImageList_.Count ; i++ )
			p_ImageList_[ i ].enabled = i < p_SingleDigitList_.Count + ( b_Meter_ ? 1 : 0 );
		
		if ( b_LeftPivot_ )
		{
			if ( b_White_ )
			{
				for ( int i = 0 ; i < p_SingleDigitList_.Count ; i++ )
					p_ImageList_[ i ].sprite = p_Whites_[ p_SingleDigitList_[ i ] ];
				
				if ( b_Meter_ )
					p_ImageList_[ p_SingleDigitList_.Count ].sprite = p_Whites_[ 10 ];
			}
			else
			{
				for ( int i = 0 ; i < p_SingleDigitList_.Count ; i++ )
					p_ImageList_[ i ].sprite = p_Yellow_[ p_SingleDigitList_[ i ] ];
				
				if ( b_Meter_ )
					p_ImageList_[ p_SingleDigitList_.Count ].sprite = p_Yellow_[ 10 ];
			}
		}
		else
		{
			if ( b_White_ )
			{
				// Meter용
				if ( b_Meter_ )
				{
					// In meter mode child 0 is left for the m sign, so digits start at child 1.
					for ( int i = p_SingleDigitList_.Count, j = 0 ; i > 0 ; i--, j++ )
						p_ImageList_[ i ].sprite = p_Whites_[ p_SingleDigitList_[ j ] ];
				}
				else		// 일반
				{
					// Right pivot: child 0 shows the last digit. Example: 305 puts 5 on child 0, 0
					// on child 1 and 3 on child 2.
					for ( int i = p_SingleDigitList_.Count - 1, j = 0 ; i > -1 ; i--, j++ )
						p_ImageList_[ i ].sprite = p_Whites_[ p_SingleDigitList_[ j ] ];
				}
			}
			else
			{
				// Meter용
				if ( b_Meter_ )
				{
					for ( int i = p_SingleDigitList_.Count, j = 0 ; i > 0 ; i--, j++ )
						p_ImageList_[ i ].sprite = p_Yellow_[ p_SingleDigitList_[ j ] ];
				}
				else
				{
					for ( int i = p_SingleDigitList_.Count - 1, j = 0 ; i > -1 ; i--, j++ )
						p_ImageList_[ i ].sprite = p_Yellow_[ p_SingleDigitList_[ j ] ];
				}
			}
		}
		
		// Cleared so the list can be reused on the next call.
		p_SingleDigitList_.Clear();
	}
}
