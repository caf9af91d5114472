/*
 * Checks the lobby's buying rules by driving UIManager_Lobby through the LobbyTests helpers
 * brought in with using static. Enter takes the starting blue and golden soul counts, M calls a
 * lobby method by name with its arguments, and Popup reads a popup flag by name. After each
 * sequence, the tests read the static User fields, the popup texts through Play.Text and, for
 * first starts, PlayerPrefs. In the slot values below, 15 reads as an open empty slot and 16 as a
 * locked one, as the first-start and slot-shop tests assert.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LobbyTests;

// The lobby's rules: prices by colour, the 99 limit, slots, the slot shop and the saved state.
public class LobbyRuleTests
{
	/// <summary>
	/// Returns a copy, so the comparison holds the counts of that moment rather than the live
	/// array.
	/// </summary>
	static int[] Counts() { return (int[])User.iPurchaseItemCount_.Clone(); }

	// Life costs 30 golden souls, the speed booster 100 blue; the other colour does not pay.
	[Theory]
	[InlineData(0, 0, 30, true)]
	[InlineData(0, 1000, 29, false)]
	[InlineData(1, 100, 0, true)]
	[InlineData(1, 99, 1000, false)]
	public void BuyItemSpendsItsColourOrShowsNotEnough(int iItem, int iBlue, int iYellow, bool bBought)
	{
		Enter(iBlue, iYellow);
		M("OpenItemTypeView", 0);
		M("SelectSlot", iItem);
		M("BuyItem");
		Assert.Equal(bBought ? 1 : 0, User.iPurchaseItemCount_[iItem]);
		// Only the paying colour drops. Row (0, 0, 30) spends all 30 golden souls on a life and
		// leaves blue at 0, and row (1, 100, 0) spends 100 blue on a booster. A failed buy leaves
		// both counts as they were.
		Assert.Equal(new[] { bBought && iItem == 1 ? 0 : iBlue, bBought && iItem == 0 ? 0 : iYellow }, new[] { User.blueSoul, User.yellowSoul });
		Assert.Equal(!bBought, Popup("b_Open_type2"));
		if (!bBought) Assert.Equal("Not enough souls. Collect more souls and come back.", Play.Text("pPopupText_0"));
	}

	[Fact]
	public void BuyItemStopsAt99WithTheLimitPopup()
	{
		Enter(10000);
		M("OpenItemTypeView", 0);
		M("SelectSlot", 1);
		// 100 presses with 10000 blue: the first 99 cost 100 each, 9900 in all, which leaves 100.
		// The last press only shows the limit popup.
		for (int i = 0; i < 100; i++) M("BuyItem");
		Assert.Equal(99, User.iPurchaseItemCount_[1]);
		Assert.Equal(100, User.blueSoul);
		Assert.True(Popup("b_Open_type4"));
		Assert.Equal("Over the possession limit", Play.Text("pPopupText_4"));
	}

	// A costume (golden, 400) and a stage (blue, 300): the exact price asks and pays on yes only;
	// one soul short of the price's colour shows not-enough, however many of the other colour.
	[Theory]
	[InlineData(1, 2, 0, 400, true)]
	[InlineData(1, 2, 1000, 399, false)]
	[InlineData(5, 3, 300, 0, true)]
	[InlineData(5, 3, 299, 1000, false)]
	public void PopupAsksForThePriceOrSaysNotEnough(int iView, int iSlot, int iBlue, int iYellow, bool bEnough)
	{
		Enter(iBlue, iYellow);
		M("OpenView", iView);
		M("SelectSlot", iSlot);
		M("OpenPopup");
		Assert.Equal(bEnough, Popup("b_Open"));
		Assert.Equal(!bEnough, Popup("b_Open_type2"));
		if (!bEnough) return;
		// With exactly enough, one colour is 0, so iBlue + iYellow is the price: "Pay 400" for the
		// costume and "Pay 300" for the stage.
		Assert.StartsWith("Pay " + (iBlue + iYellow), Play.Text("pPopupText_0"));
		// Answering no closes the popup and keeps every soul. The second round's yes then spends
		// the full price, which leaves 0.
		M("ClosePopup", false);
		Assert.False(Popup("b_Open"));
		Assert.Equal(iBlue + iYellow, User.blueSoul + User.yellowSoul);
		M("OpenPopup");
		M("ClosePopup", true);
		Assert.Equal(0, User.blueSoul + User.yellowSoul);
	}

	// Slot 1 opened first; speed boosters fill a slot up to their limit of 5.
	[Fact]
	public void ItemInASlotReturnsTheOldItem_SameItemElsewhereEmptiesThatSlot()
	{
		Enter(800, 100);
		M("OpenItemTypeView", 1);
		M("OpenPopup");
		M("ClosePopup", true);
		M("OpenItemTypeView", 0);
		M("SelectSlot", 1);
		for (int i = 0; i < 7; i++) M("BuyItem");
		M("SelectSlot", 2);
		M("BuyItem");
		M("OpenItemTypeView", 0);
		M("SelectSlot", 1);
		// Of the seven boosters bought, five are expected in the first slot and two still held.
		Assert.Equal(new[] { 1, 5 }, new[] { User.iSlotInfo_[0], User.iItemCount_[0] });
		Assert.Equal(2, User.iPurchaseItemCount_[1]);
		M("OpenItemTypeView", 1);
		M("SelectSlot", 1);
		// Putting boosters in the second slot empties the first (15). The boosters always total
		// seven: 5 in the slot + 2 held, then 2 in the slot + 5 held, then 0 + 7 once item 2 takes
		// the slot.
		Assert.Equal(new[] { 15, 1, 2 }, new[] { User.iSlotInfo_[0], User.iSlotInfo_[1], User.iItemCount_[1] });
		Assert.Equal(5, User.iPurchaseItemCount_[1]);
		M("OpenItemTypeView", 1);
		M("SelectSlot", 2);
		Assert.Equal(new[] { 2, 1 }, new[] { User.iSlotInfo_[1], User.iItemCount_[1] });
		Assert.Equal(new[] { 0, 7, 0, 0, 0 }, Counts());
		Assert.Equal("7", Play.Text("pItemViewCount_1"));
	}

	[Fact]
	public void SlotShopSellsTheFirstLockedSlotUntilNoneIsLeft()
	{
		Enter(0, 300);
		M("OpenItemTypeView", 3);
		for (int i = 0; i < 3; i++)
		{
			M("OpenPopup");
			M("ClosePopup", true);
			// Each yes unlocks the next locked slot, turning 16 into 15. Slot 3 stays locked until
			// the third purchase, and the three purchases use up all 300 golden souls.
			Assert.Equal(15, User.iSlotInfo_[i + 1]);
			Assert.Equal(i < 2 ? 16 : 15, User.iSlotInfo_[3]);
		}
		Assert.Equal(0, User.yellowSoul);
		// With no locked slot left, the buy button's image is turned off.
		Assert.False(Play.Field<Image>(UIManager_Lobby.shared, "pBuyButton_").enabled);
	}

	[Fact]
	public void FirstStartDefaultsAreSaved()
	{
		Play.Start("Logo");
		// Only the first of the four slots starts open. The player starts with no souls and no
		// stage, and character 6 is the only one of 30 unlocked.
		Assert.Equal(new[] { 15, 16, 16, 16 }, User.iSlotInfo_);
		Assert.Equal(new[] { 0, 0 }, new[] { User.blueSoul, User.yellowSoul });
		for (int i = 0; i < 30; i++) Assert.Equal(i == 6, User.bCharacterUnlocked_[i]);
		Assert.Equal(new bool[4], User.bStageUnlocked_);
		Assert.Equal(1, PlayerPrefs.GetInt("IsUserDataLoad"));
		Assert.Equal(16, PlayerPrefs.GetInt("SlotInfo3"));
		// Unlocked characters are saved as one string of 30 '0'/'1' flags, here with a '1' at
		// index 6.
		Assert.Equal(new string('0', 6) + "1" + new string('0', 23), PlayerPrefs.GetString("CharacterUnlocked"));
	}

	// ImsiSave and the next start: everything comes back, but a daily record of another day is 0.
	[Fact]
	public void SavedStateReloads_OldDailyRecordResets()
	{
		Play.Start("Logo");
		// Today's date uses the format of the saved record dates. The record dated "2000. 01. 01."
		// is from another day, so its score and distance come back as 0, while today's 10 and the
		// total best of 20 remain.
		string sToday = System.DateTime.Now.ToString("yyyy. MM. dd.");
		User.updateBlueSoul(12);
		User.updateYellowSoul(34);
		User.iSlotInfo_[1] = 15;
		User.iPurchaseItemCount_[4] = 9;
		User.bSoulCostumeUnlocked_[2] = true;
		User.iDailyBestScore_[0] = 10;
		User.sDailyBestScoreDate_[0] = sToday;
		User.iDailyBestScore_[1] = 20;
		User.iDailyBestDistance_[1] = 200;
		User.sDailyBestScoreDate_[1] = "2000. 01. 01.";
		User.iTotalBestScore_[1] = 20;
		User.ImsiSave();
		Scenes.Open("Logo");
		Assert.Equal(new[] { 12, 34 }, new[] { User.blueSoul, User.yellowSoul });
		Assert.Equal(new[] { 15, 15, 16, 16 }, User.iSlotInfo_);
		Assert.Equal(9, User.iPurchaseItemCount_[4]);
		Assert.True(User.bSoulCostumeUnlocked_[2]);
		Assert.Equal(new[] { 10, 0, 0 }, new[] { User.iDailyBestScore_[0], User.iDailyBestScore_[1], User.iDailyBestDistance_[1] });
		Assert.Equal(20, User.iTotalBestScore_[1]);
	}
}
