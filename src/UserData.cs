using UnityEngine;

/// <summary>
/// The player's saved state: item slots, bought items, records, unlocks and the soul wallet. Loaded
/// from PlayerPrefs when constructed (fresh defaults on a first start) and written back by ImsiSave.
/// </summary>
public class UserData
{
	#region Variables
	public int[] iSlotInfo_ = new int[4] { 15, 16, 16, 16 };	// eItemSlot per slot: 15 Empty, 16 Lock, 0..4 an item
	public int[] iItemCount_ = new int[4];						// items in each slot
	public int[] iPurchaseItemCount_ = new int[5];				// bought items not in a slot, by item kind 0..4
	
	// Records of stages 1..6 at index stage - 1; a daily record holds today's best only.
	public int[] iDailyBestScore_ = new int[6];
	public int[] iDailyBestDistance_ = new int[6];
	public string[] sDailyBestScoreDate_ = new string[6];		// "yyyy. MM. dd.", as UIManager_Play writes it
	public int[] iTotalBestScore_ = new int[6];
	public int[] iTotalBestDistance_ = new int[6];
	public string[] sTotalBestScoreDate_ = new string[6];
	
	public bool[] bCharacterUnlocked_ = new bool[30];			// character * 6 + costume
	public bool[] bStageUnlocked_ = new bool[4];				// stages 3..6
	public bool[] bSoulCostumeUnlocked_ = new bool[4];			// souls 3..6
	
	private int iBlueSoul_;
	private int iYellowSoul_;
	#endregion
	
	#region Function
	public UserData()
	{
		for(int i = 0; i < 6; i++) sDailyBestScoreDate_[i] = sTotalBestScoreDate_[i] = string.Empty;
		// GameData's default choice, iCharacterMainID_ 100: character 1, costume 0.
		bCharacterUnlocked_[1 * 6 + 0] = true;
		
		LocalLoad();
	}
	
	public int blueSoul{ get{ return iBlueSoul_; } }
	public int yellowSoul{ get{ return iYellowSoul_; } }
	
	// The lobby spends with negative amounts.
	public void updateBlueSoul(int _iAmount){ iBlueSoul_ += _iAmount; }
	public void updateYellowSoul(int _iAmount){ iYellowSoul_ += _iAmount; }
	
	// Souls collected in play.
	public void gotBlueSoul(int _iNum){ updateBlueSoul(_iNum); }
	public void gotYellowSoul(int _iNum){ updateYellowSoul(_iNum); }
	
	public void ImsiSave()
	{
		SaveInts("SlotInfo", iSlotInfo_);
		SaveInts("ItemCount", iItemCount_);
		SaveInts("PurchaseItemCount", iPurchaseItemCount_);
		SaveInts("DailyBestScore", iDailyBestScore_);
		SaveInts("DailyBestDistance", iDailyBestDistance_);
		SaveStrings("DailyBestScoreDate", sDailyBestScoreDate_);
		SaveInts("TotalBestScore", iTotalBestScore_);
		SaveInts("TotalBestDistance", iTotalBestDistance_);
		SaveStrings("TotalBestScoreDate", sTotalBestScoreDate_);
		SaveFlags("CharacterUnlocked", bCharacterUnlocked_);
		SaveFlags("StageUnlocked", bStageUnlocked_);
		SaveFlags("SoulCostumeUnlocked", bSoulCostumeUnlocked_);
		PlayerPrefs.SetInt("BlueSoul", iBlueSoul_);
		PlayerPrefs.SetInt("YellowSoul", iYellowSoul_);
		
		PlayerPrefs.Save();
	}
	
	private void LocalLoad()
	{
		// "IsUserDataLoad" is set with the first save of the defaults, so a fresh install takes
		// the else branch once.
		if(PlayerPrefs.GetInt("IsUserDataLoad") == 1)
		{
			LoadInts("SlotInfo", iSlotInfo_);
			LoadInts("ItemCount", iItemCount_);
			LoadInts("PurchaseItemCount", iPurchaseItemCount_);
			LoadInts("DailyBestScore", iDailyBestScore_);
			LoadInts("DailyBestDistance", iDailyBestDistance_);
			LoadStrings("DailyBestScoreDate", sDailyBestScoreDate_);
			LoadInts("TotalBestScore", iTotalBestScore_);
			LoadInts("TotalBestDistance", iTotalBestDistance_);
			LoadStrings("TotalBestScoreDate", sTotalBestScoreDate_);
			LoadFlags("CharacterUnlocked", bCharacterUnlocked_);
			LoadFlags("StageUnlocked", bStageUnlocked_);
			LoadFlags("SoulCostumeUnlocked", bSoulCostumeUnlocked_);
			iBlueSoul_ = PlayerPrefs.GetInt("BlueSoul");
			iYellowSoul_ = PlayerPrefs.GetInt("YellowSoul");
			
			// A daily record from another day starts again at 0.
			string sToday = System.DateTime.Now.ToString("yyyy. MM. dd.");
			for(int i = 0; i < iDailyBestScore_.Length; i++)
			{
				if(sDailyBestScoreDate_[i] != sToday)
				{
					iDailyBestScore_[i] = 0;
					iDailyBestDistance_[i] = 0;
				}
			}
		}
		else
		{
			// The fields already hold the fresh defaults; the flag goes out with them in one Save.
			PlayerPrefs.SetInt("IsUserDataLoad", 1);
			ImsiSave();
		}
	}
	
	// One key per element, the index appended to the name, e.g. "SlotInfo0".."SlotInfo3".
	private static void SaveInts(string _sKey, int[] _iValues)
	{
		for(int i = 0; i < _iValues.Length; i++) PlayerPrefs.SetInt(_sKey + i, _iValues[i]);
	}
	
	private static void LoadInts(string _sKey, int[] _iValues)
	{
		for(int i = 0; i < _iValues.Length; i++) _iValues[i] = PlayerPrefs.GetInt(_sKey + i);
	}
	
	private static void SaveStrings(string _sKey, string[] _sValues)
	{
		for(int i = 0; i < _sValues.Length; i++) PlayerPrefs.SetString(_sKey + i, _sValues[i]);
	}
	
	private static void LoadStrings(string _sKey, string[] _sValues)
	{
		for(int i = 0; i < _sValues.Length; i++) _sValues[i] = PlayerPrefs.GetString(_sKey + i);
	}
	
	// Flags are stored as a string of '0'/'1' characters, as GameData stores AchievementChecked.
	private static void SaveFlags(string _sKey, bool[] _bValues)
	{
		System.Text.StringBuilder pStringBuilder = new System.Text.StringBuilder();
		for(int i = 0; i < _bValues.Length; i++) pStringBuilder.Append(System.Convert.ToInt32(_bValues[i]));
		PlayerPrefs.SetString(_sKey, pStringBuilder.ToString());
	}
	
	private static void LoadFlags(string _sKey, bool[] _bValues)
	{
		string sFlags = PlayerPrefs.GetString(_sKey);
		// A length mismatch keeps the fresh flags instead of shifting them onto the wrong entries.
		if(sFlags.Length != _bValues.Length)
		{
			Debug.LogError(_sKey + " count has error.");
			return;
		}
		for(int i = 0; i < sFlags.Length; i++) _bValues[i] = sFlags[i].Equals('0') ? false : true;
	}
	#endregion
}
