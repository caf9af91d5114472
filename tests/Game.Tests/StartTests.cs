/*
 * Tests start-up, the logo and title scenes, the settings tabs and the sound, language and support
 * pages, each driven through Play. Open sets the invariant culture, then opens the scene either as
 * a first start with the prefs cleared or as a reopen that keeps them, and runs one frame. The
 * reopen is how tests check that a setting was saved.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Start-up, the logos, the title, the settings tabs, sound, language and support pages.
public class StartTests
{
	/// <summary>
	/// Read through GameMaster.shared on each use, so it follows the object held after a scene
	/// reopens.
	/// </summary>
	static GameData GD { get { return GameMaster.shared.GameData; } }

	// A scene's first frame runs (its Starts) before the player touches it, as in the program.
	static void Open(string sScene, bool bFirst = true)
	{
		// The culture is invariant, so the first start's language, and with it the texts checked
		// here, is the same on every machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (bFirst) Play.Start(sScene);
		else Scenes.Open(sScene);
		Play.Wait(Play.FRAME);
	}

	/// <summary>
	/// Reads the first Text found under the toggle, which is its label.
	/// </summary>
	static string Label(string sToggle) { return Play.Find(sToggle).GetComponentInChildren<Text>().text; }

	[Fact]
	public void StartUpLoadsTheDataAndRunsTheLogo()
	{
		Open("Logo");
		Play.Wait(1);
		Assert.Equal("Logo", Application.loadedLevelName);
		Assert.Equal(1, GD.iStage_);
		Assert.Equal(1, GD.iCharacter);
		Assert.NotNull(GD.GetCharacter());
		Assert.True(GD.iSubAchieveLength > 0);
		Assert.True(GD.GetItemLimit(eItemSlot.Life) > 0);
		// 15, the value the lobby tests expect in an emptied slot, is slot 0's value on a first
		// start.
		Assert.Equal(15, GameMaster.shared.UserData.iSlotInfo_[0]);
	}

	[Fact]
	public void LogoGoesToTheTitleByTimeOrByTwoTaps()
	{
		Open("Logo");
		// At 6 s the logo still shows, and by 7 s the title has opened.
		Play.Wait(6);
		Assert.Equal("Logo", Application.loadedLevelName);
		Play.Wait(1);
		Assert.Equal("Title", Application.loadedLevelName);

		Open("Logo");
		// One tap leaves the logo showing, and the second goes on to the title.
		Play.Tap("BraraTec");
		Assert.Equal("Logo", Application.loadedLevelName);
		Play.Tap("BraraTec");
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void TitlePlaysTheMainThemeAndOpensLobbyAndSettings()
	{
		Open("Title");
		Assert.Equal(BGMKey.eMain, Play.Field<BGMKey>(BGMManager.shared, "iCurrBGM_"));
		Play.Click("TitleMenu", "OnButtonClick");
		Assert.True(SFXManager.shared.isPlaying(SFXKey.eClick));
		Play.Click("TitleMenu", "setting");
		Assert.Equal("Setting", Application.loadedLevelName);

		// The title is opened again, because the first check moved to the Setting scene.
		Open("Title");
		Play.Click("TitleMenu", "play");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void SettingTabsShowTheirPageAndBackGoesToTitle()
	{
		Open("Setting");
		Assert.NotNull(GameObject.Find("SoundPage"));
		Play.Toggle("Language");
		// Only the chosen tab's page stays active, and GameObject.Find does not see inactive
		// pages.
		Assert.Null(GameObject.Find("SoundPage"));
		Assert.NotNull(GameObject.Find("LanguagePage"));
		Play.Toggle("Support");
		Assert.Null(GameObject.Find("LanguagePage"));
		Assert.NotNull(GameObject.Find("SupportPage"));
		Play.Click("Menu", "back");
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void SoundThemeAndVolumesAreShownSavedAndKept()
	{
		Open("Setting");
		Assert.Equal("Theme of Devi", Play.Text("BGMTheme"));
		Play.Click("SoundPage", "NextBGM");
		Assert.Equal("Theme of Astaroth", Play.Text("BGMTheme"));
		Play.Click("SoundPage", "NextBGM");
		Play.Click("SoundPage", "PrevBGM");
		// From Astaroth, one step forward and one back returns to Astaroth.
		Assert.Equal("Theme of Astaroth", Play.Text("BGMTheme"));
		Play.Slide("BGMSlider", 0.2f);
		Play.Slide("EffectSlider", 0.7f);
		Assert.Equal(0.2f, BGMManager.shared.fBGMVolume_);

		// The reopen keeps the prefs, so the theme and both volumes come back as they were set.
		Open("Setting", false);
		Assert.Equal("Theme of Astaroth", Play.Text("BGMTheme"));
		Assert.Equal(0.2f, Play.Find("BGMSlider").GetComponent<Slider>().value);
		Assert.Equal(0.7f, Play.Find("EffectSlider").GetComponent<Slider>().value);
		Assert.Equal(0.7f, SFXManager.shared.fSFXVolume_);
	}

	[Fact]
	public void KoreanRefreshesTheSettingsLabelsAndIsKept()
	{
		Open("Setting");
		Play.Toggle("Language");
		Assert.Equal("Sound", Label("Sound"));
		Play.Toggle("Korean");
		Assert.Equal("언어 선택", Play.Text("LanguageTitle"));
		// The labels change as soon as Korean is chosen, without reopening the scene.
		Assert.Equal("사운드", Label("Sound"));
		Assert.Equal("지원", Label("Support"));

		Open("Setting", false);
		Assert.Equal("사운드", Label("Sound"));
		Assert.Equal("배경음악", Play.Text("BGMLabel"));
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		Open("Setting");
		Play.Toggle("Support");
		Assert.Equal("Rate", Label("Rate"));
		// Console output is caught during the click and put back in finally. The expected line
		// shows that rate asks for the store page through OpenURL.
		TextWriter pOut = System.Console.Out;
		StringWriter pCaught = new StringWriter();
		System.Console.SetOut(pCaught);
		try { Play.Click("SupportPage", "rate"); }
		finally { System.Console.SetOut(pOut); }
		Assert.StartsWith("OpenURL: market://details?id=", pCaught.ToString());
	}
}
