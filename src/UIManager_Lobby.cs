/*
 * Runs the lobby screen. It shows the blue and yellow soul balances, a mini-map preview of the
 * equipped soul, character costume and stage, and four item slots, and it drives shop views for
 * characters, stages, soul costumes, items, slot unlocking and paid soul packs. Start fetches
 * GameData and UserData from GameMaster and fills the display. After that, OpenView records which
 * view is open (iViewKind_) and preselects an entry, and SelectSlot changes the entry (iSlotKind_)
 * and its price (bBlueSpend_, iSpendAmount_). BuyItem, OpenPopup and ClosePopup then read those
 * fields to charge souls and unlock content, so a view must be opened before they act. Soul packs
 * go through Google Play billing: OpenPopup starts the purchase under the bIsPurchaing_ guard, and
 * billing events credit the souls in didPurchase and consume the product.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

public class UIManager_Lobby : MonoBehaviour
{
	#region Singleton

	/// <summary>
	/// Awake assigns this only for the first instance, so later instances leave it pointing at the
	/// first one.
	/// </summary>
	public static UIManager_Lobby shared;
	void Awake()
	{
		if( shared == null )
		{
			shared = this;
			// Turning off useGUILayout skips Unity's OnGUI layout pass for this component.
			useGUILayout = false;
		}
	}

	#endregion
	#region Managed Resources

	[SerializeField]
	private ItemSlot_Lobby[] pItemSlot_;

	/// <summary>
	/// Index (0-3) of the item slot that opened the item view, or -1 when the view was opened from
	/// the shop or no slot is targeted. SelectSlot fills this slot when an item kind is picked.
	/// </summary>
	private int iOpenItemViewBySlot_ = -1;
	/// <summary>
	/// While this is true, OpenItemTypeView retargets the open item view instead of opening it
	/// again.
	/// </summary>
	private bool bItemViewOpend_;
	/// <summary>
	/// Set when a store purchase is sent. It blocks a second purchase and soul pack reselection
	/// until a billing callback clears it.
	/// </summary>
	private bool bIsPurchaing_;

	/// <summary>
	/// Product id of the most recent store purchase request.
	/// </summary>
	private string sID_ = string.Empty;

	/// <summary>
	/// Currency and amount of the last soul pack credited by didPurchase.
	/// </summary>
	private bool bBlueSoul_;
	private int iAmount_;

	[SerializeField]
	private Text pBlueSoulNumText_;
	[SerializeField]
	private Text pYellowSoulNumText_;
	[SerializeField]
	private Animator[] pSoulAnimator_;
	[SerializeField]
	private Image pMiniMapSoulImage_;
	[SerializeField]
	private Sprite[] pMiniMapSoulSprite_;
	[SerializeField]
	private Image pMiniMapCharImage_;
	[SerializeField]
	private Sprite[] pMiniMapCharSprite_;
	[SerializeField]
	private Image pMiniMapStageImage_;
	[SerializeField]
	private Sprite[] pMiniMapStageSprite_;
	[SerializeField]
	private Text pMiniMapStageText_;
	[SerializeField]
	private Animator[] pMenu_;
	[SerializeField]
	private Animator[] pView_;
	[SerializeField]
	private Image[] pSlotImage_;
	[SerializeField]
	private Sprite[] pUnlockedSoulSprite_;
	[SerializeField]
	private Sprite[] pLockedSoulSPrite_;
	[SerializeField]
	private Sprite[] pUnlockedCharSprite_;
	[SerializeField]
	private Sprite[] pLockedCharSprite_;
	[SerializeField]
	private Sprite[] pSoulPackSprite_;
	[SerializeField]
	private RectTransform pSelectImageRect_;
	[SerializeField]
	private Text[] pViewText_;
	[SerializeField]
	private Image pBuyButton_;
	[SerializeField]
	private Animator pPopup_;
	[SerializeField]
	private Text[] pPopupText_;
	[SerializeField]
	private GameObject pScrollView_;
	[SerializeField]
	private GameObject pMapScrollView_;
	[SerializeField]
	private GameObject[] pMapLocked_;
	[SerializeField]
	private RectTransform pMapSelectImageRect_;
	[SerializeField]
	private Text[] pMapSlotText_;
	[SerializeField]
	private RectTransform pScrollArea_;
	[SerializeField]
	private Sprite[] pItemSlotFrameSprite_;
	[SerializeField]
	private Sprite[] pItemSlotItemSprite_;
	[SerializeField]
	private GameObject pEmptySlot_;
	[SerializeField]
	private Text[] pItemViewCount_;
	[SerializeField]
	private Animator pItemSelectAnim_;
	[SerializeField]
	private Transform[] pItemSelectImagePos_;
	[SerializeField]
	private Text[] pItemViewText_;

	#endregion

	private GameData pGameData_;
	private UserData pUserData_;

	/// <summary>
	/// Kind of the view opened last. 0-4 are character types, 5 is the world map, 6 is soul
	/// costumes, 9 is soul packs, and eView.ItemType and eView.EmptySlot are the item and slot
	/// shops. The switches in OpenView, SelectSlot and ClosePopup all dispatch on this value.
	/// </summary>
	private int iViewKind_;
	/// <summary>
	/// Highlighted entry within the current view: a costume, stage, soul, item kind, locked slot or
	/// pack index. BuyItem, OpenPopup and ClosePopup act on this entry.
	/// </summary>
	private int iSlotKind_;
	/// <summary>
	/// Currency (true means blue) and price of the highlighted entry. OpenView and SelectSlot write
	/// these, and the purchase methods read them. For soul packs the amount is the number of souls
	/// the pack grants.
	/// </summary>
	private bool bBlueSpend_;
	private int iSpendAmount_;

	/// <summary>
	/// Text colours for prices paid in blue souls and in yellow souls.
	/// </summary>
	private Color pBlue = new Color( 0.29803923F, 0.9019608F, 0.9019608F );
	private Color pYellow = new Color( 1F, 0.9607843F, 0.4F );

	/// <summary>
	/// The data references must be set before InitLobbyUI, because every Set* method reads them.
	/// </summary>
	void Start()
	{
		InitPurchase();

		pGameData_ = GameMaster.shared.GameData;
		pUserData_ = GameMaster.shared.UserData;

		InitLobbyUI();

		BGMManager.shared.playBGM( BGMKey.eMain, true );
	}

	private void InitLobbyUI()
	{
		SetBlueSoulNum();
		SetYellowSoulNum();
		SetSoulCostume();
		SetCharCostume();
		SetStage();
		SetSlot();
	}
	private void SetBlueSoulNum()
	{
		// N0 adds group separators and no decimals, so 12345 shows as ": 12,345" in a culture that
		// uses commas.
		pBlueSoulNumText_.text = string.Format( "{0}{1:N0}", ": ", pUserData_.blueSoul );
	}
	private void SetYellowSoulNum()
	{
		pYellowSoulNumText_.text = string.Format( "{0}{1:N0}", ": ", pUserData_.yellowSoul );
	}
	private void SetSoulCostume()
	{
		// Animators 0, 1 and 3 always get the soul index, with animator 1 getting the +10 variant,
		// which is the same offset used wherever a yellow price is shown. Animator 2 is updated
		// only while the price text is visible.
		pSoulAnimator_[0].SetInteger( "i_Kind", pGameData_.iSoul_ );
		pSoulAnimator_[1].SetInteger( "i_Kind", pGameData_.iSoul_ + 10 );
		if( pViewText_[2].gameObject.activeSelf )
			pSoulAnimator_[2].SetInteger( "i_Kind", pGameData_.iSoul_ );
		pSoulAnimator_[3].SetInteger( "i_Kind", pGameData_.iSoul_ );
		pMiniMapSoulImage_.sprite = pMiniMapSoulSprite_[pGameData_.iSoul_];
	}
	private void SetCharCostume()
	{
		// Characters have six costumes each, laid out flat. For example, character 4 with costume
		// 1 gives 25. Only character 4 (indices 24-29) exceeds 23, so it gets its own offsets for
		// the character and soul images.
		int index = pGameData_.iCharacter * 6 + pGameData_.iCostume;

		if( index > 23 )
		{
			pMiniMapCharImage_.rectTransform.anchoredPosition = new Vector2( 39F, -81F );
			pMiniMapSoulImage_.rectTransform.anchoredPosition = new Vector2( 69F, -54F );
		}
		else
		{
			pMiniMapCharImage_.rectTransform.anchoredPosition = new Vector2( 29F, -81F );
			pMiniMapSoulImage_.rectTransform.anchoredPosition = new Vector2( 69F, -59F );
		}

		pMiniMapCharImage_.sprite = pMiniMapCharSprite_[index];
	}
	private void SetStage()
	{
		// Stage 0 shows a literal label. Other stages are looked up in the localization table by
		// their eStage member name.
		if( pGameData_.iStage_ == 0 )
		{
			pMiniMapStageText_.text = "Tutorial";
		}
		else
		{
			pMiniMapStageText_.text = pGameData_.GetLanguageContent( System.Enum.GetName( typeof( eStage ), pGameData_.iStage_ ) );
		}

		pMiniMapStageImage_.sprite = pMiniMapStageSprite_[pGameData_.iStage_];
	}
	private void SetSlot()
	{
		eItemSlot eItem;

		// Each stored slot value is cast to eItemSlot and drawn by SetOneSlot.
		for( int i = 0 ; i < 4 ; i++ )
		{
			eItem = (eItemSlot)pUserData_.iSlotInfo_[i];

			SetOneSlot( i, eItem );
		}
	}
	/// <summary>
	/// A locked slot gets frame sprite 1 and no item, and an empty slot gets frame 0 with item
	/// sprite 5. An item kind gets no frame, its own sprite and the count held in that slot. Values
	/// not listed here leave the slot as it was.
	/// </summary>
	private void SetOneSlot( int _iIndex, eItemSlot _eKind )
	{
		switch( _eKind )
		{
			case eItemSlot.Lock:
				pItemSlot_[_iIndex].SetItemSlot( _eKind, pItemSlotFrameSprite_[1], null, 0 );
				break;
			case eItemSlot.Empty:
				pItemSlot_[_iIndex].SetItemSlot( _eKind, pItemSlotFrameSprite_[0], pItemSlotItemSprite_[5], 0 );
				break;
			case eItemSlot.Life:
				pItemSlot_[_iIndex].SetItemSlot( _eKind, null, pItemSlotItemSprite_[0], pUserData_.iItemCount_[_iIndex] );
				break;
			case eItemSlot.SpeedBooster:
				pItemSlot_[_iIndex].SetItemSlot( _eKind, null, pItemSlotItemSprite_[1], pUserData_.iItemCount_[_iIndex] );
				break;
			case eItemSlot.SlowSpeed:
				pItemSlot_[_iIndex].SetItemSlot( _eKind, null, pItemSlotItemSprite_[2], pUserData_.iItemCount_[_iIndex] );
				break;
			case eItemSlot.LightWeight:
				pItemSlot_[_iIndex].SetItemSlot( _eKind, null, pItemSlotItemSprite_[3], pUserData_.iItemCount_[_iIndex] );
				break;
			case eItemSlot.HeavyWeight:
				pItemSlot_[_iIndex].SetItemSlot( _eKind, null, pItemSlotItemSprite_[4], pUserData_.iItemCount_[_iIndex] );
				break;
		}
	}

	#region Menu
	/// <summary>
	/// Opens only the menu at _iKind and closes the rest, so an index outside the array closes
	/// every menu. Any open views are also closed.
	/// </summary>
	public void OpenMenu( int _iKind )
	{
		for( int i = 0 ; i < pMenu_.Length ; i++ )
		{
			if( i == _iKind )
				pMenu_[i].SetBool( "b_Open", true );
			else
				pMenu_[i].SetBool( "b_Open", false );
		}

		CloseAllView();
	}
	public void CloseAllMenu()
	{
		for( int i = 0 ; i < pMenu_.Length ; i++ )
		{
			pMenu_[i].SetBool( "b_Open", false );
		}
	}

	#endregion
	#region View
	public void OpenItemTypeView( int _iSlotIndex )
	{
		// A locked slot cannot hold items, so clicking it closes the item view and opens the slot
		// shop instead.
		if( pUserData_.iSlotInfo_[_iSlotIndex] == (int)eItemSlot.Lock )
		{
			HideItemSelect();
			pView_[(int)eUI.ItemView].SetBool( "b_Open", false );
			OpenView( (int)eView.EmptySlot );
		}
		else
		{
			// With the item view already open, only the target slot and the highlights change and
			// the view is not reopened.
			if( bItemViewOpend_ )
			{
				iOpenItemViewBySlot_ = _iSlotIndex;
				for( int i = 0 ; i < 4 ; i++ )
				{
					if( pUserData_.iSlotInfo_[i] != (int)eItemSlot.Lock )
					{
						if( i == _iSlotIndex )
							pItemSlot_[i].SetSelectToChoice();
						else
							pItemSlot_[i].SetSelectToOpen();
					}
				}

				pItemSelectAnim_.SetInteger( "iState", 1 );
			}
			else
			{
				bItemViewOpend_ = true;
				// This must be set before OpenView, because the ItemType case reads it to decide
				// which slot shows as chosen.
				iOpenItemViewBySlot_ = _iSlotIndex;

				pView_[(int)eUI.View].SetBool( "b_Open", false );
				OpenView( (int)eView.ItemType );
			}
		}
	}
	/// <summary>
	/// Leaves item-view mode and drops the target slot. Locked slots are left untouched.
	/// </summary>
	public void HideItemSelect()
	{
		bItemViewOpend_ = false;
		iOpenItemViewBySlot_ = -1;
		for( int i = 0 ; i < 4 ; i++ )
		{
			if( pUserData_.iSlotInfo_[i] == (int)eItemSlot.Lock )
				continue;
			
			pItemSlot_[i].SetSelectHide();
		}

		pItemSelectAnim_.SetInteger( "iState", 0 );
	}
	/// <summary>
	/// Drops the target slot but keeps bItemViewOpend_ true, so the next slot click retargets the
	/// open view instead of reopening it.
	/// </summary>
	public void OpenItemSelect()
	{
		iOpenItemViewBySlot_ = -1;
		for( int i = 0 ; i < 4 ; i++ )
		{
			if( pUserData_.iSlotInfo_[i] == (int)eItemSlot.Lock )
				continue;

			pItemSlot_[i].SetSelectToOpen();
		}

		pItemSelectAnim_.SetInteger( "iState", 0 );
	}
	/// <summary>
	/// Fills the shared view panel for the given kind. It preselects the currently equipped or
	/// first entry, sets the price fields for the purchase methods, opens the matching view
	/// animator and closes all menus.
	/// </summary>
	public void OpenView( int _iViewIndex )
	{
		iViewKind_ = _iViewIndex;

		StringBuilder sb = new StringBuilder();
		switch( _iViewIndex )
		{
			case 0: // Santa
			case 1: // Rudolf
			case 2: // Frost
			case 3: // Elf
			case 4: // Goblin
			{
				pScrollView_.SetActive( true );
				pMapScrollView_.SetActive( false );
				pEmptySlot_.SetActive( false );
				pScrollArea_.sizeDelta = new Vector2( 197F, 132F );
				pScrollArea_.anchoredPosition = Vector2.zero;
				for( int i = 0 ; i < 6 ; i++ )
				{
					// Unlock flags and sprites use the same flat index, view * 6 + costume, as
					// SetCharCostume.
					if( pUserData_.bCharacterUnlocked_[_iViewIndex * 6 + i] == true )
						pSlotImage_[i].sprite = pUnlockedCharSprite_[_iViewIndex * 6 + i];
					else
						pSlotImage_[i].sprite = pLockedCharSprite_[_iViewIndex * 6 + i];
				}
				int iSlotIndex;
				// The equipped costume is preselected only when the view shows the equipped
				// character. Otherwise costume 0 is preselected.
				if( pGameData_.iCharacter == _iViewIndex ) // is same with current character
					iSlotIndex = pGameData_.iCostume;
				else
					iSlotIndex = 0;
				pSelectImageRect_.SetParent( pSlotImage_[iSlotIndex].transform, false );
				iSlotKind_ = iSlotIndex;
				string charTypeName = System.Enum.GetName( typeof( eCharacter ), _iViewIndex );
				string charCostumeName = string.Empty;
				// Costume slots 2, 3 and 5 have names that depend on the character, and the other
				// slots use eCostume names. For example, view 0 with slot 3 gives "Snowman", so
				// the name key is "Char_Name_" + the eCharacter name + "_Snowman".
				switch( iSlotIndex )
				{
					case 2: // RUDOLF
					{
						if( _iViewIndex == 3 ) // FROST
							charCostumeName = "Rudolf";
						else
							charCostumeName = "Santa";
					} break;
					case 3: // ELF
					{
						if( _iViewIndex == 0 ) // SANTA
							charCostumeName = "Snowman";
						else if( _iViewIndex == 1 ) // RUDOLF
							charCostumeName = "Rudolf";
						else if( _iViewIndex == 2 || _iViewIndex == 3 ) // ELF & FROST
							charCostumeName = "Elf";
						else if( _iViewIndex == 4 ) // GOBLIN
							charCostumeName = "Angel";
					} break;
					case 5: // RABBIT
					{
						if( _iViewIndex == 1 || _iViewIndex == 4 ) // RUDOLF & GOBLIN
							charCostumeName = "Egg";
						else // SANTA, FROST & ELF
							charCostumeName = "Rabbit";
					} break;
					default:
						charCostumeName = System.Enum.GetName( typeof( eCostume ), iSlotIndex );
						break;
				}

				sb.Remove( 0, sb.Length );
				sb.Append( "Char_Name_" );
				sb.Append( charTypeName );
				sb.Append( '_' );
				sb.Append( charCostumeName );
				pViewText_[0].text = pGameData_.GetLanguageContent( sb.ToString() );
				sb.Remove( 0, sb.Length );
				sb.Append( "Char_Desc_" );
				sb.Append( charTypeName );
				sb.Append( '_' );
				sb.Append( charCostumeName );
				pViewText_[1].text = pGameData_.GetLanguageContent( sb.ToString() );
				// The price is shown only for a locked costume. Characters are always priced in
				// yellow souls.
				if( pUserData_.bCharacterUnlocked_[_iViewIndex * 6 + iSlotIndex] == true ) // check use purchased item
				{
					pViewText_[2].gameObject.SetActive( false );
					pBuyButton_.enabled = false;
				}
				else // not purchased yet
				{
					pViewText_[2].gameObject.SetActive( true );
					bBlueSpend_ = false;
					iSpendAmount_ = pGameData_.GetCharYellowSpend( _iViewIndex, iSlotIndex );
					pViewText_[2].text = string.Format( "{0}{1:N0}", "x ", iSpendAmount_ );
					pViewText_[2].color = pYellow;
					pSoulAnimator_[2].SetInteger( "i_Kind", pGameData_.iSoul_ + 10 ); // restore current soul
					pBuyButton_.enabled = true;
				}
			} break;
			case 5: // World Map
			{
				pScrollView_.SetActive( false );
				pMapScrollView_.SetActive( true );
				pEmptySlot_.SetActive( false );
				// Shows a lock overlay on each stage whose unlock flag is false.
				for( int i = 0 ; i < pUserData_.bStageUnlocked_.Length ; i++ )
				{
					if( pUserData_.bStageUnlocked_[i] == true )
						pMapLocked_[i].SetActive( false );
					else
						pMapLocked_[i].SetActive( true );
				}
				pMapSelectImageRect_.SetParent( pMapSlotText_[pGameData_.iStage_].transform, false );
				iSlotKind_ = pGameData_.iStage_;
				string stageName;
				if( pGameData_.iStage_ == 0 )
				{
					stageName = "Tutorial";
					pViewText_[0].text = stageName;
				}
				else
				{
					stageName = System.Enum.GetName( typeof( eStage ), pGameData_.iStage_ );
					pViewText_[0].text = pGameData_.GetLanguageContent( stageName );
				}

				pMapSlotText_[0].text = "Tutorial";
				for( int i = 1 ; i < pMapSlotText_.Length ; i++ )
				{
					string name = System.Enum.GetName( typeof( eStage ), i );
					pMapSlotText_[i].text = pGameData_.GetLanguageContent( name );
				}
				sb.Remove( 0, sb.Length );
				sb.Append( "Map_Desc_" );
				sb.Append( stageName );
				pViewText_[1].text = pGameData_.GetLanguageContent( sb.ToString() );
				// Stages 0-2 are always free. Stage n from 3 upward uses unlock flag n-3 and price
				// n-3, so stage 4 reads bStageUnlocked_[1] and iStageBlueSpend_[1].
				if( pGameData_.iStage_ < 3 || pUserData_.bStageUnlocked_[pGameData_.iStage_ - 3] == true )
				{
					pViewText_[2].gameObject.SetActive( false );
					pBuyButton_.enabled = false;
				}
				else
				{
					pViewText_[2].gameObject.SetActive( true );
					bBlueSpend_ = true;
					iSpendAmount_ = pGameData_.iStageBlueSpend_[pGameData_.iStage_ - 3];
					pViewText_[2].text = string.Format( "{0}{1:N0}", "x ", iSpendAmount_ );
					pViewText_[2].color = pBlue;
					pSoulAnimator_[2].SetInteger( "i_Kind", pGameData_.iSoul_ ); // restore current soul
					pBuyButton_.enabled = true;
				}
			} break;
			case 6: // Soul Costume
			{
				pScrollView_.SetActive( true );
				pMapScrollView_.SetActive( false );
				pEmptySlot_.SetActive( false );
				pScrollArea_.sizeDelta = new Vector2( 197F, 197F );
				pScrollArea_.anchoredPosition = Vector2.zero;
				// There are seven soul costumes. The first three always show unlocked. For i of 3
				// or more, the code checks unlock flag i-3 and uses locked sprite i-3.
				for( int i = 0 ; i < 7 ; i++ )
				{
					if( i < 3 ) // not buyable item - red, blue and golden will not show lock
					{
						pSlotImage_[i].sprite = pUnlockedSoulSprite_[i];
					}
					else if( pUserData_.bSoulCostumeUnlocked_[i - 3] == true ) // buyable item - check purchased
					{
						pSlotImage_[i].sprite = pUnlockedSoulSprite_[i];
					}
					else // not purchased
					{
						pSlotImage_[i].sprite = pLockedSoulSPrite_[i - 3];
					}
				}

				pSelectImageRect_.SetParent( pSlotImage_[pGameData_.iSoul_].transform, false );
				iSlotKind_ = pGameData_.iSoul_;
				string soulName = System.Enum.GetName( typeof( eSoulCostume ), pGameData_.iSoul_ );
				
				sb.Remove( 0, sb.Length );
				sb.Append( "Soul_Name_" );
				sb.Append( soulName );
				pViewText_[0].text = pGameData_.GetLanguageContent( sb.ToString() );
				sb.Remove( 0, sb.Length );
				sb.Append( "Soul_Desc_" );
				sb.Append( soulName );
				pViewText_[1].text = pGameData_.GetLanguageContent( sb.ToString() );
				if( pGameData_.iSoul_ < 3 || pUserData_.bSoulCostumeUnlocked_[pGameData_.iSoul_ - 3] == true )
				{
					pViewText_[2].gameObject.SetActive( false );
					pBuyButton_.enabled = false;
				}
				else
				{
					pViewText_[2].gameObject.SetActive( true );
					pViewText_[2].text = string.Format( "{0}{1:N0}", "x ", pGameData_.iSoulBlueSpend_[pGameData_.iSoul_ - 3] );
					pViewText_[2].color = pBlue;
					pSoulAnimator_[2].SetInteger( "i_Kind", pGameData_.iSoul_ );
					pBuyButton_.enabled = true;
				}
			} break;
			case (int)eView.ItemType:
			{
				bItemViewOpend_ = true;
				// Shows the stock count for each of the five purchasable item kinds.
				for( int i = 0 ; i < 5 ; i++ )
				{
					pItemViewCount_[i].text = pUserData_.iPurchaseItemCount_[i].ToString();
				}
				pItemSelectAnim_.transform.SetParent( pItemSelectImagePos_[0], false );
				// Item kind values double as indices into the stock arrays, so highlight 0 matches
				// the Life entry described below.
				iSlotKind_ = 0;

				eItemSlot eItem;
				// With no target slot, every unlocked slot is shown as open. With a target slot,
				// that slot is marked as chosen and the select animation switches to state 1.
				if( iOpenItemViewBySlot_ == -1 ) // UI was opened by "Buy Soul Item" from Shop Button
				{
					eItem = eItemSlot.Life;
					for( int i = 0 ; i < 4 ; i++ )
					{
						if( pUserData_.iSlotInfo_[i] != (int)eItemSlot.Lock )
						{
							pItemSlot_[i].SetSelectToOpen();
						}
					}
				}
				else // Open UI by selecting one Item slot
				{
					eItem = eItemSlot.Life;
					for( int i = 0 ; i < 4 ; i++ )
					{
						if( pUserData_.iSlotInfo_[i] != (int)eItemSlot.Lock )
						{
							if( iOpenItemViewBySlot_ == i )
								pItemSlot_[i].SetSelectToChoice();
							else
								pItemSlot_[i].SetSelectToOpen();
						}
					}

					pItemSelectAnim_.SetInteger( "iState", 1 );
				}

				pItemViewText_[0].text = pGameData_.GetItemName( eItem );
				pItemViewText_[1].text = pGameData_.GetItemDesc( eItem );
				// The item's catalogue entry in pItemDic_ supplies both the displayed price and
				// its currency.
				pItemViewText_[2].text = string.Format( "{0}{1:N0}", "x ", pGameData_.pItemDic_[eItem].iSpend_ );
				bBlueSpend_ = pGameData_.pItemDic_[eItem].bBlueSpend_;
				iSpendAmount_ = pGameData_.pItemDic_[eItem].iSpend_;

				if( bBlueSpend_ )
				{
					pItemViewText_[2].color = pBlue;
					pSoulAnimator_[3].SetInteger( "i_Kind", pGameData_.iSoul_ );
				}
				else
				{
					pItemViewText_[2].color = pYellow;
					pSoulAnimator_[3].SetInteger( "i_Kind", pGameData_.iSoul_ + 10 );
				}
			} break;
			case (int)eView.EmptySlot:
			{
				pScrollView_.SetActive( false );
				pMapScrollView_.SetActive( false );
				pEmptySlot_.SetActive( true );
				pSelectImageRect_.SetParent( pEmptySlot_.transform, false );
				pViewText_[0].text = pGameData_.GetLanguageContent( "SLOT_SHOP" );
				pViewText_[1].text = pGameData_.GetLanguageContent( "SHOP_SLOT_MESSAGE" );

				// The slot shop always sells the first locked slot. When none is locked, the price
				// is hidden and buying is disabled.
				int index = -1;
				for( int i = 0 ; i < 4 ; i++ )
				{
					if( pUserData_.iSlotInfo_[i] == (int)eItemSlot.Lock )
					{
						index = i;
						break;
					}
				}

				if( index == -1 ) // there is no empty slot
				{
					pViewText_[2].gameObject.SetActive( false );
					pBuyButton_.enabled = false;
				}
				else
				{
					iSlotKind_ = index;
					pViewText_[2].gameObject.SetActive( true );
					bBlueSpend_ = false;
					iSpendAmount_ = pGameData_.iSlotYellowSpend_;
					pViewText_[2].text = string.Format( "{0}{1:N0}", "x ", iSpendAmount_ );
					pViewText_[2].color = pYellow;
					pSoulAnimator_[2].SetInteger( "i_Kind", pGameData_.iSoul_ + 10 );
					pBuyButton_.enabled = true;
				}
			} break;
			// Soul packs: six entries with pack 0 preselected. iSpendAmount_ holds the number of
			// souls granted, and the text shows the real-money price from fSoulPacksSpend_ with
			// two decimals.
			case 9: // Soul Pack
			{
				pScrollView_.SetActive( true );
				pMapScrollView_.SetActive( false );
				pEmptySlot_.SetActive( false );
				pScrollArea_.sizeDelta = new Vector2( 197F, 132F );
				pScrollArea_.anchoredPosition = Vector2.zero;
				for( int i = 0 ; i < 6 ; i++ )
				{
					pSlotImage_[i].sprite = pSoulPackSprite_[i];
				}

				pSelectImageRect_.SetParent( pSlotImage_[0].transform, false );
				iSlotKind_ = 0;
				
				pViewText_[0].text = string.Format( "{0}{1:N0}{2}", "Blue Soul Pack (x", pGameData_.iSoulPacksSoulNum_[0], ')' );
				string str = pGameData_.GetLanguageContent( "Desc_BlueSoulPack1" );
				pViewText_[1].text = str.Replace( "[@1]", string.Format( "{0:N0}", pGameData_.iSoulPacksSoulNum_[0] ) );
				pViewText_[2].gameObject.SetActive( true );
				bBlueSpend_ = true;
				iSpendAmount_ = pGameData_.iSoulPacksSoulNum_[0];
				pViewText_[2].text = string.Format( "{0}{1:0.00}", "$", pGameData_.fSoulPacksSpend_[0] );
				pViewText_[2].color = pYellow;
				// i_Kind -1 is used only for packs, whose price is not in souls.
				pSoulAnimator_[2].SetInteger( "i_Kind", -1 );
				pBuyButton_.enabled = true;
			} break;
		}

		// The item shop has its own view animator, and every other kind shares the general one.
		if( _iViewIndex == (int)eView.ItemType )
			pView_[(int)eUI.ItemView].SetBool( "b_Open", true );
		else
			pView_[(int)eUI.View].SetBool( "b_Open", true );

		CloseAllMenu();
	}
	/// <summary>
	/// Also clears item selection, since the closing view may be the item view.
	/// </summary>
	public void CloseView( int _iView )
	{
		HideItemSelect();
		pView_[_iView].SetBool( "b_Open", false );
	}
	public void CloseAllView()
	{
		HideItemSelect();
		for( int i = 0 ; i < pView_.Length ; i++ )
		{
			pView_[i].SetBool( "b_Open", false );
		}
	}

	#endregion
	#region UI
	public void CloseAllUI()
	{
		CloseAllView();
		CloseAllMenu();
	}

	/// <summary>
	/// An index of -1 keeps the current highlight. The index is handled according to the view
	/// opened last: choosing an owned entry equips it at once, and choosing an unowned entry shows
	/// its price for a later purchase.
	/// </summary>
	public void SelectSlot( int _iSlotIndex )
	{
		if( _iSlotIndex != -1 )
			iSlotKind_ = _iSlotIndex;

		StringBuilder sb = new StringBuilder();
		switch( iViewKind_ )
		{
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			{
				pSelectImageRect_.SetParent( pSlotImage_[_iSlotIndex].transform, false );
				string charTypeName = System.Enum.GetName( typeof( eCharacter ), iViewKind_ );
				string charCostumeName = string.Empty;
				switch( _iSlotIndex )
				{
					case 2: // RUDOLF
					{
						if( iViewKind_ == 3 ) // FROST
							charCostumeName = "Rudolf";
						else
							charCostumeName = "Santa";
					} break;
					case 3: // ELF
					{
						if( iViewKind_ == 0 ) // SANTA
							charCostumeName = "Snowman";
						else if( iViewKind_ == 1 ) // RUDOLF
							charCostumeName = "Rudolf";
						else if( iViewKind_ == 2 || iViewKind_ == 3 ) // ELF & FROST
							charCostumeName = "Elf";
						else if( iViewKind_ == 4 ) // GOBLIN
							charCostumeName = "Angel";
					} break;
					case 5: // RABBIT
					{
						if( iViewKind_ == 1 || iViewKind_ == 4 ) // RUDOLF & GOBLIN
							charCostumeName = "Egg";
						else // SANTA, FROST & ELF
							charCostumeName = "Rabbit";
					} break;
					default:
						charCostumeName = System.Enum.GetName( typeof( eCostume ), _iSlotIndex );
						break;
				}

				sb.Remove( 0, sb.Length );
				sb.Append( "Char_Name_" );
				sb.Append( charTypeName );
				sb.Append( '_' );
				sb.Append( charCostumeName );
				pViewText_[0].text = pGameData_.GetLanguageContent( sb.ToString() );
				sb.Remove( 0, sb.Length );
				sb.Append( "Char_Desc_" );
				sb.Append( charTypeName );
				sb.Append( '_' );
				sb.Append( charCostumeName );
				pViewText_[1].text = pGameData_.GetLanguageContent( sb.ToString() );
				if( pUserData_.bCharacterUnlocked_[iViewKind_ * 6 + _iSlotIndex] == true ) // check use purchased item
				{
					// An owned costume becomes the main character right away, and the mini-map is
					// redrawn.
					pGameData_.SetCharacterMainID( iViewKind_, iSlotKind_ );
					SetCharCostume();
					pViewText_[2].gameObject.SetActive( false );
					pBuyButton_.enabled = false;
				}
				else // not purchased yet
				{
					pViewText_[2].gameObject.SetActive( true );
					bBlueSpend_ = false;
					iSpendAmount_ = pGameData_.GetCharYellowSpend( iViewKind_, _iSlotIndex );
					pViewText_[2].text = string.Format( "{0}{1:N0}", "x ", iSpendAmount_ );
					pViewText_[2].color = pYellow;
					pSoulAnimator_[2].SetInteger( "i_Kind", pGameData_.iSoul_ + 10 ); // restore current soul
					pBuyButton_.enabled = true;
				}
			} break;
			case 5:
			{
				pMapSelectImageRect_.SetParent( pMapSlotText_[_iSlotIndex].transform, false );
				string stageName;
				if( _iSlotIndex == 0 )
				{
					stageName = "Tutorial";
					pViewText_[0].text = stageName;
				}
				else
				{
					stageName = System.Enum.GetName( typeof( eStage ), _iSlotIndex );
					pViewText_[0].text = pGameData_.GetLanguageContent( stageName );
				}
				sb.Remove( 0, sb.Length );
				sb.Append( "Map_Desc_" );
				sb.Append( stageName );
				pViewText_[1].text = pGameData_.GetLanguageContent( sb.ToString() );
				// Uses the same free-below-3 rule and offset as OpenView. Choosing an open stage
				// makes it the current stage.
				if( _iSlotIndex < 3 || pUserData_.bStageUnlocked_[_iSlotIndex - 3] == true )
				{
					pGameData_.iStage_ = _iSlotIndex;
					SetStage();
					pViewText_[2].gameObject.SetActive( false );
					pBuyButton_.enabled = false;
				}
				else
				{
					pViewText_[2].gameObject.SetActive( true );
					bBlueSpend_ = true;
					iSpendAmount_ = pGameData_.iStageBlueSpend_[_iSlotIndex - 3];
					pViewText_[2].text = string.Format( "{0}{1:N0}", "x ", iSpendAmount_ );
					pViewText_[2].color = pBlue;
					pSoulAnimator_[2].SetInteger( "i_Kind", pGameData_.iSoul_ ); // restore current soul
					pBuyButton_.enabled = true;
				}
			} break;
			case 6:
			{
				pSelectImageRect_.SetParent( pSlotImage_[_iSlotIndex].transform, false );
				string soulName = System.Enum.GetName( typeof( eSoulCostume ), _iSlotIndex );

				sb.Remove( 0, sb.Length );
				sb.Append( "Soul_Name_" );
				sb.Append( soulName );
				pViewText_[0].text = pGameData_.GetLanguageContent( sb.ToString() );
				sb.Remove( 0, sb.Length );
				sb.Append( "Soul_Desc_" );
				sb.Append( soulName );
				pViewText_[1].text = pGameData_.GetLanguageContent( sb.ToString() );
				// Choosing an owned soul equips it and refreshes every soul animator and the
				// mini-map.
				if( _iSlotIndex < 3 || pUserData_.bSoulCostumeUnlocked_[_iSlotIndex - 3] == true )
				{
					pGameData_.iSoul_ = _iSlotIndex;
					SetSoulCostume();
					pViewText_[2].gameObject.SetActive( false );
					pBuyButton_.enabled = false;
				}
				else
				{
					pViewText_[2].gameObject.SetActive( true );
					bBlueSpend_ = true;
					iSpendAmount_ = pGameData_.iSoulBlueSpend_[_iSlotIndex - 3];
					pViewText_[2].text = string.Format( "{0}{1:N0}", "x ", iSpendAmount_ );
					pViewText_[2].color = pBlue;
					pSoulAnimator_[2].SetInteger( "i_Kind", pGameData_.iSoul_ );
					pBuyButton_.enabled = true;
				}
			} break;
			case (int)eView.ItemType:
			{
				if( _iSlotIndex != -1 ) // open this UI from "Slot -> shop button" & Select ItemTypeView
				{
					// An item kind is placed only when the view was opened from a slot and stock
					// of that kind is above zero. Otherwise the click only changes the highlight.
					if( iOpenItemViewBySlot_ != -1 && pUserData_.iPurchaseItemCount_[_iSlotIndex] > 0 ) // open this UI from each Slot View
					{
						// The slot's current item is returned to stock before it is replaced, so
						// slot counts never vanish.
						if( pUserData_.iSlotInfo_[iOpenItemViewBySlot_] != (int)eItemSlot.Empty ) // if original slot item is not empty
						{
							int iOrigItemKind = pUserData_.iSlotInfo_[iOpenItemViewBySlot_]; // save original slot's item kind which changed next line
							pUserData_.iPurchaseItemCount_[iOrigItemKind] += pUserData_.iItemCount_[iOpenItemViewBySlot_]; // save original slot's item count to purchased item
							pItemViewCount_[iOrigItemKind].text = pUserData_.iPurchaseItemCount_[iOrigItemKind].ToString();
						}
						// swap item slot btn between clicked near slot
						if( pUserData_.iPurchaseItemCount_[_iSlotIndex] > pGameData_.GetItemLimit( (eItemSlot)_iSlotIndex ) )
						{
							pUserData_.iSlotInfo_[iOpenItemViewBySlot_] = _iSlotIndex;
							pUserData_.iItemCount_[iOpenItemViewBySlot_] = pGameData_.GetItemLimit( (eItemSlot)_iSlotIndex );
							pUserData_.iPurchaseItemCount_[_iSlotIndex] -= pGameData_.GetItemLimit( (eItemSlot)_iSlotIndex );
						}
						else
						{
							pUserData_.iSlotInfo_[iOpenItemViewBySlot_] = _iSlotIndex;
							pUserData_.iItemCount_[iOpenItemViewBySlot_] = pUserData_.iPurchaseItemCount_[_iSlotIndex];
							pUserData_.iPurchaseItemCount_[_iSlotIndex] = 0;
						}

						// Any other slot holding the same kind is emptied and its count returned
						// to stock, so each kind sits in one slot at most.
						for( int i = 0 ; i < 4 ; i++ )
						{
							if( i != iOpenItemViewBySlot_ && pUserData_.iSlotInfo_[i] == _iSlotIndex )
							{
								int iItemKind = pUserData_.iSlotInfo_[i];
								pUserData_.iSlotInfo_[i] = (int)eItemSlot.Empty;
								pUserData_.iPurchaseItemCount_[iItemKind] += pUserData_.iItemCount_[i];
								pItemViewCount_[iItemKind].text = pUserData_.iPurchaseItemCount_[iItemKind].ToString();
								SetOneSlot( i, eItemSlot.Empty );
							}
						}
						
						pItemViewCount_[_iSlotIndex].text = pUserData_.iPurchaseItemCount_[_iSlotIndex].ToString();
						SetOneSlot( iOpenItemViewBySlot_, (eItemSlot)_iSlotIndex );
						// Clears the target slot, so a further pick does not refill the same slot,
						// and the change is then saved.
						OpenItemSelect();
						pUserData_.ImsiSave();
					}

					// Whether or not an item was placed, the highlight and price fields follow the
					// clicked kind, so BuyItem buys that kind.
					pItemSelectAnim_.transform.SetParent( pItemSelectImagePos_[_iSlotIndex], false );
					eItemSlot eItem = (eItemSlot)_iSlotIndex;
					pItemViewText_[0].text = pGameData_.GetItemName( eItem );
					pItemViewText_[1].text = pGameData_.GetItemDesc( eItem );
					pItemViewText_[2].text = string.Format( "{0}{1:N0}", "x ", pGameData_.pItemDic_[eItem].iSpend_ );
					bBlueSpend_ = pGameData_.pItemDic_[eItem].bBlueSpend_;
					iSpendAmount_ = pGameData_.pItemDic_[eItem].iSpend_;

					if( pGameData_.pItemDic_[eItem].bBlueSpend_ )
					{
						pItemViewText_[2].color = pBlue;
						pSoulAnimator_[3].SetInteger( "i_Kind", pGameData_.iSoul_ );
					}
					else
					{
						pItemViewText_[2].color = pYellow;
						pSoulAnimator_[3].SetInteger( "i_Kind", pGameData_.iSoul_ + 10 );
					}
				}
				else // change other slot for empty
				{
					// With a -1 index and a target slot, the slot is emptied and its count
					// returned to stock. A slot that is already empty is left alone.
					if( iOpenItemViewBySlot_ != -1 )
					{
						if( pUserData_.iSlotInfo_[iOpenItemViewBySlot_] != (int)eItemSlot.Empty ) // if original slot item is not empty
						{
							int iOrigItemKind = pUserData_.iSlotInfo_[iOpenItemViewBySlot_]; // save original slot's item kind which changed next line
							pUserData_.iPurchaseItemCount_[iOrigItemKind] += pUserData_.iItemCount_[iOpenItemViewBySlot_]; // save original slot's item count to purchased item
							pItemViewCount_[iOrigItemKind].text = pUserData_.iPurchaseItemCount_[iOrigItemKind].ToString();
							pUserData_.iSlotInfo_[iOpenItemViewBySlot_] = (int)eItemSlot.Empty;
							pUserData_.iItemCount_[iOpenItemViewBySlot_] = 0;
							SetOneSlot( iOpenItemViewBySlot_, eItemSlot.Empty );
							OpenItemSelect();
							pUserData_.ImsiSave();
						}
					}
				}
			} break;
			case 9:
			{
				// While a store purchase is pending, the pack highlight and texts are not changed.
				if( bIsPurchaing_ == true )
					return;

				pSelectImageRect_.SetParent( pSlotImage_[_iSlotIndex].transform, false );
				// Packs 0-2 grant blue souls and use description keys 1-3. Packs 3-5 grant golden
				// souls and use keys 1-3, so pack 4 uses "Desc_GoldenSoulPack2". Here bBlueSpend_
				// records the currency granted.
				if( _iSlotIndex < 3 )
				{
					pViewText_[0].text = string.Format( "{0}{1:N0}{2}", "Blue Soul Pack (x", pGameData_.iSoulPacksSoulNum_[_iSlotIndex], ')' );
					string str = pGameData_.GetLanguageContent( "Desc_BlueSoulPack" + ( _iSlotIndex + 1 ).ToString() );
					pViewText_[1].text = str.Replace( "[@1]", string.Format( "{0:N0}", pGameData_.iSoulPacksSoulNum_[_iSlotIndex] ) );
					bBlueSpend_ = true;
					iSpendAmount_ = pGameData_.iSoulPacksSoulNum_[_iSlotIndex];
					pViewText_[2].text = string.Format( "{0}{1:0.00}", "$", pGameData_.fSoulPacksSpend_[_iSlotIndex] );
				}
				else
				{
					pViewText_[0].text = string.Format( "{0}{1:N0}{2}", "Golden Soul Pack (x", pGameData_.iSoulPacksSoulNum_[_iSlotIndex], ')' );
					string str = pGameData_.GetLanguageContent( "Desc_GoldenSoulPack" + ( _iSlotIndex - 2 ).ToString() );
					pViewText_[1].text = str.Replace( "[@1]", string.Format( "{0:N0}", pGameData_.iSoulPacksSoulNum_[_iSlotIndex] ) );
					bBlueSpend_ = false;
					iSpendAmount_ = pGameData_.iSoulPacksSoulNum_[_iSlotIndex];
					pViewText_[2].text = string.Format( "{0}{1:0.00}", "$", pGameData_.fSoulPacksSpend_[_iSlotIndex] );
				}
				pViewText_[2].color = pYellow;
			} break;
		}
	}
	/// <summary>
	/// Buys one unit of the highlighted item kind without a confirmation step. The balance check
	/// happens before the stock cap of 99. For example, a blue balance of 100 and a price of 30
	/// pass the check and leave 70, and the stock rises by one and is saved.
	/// </summary>
	public void BuyItem()
	{
		bool bBought = true;
		if( bBlueSpend_ == true )
		{
			if( ( pUserData_.blueSoul - iSpendAmount_ ) < 0 )
				bBought = false;
		}
		else
		{
			if( ( pUserData_.yellowSoul - iSpendAmount_ ) < 0 )
				bBought = false;
		}
		
		if( bBought == true )
		{
			// Clears the target slot, so buying does not also place the item into a slot.
			OpenItemSelect();
			if( pUserData_.iPurchaseItemCount_[iSlotKind_] < 99 )
			{
				if( bBlueSpend_ == true )
				{
					pUserData_.updateBlueSoul( -iSpendAmount_ );
					SetBlueSoulNum();
				}
				else
				{
					pUserData_.updateYellowSoul( -iSpendAmount_ );
					SetYellowSoulNum();
				}

				pUserData_.iPurchaseItemCount_[iSlotKind_]++;
				pItemViewCount_[iSlotKind_].text = pUserData_.iPurchaseItemCount_[iSlotKind_].ToString();

				pUserData_.ImsiSave();
			}
			else
			{
				pPopupText_[4].text = pGameData_.GetLanguageContent( "OverThePossessionLimit" );
				pPopupText_[3].text = pGameData_.GetLanguageContent( "YouCanHaveThisItemBelow99" );
				pPopupText_[1].text = pGameData_.GetLanguageContent( "OK" );
				pPopup_.SetBool( "b_Open_type4", true );
			}
		}
		else
		{
			pPopupText_[0].text = pGameData_.GetLanguageContent( "Not_Enough_Soul_Get_Soul" );
			pPopupText_[1].text = pGameData_.GetLanguageContent( "Button_CANCEL" );
			pPopup_.SetBool( "b_Open_type2", true );
		}
	}
	public void OpenPopup()
	{
		if( iViewKind_ == 9 )
		{
			if( bIsPurchaing_ == false )
			{
				bIsPurchaing_ = true;
				sID_ = pGameData_.pInAppItem_[iSlotKind_].sID_;
				_BuyItem( sID_ );
			}
			return;
		}
		else
		{
			string str = string.Empty;
			if( bBlueSpend_ == true )
			{
				if( ( pUserData_.blueSoul - iSpendAmount_ ) < 0 )
				{
					pPopupText_[0].text = pGameData_.GetLanguageContent( "Not_Enough_Soul_Get_Soul" );
					pPopupText_[1].text = pGameData_.GetLanguageContent( "Button_CANCEL" );
					pPopup_.SetBool( "b_Open_type2", true );
					return;
				}
				str = pGameData_.GetLanguageContent( "Ask_Pay_Blue_Soul" );
			}
			else
			{
				if( ( pUserData_.yellowSoul - iSpendAmount_ ) < 0 )
				{
					pPopupText_[0].text = pGameData_.GetLanguageContent( "Not_Enough_Soul_Get_Soul" );
					pPopupText_[1].text = pGameData_.GetLanguageContent( "Button_CANCEL" );
					pPopup_.SetBool( "b_Open_type2", true );
					return;
				}
				str = pGameData_.GetLanguageContent( "Ask_Pay_Golden_Soul" );
			}
		
			pPopupText_[0].text = str.Replace( "[@1]", string.Format( "{0:N0}", iSpendAmount_ ) );
		}

		pPopupText_[1].text = pGameData_.GetLanguageContent( "NO" );
		pPopupText_[2].text = pGameData_.GetLanguageContent( "YES" );

		pPopup_.SetBool( "b_Open", true );
	}
	/// <summary>
	/// On "yes", this applies the purchase for the current view. Soul packs credit souls and every
	/// other view charges the price, and then the highlighted entry is unlocked and equipped. The
	/// popup variants are closed and progress is saved whatever the answer.
	/// </summary>
	public void ClosePopup( bool bYes )
	{
		if( bYes == true )
		{
			if( iViewKind_ == 9 ) // Soul Pack
			{
				if( bBlueSpend_ == true )
				{
					pUserData_.updateBlueSoul( iSpendAmount_ );
					SetBlueSoulNum();
				}
				else
				{
					pUserData_.updateYellowSoul( iSpendAmount_ );
					SetYellowSoulNum();
				}
			}
			else
			{
				if( bBlueSpend_ == true )
				{
					pUserData_.updateBlueSoul( -iSpendAmount_ );
					SetBlueSoulNum();
				}
				else
				{
					pUserData_.updateYellowSoul( -iSpendAmount_ );
					SetYellowSoulNum();
				}
			}
			switch( iViewKind_ )
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				{
					pUserData_.bCharacterUnlocked_[iViewKind_ * 6 + iSlotKind_] = true;
					pSlotImage_[iSlotKind_].sprite = pUnlockedCharSprite_[iViewKind_ * 6 + iSlotKind_];
					Debug.Log( iViewKind_ + ", " + iSlotKind_ );
					pGameData_.SetCharacterMainID( iViewKind_, iSlotKind_ );
					SetCharCostume();
				} break;
				case 5:
				{
					// Stage unlock flags and lock overlays are offset by 3, the number of free
					// stages.
					pUserData_.bStageUnlocked_[iSlotKind_ - 3] = true;
					pMapLocked_[iSlotKind_ - 3].SetActive( false );
					pGameData_.iStage_ = iSlotKind_;
					SetStage();
				} break;
				case 6:
				{
					pUserData_.bSoulCostumeUnlocked_[iSlotKind_ - 3] = true;
					pSlotImage_[iSlotKind_].sprite = pUnlockedSoulSprite_[iSlotKind_];
					pGameData_.iSoul_ = iSlotKind_;
					SetSoulCostume();
				} break;
				case (int)eView.EmptySlot:
				{
					// Slot Shop
					pUserData_.iSlotInfo_[iSlotKind_] = (int)eItemSlot.Empty;
					SetOneSlot( iSlotKind_, eItemSlot.Empty );
				} break;
			}

			// After a slot is unlocked, the highlight moves to the next locked slot so another can
			// be bought. When none remain, the price is hidden.
			if( iViewKind_ == (int)eView.EmptySlot ) // Item Slot Shop
			{
				int index = -1;
				for( int i = 0 ; i < 4 ; i++ )
				{
					if( pUserData_.iSlotInfo_[i] == (int)eItemSlot.Lock )
					{
						index = i;
						break;
					}
				}

				if( index == -1 ) // there is no empty slot
				{
					pViewText_[2].gameObject.SetActive( false );
					pBuyButton_.enabled = false;
				}
				else
				{
					iSlotKind_ = index;
				}
			}
			else if( iViewKind_ != 9 )
			{
				// The entry is now owned, so its price and buy button are hidden.
				pViewText_[2].gameObject.SetActive( false );
				pBuyButton_.enabled = false;
			}
		}

		pPopup_.SetBool( "b_Open", false );
		pPopup_.SetBool( "b_Open_type2", false );
		pPopup_.SetBool( "b_Open_type3", false );
		pPopup_.SetBool( "b_Open_type4", false );
		GameMaster.shared.UserData.ImsiSave();
	}
	#endregion
	public void ExitButtonClicked()
	{
		// Saves before leaving for the title scene.
		GameMaster.shared.UserData.ImsiSave();
		Application.LoadLevelAsync( "Title" );
	}
	public void playGame()
	{
		// Frees unused assets and saves game data before the play scene loads asynchronously.
		Resources.UnloadUnusedAssets();
		GameMaster.shared.GameData.LocalSave();
		Application.LoadLevelAsync( "MainPlay" );
	}
	public void OnButtonClick()
	{
		SFXManager.shared.play( SFXKey.eClick );
	}
	#region Purchase
	/// <summary>
	/// Only the second assignment reaches GoogleIAB.init.
	/// </summary>
	public void InitPurchase()
	{
		string key = "your public key from the Android developer portal here";
		key = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
		GoogleIAB.init( key );
	}
	public void _BuyItem( string sID )
	{
		GoogleIAB.purchaseProduct( sID );
	}
	/// <summary>
	/// Consuming a bought product lets the same consumable pack be purchased again.
	/// </summary>
	public void _FinishPurchase( string sID )
	{
		GoogleIAB.consumeProduct( sID );
	}
	/// <summary>
	/// These subscriptions mirror OnDisable, so the static billing events do not keep calling a
	/// disabled or destroyed lobby.
	/// </summary>
	void OnEnable()
	{
		// Listen to all billing events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
	}
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
	}
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		// A successful purchase credits the pack's souls through didPurchase.
		didPurchase( purchase.productId );
	}
	void purchaseFailedEvent( string error, int response )
	{
		Debug.Log( "purchaseFailedEvent: " + error + ", response: " + response );
		// Clearing the guard after a failure lets the player try again.
		bIsPurchaing_ = false;
	}
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
		// Consumption ends the purchase flow, whether it succeeds or fails.
		bIsPurchaing_ = false;
	}
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
		bIsPurchaing_ = false;
	}
	public void initPurchaseCallback( string sRet )
	{
		print( sRet );
	}
	/// <summary>
	/// Looks up the product id in pInAppItem_, and its position there is the pack index. Positions
	/// 0-2 credit blue souls and later ones credit yellow souls, with the amount taken from
	/// iSoulPacksSoulNum_. For example, position 4 credits iSoulPacksSoulNum_[4] yellow souls. An
	/// unknown id changes nothing.
	/// </summary>
	public void didPurchase( string sRet )
	{
		foreach( InAppItem item in pGameData_.pInAppItem_ )
		{
			if( item.sID_ == sRet )
			{
				int index = pGameData_.pInAppItem_.IndexOf( item );
				iAmount_ = pGameData_.iSoulPacksSoulNum_[index];
				bBlueSoul_ = ( index < 3 );
				if( bBlueSoul_ == true )
				{
					pUserData_.updateBlueSoul( iAmount_ );
					SetBlueSoulNum();
				}
				else
				{
					pUserData_.updateYellowSoul( iAmount_ );
					SetYellowSoulNum();
				}
				pUserData_.ImsiSave();

				print( "buy : " + sRet );
				// The balance is saved before the product is consumed.
				_FinishPurchase( sRet );
				bIsPurchaing_ = false;
				return;
			}
		}
	}
	/// <summary>
	/// Both of these callbacks only release the purchase guard.
	/// </summary>
	public void restorePurchase( string sRet )
	{
		bIsPurchaing_ = false;
	}
	public void failedToPurchase( string sRet )
	{
		bIsPurchaing_ = false;
	}
	#endregion
}
