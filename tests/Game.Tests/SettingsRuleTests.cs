/*
 * Tests the rules behind the settings. These cover the first-start defaults and language that
 * GameData takes from the current culture, the reload of saved settings, and language texts that
 * fall back to English. They also cover how the BGMManager and SFXManager singletons play, fade,
 * clean up and reload sounds. Start sets the culture, clears the prefs through Play.Start, opens
 * the Logo scene and runs one frame, so every test begins from a first start. Several tests let
 * frames pass with Play.Wait before they check a fade or an effect that has ended, because those
 * changes happen over frames.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules behind the settings: GameData's defaults and reload, languages, and the two sound managers.
public class SettingsRuleTests
{
	/// <summary>
	/// Read through GameMaster.shared on each use, so it follows the object held after a scene
	/// reopens.
	/// </summary>
	static GameData GD { get { return GameMaster.shared.GameData; } }
	static AudioSource Music { get { return BGMManager.shared.GetComponent<AudioSource>(); } }

	/// <summary>
	/// The culture must be set before the Logo scene opens, because the first start takes its
	/// language from it.
	/// </summary>
	static void Start(string sCulture)
	{
		CultureInfo.CurrentCulture = new CultureInfo(sCulture);
		Play.Start("Logo");
		Play.Wait(Play.FRAME);
	}

	[Fact]
	public void FirstStartTakesDefaultsAndTheSystemLanguageOrEnglish()
	{
		// The finally block puts back the invariant culture, so later tests do not start with
		// Korean or Italian.
		try
		{
			Start("ko-KR");
			Assert.Equal(SystemLanguage.Korean, GD.getLanguage());
			Assert.Equal("사운드", GD.GetLanguageContent("SOUND"));
			Assert.Equal(0, GD.iBGMTheme_);
			Assert.Equal(0.5f, GD.fBGMVolume_);
			Assert.Equal(0.5f, GD.fEffectVolume_);
			Assert.Equal(1, GD.iStage_);
			Assert.Equal(100, PlayerPrefs.GetInt("CharacterMainID"));
			Assert.Equal(1, PlayerPrefs.GetInt("IsLocalLoad"));

			// Italian has no text table, so it is expected to fall back to English.
			Start("it-IT");
			Assert.Equal(SystemLanguage.English, GD.getLanguage());
		}
		finally { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
	}

	[Fact]
	public void NextStartReloadsTheSavedSettings()
	{
		Start("en-US");
		GD.setBGMTheme(1);
		GD.setBGMVolume(0.3f);
		GD.setEFFECTVolume(0.6f);
		GD.ChangeLanguage(SystemLanguage.Korean);
		// The saved stage is overwritten with 0, yet after the reload below iStage_ is still
		// expected to be 1.
		PlayerPrefs.SetInt("Stage", 0);
		// Scenes.Open does not delete the prefs, unlike Play.Start, so this reload reads what was
		// saved just before.
		Scenes.Open("Logo");
		Assert.Equal(1, GD.iBGMTheme_);
		Assert.Equal(0.3f, GD.fBGMVolume_);
		Assert.Equal(0.6f, GD.fEffectVolume_);
		Assert.Equal(SystemLanguage.Korean, GD.getLanguage());
		Assert.Equal("배경음악", GD.GetLanguageContent("BGM"));
		Assert.Equal(1, GD.iStage_);
	}

	[Fact]
	public void ChangeLanguageRereadsTheTextsWithEnglishForMissingOnes()
	{
		Start("en-US");
		GD.ChangeLanguage(SystemLanguage.Korean);
		Assert.Equal("효과음", GD.GetLanguageContent("EFFECT"));
		// The pref holds the enum's integer value, and 23 is SystemLanguage.Korean in Unity.
		Assert.Equal(23, PlayerPrefs.GetInt("Language"));
		GD.ChangeLanguage(SystemLanguage.Japanese);
		// The Japanese texts have no "EFFECT" entry, so the English word is returned.
		Assert.Equal("Effects", GD.GetLanguageContent("EFFECT"));
	}

	[Fact]
	public void SoundSettersReachTheManagers()
	{
		Start("en-US");
		GD.setBGMTheme(1);
		// A second passes so that the music switch, which fades first, can finish before the key
		// is read.
		Play.Wait(1);
		Assert.Equal(BGMKey.ePlay2, Play.Field<BGMKey>(BGMManager.shared, "iCurrBGM_"));
		GD.setBGMTheme(0);
		Play.Wait(1);
		Assert.Equal(BGMKey.ePlay1, Play.Field<BGMKey>(BGMManager.shared, "iCurrBGM_"));
		GD.setBGMVolume(0.3f);
		// The music volume reaches the AudioSource at once, with no frame between.
		Assert.Equal(0.3f, Music.volume);
		GD.setEFFECTVolume(0.4f);
		Assert.Equal(0.4f, SFXManager.shared.fSFXVolume_);
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("EffectVolume"));
	}

	[Fact]
	public void MusicKeepsTheSameTrackAndFadesBeforeASwitch()
	{
		Start("en-US");
		BGMManager.shared.setBGMVolume(0.8f);
		BGMManager.shared.playBGM(BGMKey.eMain);
		AudioClip pClip = Music.clip;
		Play.Wait(0.5f);
		BGMManager.shared.playBGM(BGMKey.eMain);
		Play.Wait(0.5f);
		// Asking again for the track that is already playing keeps the same clip and does not
		// restart it.
		Assert.Same(pClip, Music.clip);
		Assert.True(Music.isPlaying);

		BGMManager.shared.playBGM(BGMKey.ePlay1);
		// A switch is pending until the fade-out ends, and didLoadBGM reports false while it
		// waits.
		Assert.False(BGMManager.shared.didLoadBGM());
		Play.Wait(0.1f);
		Assert.Equal(BGMKey.eMain, Play.Field<BGMKey>(BGMManager.shared, "iCurrBGM_"));
		// 0.1 s into the switch the old key still plays while its volume drops below the set 0.8.
		Assert.True(Music.volume < 0.8f);
		Play.Wait(0.5f);
		Assert.Equal(BGMKey.ePlay1, Play.Field<BGMKey>(BGMManager.shared, "iCurrBGM_"));
		// After the switch the new track plays at the full set volume, 0.8.
		Assert.Equal(0.8f, Music.volume);
		Assert.True(BGMManager.shared.didLoadBGM());

		// A clear lets a pending fade-out end, and the next request plays again.
		BGMManager.shared.stopBGM();
		BGMManager.ClearManager();
		Play.Wait(0.5f);
		Assert.True(BGMManager.shared.didLoadBGM());
		BGMManager.shared.playBGM(BGMKey.eMain);
		Assert.True(Music.isPlaying);
	}

	[Fact]
	public void EffectsEndAndAreCleanedUpLoopsPlayUntilStopped()
	{
		Start("en-US");
		SFXManager.shared.fSFXVolume_ = 0.4f;
		SFXManager.shared.play(SFXKey.eClick);
		SFXManager.shared.play(SFXKey.eRun, true);
		SFXManager.shared.play(SFXKey.eRun, true);
		SFXManager.shared.fSFXVolume_ = 0.9f;
		// Two loop requests for eRun make only one child, so eClick plus one eRun gives 2.
		Assert.Equal(2, SFXManager.shared.transform.childCount);
		// The volume is taken when a sound starts, so the later change to 0.9 leaves both sources
		// at 0.4.
		foreach (Transform t in SFXManager.shared.transform) Assert.Equal(0.4f, t.GetComponent<AudioSource>().volume);
		Play.Wait(3);
		Assert.False(SFXManager.shared.isPlaying(SFXKey.eClick));
		Assert.True(SFXManager.shared.isPlaying(SFXKey.eRun));
		// After 3 s the click has ended and its child is gone, so Single finds only the loop.
		Transform pLoop = SFXManager.shared.transform.Cast<Transform>().Single();
		Assert.Equal("eRun", pLoop.name);
		Assert.True(pLoop.GetComponent<AudioSource>().isPlaying);
		SFXManager.shared.stop(SFXKey.eRun);
		Play.Wait(0.1f);
		Assert.False(SFXManager.shared.isPlaying(SFXKey.eRun));
		Assert.Equal(0, SFXManager.shared.transform.childCount);
	}

	/// <summary>
	/// Looks among the manager's children for the one whose clip has the given name, and returns
	/// null when none has it.
	/// </summary>
	static AudioSource Effect(string sClip)
	{
		foreach (Transform t in SFXManager.shared.transform)
			if (t.GetComponent<AudioSource>().clip.name == sClip) return t.GetComponent<AudioSource>();
		return null;
	}

	[Fact]
	public void DelayedHeadAndTailAndRandomEffectsPlayAsAskedAndAClearReloads()
	{
		Start("en-US");
		// A delay is waited for, then the effect plays once or loops.
		SFXManager.shared.playWithDelay(SFXKey.eClick, 0.3f, false);
		// With a 0.3 s delay, nothing plays at 0.2 s and the effect plays by 0.4 s.
		SFXManager.shared.playWithDelay(SFXKey.eRun, 0.3f, true);
		Play.Wait(0.2f);
		Assert.False(SFXManager.shared.isPlaying(SFXKey.eClick));
		Play.Wait(0.2f);
		Assert.True(SFXManager.shared.isPlaying(SFXKey.eClick));
		Play.Wait(3);
		Assert.True(Effect("efx_run").isPlaying);
		SFXManager.shared.stop(SFXKey.eRun);

		// The head plays once, then the tail loops until stopped by its own key.
		SFXManager.shared.play(SFXKey.eJump, SFXKey.eRaven);
		// By 1.5 s the eJump head has ended and the eRaven tail loops.
		Play.Wait(1.5f);
		Assert.True(Effect("efx_raven").isPlaying);
		SFXManager.shared.stop(SFXKey.eRaven);
		Play.Wait(0.1f);
		Assert.Null(Effect("efx_raven"));

		// A random loop picks and plays a clip again after each one.
		SFXManager.shared.play(new[] { SFXKey.eItemRed0, SFXKey.eItemRed1 }, true);
		// After 2.5 s there is still exactly one child and it is playing, so a new random clip
		// started after each one ended.
		Play.Wait(2.5f);
		Assert.True(SFXManager.shared.transform.Cast<Transform>().Single().GetComponent<AudioSource>().isPlaying);

		// A clear releases every clip; the next play, of any kind, loads them again.
		SFXManager.ClearManager();
		// ClearManager sets pSFXs_ to null, and each of the two plays below loads the clips again
		// before it plays.
		Assert.Null(SFXManager.shared.pSFXs_);
		SFXManager.shared.play(SFXKey.eRun, true);
		Assert.True(SFXManager.shared.isPlaying(SFXKey.eRun));
		SFXManager.ClearManager();
		SFXManager.shared.play(new[] { SFXKey.eBonus });
		Assert.True(SFXManager.shared.isPlaying(SFXKey.eBonus));
	}
}
