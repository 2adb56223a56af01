using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the scenes as example/ builds them; each Load is a fresh start with no saved values.
static class World
{
	public static readonly string Dir = Directory.CreateTempSubdirectory().FullName;

	static World()
	{
		Environment.SetEnvironmentVariable("AD_SERVER_URL", "file://" + Dir);
		Environment.SetEnvironmentVariable("YOUTUBE_THUMBNAIL_URL", "file://" + Dir);
		Scenes.Register();
	}

	// What a new process starts with: the game's statics that outlive a scene.
	static readonly (Type, string, object)[] statics = {
		(typeof(AdHandler), "bCreated", false), (typeof(AdHandler), "interval", 12), (typeof(MyInputBehavior), "bCreated", false),
		(typeof(Facebook2), "bInit", false), (typeof(Facebook2), "bInited", false), (typeof(NewLifeCountdown), "lifeRegenTime", 20) };

	public static void Load(string scene, params string[] prefs)
	{
		foreach (GameObject go in Engine.objects.ToArray()) UnityEngine.Object.DestroyImmediate(go);
		foreach ((Type type, string name, object value) in statics)
			type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
		Unibiller.completeForTests = false;
		PlayerPrefs.DeleteAll();
		for (int i = 0; i < prefs.Length; i += 2)
			if (int.TryParse(prefs[i + 1], out int n)) PlayerPrefs.SetInt(prefs[i], n);
			else PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
		Time.timeScale = 1;
		UnityEngine.Random.InitState(3);
		Engine.LoadScene(scene);
		Frame();
	}

	// Starts a level from the menu as a player does: level select, the level, Play.
	public static void Level(int level, params string[] prefs)
	{
		Load("menu", prefs);
		PlayerPrefs.SetInt("Level" + level + "Unlocked", 1);
		Send("Menu", "ToLevelSelect");
		Send("" + level, "LevelSelected");
		Send("Play", "TimedFunction");
		Wait(1.1f);
	}

	public static void Frame() { Engine.Frame(Program.FrameTime); }
	public static void Wait(float seconds) { for (float t = seconds; t > 0; t -= Program.FrameTime) Frame(); }
	public static GameObject Find(string name) { return Engine.Find(name); }
	public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<UILabel>(name).text; }
	public static bool Shown(string panel) { return Get<TweenPosition>(panel).factor == 1; }
	public static void Send(string name, string message) { Find(name).SendMessage(message); Frame(); }

	public static void Press(float x, float y)
	{
		Engine.Mouse("OnMouseDown", x, y);
		Frame();
		Engine.Mouse("OnMouseUp", x, y);
		Frame();
	}

	// A click, with typed text, on the OnGUI screen.
	public static void Click(float x, float y, string text = null)
	{
		GUI.click = new Vector2(x, y);
		GUI.typed = text;
		Frame();
	}

	public static void Swap(float ax, float ay, float bx, float by) { Press(ax, ay); Press(bx, by); }

	// Colours the pieces as (x + 2y) % 5, which holds no run, then the given cells: "x,y,c" with c
	// a colour letter (a is 0), M for MULTICOLOR or I for an ingredient.
	public static void Paint(params string[] cells)
	{
		for (int x = 0; x < Board.Instance.columns; x++)
			for (int y = 0; y < Board.Instance.rows; y++)
				Board.PlayingPieces[x, y].Type = (PieceColour)((x + 2 * y) % 5);
		foreach (string cell in cells)
		{
			string[] p = cell.Split(',');
			char c = p[2][0];
			Board.PlayingPieces[int.Parse(p[0]), int.Parse(p[1])].Type = c == 'M' ? PieceColour.MULTICOLOR : c == 'I' ? PieceColour.INGREDIENT : (PieceColour)(c - 'a');
		}
	}

	public static string Output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}
}
