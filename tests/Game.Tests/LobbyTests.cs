/*
 * Tests the lobby as a player uses it, from a first start, by sending button messages to the
 * "_Manager" object and reading the texts, sprites and private fields that result. Each test
 * starts with Enter, which clears the prefs, opens the Lobby scene and fills the wallet. After
 * each step a test checks both what is on screen and the UserData or GameData behind it. Those two
 * are read through GameMaster.shared, and so is the state that a purchase popup or a slot choice
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The lobby as a player clicks it, from a first start.
public class LobbyTests
{
	/// <summary>
	/// Read through GameMaster.shared on each use, so after a scene is reopened these return
	/// whatever object it holds at that moment.
	/// </summary>
	internal static UserData User { get { return GameMaster.shared.UserData; } }
	internal static GameData Data { get { return GameMaster.shared.GameData; } }

	// A first start into the lobby; the wallet is set before the lobby's first frame shows it.
	internal static void Enter(int iBlue = 0, int iYellow = 0)
	{
		// Play.Start deletes all PlayerPrefs first, so each test begins from a first start
		// whatever earlier tests saved.
		Play.Start("Lobby");
		User.updateBlueSoul(iBlue);
		User.updateYellowSoul(iYellow);
		// 0.1 s at the 1/60 s frame is round(6.0) = 6 frames, enough for the lobby's first frames
		// to run after the wallet was set.
		Play.Wait(0.1f);
	}

	/// <summary>
	/// A null pArg sends the message with no argument. A boxed 0 is not null, so M("SelectSlot", 0)
	/// passes 0. The frame step afterwards lets the UI catch up before the test asserts.
	/// </summary>
	internal static void M(string sMethod, object pArg = null) { Play.Click("_Manager", sMethod, pArg); }

	/// <summary>
	/// Reads a bool parameter of the lobby's private popup Animator, found by reflection through
	/// Play.Field.
	/// </summary>
	internal static bool Popup(string sBool) { return Play.Field<Animator>(UIManager_Lobby.shared, "pPopup_").GetBool(sBool); }

	/// <summary>
	/// Play.Find fails the test when no active object has the name "ItemSlot" + i, so an inactive
	/// slot fails here instead of returning null.
	/// </summary>
	internal static ItemSlot_Lobby Slot(int i) { return Play.Find("ItemSlot" + i).GetComponent<ItemSlot_Lobby>(); }

	[Fact]
	public void OverviewShowsWalletChoicesAndSlots_ExitGoesToTitle()
	{
		Enter(1234, 56);
		// 1234 is shown with a group separator, as ": 1,234".
		Assert.Equal(": 1,234", Play.Text("pBlueSoulNumText_"));
		Assert.Equal(": 56", Play.Text("pYellowSoulNumText_"));
		Assert.Equal("Valley of Souls", Play.Text("pMiniMapStageText_"));
		Assert.Equal("pMiniMapCharSprite_6", Play.Field<Image>(UIManager_Lobby.shared, "pMiniMapCharImage_").sprite.name);
		Assert.Equal("pMiniMapSoulSprite_0", Play.Field<Image>(UIManager_Lobby.shared, "pMiniMapSoulImage_").sprite.name);
		Assert.Equal("pItemSlotFrameSprite_0", Play.Field<Image>(Slot(0), "pFrame_").sprite.name);
		// On a first start only slot 0 has the frame sprite _0, while slots 1 to 3 have _1. After
		// a slot is bought it also shows _0, as the locked-slot test checks.
		for (int i = 1; i < 4; i++) Assert.Equal("pItemSlotFrameSprite_1", Play.Field<Image>(Slot(i), "pFrame_").sprite.name);
		M("ExitButtonClicked");
		Play.Wait(0.1f);
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void LockedCostumeBoughtWithGoldenSoulsIsUnlockedAndChosen()
	{
		// 500 golden souls against a 400 price leaves the 100 checked below.
		Enter(0, 500);
		M("OpenView", 1);
		M("SelectSlot", 2);
		Assert.Equal("Santa Devi", Play.Text("pViewText_0"));
		Assert.Equal("x 400", Play.Text("pViewText_2"));
		M("OpenPopup");
		Assert.Equal("Pay 400 golden souls?", Play.Text("pPopupText_0"));
		// ClosePopup with true is the confirming answer, which pays and unlocks.
		M("ClosePopup", true);
		Assert.Equal(100, User.yellowSoul);
		Assert.Equal(": 100", Play.Text("pYellowSoulNumText_"));
		// The flag index is 1 * 6 + 2 = 8, from view 1 and slot 2, and the minimap sprite checked
		// below carries the same number 8.
		Assert.True(User.bCharacterUnlocked_[1 * 6 + 2]);
		Assert.Equal(2, Data.iCostume);
		Assert.Equal("pMiniMapCharSprite_8", Play.Field<Image>(UIManager_Lobby.shared, "pMiniMapCharImage_").sprite.name);
		// Slot 0 was never bought, yet choosing it sets the costume straight away, without a
		// popup.
		M("SelectSlot", 0);
		Assert.Equal(0, Data.iCostume);
	}

	[Fact]
	public void WorldMapChoosesAStageAndUnlocksStage3WithBlueSouls()
	{
		Enter(300);
		M("OpenView", 5);
		M("SelectSlot", 2);
		Assert.Equal(2, Data.iStage_);
		Assert.Equal("Valley of Despair", Play.Text("pMiniMapStageText_"));
		// Choosing a locked stage leaves iStage_ at the last unlocked choice, 2, until the
		// purchase is confirmed.
		M("SelectSlot", 3);
		Assert.Equal(2, Data.iStage_);
		M("OpenPopup");
		M("ClosePopup", true);
		Assert.True(User.bStageUnlocked_[0]);
		Assert.Equal(3, Data.iStage_);
		// The stage price takes all 300 blue souls given at Enter.
		Assert.Equal(0, User.blueSoul);
		Assert.Equal("Valley of Bones", Play.Text("pMiniMapStageText_"));
	}

	[Fact]
	public void SoulCostumeChosenAndUnlockedWithBlueSouls()
	{
		Enter(200);
		M("OpenView", 6);
		M("SelectSlot", 1);
		Assert.Equal(1, Data.iSoul_);
		// The soul costume in slot 3 is locked, so iSoul_ keeps 1 until it is paid for.
		M("SelectSlot", 3);
		Assert.Equal("Candy Cane Soul", Play.Text("pViewText_0"));
		Assert.Equal(1, Data.iSoul_);
		M("OpenPopup");
		M("ClosePopup", true);
		Assert.True(User.bSoulCostumeUnlocked_[0]);
		Assert.Equal(3, Data.iSoul_);
		// The 200 blue souls from Enter are spent exactly.
		Assert.Equal(0, User.blueSoul);
		Assert.Equal("pMiniMapSoulSprite_3", Play.Field<Image>(UIManager_Lobby.shared, "pMiniMapSoulImage_").sprite.name);
	}

	[Fact]
	public void ItemsBoughtPutInASlotSwappedAndEmptied_Saved()
	{
		Enter(300);
		M("OpenItemTypeView", 0);
		M("SelectSlot", 1);
		// Three purchases, two of item 1 and one of item 2, use up the 300 blue souls.
		M("BuyItem");
		M("BuyItem");
		M("SelectSlot", 2);
		M("BuyItem");
		Assert.Equal("2", Play.Text("pItemViewCount_1"));
		Assert.Equal(0, User.blueSoul);
		M("OpenItemTypeView", 0);
		// Choosing item 1 in the item view puts it into slot 0 with its bought count, 2.
		M("SelectSlot", 1);
		Assert.Equal("2", Play.Field<Text>(Slot(0), "pCount_").text);
		M("OpenItemTypeView", 0);
		M("SelectSlot", 2);
		// Putting item 2 into slot 0 gives item 1's 2 back to the stock and takes item 2's only
		// copy, which leaves {0, 2, 0}.
		Assert.Equal(new[] { 0, 2, 0 }, new[] { User.iPurchaseItemCount_[0], User.iPurchaseItemCount_[1], User.iPurchaseItemCount_[2] });
		Assert.Equal(2, User.iSlotInfo_[0]);
		M("OpenItemTypeView", 0);
		// Selecting -1 empties slot 0, and item 2 goes back to the stock.
		M("SelectSlot", -1);
		// Reopening the lobby without clearing prefs shows that the emptied slot and the stock
		// counts were saved.
		Scenes.Open("Lobby");
		Play.Wait(0.1f);
		// 15 is the value that this and the slot-purchase test expect in an emptied slot.
		Assert.Equal(15, User.iSlotInfo_[0]);
		Assert.Equal(new[] { 0, 2, 1 }, new[] { User.iPurchaseItemCount_[0], User.iPurchaseItemCount_[1], User.iPurchaseItemCount_[2] });
	}

	[Fact]
	public void LockedSlotBoughtWithGoldenSoulsBecomesEmpty()
	{
		Enter(0, 100);
		M("OpenItemTypeView", 1);
		Assert.Equal("Slot Shop", Play.Text("pViewText_0"));
		M("OpenPopup");
		M("ClosePopup", true);
		Assert.Equal(15, User.iSlotInfo_[1]);
		Assert.Equal(0, User.yellowSoul);
		Assert.Equal("pItemSlotFrameSprite_0", Play.Field<Image>(Slot(1), "pFrame_").sprite.name);
	}

	[Fact]
	public void SoulPackAnsweredUnpaidCreditsNothing()
	{
		// Set before Enter, so the purchase answers "not paid" from the start.
		GoogleIAB.paidForTest = false;
		Enter(7, 8);
		M("OpenView", 9);
		M("SelectSlot", 4);
		Assert.Equal("Golden Soul Pack (x110,000)", Play.Text("pViewText_0"));
		Assert.Equal("$1.99", Play.Text("pViewText_2"));
		M("OpenPopup");
		Assert.Equal(7, User.blueSoul);
		Assert.Equal(8, User.yellowSoul);
		// The wallet is unchanged and the purchasing flag is off again after the unpaid answer.
		Assert.False(Play.Field<bool>(UIManager_Lobby.shared, "bIsPurchaing_"));
	}

	[Fact]
	public void PlaySavesTheChoicesAndOpensTheStage()
	{
		// An empty wallet is enough here, because stage 2 and soul 1 are chosen without a
		// purchase.
		Enter();
		M("OpenView", 5);
		M("SelectSlot", 2);
		M("OpenView", 6);
		M("SelectSlot", 1);
		M("playGame");
		Play.Wait(0.1f);
		Assert.Equal("MainPlay", Application.loadedLevelName);
		// playGame saves the chosen stage and soul to PlayerPrefs before the MainPlay scene opens.
		Assert.Equal(2, PlayerPrefs.GetInt("Stage"));
		Assert.Equal(1, PlayerPrefs.GetInt("Soul"));
	}
}
