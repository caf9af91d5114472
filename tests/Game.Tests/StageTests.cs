/*
 * Tests the MainPlay stage as a player reaches it. Open clears the prefs, opens the lobby, seeds
 * Random, sets the stage and optional saved state, and starts play through the lobby's playGame.
 * Steer is a simple autopilot: each frame it reads the player's state and the block sets around
 * fixed x positions, and it presses or releases the TouchPad. PlayUntil runs Steer frame by frame
 * until a condition holds or a minute has passed. With bPlay false nothing is ever touched, so the
 * player runs into the first gap. Tests under "rules" call the managers' methods directly and
 * check exact values.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Xunit;

// The stage, played from the lobby's play as a player would.
public class StageTests
{

	/// <summary>
	/// Set by Open, and again by the game-over test after it starts a second play, because a new
	/// scene has a new player.
	/// </summary>
	HKPlayer pPlayer_;
	GameObject pPad_;
	/// <summary>
	/// Whether the pad is held now, so Steer sends a press or a release only when the wish changes.
	/// </summary>
	bool bDown_;

	// Opens the stage through the lobby's play, after the player's saved state was set up.
	void Open(int iStage, System.Action<UserData> pSetup = null)
	{
		// Play.Start deletes the prefs, so setup lambdas begin from first-start UserData.
		Play.Start("Lobby");
		// With a fixed seed Unity's Random gives the same sequence on each run, so repeated runs
		// of a test begin from the same values.
		Random.seed = 1;
		// The stage is set after the lobby's first start and before playGame, which saves it.
		GameMaster.shared.GameData.iStage_ = iStage;
		if (pSetup != null) pSetup(GameMaster.shared.UserData);
		Play.Click("_Manager", "playGame");
		// One more frame passes before the play scene's manager and TouchPad are read.
		Engine.Step(Play.FRAME);
		pPlayer_ = MainPlayManager.shared.pHKPlayer_;
		pPad_ = GameObject.Find("TouchPad");
	}

	/// <summary>
	/// Returns true when x falls in a block set whose collider is off, and false for a solid set or
	/// for an x outside every set. Sets are 96 wide, so a set at 96 covers 96 ≤ x &lt; 192.
	/// </summary>
	static bool Gap(float fX)
	{
		foreach (BlockSet pSet in Object.FindObjectsOfType<BlockSet>())
		{
			float fLeft = pSet.transform.position.x;
			if (fX >= fLeft && fX < fLeft + 96) return !pSet.GetComponent<Collider2D>().enabled;
		}
		return false;
	}

	// One frame of a player who jumps at a gap's edge, throws the hook over a long gap and holds it
	// through the swing.
	void Steer(bool bPlay = true)
	{
		// The pad is held in four cases. Running with a gap at 150 but solid at 100 means a gap
		// just ahead, so the player jumps. In a jump above y 150 over a gap at 120 the player
		// presses again. The press stays held while the hook is thrown and while hooking.
		eCharacterState e = pPlayer_.e_State_;
		bool bWant = bPlay && ((e == eCharacterState.Run && Gap(150) && !Gap(100))
			|| (e == eCharacterState.Jump && Gap(120) && pPlayer_.transform.position.y > 150)
			|| (e == eCharacterState.Jump && pPlayer_.e_HookerState_ == eHookerState.Throw)
			|| e == eCharacterState.Hooking);
		// With bPlay false, bWant is false, so a held pad is let go and no new press is made.
		if (bWant != bDown_)
		{
			if (bWant) Engine.PointerDown(pPad_);
			else Engine.PointerUp(pPad_);
			bDown_ = bWant;
		}
		Engine.Step(Play.FRAME);
	}

	// Plays until the condition holds (at most a minute); false if it never did.
	bool PlayUntil(System.Func<bool> pDone, bool bPlay = true)
	{
		// 3600 frames at 1/60 s is one minute. The condition is checked before each frame and once
		// more after the last.
		for (int n = 0; n < 3600; n++)
		{
			if (pDone()) return true;
			Steer(bPlay);
		}
		return pDone();
	}

	/// <summary>
	/// GameObject.Find sees only active objects, so a hidden view counts as not shown.
	/// </summary>
	static bool Shown(string sName) { return GameObject.Find(sName) != null; }

	// Items put into the first slots in the lobby, two of each.
	static System.Action<UserData> Slots(params eItemSlot[] pItems)
	{
		// Slot i gets pItems[i]: the enum value is stored as an int, and the count is 2.
		return pUser =>
		{
			for (int i = 0; i < pItems.Length; i++)
			{
				pUser.iSlotInfo_[i] = (int)pItems[i];
				pUser.iItemCount_[i] = 2;
			}
		};
	}

	// Today's best on stage 1.
	static System.Action<UserData> Best(int iScore, int iDistance)
	{
		// Best sets stage 1's daily and all-time records to the same values, dated today in the
		// format the test uses, so the daily record is today's.
		return pUser =>
		{
			pUser.iDailyBestScore_[0] = pUser.iTotalBestScore_[0] = iScore;
			pUser.iDailyBestDistance_[0] = pUser.iTotalBestDistance_[0] = iDistance;
			// The format string must match the way the date is written, or the record would not
			// count as today's.
			pUser.sDailyBestScoreDate_[0] = System.DateTime.Now.ToString("yyyy. MM. dd.");
		};
	}

	[Fact]
	public void StageScrollsCountsDistanceAndSpeedsUpPerLevel()
	{
		Open(1);
		Play.Wait(1);
		Assert.True(GameObject.Find("Anouncement").GetComponent<Animator>().GetBool("t_ReadyGo"));
		Assert.NotEqual("0m", Play.Text("Distance"));
		// Level speeds are read by index, and level 2 is expected to run at pSpeeds[2], within 3
		// decimal places.
		List<float> pSpeeds = Play.Field<List<float>>(Stage.shared, "pLevelSpeedRate_");
		Assert.True(PlayUntil(() => Play.Text("Level") == "2"));
		Assert.Equal(pSpeeds[2], MainPlayManager.shared.getMapSpeed(), 3);
		Assert.True(GameObject.Find("Slider - progress").GetComponent<UnityEngine.UI.Slider>().value > 1);
	}

	[Fact]
	public void PlayerJumpsHooksTumblesAndLands()
	{
		Open(1);
		Play.Wait(0.5f);
		HashSet<eCharacterState> pSeen = new HashSet<eCharacterState>();
		// Every state seen is collected each frame, and play stops once at least four were seen
		// and the player runs again.
		Assert.True(PlayUntil(() => { pSeen.Add(pPlayer_.e_State_); return pSeen.Count >= 4 && pPlayer_.e_State_ == eCharacterState.Run; }));
		// Subset checks that all four named states are among those seen.
		Assert.Subset(pSeen, new HashSet<eCharacterState> { eCharacterState.Jump, eCharacterState.Hooking, eCharacterState.Tumble, eCharacterState.Run });
	}

	[Fact]
	public void FallIntoAGapIsDeathThenTheGameOverView()
	{
		Open(1);
		// bPlay is false, so the player never jumps and falls into the first gap.
		Assert.True(PlayUntil(() => pPlayer_.e_State_ == eCharacterState.Fall, false));
		Assert.True(PlayUntil(() => pPlayer_.e_State_ == eCharacterState.Die, false));
		Assert.True(PlayUntil(() => Shown("GameOverView(Clone)"), false));
	}

	[Fact]
	public void SoulsScoreAndFillTheWallet()
	{
		Open(1);
		UserData pUser = GameMaster.shared.UserData;
		Assert.True(PlayUntil(() => pUser.yellowSoul > 0 && pUser.blueSoul > 0));
		// Souls alone make the score at this moment: 3 per blue and 50 per yellow, so 2 blue and 1
		// yellow give 56.
		Assert.Equal(3 * pUser.blueSoul + 50 * pUser.yellowSoul, int.Parse(Play.Text("Score")));
		// Later the score goes beyond what the souls alone give.
		Assert.True(PlayUntil(() => int.Parse(Play.Text("Score")) > 3 * pUser.blueSoul + 50 * pUser.yellowSoul));
	}

	[Fact]
	public void PassingTheDailyBestAnnouncesIt()
	{
		Open(1, Best(10, 5));
		Animator pAnounce = GameObject.Find("Anouncement").GetComponent<Animator>();
		Assert.Equal("10", Play.Text("BestScore"));
		// The score passes the saved best of 10 that Best put in place.
		Assert.True(PlayUntil(() => int.Parse(Play.Text("Score")) > 10));
		Assert.True(pAnounce.GetBool("t_BestScore"));
	}

	[Fact]
	public void LifeItemLetsOriasCarryThePlayerBack()
	{
		Open(1, Slots(eItemSlot.Life));
		// Used while sinking, the last moment before the game is over.
		Assert.True(PlayUntil(() => Play.Field<eDieState>(pPlayer_, "e_DieState_") == eDieState.Final, false));
		// Tapping the slot spends one of the two items that Slots gave it.
		Play.Tap("ItemSlot0");
		Assert.Equal("1", GameObject.Find("ItemSlot0").GetComponent<ItemSlot_MainPlay>().pCount_.text);
		Assert.True(PlayUntil(() => pPlayer_.e_State_ == eCharacterState.NewLifeEventWait));
		Play.Wait(2);
		// Two seconds after the event starts the player has been carried above y 200.
		Assert.True(pPlayer_.transform.position.y > 200);
		Play.Tap("TouchPad");
		// The touch ends the wait at once, so no frame passes before the state is checked.
		Assert.Equal(eCharacterState.NewLifeFall, pPlayer_.e_State_);
		Assert.True(PlayUntil(() => pPlayer_.e_State_ == eCharacterState.Run));
		Assert.False(Shown("GameOverView(Clone)"));

		// A second death bobs again, which is the time to use the next life item.
		Assert.True(PlayUntil(() => pPlayer_.e_State_ == eCharacterState.Die, false));
		// One second after the second death the player is still in Die, the time the comment above
		// names for the next item.
		Play.Wait(1);
		Assert.Equal(eCharacterState.Die, pPlayer_.e_State_);
	}

	[Fact]
	public void TimedItemsChangeSpeedAndWeightForTheirRunTime()
	{
		Open(1, Slots(eItemSlot.SpeedBooster, eItemSlot.HeavyWeight));
		Play.Wait(1);
		// The gravity is saved after a second of play, before any item changes it.
		float fGravity = Play.Field<float>(pPlayer_, "fJumpGravity_");
		Play.Tap("ItemSlot0");
		Play.Tap("ItemSlot1");
		Assert.Equal("1", GameObject.Find("ItemSlot0").GetComponent<ItemSlot_MainPlay>().pCount_.text);
		Assert.True(Play.Field<float>(MainPlayManager.shared, "fItemSpeed_") > 1);
		Assert.True(Play.Field<float>(pPlayer_, "fJumpGravity_") < fGravity);
		float fRunTime = GameMaster.shared.GameData.pItemDic_[eItemSlot.SpeedBooster].iRunTime_;
		// The run time is counted down one frame per check, and play stops 0.5 s after it ends. A
		// run time of 5 takes about 330 frames.
		PlayUntil(() => (fRunTime -= Play.FRAME) < -0.5f);
		Assert.Equal(1f, Play.Field<float>(MainPlayManager.shared, "fItemSpeed_"), 3);
		// The gravity is expected back to its starting value, within one decimal place.
		Assert.Equal(fGravity, Play.Field<float>(pPlayer_, "fJumpGravity_"), 1);
	}

	[Fact]
	public void PauseStopsTimeResumeAndBackKeyAndEndGame()
	{
		Open(1);
		Play.Wait(1);
		Play.Tap("PauseButton");
		Assert.Equal(0f, Time.timeScale);
		string sDistance = Play.Text("Distance");
		Play.Wait(1);
		// While the game is paused, the distance text does not change over a second.
		Assert.Equal(sDistance, Play.Text("Distance"));
		Play.Tap("PauseButton");
		// After the second tap, 1.5 s passes before time is expected to run again.
		Play.Wait(1.5f);
		Assert.Equal(1f, Time.timeScale);
		Engine.KeyDown(KeyCode.Escape);
		Play.Wait(0.1f);
		Assert.Equal(0f, Time.timeScale);
		// Ending from the pause goes to the lobby and sets the time scale back to 1.
		Play.Click("PauseButton", "EndGameOnPause");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void StageClearShowsTheEndingThenTheGameOverView()
	{
		// Stage 0 is the tutorial, as the records test below shows; here it is played until it is
		// cleared.
		Open(0);
		Assert.True(PlayUntil(() => pPlayer_.e_State_ == eCharacterState.Clear));
		Assert.True(PlayUntil(() => Shown("EndingView(Clone)")));
		Assert.True(PlayUntil(() => Shown("GameOverView(Clone)")));
	}

	[Fact]
	public void GameOverSavesRecordsThenRestartAndExit()
	{
		Open(1);
		Assert.True(PlayUntil(() => Shown("GameOverView(Clone)"), false));
		// One frame passes after the view shows, before the score text is read.
		Engine.Step(Play.FRAME);
		int iScore = int.Parse(Play.Text("Score"));
		Assert.True(iScore > 0);
		// The prefs are saved before the lobby reopens and reads the user data back.
		PlayerPrefs.Save();
		Scenes.Open("Lobby");
		UserData pUser = GameMaster.shared.UserData;
		Assert.Equal(iScore, pUser.iDailyBestScore_[0]);
		Assert.Equal(iScore, pUser.iTotalBestScore_[0]);
		Assert.True(pUser.iTotalBestDistance_[0] > 0);
		GameMaster.shared.GameData.iStage_ = 1;
		Play.Click("_Manager", "playGame");
		Engine.Step(Play.FRAME);
		pPlayer_ = MainPlayManager.shared.pHKPlayer_;
		Assert.True(PlayUntil(() => Shown("GameOverView(Clone)"), false));
		Play.Click("GameOverView(Clone)", "Restart");
		Assert.Equal("MainPlay", Application.loadedLevelName);
		Play.Wait(0.5f);
		// 0.5 s after a restart the score is expected back at 0.
		Assert.Equal(0, UIManager_Play.shared.CurrScore);
		Play.Click("PauseButton", "EndGameOnPause");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void MusicAndEffectsFollowThePlay()
	{
		Open(1);
		Play.Wait(1);
		Assert.Equal(BGMKey.ePlay1, Play.Field<BGMKey>(BGMManager.shared, "iCurrBGM_"));
		Play.Tap("TouchPad");
		AudioSource pJump = null;
		foreach (Transform pSound in SFXManager.shared.transform)
			if (pSound.GetComponent<AudioSource>().clip.name == "efx_jump") pJump = pSound.GetComponent<AudioSource>();
		Assert.True(pJump != null && pJump.isPlaying);
		Play.Wait(2);
		// The effect object is gone after it ends, and Unity's == makes a destroyed object compare
		// equal to null.
		Assert.True(pJump == null);
	}

	#region rules
	[Fact]
	public void ItemsAreSpentOnlyInTheirStateAndAnEmptiedSlotLocks()
	{
		Open(1, Slots(eItemSlot.Life, eItemSlot.SlowSpeed));
		UserData pUser = GameMaster.shared.UserData;
		// While the player is alive the life item is not spent and calls no Orias.
		UIManager_Play.shared.UseItem(eItemSlot.Life, 0);
		Assert.Equal(2, pUser.iItemCount_[0]);
		Assert.Null(GameObject.Find("Orias(Clone)"));
		UIManager_Play.shared.UseItem(eItemSlot.SlowSpeed, 1);
		UIManager_Play.shared.UseItem(eItemSlot.SlowSpeed, 1);
		// The two uses empty slot 1, which then locks.
		Assert.Equal(0, pUser.iItemCount_[1]);
		Assert.Equal((int)eItemSlot.Lock, pUser.iSlotInfo_[1]);
		Assert.True(Play.Field<float>(MainPlayManager.shared, "fItemSpeed_") < 1);
		UIManager_Play.shared.EndRunTime(eItemSlot.SlowSpeed);
		// Each use is ended once, and after both the speed is back to 1.
		UIManager_Play.shared.EndRunTime(eItemSlot.SlowSpeed);
		Assert.Equal(1f, Play.Field<float>(MainPlayManager.shared, "fItemSpeed_"), 3);

		// Dead: only the life item is spent, and it calls Orias once.
		pPlayer_.SetState(eCharacterState.Die);
		// The life item now spends one and sets NewLife.
		UIManager_Play.shared.UseItem(eItemSlot.Life, 0);
		Assert.Equal(1, pUser.iItemCount_[0]);
		Assert.Equal(eCharacterState.NewLife, pPlayer_.e_State_);
		Engine.Step(Play.FRAME);
		// A second use the next frame still leaves only one Orias.
		UIManager_Play.shared.UseItem(eItemSlot.Life, 0);
		Engine.Step(Play.FRAME);
		Assert.Single(Object.FindObjectsOfType<Orias>());
	}

	[Fact]
	public void WeightItemsAreUndoneExactly()
	{
		Open(1);
		float fSpeed = Play.Field<float>(pPlayer_, "fJumpSpeed_"), fGravity = Play.Field<float>(pPlayer_, "fJumpGravity_");
		float fTumble = Play.Field<float>(pPlayer_, "fTumbleGravity_");
		MainPlayManager.shared.LightWeight();
		Assert.True(Play.Field<float>(pPlayer_, "fJumpGravity_") > fGravity);
		MainPlayManager.shared.NormalWeight(true);
		MainPlayManager.shared.HeavyWeight();
		Assert.True(Play.Field<float>(pPlayer_, "fJumpGravity_") < fGravity);
		MainPlayManager.shared.NormalWeight(false);
		// After a light and a heavy item, each followed by NormalWeight, all three fields are back
		// to their first values.
		Assert.Equal(new[] { fSpeed, fGravity, fTumble }, new[] { Play.Field<float>(pPlayer_, "fJumpSpeed_"), Play.Field<float>(pPlayer_, "fJumpGravity_"), Play.Field<float>(pPlayer_, "fTumbleGravity_") });
		// The global Physics2D gravity follows fJumpGravity_ and is back at the first value too.
		Assert.Equal(fGravity, Physics2D.gravity.y);
	}

	[Fact]
	public void ComboPaysTheHighestGradeReached()
	{
		Open(1);
		int[] pGrades = GameMaster.shared.GameData.iBonusScore_;
		int[] pPoints = MainPlayManager.shared.iBonusScoreGrade_;
		int iScore = UIManager_Play.shared.CurrScore;
		// A combo one below the lowest grade pays nothing.
		UIManager_Play.shared.Combo(pGrades[0] - 1);
		Assert.Equal(iScore, UIManager_Play.shared.CurrScore);
		// A combo at grade 1 pays that grade's points.
		UIManager_Play.shared.Combo(pGrades[1]);
		Assert.Equal(iScore + pPoints[1], UIManager_Play.shared.CurrScore);
		// A combo past grade 3 adds pPoints[3] alone, not the sum of grades 1 to 3.
		UIManager_Play.shared.Combo(pGrades[3] + 5);
		Assert.Equal(iScore + pPoints[1] + pPoints[3], UIManager_Play.shared.CurrScore);
	}

	[Fact]
	public void StageExpandsLevelsIntoWholePatternsAndClearsAtTheLastBlock()
	{
		Open(2);
		XmlNodeList pNodes = GameMaster.shared.XmlManager.LoadData("Data/Map/ValleyOfDespair").SelectNodes("Level");
		List<int> pLevelTiles = Play.Field<List<int>>(Stage.shared, "pLevelMaxBlockSetNum_");
		List<int> pPatternTiles = Play.Field<List<int>>(Stage.shared, "pPatternMaxBlockSetNum_");
		int iPattern = 0, iTotal = 0;
		for (int i = 0; i < pNodes.Count; i++)
		{
			// Each level's tile count is rounded up to whole patterns, taken in order from where
			// the last level stopped. A level of 10 tiles with patterns of 4, 4 and 4 takes 12.
			int iTiles = 0;
			while (iTiles < new Level(pNodes[i]).i_TileNum_) iTiles += pPatternTiles[iPattern++];
			Assert.Equal(iTiles, pLevelTiles[i]);
			iTotal += iTiles;
		}
		// The map's block list holds the tiles of all levels together.
		Assert.Equal(iTotal, Play.Field<List<int>>(Stage.shared, "pBlockIDList_").Count);
		Assert.True(PlayUntil(() => pPlayer_.e_State_ == eCharacterState.Clear));
		// The clear comes when the current block reaches the last one.
		Assert.Equal(iTotal, Play.Field<int>(Stage.shared, "iCurrBlock_"));
	}

	[Fact]
	public void LandingBelowTheFloorIsDeath()
	{
		Open(1);
		Play.Wait(0.5f);
		// The player is put at y 70 and set to Run, and is expected to die at once.
		pPlayer_.transform.position = new Vector3(115, 70, 0);
		pPlayer_.SetState(eCharacterState.Run);
		Assert.Equal(eCharacterState.Die, pPlayer_.e_State_);
	}

	[Fact]
	public void SaveDataKeepsTheBestRecords()
	{
		// A first run is a new best: today's and the all-time record take it.
		Open(1);
		// UpdateScore adds its argument, so 100 minus the current score makes the score exactly
		// 100.
		UserData pUser = GameMaster.shared.UserData;
		UIManager_Play.shared.UpdateScore(100 - UIManager_Play.shared.CurrScore);
		UIManager_Play.shared.UpdateDistance(50);
		UIManager_Play.shared.SaveData();
		Assert.Equal(new[] { 100, 50, 100, 50 }, new[] { pUser.iDailyBestScore_[0], pUser.iDailyBestDistance_[0], pUser.iTotalBestScore_[0], pUser.iTotalBestDistance_[0] });

		// A tie on score with a shorter distance: both records take the distance.
		Open(1, Best(100, 50));
		// Open reads the user data again, so pUser is taken anew.
		pUser = GameMaster.shared.UserData;
		UIManager_Play.shared.UpdateScore(100 - UIManager_Play.shared.CurrScore);
		UIManager_Play.shared.UpdateDistance(30);
		UIManager_Play.shared.SaveData();
		Assert.Equal(new[] { 100, 30, 100, 30 }, new[] { pUser.iDailyBestScore_[0], pUser.iDailyBestDistance_[0], pUser.iTotalBestScore_[0], pUser.iTotalBestDistance_[0] });

		// A new daily best below the all-time best leaves the all-time record as it was.
		Open(1, u => { Best(100, 50)(u); u.iTotalBestScore_[0] = 500; });
		// Daily best 100/50 and all-time 500: the 200 beats only the daily record.
		pUser = GameMaster.shared.UserData;
		UIManager_Play.shared.UpdateScore(200 - UIManager_Play.shared.CurrScore);
		UIManager_Play.shared.UpdateDistance(10);
		UIManager_Play.shared.SaveData();
		Assert.Equal(new[] { 200, 10, 500, 50 }, new[] { pUser.iDailyBestScore_[0], pUser.iDailyBestDistance_[0], pUser.iTotalBestScore_[0], pUser.iTotalBestDistance_[0] });

		// The tutorial saves nothing.
		Open(0);
		// Stage 0 is the tutorial, and 999 appears in neither record list after SaveData.
		pUser = GameMaster.shared.UserData;
		UIManager_Play.shared.UpdateScore(999);
		UIManager_Play.shared.SaveData();
		Assert.DoesNotContain(999, pUser.iDailyBestScore_);
		Assert.DoesNotContain(999, pUser.iTotalBestScore_);
	}
	#endregion
}
