/*
 * Loads the game's static tables from XML resources through the shared XmlManager, and restores or
 * seeds player settings kept in PlayerPrefs, all inside the constructor. The call order matters:
 * sub-achievements are parsed before LocalLoad so the achievement flag array can be sized to their
 * count, LocalLoad sets the language before ParseLanguage picks a translation column, and blocks
 * are parsed before patterns because each Pattern is built from the block dictionary. Item names,
 * descriptions and tips are resolved through the language dictionary. The setters write each
 * changed setting straight to PlayerPrefs. Character and costume are packed into one integer key,
 * character * 100 + costume.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class GameData
{
	/// <summary>
	/// Every parse method reads GameMaster.shared.XmlManager, so shared must already be set and its
	/// XmlManager created before this constructor runs.
	/// </summary>
	public GameData()
	{
		// Must precede LocalLoad, which sizes bAchievementChecked_ from pSubAchievement_.Count;
		// run later, the count would be 0 and any stored flags would fail the length check.
		ParseAchievement();
		LocalLoad();
		// Runs after LocalLoad because it reads iLanguage_ to choose which child element supplies
		// each string.
		ParseLanguage();
		ParseTip();
		ParseConfig();
		ParseItem();
		ParseStatistics();
		// Must precede ParsePattern, which hands pBlockDic_ to every Pattern it builds.
		ParseBlock();
		ParsePattern();
	}
	
	public int iBGMTheme_ = 0;
	public float fBGMVolume_ = 0f;
	public float fEffectVolume_ = 0f;
	public int iItemSlotPos_;
	private bool bAutoSubmit_;
	public bool bRightHandMode_;
	/// <summary>
	/// Holds a SystemLanguage value cast to int; any value outside the seven listed is read as
	/// English by ParseLanguage.
	/// </summary>
	private int iLanguage_; // ko = 23, en = 10, ja = 22, fr = 14, de = 15, ru = 30, es = 34
	private bool bSoccerBall_ = false;
	private bool bHalloweenBat_ = false;
	private bool bChristmasTower_ = false;
	public int iStage_ = 0;
	/// <summary>
	/// Packed as character * 100 + costume, so 203 means character 2, costume 3; the same packing
	/// keys pCharacterDic_, and costume IDs must stay below 100 for it to unpack correctly.
	/// </summary>
	private int iCharacterMainID_;
	public int iSoul_ = 0;
	/// <summary>
	/// One flag per sub-achievement, in the order ParseAchievement met them; LocalSave stores them
	/// as a string of '0' and '1' characters.
	/// </summary>
	private bool[] bAchievementChecked_;
	private float fHookAreaWidth_; // Ratio
	public float fShortenArmAcceleration_;
	public float fDoTumbleRatio_;
	private float fDropGravity_;
	private float fDoSkillTumbleRatio_;
	private int iBlueSoulScore_;
	private int iRedSoulScore_;
	/// <summary>
	/// Index i is filled from the "grade" + i attribute of the config's bonus node.
	/// </summary>
	public int[] iBonusScore_ = new int[4]; // Key == Grade
	private float fWinBonusRate_;
	public int iSlotYellowSpend_;
	
	private List<SubAchievement> pSubAchievement_ = new List<SubAchievement>();
	private Dictionary<string, string> pLanguageDic_ = new Dictionary<string, string>();
	private List<string> sTipMessageKey_ = new List<string>();
	/// <summary>
	/// Running totals of tip frequencies, parallel to sTipMessageKey_; GetTipMessage picks a tip by
	/// searching it.
	/// </summary>
	private List<int> iTipFrequencyStack_ = new List<int>();
	private Dictionary<int, Character> pCharacterDic_ = new Dictionary<int, Character>();
	/// <summary>
	/// Index is mode id minus 3, so only mode ids 3 to 6 are stored; iSoulBlueSpend_ uses the same
	/// mapping for soul ids.
	/// </summary>
	public int[] iStageBlueSpend_ = new int[4];
	public int[] iSoulBlueSpend_ = new int[4];
	/// <summary>
	/// Entry i is paired with fSoulPacksSpend_[i].
	/// </summary>
	public readonly int[] iSoulPacksSoulNum_ = new int[6] { 100000, 220000, 550000, 50000, 110000, 250000 };
	public readonly float[] fSoulPacksSpend_ = new float[6] { 0.99f, 1.99f, 3.99f, 0.99f, 1.99f, 3.99f }; // ordering the same iSoulPacksSoulNum_
	public Dictionary<eItemSlot, Item> pItemDic_ = new Dictionary<eItemSlot, Item>(); // Key - eItemSlot
	public List<InAppItem> pInAppItem_ = new  List<InAppItem>();
	
	private Dictionary<eStatsType, Statistics> pStatsDic_ = new Dictionary<eStatsType, Statistics>();
	private Dictionary<int, Block> pBlockDic_ = new Dictionary<int, Block>();
	private Dictionary<int, Pattern> pPatternDic_ = new Dictionary<int, Pattern>();
		
	/// <summary>
	/// With the default ID 100 this gives character 1, and iCostume gives 0.
	/// </summary>
	public int iCharacter{ get{ return iCharacterMainID_ / 100; } }
	public int iCostume{ get{ return iCharacterMainID_ % 100; } }
	public void SetCharacterMainID(int _iCharacter, int _iCostume){ iCharacterMainID_ = _iCharacter * 100 + _iCostume; }
	
	public int iSubAchieveLength{ get{ return pSubAchievement_.Count; } }
	/// <summary>
	/// Throws KeyNotFoundException if the packed ID matches no costume parsed from the config.
	/// </summary>
	public Character GetCharacter(){ return pCharacterDic_[iCharacterMainID_]; }
	public int GetCharYellowSpend(int _iChar, int _iCostume){ return pCharacterDic_[_iChar * 100 + _iCostume].iYellowSpend_; }
	
	public int GetItemEtc(eItemSlot eKind){ return pItemDic_[eKind].iEtc_; }
	/// <summary>
	/// Items store language keys, so the text follows the current language after ChangeLanguage.
	/// </summary>
	public string GetItemName(eItemSlot _eKind){ return GetLanguageContent(pItemDic_[_eKind].sNameKey_); }
	public string GetItemDesc(eItemSlot _eKind){ return GetLanguageContent(pItemDic_[_eKind].sDescKey_); }
	public int GetItemLimit(eItemSlot _eKind){ return pItemDic_[_eKind].iEquipLimit_; }
	
	public Block GetBlock(int _iKey){ return pBlockDic_[_iKey]; }
	public Pattern GetPattern(int _iKey){ return pPatternDic_[_iKey]; }
	
	private void ParseBlock()
	{
		// Blocks are keyed by their own ID; Dictionary.Add throws if two Block nodes share an ID.
		XmlManager pXmlManager = GameMaster.shared.XmlManager;
		XmlNode pXmlData = pXmlManager.LoadData("Data/Map/MapBlock");
		XmlNodeList pXmlList = pXmlData.SelectNodes("Block");
		
		foreach(XmlNode pNode in pXmlList)
		{
			Block pNewBlock = new Block(pNode);
			pBlockDic_.Add(pNewBlock.i_ID_, pNewBlock);
		}
	}
	
	private void ParsePattern()
	{
		XmlManager pXmlManager = GameMaster.shared.XmlManager;
		XmlNode pXmlData = pXmlManager.LoadData("Data/Map/MapPattern");
		XmlNodeList pXmlList = pXmlData.SelectNodes("Pattern");
		
		foreach(XmlNode pNode in pXmlList)
		{
			// Each Pattern receives the full block dictionary, which is why ParseBlock must
			// already have run.
			Pattern pNewPattern = new Pattern(pNode, pBlockDic_);
			pPatternDic_.Add(pNewPattern.i_ID_, pNewPattern);
		}
	}
	
	/// <summary>
	/// Writes every setting to PlayerPrefs; it does not call PlayerPrefs.Save, whereas
	/// ChangeLanguage does.
	/// </summary>
	public void LocalSave()
	{
		PlayerPrefs.SetInt("BGMTheme", iBGMTheme_);
		PlayerPrefs.SetFloat("BGMVolume", fBGMVolume_);
		PlayerPrefs.SetFloat("EffectVolume", fEffectVolume_);
		PlayerPrefs.SetInt("ItemSlotPos", iItemSlotPos_);
		PlayerPrefs.SetInt("AutoSubmit", System.Convert.ToInt32(bAutoSubmit_));
		PlayerPrefs.SetInt("RightHandMode", System.Convert.ToInt32(bRightHandMode_));
		PlayerPrefs.SetInt("Language", iLanguage_);
		PlayerPrefs.SetInt("SoccerBall", System.Convert.ToInt32(bSoccerBall_));
		PlayerPrefs.SetInt("HalloweenBat", System.Convert.ToInt32(bHalloweenBat_));
		PlayerPrefs.SetInt("ChristmasTower", System.Convert.ToInt32(bChristmasTower_));
		PlayerPrefs.SetInt("Stage", iStage_);
		PlayerPrefs.SetInt("CharacterMainID", iCharacterMainID_);
		PlayerPrefs.SetInt("Soul", iSoul_);

		System.Text.StringBuilder pStringBuilder = new System.Text.StringBuilder();
		// Flags become digits, so [true, false, true] is stored as "101"; LocalLoad sets the array
		// on both its paths before this runs.
		for(int i = 0; i < bAchievementChecked_.Length; i++) pStringBuilder.Append(System.Convert.ToInt32(bAchievementChecked_[i]));
		PlayerPrefs.SetString("AchievementChecked", pStringBuilder.ToString());
	}

	private void LocalLoad()
	{
		// A missing key reads as 0, so only a launch after the first-run branch has stored 1 loads
		// saved values.
		if(PlayerPrefs.GetInt("IsLocalLoad") == 1)
		{
			iBGMTheme_ = PlayerPrefs.GetInt("BGMTheme");
			fBGMVolume_ = PlayerPrefs.GetFloat("BGMVolume");
			fEffectVolume_ = PlayerPrefs.GetFloat("EffectVolume");
			iItemSlotPos_ = PlayerPrefs.GetInt("ItemSlotPos");
			bAutoSubmit_ = System.Convert.ToBoolean(PlayerPrefs.GetInt("AutoSubmit"));
			bRightHandMode_ = System.Convert.ToBoolean(PlayerPrefs.GetInt("RightHandMode"));
			iLanguage_ = PlayerPrefs.GetInt("Language");
			bSoccerBall_ = System.Convert.ToBoolean(PlayerPrefs.GetInt("SoccerBall"));
			bHalloweenBat_ = System.Convert.ToBoolean(PlayerPrefs.GetInt("HalloweenBat"));
			bChristmasTower_ = System.Convert.ToBoolean(PlayerPrefs.GetInt("ChristmasTower"));
			
			iStage_ = PlayerPrefs.GetInt("Stage");
			// A stored or missing stage of 0 is raised to 1, so the stage is at least 1.
			if(iStage_ == 0) iStage_ = 1;
			
			iCharacterMainID_ = PlayerPrefs.GetInt("CharacterMainID");
			iSoul_ = PlayerPrefs.GetInt("Soul");
			
			string sAchievementChecked = PlayerPrefs.GetString("AchievementChecked");
			// The array is created before the length check, so on a mismatch every flag stays
			// false instead of the array being null.
			bAchievementChecked_ = new bool[pSubAchievement_.Count];
			// If the stored string's length differs from the current sub-achievement count, no
			// flags are restored; all other settings above are already loaded by then.
			if(sAchievementChecked.Length != pSubAchievement_.Count) 
			{
				Debug.LogError("SubAchievement count has error.");
				return;
			}
			// Any character other than '0' counts as checked.
			for(int i = 0; i < sAchievementChecked.Length; i++) bAchievementChecked_[i] = sAchievementChecked[i].Equals('0') ? false : true;
		}
		else
		{
			iBGMTheme_ = 0;
			fBGMVolume_ = 0.5f;
			fEffectVolume_ = 0.5f;
			iItemSlotPos_ = 0;
			bAutoSubmit_ = true;
			bRightHandMode_ = true;

			// A device in one of the seven supported languages keeps it; any other language starts
			// in English.
			SystemLanguage language = Application.systemLanguage;
			switch(language)
			{
				case SystemLanguage.Korean:
				case SystemLanguage.English:
				case SystemLanguage.Japanese:
				case SystemLanguage.French:
				case SystemLanguage.German:
				case SystemLanguage.Russian:
				case SystemLanguage.Spanish:
				iLanguage_ = (int)language; 
				break;
				default: iLanguage_ = (int)SystemLanguage.English;
					break;
			}
			
			bSoccerBall_ = false;
			bHalloweenBat_ = false;
			bChristmasTower_ = false;
			
			iStage_ = 1;
			// 100 unpacks to character 1, costume 0.
			iCharacterMainID_ = 100; // iCharacterMainID_ / 100, iCharacterMainID_ % 100
			iSoul_ = 0;

			bAchievementChecked_ = new bool[pSubAchievement_.Count];
			for(int i = 0; i < bAchievementChecked_.Length; i++) bAchievementChecked_[i] = false;
			
			// Saves the defaults first, then sets IsLocalLoad, so the next launch takes the load
			// branch.
			LocalSave();

			PlayerPrefs.SetInt("IsLocalLoad", 1);
		}
	}
	
	/// <summary>
	/// Flattens the SubAchievement nodes of every Achievement into one list in document order; that
	/// order is the index used by bAchievementChecked_ and the saved flag string.
	/// </summary>
	private void ParseAchievement()
	{
		XmlManager pXmlManager = GameMaster.shared.XmlManager;
		XmlNode pXmlData = pXmlManager.LoadData("Data/achievements");
		XmlNodeList pXmlList = pXmlData.SelectNodes("Achievement");
		XmlNodeList pSubList;

		foreach(XmlNode pNode in pXmlList)
		{
			pSubList = pNode.SelectNodes("SubAchievement");
			string sCondition;
			eCondition eValueCondition;
			
			foreach(XmlNode pSubNode in pSubList)
			{
				// A missing or unrecognised value_condition falls through to gte.
				sCondition = XmlFunction.sGetAttribute(pSubNode, "value_condition", null);
				switch(sCondition)
				{
					case "lt": eValueCondition = eCondition.lt; break;
					case "gt": eValueCondition = eCondition.gt; break;
					case "lte": eValueCondition = eCondition.lte; break;
					case "gte": eValueCondition = eCondition.gte; break;
					case "eq": eValueCondition = eCondition.eq; break;
					case "neq": eValueCondition = eCondition.neq; break;
					default: eValueCondition = eCondition.gte; break;
				}
				
				SubAchievement pSubAchieve = 
				new SubAchievement(XmlFunction.iGetAttribute(pSubNode, "step", 0), XmlFunction.iGetAttribute(pSubNode, "value", 0),
					eValueCondition, XmlFunction.iGetAttribute(pSubNode, "point", 0),
					XmlFunction.sGetAttribute(pSubNode, "title_key", null), XmlFunction.sGetAttribute(pSubNode, "description_key", null));
				pSubAchievement_.Add(pSubAchieve);
			}
		}
	}

	private void ParseLanguage()
	{
		// Cleared first so ChangeLanguage can rebuild the dictionary without Add failing on keys
		// it already holds.
		pLanguageDic_.Clear();

		XmlManager pXmlManager = GameMaster.shared.XmlManager;
		XmlNode pXmlData = pXmlManager.LoadData("Data/languages");
		XmlNodeList pXmlList = pXmlData.SelectNodes("string");

		string sLanguage = string.Empty;
		// Maps the stored language to the child element name read below; for example Japanese
		// selects "ja".
		switch(iLanguage_)
		{
			case (int)SystemLanguage.Korean: sLanguage = "ko"; break;
			case (int)SystemLanguage.English: sLanguage = "en"; break;
			case (int)SystemLanguage.Japanese: sLanguage = "ja"; break;
			case (int)SystemLanguage.French: sLanguage = "fr"; break;
			case (int)SystemLanguage.German: sLanguage = "de"; break;
			case (int)SystemLanguage.Russian: sLanguage = "ru"; break;
			case (int)SystemLanguage.Spanish: sLanguage = "es"; break;
			default: sLanguage = "en"; break;
		}
		
		XmlNode pTempNode;
		string sKey = string.Empty;
		string sContent = string.Empty;
		
		foreach(XmlNode pNode in pXmlList)
		{	
			pTempNode = pNode.SelectSingleNode("key");
			sKey = XmlFunction.sGetData(pTempNode, null);
			
			pTempNode = pNode.SelectSingleNode(sLanguage);
			// A string with no entry for the chosen language uses its "en" element instead.
			if(pTempNode == null) pTempNode = pNode.SelectSingleNode("en");
			sContent = XmlFunction.sGetData(pTempNode, null);
			
			// Add throws if two string nodes share a key.
			pLanguageDic_.Add(sKey, sContent);
		}
	}
	
	/// <summary>
	/// Rebuilds the dictionary in the new language and saves only the language setting at once with
	/// PlayerPrefs.Save.
	/// </summary>
	public void ChangeLanguage(SystemLanguage _iLanguage)
	{
		iLanguage_ = (int)_iLanguage;
		ParseLanguage();
		
		PlayerPrefs.SetInt("Language", iLanguage_);
		PlayerPrefs.Save();
	}
	
	public string GetLanguageContent(string _sKey)
	{
		// Throws KeyNotFoundException for a key not present in the languages data.
		return pLanguageDic_[_sKey];
	}
	
	public SystemLanguage getLanguage()
	{
		return (SystemLanguage)iLanguage_;
	}
	
	/// <summary>
	/// Stores cumulative frequencies, so tips with frequencies 5, 3 and 2 store 5, 8 and 10; a tip
	/// with frequency 0 repeats the previous total and can never be picked.
	/// </summary>
	private void ParseTip()
	{
		XmlManager pXmlManager = GameMaster.shared.XmlManager;
		XmlNode pXmlData = pXmlManager.LoadData("Data/tips");
		XmlNodeList pXmlList = pXmlData.SelectNodes("Tip");
		
		int iFrequencySum = 0;
		foreach(XmlNode pNode in pXmlList)
		{
			iFrequencySum += XmlFunction.iGetAttribute(pNode, "frequency", 0);
			iTipFrequencyStack_.Add(iFrequencySum);
			sTipMessageKey_.Add(XmlFunction.sGetAttribute(pNode, "description_key", null));
		}
	}
	
	public string GetTipMessage()
	{
		// With totals 5, 8, 10, a roll over [0, 10) picks tip 0 for 0..4, tip 1 for 5..7 and tip 2
		// for 8..9, each by its frequency. Needs at least one tip, or the last-element index is -1.
		int iRandom = UnityEngine.Random.Range(0, iTipFrequencyStack_[iTipFrequencyStack_.Count - 1]);
		
		int i = 0;
		// When the last total is positive, the roll is always below it, so the loop breaks with i
		// a valid index.
		for(; i < iTipFrequencyStack_.Count; i++)
		{
			if(iRandom < iTipFrequencyStack_[i])
				break;
		}
		
		return GetLanguageContent(sTipMessageKey_[i]);
	}
	
	private void ParseConfig()
	{
		XmlManager pXmlManager = GameMaster.shared.XmlManager;
		XmlNode pXmlData = pXmlManager.LoadData("Data/config");
		
		XmlNode pCommon = pXmlData.SelectSingleNode("common");
		
		XmlNode pHook = pCommon.SelectSingleNode("hook");
		// areaWidth is a fraction string, so "1/4" gives 0.25; any value without exactly one '/'
		// logs an error and leaves the width at 0.
		string[] sHookAreaWidth = XmlFunction.sGetAttribute(pHook, "areaWidth", null).Split(new char[1]{'/'});
		if(sHookAreaWidth.Length == 2) fHookAreaWidth_ = System.Convert.ToSingle(sHookAreaWidth[0]) / System.Convert.ToSingle(sHookAreaWidth[1]);
		else Debug.LogError("xml parsing error! => Config/common/hook/areaWidth");
		fShortenArmAcceleration_ = XmlFunction.fGetAttribute(pHook, "shortenArmAccel", 0f);
		fDoTumbleRatio_ = XmlFunction.fGetAttribute(pHook, "doTumbleRatio", 0f);
		
		// pHook is reused for each common sub-node in turn.
		pHook = pCommon.SelectSingleNode("hookSkill");
		fDropGravity_ = XmlFunction.fGetAttribute(pHook, "dropGravity", 0f);
		fDoSkillTumbleRatio_ = XmlFunction.fGetAttribute(pHook, "doSkillTumbleRatio", 0f);
		
		pHook = pCommon.SelectSingleNode("score");
		iBlueSoulScore_ = XmlFunction.iGetAttribute(pHook, "blue", 0);
		iRedSoulScore_ = XmlFunction.iGetAttribute(pHook, "red", 0);
		
		pHook = pCommon.SelectSingleNode("bonus");
		iBonusScore_[0] = XmlFunction.iGetAttribute(pHook, "grade0", 0);
		iBonusScore_[1] = XmlFunction.iGetAttribute(pHook, "grade1", 0);
		iBonusScore_[2] = XmlFunction.iGetAttribute(pHook, "grade2", 0);
		iBonusScore_[3] = XmlFunction.iGetAttribute(pHook, "grade3", 0);

		pHook = pCommon.SelectSingleNode("multimode");
		fWinBonusRate_ = XmlFunction.fGetAttribute(pHook, "winbonusrate", 0f);

		
		XmlNode pCharacters = pXmlData.SelectSingleNode("characters");
		XmlNodeList pCharacterList = pCharacters.SelectNodes("character");
		
		// Each costume becomes its own Character keyed character id * 100 + costume id, so
		// character 2, costume 1 is stored under 201.
		foreach(XmlNode pNodeCharacter in pCharacterList)
		{
			int iID = XmlFunction.iGetAttribute(pNodeCharacter, "id", 0);
			string sName = XmlFunction.sGetAttribute(pNodeCharacter, "name", null);
			
			XmlNodeList pCostumeList = pNodeCharacter.SelectNodes("costume");
			int iCostumeID;
			int iKey;
			
			foreach(XmlNode pCostumeNode in pCostumeList)
			{
				iCostumeID = XmlFunction.iGetAttribute(pCostumeNode, "id", 0);
				iKey = iID * 100 + iCostumeID;
				
				Character pChar = new Character(pCostumeNode);
				pCharacterDic_.Add(iKey, pChar);
			}
		}
		
		XmlNode pModes = pXmlData.SelectSingleNode("modes");
		XmlNodeList pModeList = pModes.SelectNodes("mode");
		int iKindNum;
		
		foreach(XmlNode pModeNode in pModeList)
		{
			iKindNum = XmlFunction.iGetAttribute(pModeNode, "id", 0);

			// Only ids 3 to 6 carry an unlock cost here; id 4 is stored at index 1, and other ids
			// are skipped.
			switch(iKindNum)
			{
			case 3:
			case 4:
			case 5:
			case 6:
				pHook = pModeNode.SelectSingleNode("unlockCondition");
				iStageBlueSpend_[iKindNum - 3] = XmlFunction.iGetAttribute(pHook, "spend", 0);
				break;
			default: break;
			}
		}
		
		XmlNode pSouls = pXmlData.SelectSingleNode("souls");
		XmlNodeList pSoulList = pSouls.SelectNodes("soul");
		
		foreach(XmlNode pSoulNode in pSoulList)
		{
			iKindNum = XmlFunction.iGetAttribute(pSoulNode, "id", 0);

			// Same mapping as modes: soul id 6 fills index 3.
			switch(iKindNum)
			{
			case 3:
			case 4:
			case 5:
			case 6:
				pHook = pSoulNode.SelectSingleNode("unlockCondition");
				iSoulBlueSpend_[iKindNum - 3] = XmlFunction.iGetAttribute(pHook, "spend", 0);
				break;
			default: break;
			}
		}
	}

	private void ParseItem()
	{
		XmlManager pXmlManager = GameMaster.shared.XmlManager;
		XmlNode pXmlData = pXmlManager.LoadData("Data/item_info");
		XmlNodeList pXmlList = pXmlData.SelectNodes("item");
		
		foreach(XmlNode pNode in pXmlList)
		{
			// A key not in the list leaves the kind as Lock.
			eItemSlot pKind = eItemSlot.Lock;
			switch(XmlFunction.sGetAttribute(pNode, "key", null))
			{
				case "item_speed_booster": pKind = eItemSlot.SpeedBooster; break;
				case "item_slow_speed": pKind = eItemSlot.SlowSpeed; break;
				case "item_life": pKind = eItemSlot.Life; break;
				case "item_light_weight": pKind = eItemSlot.LightWeight; break;
				case "item_heavy_weight": pKind = eItemSlot.HeavyWeight; break;
				case "item_blind": pKind = eItemSlot.Blind; break;
				case "item_invisible_spell": pKind = eItemSlot.InvisibleSpell; break;
				case "item_reverse_flip": pKind = eItemSlot.ReverseFlip; break;
				case "item_shield": pKind = eItemSlot.Shield; break;
				case "item_mirror_reflection": pKind = eItemSlot.MirrorReflection; break;
				case "item_other_speed_booster": pKind = eItemSlot.OtherSpeedBooster; break;
				case "item_other_slow_speed": pKind = eItemSlot.OtherSlowSpeed; break;
				case "item_other_light_weight": pKind = eItemSlot.OtherLightWeight; break;
				case "item_other_heavy_weight": pKind = eItemSlot.OtherHeavyWeight; break;
			}

			bool bBlueSpend = true;
			// A nonzero blue price wins; if blue is missing or 0, the yellow price is used and the
			// item is marked as not blue-priced.
			int iSpend = XmlFunction.iGetData(pNode.SelectSingleNode("blue"), 0);
			if(iSpend == 0)
			{
				bBlueSpend = false;
				iSpend = XmlFunction.iGetData(pNode.SelectSingleNode("yellow"), 0);
			}

			Item pItem = 
			new Item(
				XmlFunction.sGetData(pNode.SelectSingleNode("name"), null),
				XmlFunction.iGetData(pNode.SelectSingleNode("equiplimit"), 0),
				XmlFunction.iGetData(pNode.SelectSingleNode("runtime"), 0),
				XmlFunction.iGetData(pNode.SelectSingleNode("cooltime"), 0),
				bBlueSpend,
				iSpend,
				XmlFunction.sGetData(pNode.SelectSingleNode("desc"), null),
			    XmlFunction.iGetData(pNode.SelectSingleNode("etc"), 0)
			);
			
			// Keyed by kind, so two items mapping to the same kind, including two unrecognised
			// keys that both become Lock, make Add throw.
			pItemDic_.Add(pKind, pItem);
		}
		
		XmlNode pItemSlot = pXmlData.SelectSingleNode("itemslot");
		// Cost of an item slot in yellow.
		iSlotYellowSpend_ = XmlFunction.iGetData(pItemSlot.SelectSingleNode("yellow"), 0);
		
		pItemSlot = pXmlData.SelectSingleNode("inappitems");
		pXmlList = pItemSlot.SelectNodes("inappitem");
		// In-app items are kept in document order.
		foreach(XmlNode pNode in pXmlList)
		{
			InAppItem pInapp = 
			new InAppItem(
				XmlFunction.sGetAttribute(pNode, "id", null),
				XmlFunction.sGetAttribute(pNode, "desc", null)
			);
			pInAppItem_.Add(pInapp);
		}
	}

	private void ParseStatistics()
	{
		XmlManager pXmlManager = GameMaster.shared.XmlManager;
		XmlNode pXmlData = pXmlManager.LoadData("Data/stats");
		XmlNodeList pXmlList = pXmlData.SelectNodes("Stat");
		
		string sTemp;
		eStatsType pStatsType = eStatsType.Null;
		string sMethod;
		// Declared outside the loop, so a Stat whose method is none of the three handled keeps the
		// previous Stat's calculation type, starting from Sum_Int.
		eCalculationType pCalculationType = eCalculationType.Sum_Int;
		
		foreach(XmlNode pNode in pXmlList)
		{
			sTemp = XmlFunction.sGetAttribute(pNode, "id", null);
			switch(sTemp)
			{
			case "total_play_time": pStatsType = eStatsType.TotalPlayTime; break;
			case "last_play_time": pStatsType = eStatsType.LastPlayTime; break;
			case "total_play_count": pStatsType = eStatsType.TotalPlayCount; break;
			case "consecutive_play_count": pStatsType = eStatsType.ConsecutivePlayCount; break;
			case "clear_count": pStatsType = eStatsType.ClearCount; break;
			case "total_score": pStatsType = eStatsType.TotalScore; break;
			case "local_best_score": pStatsType = eStatsType.LocalBestScore; break;
			case "global_best_score": pStatsType = eStatsType.GlobalBestScore; break;
			case "last_score": pStatsType = eStatsType.LastScore; break;
			case "total_distance": pStatsType = eStatsType.TotalDistance; break;
			case "best_distance": pStatsType = eStatsType.BestDistance; break;
			case "last_distance": pStatsType = eStatsType.LastDistance; break;
			case "total_blue_count": pStatsType = eStatsType.TotalBlueCount; break;
			case "total_yellow_count": pStatsType = eStatsType.TotalYellowCount; break;
			case "hooking_success_count": pStatsType = eStatsType.HookingSuccessCount; break;
			case "hooking_combo": pStatsType = eStatsType.HookingCombo; break;

			// Ranged ids keep a base name instead of the range text: the level and bonus ones end
			// in '#', the char and item ones end in '_'.
			case "clear_count_of_level_[1~12]": pStatsType = eStatsType.ClearCountOfLevel; sTemp = "clear_count_of_level_#"; break;
			case "best_jump_distance": pStatsType = eStatsType.BestJumpDistance; break;

			case "bonus_count_[0~3]": pStatsType = eStatsType.BonusCount; sTemp = "bonus_count_#"; break;
			case "best_jump_time": pStatsType = eStatsType.BestJumpTime; break;
			case "total_jump_count": pStatsType = eStatsType.TotalJumpCount; break;
			case "char_play_count_[0~4]": pStatsType = eStatsType.CharPlayCount; sTemp = "char_play_count_"; break;
			case "char_clear_count_[0~4]": pStatsType = eStatsType.CharClearCount; sTemp = "char_clear_count_"; break;
			case "twitter_posting_count": pStatsType = eStatsType.TwitterPostingCount; break;
			case "facebook_posting_count": pStatsType = eStatsType.FacebookPostingCount; break;
			case "item_buy_count_[0~13]": pStatsType = eStatsType.ItemBuyCount; sTemp = "item_buy_count_"; break;
			case "item_use_count_[0~13]": pStatsType = eStatsType.ItemUseCount; sTemp = "item_use_count_"; break;
			case "network_play_count": pStatsType = eStatsType.NetworkPlayCount; break;
			case "network_win_count": pStatsType = eStatsType.NetworkWinCount; break;
			case "network_lose_count": pStatsType = eStatsType.NetworkLoseCount; break;
			case "network_winning_rate": pStatsType = eStatsType.NetworkWinningRate; break;
			case "network_continuous_play_count": pStatsType = eStatsType.NetworkContinuousPlayCount; break;
			case "network_continuous_win_count": pStatsType = eStatsType.NetworkContinuousWinCount; break;
			case "network_continuous_lose_count": pStatsType = eStatsType.NetworkContinuousLoseCount; break;
			case "network_playwithothers_count": pStatsType = eStatsType.NetworkPlayWithOthersCount; break;
			case "network_playwithothers_win_count": pStatsType = eStatsType.NetworkPlayWithOthersWinCount; break;
			case "network_item_reflect_count": pStatsType = eStatsType.NetworkItemReflectCount; break;
			case "network_item_reflected_count": pStatsType = eStatsType.NetworkItemReflectedCount; break;
			default:	pStatsType = eStatsType.Null; break;
			}
			
			// Ids not matched above are skipped.
			if(pStatsType != eStatsType.Null)
			{
				sMethod = XmlFunction.sGetAttribute(pNode, "method", null);
				switch(sMethod)
				{
				case "sum":
					// A "sum" stat with type "int" adds integers; any other type is summed as
					// time.
					if(XmlFunction.sGetAttribute(pNode, "type", null) == "int") pCalculationType = eCalculationType.Sum_Int;
					else pCalculationType = eCalculationType.Sum_Time;
					break;
				case "replace":	pCalculationType = eCalculationType.Replace;	break;
				case "greater":	pCalculationType = eCalculationType.Greater;	break;
				}
				
				// One Statistics per type; Add throws if two Stat nodes map to the same type.
				pStatsDic_.Add(pStatsType, new Statistics(sTemp, pCalculationType));
			}
		}
	}
	
	//===========================================================
	public void setBGMTheme(int iBGM)
	{
		// Stores and persists the theme, then switches music at once: theme 0 plays ePlay1, any
		// other value plays ePlay2.
		iBGMTheme_ = iBGM;
		PlayerPrefs.SetInt("BGMTheme", iBGMTheme_);
		
		if(iBGMTheme_ == 0)
		{
			BGMManager.shared.playBGM(BGMKey.ePlay1, true);
		}
		else
		{
			BGMManager.shared.playBGM(BGMKey.ePlay2, true);
		}
	}
	
	public void setBGMVolume(float fVolume)
	{
		// Stores, persists and applies the volume to the music player in one call.
		fBGMVolume_ = fVolume;
		PlayerPrefs.SetFloat("BGMVolume", fBGMVolume_);
		
		BGMManager.shared.setBGMVolume(fBGMVolume_);
	}
	
	public void setEFFECTVolume(float fVolume)
	{
		fEffectVolume_ = fVolume;
		PlayerPrefs.SetFloat("EffectVolume", fEffectVolume_);
		
		// Only sets the SFX manager's volume field.
		SFXManager.shared.fSFXVolume_ = fEffectVolume_;
	}
}
