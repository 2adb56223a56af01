// The start: loads the menu, then reads one command a line from standard input and runs one
// frame after each (see README.md for the commands).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 0.02f;

	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene("menu");
		Engine.Frame(FrameTime);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			if ((w[0] == "send" || w[0] == "inspect") && Engine.Find(w[1]) == null) Console.WriteLine("no object " + w[1]);
			else Run(w, string.Join(" ", w.Skip(3)));
			Engine.Frame(FrameTime);
		}
	}

	static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	static void Run(string[] w, string rest)
	{
		switch (w[0])
		{
			case "send": Engine.Find(w[1]).SendMessage(w[2], rest == "" ? null : rest); break;
			case "press": Engine.Mouse("OnMouseDown", F(w[1]), F(w[2])); break;
			case "drag": Engine.Mouse("OnMouseDrag", F(w[1]), F(w[2])); break;
			case "release": Engine.Mouse("OnMouseUp", F(w[1]), F(w[2])); break;
			case "touch":
				Input.touches = new[] { new Touch { phase = Enum.Parse<TouchPhase>(w[1], true), position = new Vector2(F(w[2]), F(w[3])) } };
				break;
			case "gui":
				GUI.click = new Vector2(F(w[1]), F(w[2]));
				GUI.typed = rest == "" ? null : rest;
				break;
			case "wait":
				for (float t = F(w[1]); t > 0; t -= FrameTime) Engine.Frame(FrameTime);
				break;
			case "pref":
				int i;
				if (int.TryParse(w[2], out i)) PlayerPrefs.SetInt(w[1], i); else PlayerPrefs.SetString(w[1], w[2]);
				break;
			case "load": Engine.LoadScene(w[1]); break;
			case "show": Show(); break;
			case "inspect": Inspect(Engine.Find(w[1])); break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	// Each active label, what the last OnGUI pass drew, and the board: a letter a piece (a capital
	// where the tile under it is still to clear), rows from the top.
	static void Show()
	{
		foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy))
			foreach (UILabel label in go.GetComponents<UILabel>())
				Console.WriteLine(go.name + ": " + label.text.Replace("\n", " "));
		foreach (string drawn in GUI.drawn) Console.WriteLine(drawn);
		Board board = Board.Instance;
		if (board == null) return;
		for (int y = board.rows - 1; y >= 0; y--)
		{
			string row = "";
			for (int x = 0; x < board.columns; x++)
			{
				PlayingPiece piece = Board.PlayingPieces[x, y];
				char c = piece == null || piece.Piece == null ? '.' : (char)('a' + (int)piece.Type);
				row += Board.grid[x, y].Type != TileType.Done ? char.ToUpper(c) : c;
			}
			Console.WriteLine(row);
		}
		Console.WriteLine("moves " + board.nMoves + " time " + board.nTimeLimit + " score " + ScoresManager.Score);
	}

	// The public fields and properties of the object's components.
	static void Inspect(GameObject go)
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			Console.WriteLine(c.GetType().Name);
			foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
			{
				if (m.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour))) continue;
				object value = m is FieldInfo f ? f.GetValue(c) : m is PropertyInfo p && p.GetIndexParameters().Length == 0 ? p.GetValue(c) : null;
				if (m is FieldInfo || m is PropertyInfo)
					Console.WriteLine("  " + m.Name + " = " + (value is Array a ? string.Join(", ", a.Cast<object>()) : value));
			}
		}
	}
}
