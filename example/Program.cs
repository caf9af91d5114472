/*
 * Drives the game from a console. Main registers the scenes, loads Logo, and then passes each
 * typed line to Run until quit, the end of input or Engine.Quitting, saving PlayerPrefs at the
 * end. Run turns a command into engine input on a named object and then advances one Frame. Frame
 * steps the engine at 60 per second and, through sScene_, prints a scene's name once after it
 * loads.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// The engine's part: loads the first scene, runs frames and takes a player's typed commands.
public static class Program
{
	/// <summary>
	/// One frame at 60 per second, so "wait 1" runs Math.Round(1 / FRAME) = 60 frames.
	/// </summary>
	const float FRAME = 1f / 60f;
	const string HELP = "commands: wait S | tap NAME | press NAME | release NAME | click NAME METHOD [ARG] | toggle NAME | slide NAME VALUE | key escape | texts | scene | quit";
	/// <summary>
	/// Name of the last scene printed; Frame compares it with the loaded scene to notice a load.
	/// </summary>
	static string sScene_;

	static void Frame()
	{
		Engine.Step(FRAME);
		// A loaded scene shows its first frame (its Starts run) before the player can touch it.
		if (sScene_ != Application.loadedLevelName) Engine.Step(FRAME);
		ShowScene();
	}

	static void ShowScene()
	{
		if (sScene_ == Application.loadedLevelName) return;
		sScene_ = Application.loadedLevelName;
		Console.WriteLine("scene: " + sScene_);
	}

	static object Arg(string s)
	{
		int i;
		float f;
		bool b;
		// Tried in order as int, float, bool, then kept as text: "3" gives int 3, "0.5" gives
		// float 0.5, "true" gives a bool and "abc" stays a string.
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		if (bool.TryParse(s, out b)) return b;
		return s;
	}

	// Runs one command line; false when the program should end.
	static bool Run(string sLine)
	{
		string[] w = sLine.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		string sCommand = w[0];
		if (sCommand == "quit") return false;
		if (sCommand == "scene") { Console.WriteLine("scene: " + Application.loadedLevelName + " (" + Application.loadedLevel + ")"); return true; }
		if (sCommand == "texts")
		{
			foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine(t.name + ": " + t.text);
			return true;
		}
		if (sCommand == "key" && w.Length == 2 && w[1] == "escape") { Engine.KeyDown(KeyCode.Escape); Frame(); return true; }
		float fValue;
		if (sCommand == "wait" && w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
		{
			// The loop stops early once the engine is quitting.
			for (int n = (int)Math.Round(fValue / FRAME); n > 0 && !Engine.Quitting; n--) Frame();
			return true;
		}
		if (w.Length < 2 || Array.IndexOf(new[] { "tap", "press", "release", "click", "toggle", "slide" }, sCommand) < 0)
		{
			Console.WriteLine("unknown command: " + sLine.Trim() + " (" + HELP + ")");
			return true;
		}
		// Names may hold spaces ("Slider - progress"): the longest run of words naming an active object.
		GameObject g = null;
		int iArgs = 1;
		// Tries the widest join first: for "slide Slider - progress 0.5" it tries "Slider -
		// progress 0.5", then "Slider - progress", which matches and leaves iArgs 4, so pRest is
		// ["0.5"].
		for (int n = w.Length; n > 1 && g == null; n--)
		{
			g = GameObject.Find(string.Join(" ", w, 1, n - 1));
			iArgs = n;
		}
		if (g == null)
		{
			Console.WriteLine("no active object named " + w[1] + " (" + HELP + ")");
			return true;
		}
		string[] pRest = new string[w.Length - iArgs];
		Array.Copy(w, iArgs, pRest, 0, pRest.Length);
		switch (sCommand)
		{
			// A tap spans frames: the press shows for one Frame before the release, and the Frame
			// after the switch follows it.
			case "tap": Engine.PointerDown(g); Frame(); Engine.PointerUp(g); break;
			case "press": Engine.PointerDown(g); break;
			case "release": Engine.PointerUp(g); break;
			case "click":
				if (pRest.Length == 0) { Console.WriteLine("click NAME METHOD [ARG]"); break; }
				if (pRest.Length > 1) g.SendMessage(pRest[0], Arg(pRest[1]));
				else g.SendMessage(pRest[0]);
				break;
			case "toggle":
				if (g.GetComponent<Toggle>() == null) Console.WriteLine(g.name + " is no toggle");
				else g.GetComponent<Toggle>().isOn = true;
				break;
			case "slide":
				if (g.GetComponent<Slider>() == null || pRest.Length == 0 || !float.TryParse(pRest[0], NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
					Console.WriteLine("slide NAME VALUE (NAME a slider)");
				else g.GetComponent<Slider>().value = fValue;
				break;
		}
		// Every command that reaches the switch advances one frame, even one that only printed a
		// usage line.
		Frame();
		return true;
	}

	public static void Main()
	{
		Scenes.Register();
		Engine.Load("Logo");
		Frame();
		string sLine;
		while (!Engine.Quitting && (sLine = Console.ReadLine()) != null && Run(sLine)) { }
		PlayerPrefs.Save();
	}
}
