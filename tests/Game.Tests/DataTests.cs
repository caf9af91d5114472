/*
 * Checks the game's shipped data by starting the game with Play.Start("Logo") and reading the
 * GameData that GameMaster.shared then holds, or raw XML through its XmlManager. The keys that the
 * screens look up are built from the enums' names and resolved one by one. Try turns a
 * KeyNotFoundException into false, so an assertion can name the missing key instead of the test
 * dying on the exception. One test builds its own GameData over a temporary copy of the Resources
 * folder by redirecting AppContext's base directory, and two tests reload the saved state with
 * Scenes.Open. The tests change process-wide state (console output, base directory, random seed,
 * the shared game), and the assembly turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

// The shipped data files, loaded through the game's own start (GameMaster -> GameData -> XmlManager).
public class DataTests
{
	/// <summary>
	/// Read anew on every use, so whatever GameMaster.shared holds at that moment, for example
	/// after Scenes.Open, is what the tests see.
	/// </summary>
	static GameData Data { get { return GameMaster.shared.GameData; } }

	// The costume part of a Char_Name_/Char_Desc_ key, as UIManager_Lobby.OpenView and SelectSlot name it.
	static string CostumeName(int iChar, int iCostume)
	{
		// Costumes 2, 3 and 5 have a name per character: character 3 with costume 2 gives
		// "Rudolf", character 2 with costume 3 gives "Elf", and character 0 with costume 5 gives
		// "Rabbit". Any other costume uses its eCostume name.
		switch (iCostume)
		{
			case 2: return iChar == 3 ? "Rudolf" : "Santa";
			case 3: return new[] { "Snowman", "Rudolf", "Elf", "Elf", "Angel" }[iChar];
			case 5: return iChar == 1 || iChar == 4 ? "Egg" : "Rabbit";
			default: return Enum.GetName(typeof(eCostume), iCostume);
		}
	}

	[Fact]
	public void WholeDataSetLoadsAndHoldsEveryKeyTheScreensRead()
	{
		// Loading problems are checked in what the two starts write to the console. The finally
		// puts the old writer back even when a start throws, so later output does not land in
		// pLog.
		TextWriter pOut = Console.Out;
		StringWriter pLog = new StringWriter();
		Console.SetOut(pLog);
		try
		{
			Play.Start("Logo");      // a first start: defaults saved
			Scenes.Open("Logo");     // a start that loads them back
		}
		finally { Console.SetOut(pOut); }
		string sLog = pLog.ToString();
		Assert.DoesNotContain("Error", sLog);
		Assert.DoesNotContain("xml parsing error", sLog);
		Assert.DoesNotContain("SubAchievement count", sLog);
		GameData pData = Data;

		List<string> pKeys = new List<string> {
			"Select_Language", "SOUND", "BGM", "EFFECT", "THEME_OF_DEVI", "THEME_OF_ASTAROTH",
			"Button_SOUND", "Button_LANGUAGE", "Button_CREDIT", "Button_SUPPORT", "raterMessage", "rateBTNTitle",
			"EXIT", "RESUME", "SLOT_SHOP", "SHOP_SLOT_MESSAGE", "OverThePossessionLimit", "YouCanHaveThisItemBelow99",
			"OK", "Not_Enough_Soul_Get_Soul", "Button_CANCEL", "NO", "YES" };
		// Stage 0 adds only its Map_Desc_ key. From stage 1 on, the bare stage name is a key too,
		// so stage 1 adds its name and "Map_Desc_" plus its name.
		for (int i = 0; i < (int)eStage.Count; i++)
		{
			string sStage = Enum.GetName(typeof(eStage), i);
			if (i > 0) pKeys.Add(sStage);
			pKeys.Add("Map_Desc_" + sStage);
		}
		for (int i = 0; i < (int)eSoulCostume.Count; i++)
		{
			pKeys.Add("Soul_Name_" + Enum.GetName(typeof(eSoulCostume), i));
			pKeys.Add("Soul_Desc_" + Enum.GetName(typeof(eSoulCostume), i));
		}
		for (int c = 0; c < (int)eCharacter.Count; c++)
			for (int k = 0; k < (int)eCostume.Count; k++)
			{
				string sPair = Enum.GetName(typeof(eCharacter), c) + "_" + CostumeName(c, k);
				pKeys.Add("Char_Name_" + sPair);
				pKeys.Add("Char_Desc_" + sPair);
				// Try runs the lambda at once, so it reads the current c and k. A costume missing
				// from the config makes GetCharYellowSpend throw KeyNotFoundException, and the
				// assertion message names the pair.
				Assert.True(Try(() => pData.GetCharYellowSpend(c, k)), "config lacks costume " + sPair);
			}
		foreach (string sKey in pKeys)
			Assert.True(Try(() => pData.GetLanguageContent(sKey)), "languages.xml lacks " + sKey);

		// Prices the lobby reads with "[@1]" for the amount.
		foreach (string sKey in new[] { "Ask_Pay_Blue_Soul", "Ask_Pay_Golden_Soul" })
			Assert.Contains("[@1]", pData.GetLanguageContent(sKey));

		// The five items the lobby sells and the play uses.
		Assert.Equal(5, pData.pItemDic_.Count);
		for (eItemSlot e = eItemSlot.Life; e <= eItemSlot.HeavyWeight; e++)
		{
			Assert.True(Try(() => { pData.GetItemName(e); pData.GetItemDesc(e); }), "item " + e + " or its keys missing");
			// Each of the five items needs a positive price and a positive possession limit, not
			// just keys that exist.
			Assert.True(pData.pItemDic_[e].iSpend_ > 0 && pData.GetItemLimit(e) > 0, "item " + e + " has no price or limit");
		}

		// Six packs in the order of GameData's soul packs: three blue, then three golden.
		Assert.Equal(pData.iSoulPacksSoulNum_.Length, pData.pInAppItem_.Count);
		// Empty ids are dropped before Distinct, so a blank or repeated product id leaves fewer
		// than six and fails the test.
		Assert.Equal(6, pData.pInAppItem_.Select(p => p.sID_).Where(s => !string.IsNullOrEmpty(s)).Distinct().Count());
		for (int i = 0; i < 6; i++)
		{
			// Worked mapping: i = 0..2 give Desc_BlueSoulPack1..3, and i = 3..5 give
			// Desc_GoldenSoulPack1..3, because i - 2 runs from 1 to 3.
			string sKey = i < 3 ? "Desc_BlueSoulPack" + (i + 1) : "Desc_GoldenSoulPack" + (i - 2);
			Assert.Equal(sKey, pData.pInAppItem_[i].sDescKey_);
			Assert.Contains("[@1]", pData.GetLanguageContent(sKey));
		}
		// Stages 3..6 and souls 3..6 are sold for blue souls.
		Assert.All(pData.iStageBlueSpend_.Concat(pData.iSoulBlueSpend_), n => Assert.True(n > 0));
	}

	[Fact]
	public void EveryStageMapResolvesToPatternsAndBlocks()
	{
		Play.Start("Logo");
		for (int i = 0; i < (int)eStage.Count; i++)
		{
			string sStage = ((eStage)i).ToString();
			XmlNodeList pLevels = GameMaster.shared.XmlManager.LoadData("Data/Map/" + sStage).SelectNodes("Level");
			Assert.True(pLevels.Count > 0, sStage + " has no level");
			foreach (XmlNode pNode in pLevels)
			{
				Level pLevel = new Level(pNode);
				foreach (int iPattern in pLevel.i_Patterns_)
				{
					Pattern pPattern = null;
					// The lambda sets pPattern only when GetPattern succeeds. If it throws, the
					// assertion fails before the block loop can read the still-null pattern.
					Assert.True(Try(() => pPattern = Data.GetPattern(iPattern)), sStage + " level " + pLevel.i_ID_ + ": no pattern " + iPattern);
					foreach (int iBlock in pPattern.i_Blocks_)
						Assert.True(Try(() => Data.GetBlock(iBlock)), "pattern " + iPattern + ": no block " + iBlock);
				}
			}
		}
	}

	[Fact]
	public void UnknownOrMissingValueConditionCountsAsGte()
	{
		Play.Start("Logo");
		// ParseAchievement reads only Data/achievements, which holds no such condition: the stand-in
		// serves Resources/ beside AppContext.BaseDirectory, so a GameData is made over a copy of it
		// with a small achievements file.
		string sTemp = Path.Combine(Path.GetTempPath(), "data-tests-" + Guid.NewGuid().ToString("N"));
		string sResources = Path.Combine(AppContext.BaseDirectory, "Resources");
		foreach (string sFile in Directory.GetFiles(sResources, "*", SearchOption.AllDirectories))
		{
			string sCopy = Path.Combine(sTemp, "Resources", Path.GetRelativePath(sResources, sFile));
			Directory.CreateDirectory(Path.GetDirectoryName(sCopy));
			File.Copy(sFile, sCopy);
		}
		// The three sub-achievements have an unknown condition, no condition and a known "lt". The
		// first two are expected to read as gte, and the last stays lt.
		File.WriteAllText(Path.Combine(sTemp, "Resources", "Data", "achievements.xml"),
			"<achievements><Achievement>" +
			"<SubAchievement step='1' value_condition='between'/><SubAchievement step='2'/>" +
			"<SubAchievement step='3' value_condition='lt'/></Achievement></achievements>");
		object pBase = AppContext.GetData("APP_CONTEXT_BASE_DIRECTORY");
		// Setting this AppContext entry changes what AppContext.BaseDirectory returns, which
		// points the loader at the copy. The finally restores the entry and deletes the copy even
		// if the GameData constructor throws.
		AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", sTemp + Path.DirectorySeparatorChar);
		GameData pData;
		try { pData = new GameData(); }
		finally
		{
			AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", pBase);
			Directory.Delete(sTemp, true);
		}
		// Play.Field reads the list by its field name, so renaming pSubAchievement_ breaks this
		// test.
		List<SubAchievement> pSubs = Play.Field<List<SubAchievement>>(pData, "pSubAchievement_");
		Assert.Equal(new[] { eCondition.gte, eCondition.gte, eCondition.lt }, pSubs.Select(s => s.eValueCondition_));
	}

	[Fact]
	public void LanguageWithoutATranslationFallsBackToEnglish()
	{
		Play.Start("Logo");
		string[] pKorean = { "Select_Language", "SOUND", "BGM", "EFFECT", "THEME_OF_DEVI", "THEME_OF_ASTAROTH",
			"Button_SOUND", "Button_LANGUAGE", "Button_CREDIT", "Button_SUPPORT", "raterMessage", "rateBTNTitle" };
		// English texts are captured first as the reference. Each listed key must then give a
		// different Korean text, while EXIT must come back as the same English text.
		Data.ChangeLanguage(SystemLanguage.English);
		string[] pEnglish = pKorean.Select(Data.GetLanguageContent).ToArray();
		string sExit = Data.GetLanguageContent("EXIT");

		Data.ChangeLanguage(SystemLanguage.Korean);
		for (int i = 0; i < pKorean.Length; i++)
			Assert.NotEqual(pEnglish[i], Data.GetLanguageContent(pKorean[i]));
		Assert.Equal(sExit, Data.GetLanguageContent("EXIT"));   // no <ko>: the English text
	}

	[Fact]
	public void CharacterAndCostumePackIntoOneIdAndBack()
	{
		Play.Start("Logo");
		Assert.Equal(1, Data.iCharacter);   // the first start's 100
		Assert.Equal(0, Data.iCostume);
		for (int c = 0; c < (int)eCharacter.Count; c++)
			for (int k = 0; k < (int)eCostume.Count; k++)
			{
				// Every character and costume pair must survive the round trip through the packed
				// main id and still give a character object.
				Data.SetCharacterMainID(c, k);
				Assert.Equal(c, Data.iCharacter);
				Assert.Equal(k, Data.iCostume);
				Assert.NotNull(Data.GetCharacter());
			}

		// The saved id packs the pair as character * 100 + costume: 3 and 5 give 305, and the
		// first start's 100 reads back as character 1, costume 0.
		Data.SetCharacterMainID(3, 5);
		Data.LocalSave();
		Assert.Equal(305, PlayerPrefs.GetInt("CharacterMainID"));
		Scenes.Open("Logo");   // a new start loads the saved id
		Assert.Equal(3, Data.iCharacter);
		Assert.Equal(5, Data.iCostume);
	}

	[Fact]
	public void TipsArePickedByTheirFrequency()
	{
		Play.Start("Logo");
		Dictionary<string, int> pWeight = new Dictionary<string, int>();
		// Dictionary.Add throws on a repeated text, so two tips with the same displayed text fail
		// the test instead of merging their weights.
		foreach (XmlNode pTip in GameMaster.shared.XmlManager.LoadData("Data/tips").SelectNodes("Tip"))
			pWeight.Add(Data.GetLanguageContent(pTip.Attributes["description_key"].Value), int.Parse(pTip.Attributes["frequency"].Value));
		int iTotal = pWeight.Values.Sum();

		// The seed is fixed so the 8000 draws come out the same on each run.
		UnityEngine.Random.seed = 7;
		const int DRAWS = 8000;
		Dictionary<string, int> pCount = pWeight.Keys.ToDictionary(s => s, s => 0);
		for (int i = 0; i < DRAWS; i++) pCount[Data.GetTipMessage()]++;
		// The expected count is DRAWS * weight / total in integer division, give or take 200. For
		// example, weight 3 of total 12 expects 2000 and accepts 1800 to 2200.
		foreach (KeyValuePair<string, int> p in pWeight)
			Assert.InRange(pCount[p.Key], DRAWS * p.Value / iTotal - 200, DRAWS * p.Value / iTotal + 200);
	}

	/// <summary>
	/// Only a missing key counts as false; any other exception escapes and fails the test with its
	/// own error.
	/// </summary>
	static bool Try(Action a)
	{
		try { a(); return true; }
		catch (KeyNotFoundException) { return false; }
	}
}
