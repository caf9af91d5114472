using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Drives the game as the program does: scenes through Scenes, frames, touches and clicks.
public static class Play
{
	public const float FRAME = 1f / 60f;

	// A first start: no saved prefs, then the given scene after the logo's managers.
	public static void Start(string sScene)
	{
		PlayerPrefs.DeleteAll();
		Scenes.Open(sScene);
	}

	public static void Wait(float fSeconds)
	{
		for (int n = (int)System.Math.Round(fSeconds / FRAME); n > 0; n--) Engine.Step(FRAME);
	}

	public static GameObject Find(string sName)
	{
		GameObject g = GameObject.Find(sName);
		Xunit.Assert.True(g != null, "no active object " + sName);
		return g;
	}

	public static void Tap(string sName)
	{
		GameObject g = Find(sName);
		Engine.PointerDown(g);
		Engine.Step(FRAME);
		Engine.PointerUp(g);
		Engine.Step(FRAME);
	}

	public static void Click(string sName, string sMethod, object pArg = null)
	{
		if (pArg == null) Find(sName).SendMessage(sMethod);
		else Find(sName).SendMessage(sMethod, pArg);
		Engine.Step(FRAME);
	}

	// A toggle turned on / a slider set by the player, then one frame.
	public static void Toggle(string sName) { Find(sName).GetComponent<Toggle>().isOn = true; Engine.Step(FRAME); }
	public static void Slide(string sName, float fValue) { Find(sName).GetComponent<Slider>().value = fValue; Engine.Step(FRAME); }

	public static string Text(string sName) { return Find(sName).GetComponent<Text>().text; }

	// Reads a private field, as a test looks into a script's state.
	public static T Field<T>(object pTarget, string sField)
	{
		for (System.Type t = pTarget.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(sField, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return (T)f.GetValue(pTarget);
		}
		throw new System.MissingFieldException(sField);
	}
}
