/*
 * Builds the game's scenes and prefabs in code for the engine. Register hands Engine a build
 * function for each scene and a builder for each prefab path, keeping the prefab objects in static
 * fields that MainPlay later links into its components. Each scene function creates GameObjects
 * with Make and Add, fills private serialized fields by reflection with Set, and fills the fields
 * it leaves empty with placeholder objects through Wire. UI events reach components by message
 * name through Send. Open resets the engine and always loads Logo before the scene asked for.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// What the engine's scene files would hold: the objects of each scene with their components and
// wired fields, and the prefabs. No game logic lives here.
public static class Scenes
{
	/// <summary>
	/// Guards Register, so a second call neither adds the scenes again nor replaces the prefab
	/// objects held below.
	/// </summary>
	static bool bRegistered_;
	static GameObject pHook_, pHook3D_, pOrias_, pGameOverView_, pEndingView_;

	// Registers the build settings and the prefabs once; tests and the program call it first.
	public static void Register()
	{
		if (bRegistered_) return;
		bRegistered_ = true;
		// Runs before any scene is added, because MainPlay reads pHook_, pHook3D_, pOrias_ and the
		// two view prefabs.
		MakePrefabs();
		Engine.AddScene("Logo", Logo);
		Engine.AddScene("Title", () => Make("TitleMenu", null, typeof(TitleMenu)));
		Engine.AddScene("Lobby", Lobby);
		Engine.AddScene("MainPlay", MainPlay);
		Engine.AddScene("Setting", Setting);
	}

	// Starts the game from the logo (where the managers are made) and goes to the given scene.
	public static void Open(string sScene)
	{
		Register();
		Engine.Reset();
		Engine.Load("Logo");
		// Asking for Logo loads it once, not twice.
		if (sScene != "Logo") Engine.Load(sScene);
	}

	#region helpers
	public static GameObject Make(string sName, Transform pParent, params Type[] pTypes)
	{
		GameObject g = new GameObject(sName);
		// Passing false keeps the object's local values, so a child made here starts at its
		// parent's origin.
		if (pParent != null) g.transform.SetParent(pParent, false);
		// Components are added in the order given, so Make("Elranor", null, typeof(Animator),
		// typeof(Elranor)) adds the Animator before Elranor.
		foreach (Type t in pTypes) g.AddComponent(t);
		return g;
	}

	static T Add<T>(string sName, Transform pParent) where T : Component
	{
		return Make(sName, pParent, typeof(T)).GetComponent<T>();
	}

	// Sets a serialized field, as the scene file would.
	static void Set(object pTarget, string sField, object pValue)
	{
		// Walks up through the base types because Type.GetField does not return a base class's
		// private field; such a field is found on the step where t is that base.
		for (Type t = pTarget.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(sField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f == null) continue;
			f.SetValue(pTarget, pValue);
			return;
		}
		// A field name that no type in the chain declares fails here, while the scene is being
		// built, instead of leaving the field empty.
		throw new MissingFieldException(pTarget.GetType().Name, sField);
	}

	static Text Label(string sName, Transform pParent, string sText)
	{
		Text pText = Add<Text>(sName, pParent);
		pText.text = sText;
		return pText;
	}

	// A placeholder value of the given type: a blank sprite or colour, or a child holding it.
	static object Placeholder(Type t, string sName, Transform pParent)
	{
		// Sprites and colours are values with no object behind them; every other type gets a new
		// child with a RectTransform under pParent.
		if (t == typeof(Sprite)) return new Sprite { name = sName };
		if (t == typeof(Color)) return Color.white;
		GameObject g = new GameObject(sName, typeof(RectTransform));
		g.transform.SetParent(pParent, false);
		if (t == typeof(GameObject)) return g;
		if (t == typeof(Transform) || t == typeof(RectTransform)) return g.transform;
		// Any other type is a component added to that child; for example, an Image field gets a
		// child named after the field that holds a new Image.
		return g.AddComponent(t);
	}

	// Fills every serialized field that is still empty with placeholders; arrays get the length
	// given in pCounts.
	static void Wire(MonoBehaviour pTarget, Dictionary<string, int> pCounts)
	{
		// DeclaredOnly limits the walk to fields of the target's own class, so fields declared in
		// a base class are left as they are.
		foreach (FieldInfo f in pTarget.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			// Only public fields or fields marked SerializeField count, matching what a scene file
			// would hold.
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
			// A field that Set already filled is kept, which is why Lobby sets pItemSlot_ before
			// calling Wire; value types and strings are skipped, so Color only becomes white
			// inside arrays.
			if (f.GetValue(pTarget) != null || f.FieldType.IsValueType || f.FieldType == typeof(string)) continue;
			if (f.FieldType.IsArray)
			{
				Type e = f.FieldType.GetElementType();
				int iCount;
				// A name missing from pCounts leaves iCount at 0 and gives an empty array;
				// elements are named after the field plus an index, e.g. pMenu_0 to pMenu_3 for a
				// count of 4.
				pCounts.TryGetValue(f.Name, out iCount);
				Array a = Array.CreateInstance(e, iCount);
				for (int i = 0; i < iCount; i++) a.SetValue(Placeholder(e, f.Name + i, pTarget.transform), i);
				f.SetValue(pTarget, a);
			}
			else f.SetValue(pTarget, Placeholder(f.FieldType, f.Name, pTarget.transform));
		}
	}

	static Toggle MakeToggle(string sName, Transform pParent, ToggleGroup pGroup, Action<bool> pListener)
	{
		Toggle pToggle = Add<Toggle>(sName, pParent);
		pToggle.group = pGroup;
		Label("Label", pToggle.transform, sName);
		// The listener receives the toggle's new isOn value; the child named Label shows the
		// toggle's own name as its text.
		pToggle.onValueChanged.AddListener(pListener);
		return pToggle;
	}

	static void Send(Component pTarget, string sMethod, object pValue)
	{
		// SendMessage goes by method name, so a handler on pTarget is reached even when it is
		// private.
		pTarget.SendMessage(sMethod, pValue);
	}
	#endregion

	#region prefabs
	static void Effect(string sName, bool bLoop)
	{
		Engine.Prefab("Prefab/Effects/" + sName, g =>
		{
			// Every effect sits on the TransparentFX layer and starts playing when it is built;
			// only Bubble loops.
			g.layer = LayerMask.NameToLayer("TransparentFX");
			ParticleSystem p = g.AddComponent<ParticleSystem>();
			p.loop = bLoop;
			p.Play();
		});
	}

	static GameObject Hook(string sPath)
	{
		return Engine.Prefab(sPath, g =>
		{
			// The trigger box is 40 by 40 around local (48, 258), so it covers x 28 to 68 and y
			// 238 to 278.
			g.tag = "HookingObject";
			g.AddComponent<SpriteRenderer>();
			BoxCollider2D c = g.AddComponent<BoxCollider2D>();
			c.isTrigger = true;
			c.size = new Vector2(40, 40);
			c.offset = new Vector2(48, 258);
		});
	}

	static void MakePrefabs()
	{
		foreach (string s in new[] { "Block_Left", "Block_Right", "Block_Alone", "Block_Middle" })
			Engine.Prefab("Prefab/Map/" + s, g => g.AddComponent<SpriteRenderer>());
		// i runs from 0 to 6, giving the seven paths Prefab/Soul/Soul_00 to Soul_06.
		for (int i = 0; i < 7; i++)
			Engine.Prefab("Prefab/Soul/Soul_0" + i, g =>
			{
				g.tag = "Soul";
				g.AddComponent<Animator>();
				g.AddComponent<SpriteRenderer>();
				// SoulDisappear is added first so that SoulScript can be handed that same
				// component from its own object.
				SoulDisappear pDisappear = g.AddComponent<SoulDisappear>();
				BoxCollider2D c = g.AddComponent<BoxCollider2D>();
				c.isTrigger = true;
				// A 16 by 16 trigger around local (0, 78), covering y 70 to 86 relative to the
				// soul.
				c.size = new Vector2(16, 16);
				c.offset = new Vector2(0, 78);
				g.AddComponent<SoulScript>().pSoulDisappear_ = pDisappear;
			});
		Effect("CFXM_Hit_C White", false);
		Effect("CFXM_SmokePuffs", false);
		Effect("CFXM_Splash", false);
		Effect("Bubble", true);
		pHook_ = Hook("Prefab/HookingObject");
		pHook3D_ = Hook("Prefab/HookingObject3D");
		pOrias_ = Engine.Prefab("Prefab/Orias", g =>
		{
			// Orias starts at (-100, 400), left of x -96, where MainPlay's first block set begins.
			g.transform.position = new Vector3(-100, 400, 0);
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<Orias>();
		});
		pGameOverView_ = Engine.Prefab("Prefab/GameOverView", g => g.AddComponent<GameOverView>());
		pEndingView_ = Engine.Prefab("Prefab/EndingView", g =>
		{
			// The Animator's event names MakeScoreView at 3 seconds; the three labels start as
			// "STAGE", "CLEAR" and "!".
			g.AddComponent<Animator>().AddEvent("", 3f, "MakeScoreView");
			Add<Image>("Ending1", g.transform);
			EndingView v = g.AddComponent<EndingView>();
			v.p_EndingMessage_ = Add<Image>("Message", g.transform);
			v.p_A_ = Label("A", g.transform, "STAGE");
			v.p_B_ = Label("B", g.transform, "CLEAR");
			v.p_C_ = Label("C", g.transform, "!");
		});
	}
	#endregion

	#region scenes
	static void Logo()
	{
		Make("GameMaster", null, typeof(GameMaster), typeof(BackButton));
		Make("BGMManager", null, typeof(BGMManager));
		Make("SFXManager", null, typeof(SFXManager));
		Make("TimerManager", null, typeof(TimerManager));
		GameObject pElranor = Make("Elranor", null, typeof(Animator), typeof(Elranor));
		pElranor.GetComponent<Animator>().AddEvent("", 2f, "turnOnUFO");
		GameObject pBraraTec = Make("BraraTec", null, typeof(Animator), typeof(BraraTec));
		pBraraTec.GetComponent<Animator>().AddEvent("bShow", 1.5f, "startTimer");
	}

	static void Setting()
	{
		// One EventSystem serves the menu and every page, and each of them receives it through
		// pEventSystem_.
		EventSystem pEvents = Add<EventSystem>("EventSystem", null);
		GameObject pMenu = Make("Menu", null, typeof(ToggleGroup), typeof(UIManager_Setting));
		UIManager_Setting pSetting = pMenu.GetComponent<UIManager_Setting>();
		ToggleGroup pTabs = pMenu.GetComponent<ToggleGroup>();
		Set(pSetting, "pTG_", pTabs);
		Set(pSetting, "pEventSystem_", pEvents);
		// Each tab toggle goes into the field "p" + s + "_" and sends "load" + s + "Page" with its
		// bool; for example, Sound fills pSound_ and calls loadSoundPage.
		foreach (string s in new[] { "Sound", "Language", "Credit", "Support" })
		{
			// sMethod is a new local on each pass, so each listener keeps its own method name.
			string sMethod = "load" + s + "Page";
			Set(pSetting, "p" + s + "_", MakeToggle(s, pMenu.transform, pTabs, b => Send(pSetting, sMethod, b)));
		}

		GameObject pSoundPage = Make("SoundPage", null, typeof(Setting_Sound));
		Setting_Sound pSound = pSoundPage.GetComponent<Setting_Sound>();
		Set(pSound, "pTitle_", Label("SoundTitle", pSoundPage.transform, ""));
		Set(pSound, "pBGM_", Label("BGMLabel", pSoundPage.transform, ""));
		Set(pSound, "pEffect_", Label("EffectLabel", pSoundPage.transform, ""));
		Set(pSound, "pBGMTitle_", Label("BGMTheme", pSoundPage.transform, ""));
		Slider pBGM = Add<Slider>("BGMSlider", pSoundPage.transform);
		// Moving either slider sends its float to Setting_Sound as BGMVolumeChanged or
		// SFXVolumeChanged.
		pBGM.onValueChanged.AddListener(f => Send(pSound, "BGMVolumeChanged", f));
		Slider pEffect = Add<Slider>("EffectSlider", pSoundPage.transform);
		pEffect.onValueChanged.AddListener(f => Send(pSound, "SFXVolumeChanged", f));
		Set(pSound, "pBGMSlider_", pBGM);
		Set(pSound, "pEFFECTSlider_", pEffect);
		Set(pSound, "pEventSystem_", pEvents);

		GameObject pLanguagePage = Make("LanguagePage", null, typeof(ToggleGroup), typeof(Setting_Language));
		Setting_Language pLanguage = pLanguagePage.GetComponent<Setting_Language>();
		ToggleGroup pLanguages = pLanguagePage.GetComponent<ToggleGroup>();
		Set(pLanguage, "pTitle_", Label("LanguageTitle", pLanguagePage.transform, ""));
		Set(pLanguage, "pEventSystem_", pEvents);
		foreach (string s in new[] { "English", "Korean", "Japanese", "French", "German", "Russian", "Spanish" })
		{
			string sMethod = "set" + s;
			Toggle pToggle = MakeToggle(s, pLanguagePage.transform, pLanguages, b => Send(pLanguage, sMethod, b));
			// English goes into pEngligh_, the name the component declares; the other languages go
			// into "p" + name + "_". Each toggle sends "set" + name, e.g. setKorean.
			Set(pLanguage, s == "English" ? "pEngligh_" : "p" + s + "_", pToggle);
		}

		GameObject pCreditPage = Make("CreditPage", null);
		GameObject pSupportPage = Make("SupportPage", null, typeof(Setting_Support));
		Setting_Support pSupport = pSupportPage.GetComponent<Setting_Support>();
		Set(pSupport, "pTitle_", Label("SupportTitle", pSupportPage.transform, ""));
		// pDesc is set by that exact name, without a trailing underscore.
		Set(pSupport, "pDesc", Label("SupportDesc", pSupportPage.transform, ""));
		Button pRate = Add<Button>("Rate", pSupportPage.transform);
		Label("Label", pRate.transform, "");
		Set(pSupport, "pRate_", pRate);

		// The pages begin inactive, so Program's name lookup through GameObject.Find reaches a
		// page's sliders and toggles only once that page is active.
		foreach (GameObject pPage in new[] { pSoundPage, pLanguagePage, pCreditPage, pSupportPage }) pPage.SetActive(false);
		Set(pSetting, "pSoundPage_", pSoundPage);
		Set(pSetting, "pLanguagePage_", pLanguagePage);
		Set(pSetting, "pCreditPage_", pCreditPage);
		Set(pSetting, "pSupportPage_", pSupportPage);
	}

	static void Lobby()
	{
		Add<EventSystem>("EventSystem", null);
		UIManager_Lobby pLobby = Add<UIManager_Lobby>("_Manager", null);
		ItemSlot_Lobby[] pSlots = new ItemSlot_Lobby[4];
		for (int i = 0; i < 4; i++)
		{
			pSlots[i] = Add<ItemSlot_Lobby>("ItemSlot" + i, pLobby.transform);
			// An empty count table gives each slot's array fields length 0, while its single
			// references get placeholders.
			Wire(pSlots[i], new Dictionary<string, int>());
		}
		Set(pLobby, "pItemSlot_", pSlots);
		// Array lengths by field name; pUnlockedCharSprite_ and pLockedCharSprite_ hold 30, the
		// same count as UserData's character flags.
		Wire(pLobby, new Dictionary<string, int>
		{
			{ "pSoulAnimator_", 4 }, { "pMiniMapSoulSprite_", 7 }, { "pMiniMapCharSprite_", 30 },
			{ "pMiniMapStageSprite_", 7 }, { "pMenu_", 4 }, { "pView_", 2 }, { "pSlotImage_", 7 },
			{ "pUnlockedSoulSprite_", 7 }, { "pLockedSoulSPrite_", 4 }, { "pUnlockedCharSprite_", 30 },
			{ "pLockedCharSprite_", 30 }, { "pSoulPackSprite_", 6 }, { "pViewText_", 3 }, { "pPopupText_", 5 },
			{ "pMapLocked_", 4 }, { "pMapSlotText_", 7 }, { "pItemSlotFrameSprite_", 2 },
			{ "pItemSlotItemSprite_", 6 }, { "pItemViewCount_", 5 }, { "pItemSelectImagePos_", 5 },
			{ "pItemViewText_", 3 },
		});
	}

	static void MainPlay()
	{
		// z -10 puts the camera 10 units in front of the z 0 plane that the scene's objects use.
		Make("Main Camera", null, typeof(Camera), typeof(MainPlayCamera)).transform.position = new Vector3(0, 0, -10);
		Make("FPS", null, typeof(Text), typeof(FPS));
		Make("ParticleManager", null, typeof(ParticleManager));
		Make("Background", null, typeof(SpriteRenderer), typeof(FloatingTexture));
		Decoration pDecoration = Add<Decoration>("Decoration", null);
		// The Magma children sit 96 apart, at local x 0 to 672.
		for (int i = 0; i < 8; i++) Make("Magma_" + i, pDecoration.transform).transform.localPosition = new Vector3(96 * i, 0, 0);

		Stage pStage = Add<Stage>("Stage", null);
		for (int i = 0; i < 9; i++)
		{
			GameObject pSet = Make("BlockSet_" + i, pStage.transform);
			pSet.layer = LayerMask.NameToLayer("Ground");
			// At y 0, as Stage puts a set back when it recycles it; the floor's top is at y 78.
			pSet.transform.position = new Vector3(-96 + 96 * i, 0, 0);
			pSet.AddComponent<SpriteRenderer>();
			BoxCollider2D c = pSet.AddComponent<BoxCollider2D>();
			c.size = new Vector2(96, 78);
			c.offset = new Vector2(48, 39);
			pSet.AddComponent<BlockSet>();
			Make("Light", pSet.transform, typeof(Light));
			Make("Eternal Flame", pSet.transform);
			Make("Landmine", pSet.transform);
			Make("Block_Middle", pSet.transform, typeof(SpriteRenderer));
		}
		Make("Pool", pStage.transform);
		pStage.pHookingObject_ = pHook_.transform;
		pStage.pHookingObject3D_ = pHook3D_.transform;

		GameObject pPlayer = Make("HKPlayer", null, typeof(Rigidbody2D), typeof(Animator));
		// The player starts at y 100, above the floor top of 78, at x 115, inside block set 2,
		// which spans x 96 to 192.
		pPlayer.transform.position = new Vector3(115, 100, 0);
		Transform p = pPlayer.transform;
		Transform pBody = Make("Body", p, typeof(SpriteRenderer)).transform;
		Transform[] pAfterImages = { Make("AfterImage0", p, typeof(SpriteRenderer)).transform, Make("AfterImage1", p, typeof(SpriteRenderer)).transform };
		Transform pShadow = Make("Shadow", p, typeof(SpriteRenderer)).transform;
		BoxCollider2D pBodyCollider = Add<BoxCollider2D>("BodyCollider", p);
		pBodyCollider.gameObject.AddComponent<BodyCollider>();
		GameObject pArm = Make("Arm", p);
		SpriteRenderer pArmRenderer = Add<SpriteRenderer>("ArmRenderer", pArm.transform);
		SpriteRenderer pBorder = Add<SpriteRenderer>("Border", pArm.transform);
		GameObject pHand = Make("Hand", p, typeof(SpriteRenderer), typeof(BoxCollider2D));
		pHand.GetComponent<BoxCollider2D>().isTrigger = true;
		Hooker pHooker = pHand.AddComponent<Hooker>();
		pHooker.pArmRenderer_ = pArmRenderer;
		pHooker.pBorderRenderer_ = pBorder;
		Transform pCalcPoint = Make("CalcPoint", p).transform;
		Transform pGroundCheck = Make("GroundCheck", p).transform;
		HKPlayer pHKPlayer = pPlayer.AddComponent<HKPlayer>();
		// Private serialized fields go through Set; the public pOrias_ and c_WhatIsGround_ are
		// assigned directly.
		Set(pHKPlayer, "pPlayer_", p);
		Set(pHKPlayer, "pBody_", pBody);
		Set(pHKPlayer, "pAfterImage_", pAfterImages);
		Set(pHKPlayer, "pShadow_", pShadow);
		Set(pHKPlayer, "pBodyCollider_", pBodyCollider);
		Set(pHKPlayer, "pHand_", pHand.transform);
		Set(pHKPlayer, "pArm_", pArm.transform);
		Set(pHKPlayer, "pArmSprite_", new[] { new Sprite { name = "arm_kerberos" }, new Sprite { name = "arm_orias" } });
		// Seven arm colours, all white, alongside the two named arm sprites above.
		Set(pHKPlayer, "pArmColor_", new[] { Color.white, Color.white, Color.white, Color.white, Color.white, Color.white, Color.white });
		Set(pHKPlayer, "pAnim_", pPlayer.GetComponent<Animator>());
		Set(pHKPlayer, "pCalcPoint_", pCalcPoint);
		Set(pHKPlayer, "pGroundCheck_", pGroundCheck);
		pHKPlayer.pOrias_ = pOrias_;
		// A layer mask with only the Ground layer's bit set; if that layer had index 8, the mask
		// would be 256.
		pHKPlayer.c_WhatIsGround_ = 1 << LayerMask.NameToLayer("Ground");

		TouchPad pTouchPad = Add<TouchPad>("TouchPad", null);
		Set(pTouchPad, "pHKPlayer_", pHKPlayer);

		GameObject pCanvas = Make("Canvas", null);
		Transform c2 = pCanvas.transform;
		UIManager_Play pUI = pCanvas.AddComponent<UIManager_Play>();
		Set(pUI, "pCurrLevel_", Label("Level", c2, "0"));
		Set(pUI, "pBestScore_", Label("BestScore", c2, ""));
		Set(pUI, "pBestDistance_", Label("BestDistance", c2, ""));
		Set(pUI, "pCurrSocre_", Label("Score", c2, "0"));
		Set(pUI, "pCurrDistance_", Label("Distance", c2, "0m"));
		Set(pUI, "pExit_", Label("Exit", c2, ""));
		Set(pUI, "pResume_", Label("Resume", c2, ""));
		// This slider's name contains spaces, the case that Program's name search handles by
		// joining words.
		Set(pUI, "pProgress_", Add<Slider>("Slider - progress", c2));
		ItemSlot_MainPlay[] pItemSlots = new ItemSlot_MainPlay[4];
		for (int i = 0; i < 4; i++)
		{
			pItemSlots[i] = Add<ItemSlot_MainPlay>("ItemSlot" + i, c2);
			pItemSlots[i].pItem_ = Add<Image>("Item", pItemSlots[i].transform);
			// The item images start hidden and the count labels start empty.
			pItemSlots[i].pItem_.gameObject.SetActive(false);
			pItemSlots[i].pCount_ = Label("Count", pItemSlots[i].transform, "");
			pItemSlots[i].pCoolTime_ = Add<Image>("CoolTime", pItemSlots[i].transform);
		}
		Set(pUI, "pItemSlot_", pItemSlots);
		GameObject pAnounce = new GameObject("Anouncement", typeof(RectTransform), typeof(Animator), typeof(Anouncement));
		pAnounce.transform.SetParent(c2, false);
		// Only the first Anouncement's Animator gets an event, naming Continue at 1 second under
		// t_Continue; Anouncement2 gets none.
		pAnounce.GetComponent<Animator>().AddEvent("t_Continue", 1f, "Continue");
		Set(pUI, "pAnounce_", pAnounce.GetComponent<Anouncement>());
		GameObject pAnounce2 = new GameObject("Anouncement2", typeof(RectTransform), typeof(Animator), typeof(Anouncement2));
		pAnounce2.transform.SetParent(c2, false);
		Set(pUI, "pAnounce2_", pAnounce2.GetComponent<Anouncement2>());
		PauseButton pPause = Make("PauseButton", c2, typeof(Image), typeof(PauseButton)).GetComponent<PauseButton>();
		// The pause button and UIManager_Play share this one Anouncement.
		pPause.p_Anouncement_ = pAnounce.GetComponent<Anouncement>();
		pPause.p_PauseImage_ = Make("PauseImage", pPause.transform);
		// The pause image starts hidden; the two sprites are named pause and play.
		pPause.p_PauseImage_.SetActive(false);
		pPause.p_Playing_ = new Sprite { name = "pause" };
		pPause.p_Stoped_ = new Sprite { name = "play" };
		Set(pUI, "pPauseBtn_", pPause);
		Set(pUI, "pBottom_", Make("Bottom", c2).transform);
		Set(pUI, "pRight_", Make("Right", c2).transform);
		Set(pUI, "pCanvasRoot_", c2);
		// The UI holds the prefab objects made in MakePrefabs, not new objects made for this
		// scene.
		Set(pUI, "pGameOverView_", pGameOverView_);
		Set(pUI, "pEndingView_", pEndingView_);

		// The manager is made last, after every object it is handed already exists.
		MainPlayManager pManager = Add<MainPlayManager>("MainPlayManager", null);
		pManager.pStage_ = pStage;
		pManager.pHKPlayer_ = pHKPlayer;
		pManager.pTouchPad_ = pTouchPad;
		pManager.pDecoration_ = pDecoration;
	}
	#endregion
}
