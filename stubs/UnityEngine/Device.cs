// Stand-in for the Unity engine (not the engine): saved values, the device, input, immediate GUI,
// downloads, camera, sound and animation. What the device would show or play is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static void Quit() { Debug.Log("[device] quit"); Engine.quit = true; }
		public static void OpenURL(string url) { Debug.Log("[device] open URL " + url); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("[device] vibrate"); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// The host sets the pointer and this frame's touches.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static float dpi { get { return 320; } }
	}

	// The host's click (and typed text) reaches the GUI calls of the next pass; each call is kept for the host's show.
	public static class GUI
	{
		public static Vector2? click;
		public static string typed;
		public static readonly List<string> drawn = new List<string>();
		static bool Hit(Rect r) { return click.HasValue && r.Contains(click.Value); }
		public static string TextField(Rect position, string text)
		{
			if (Hit(position) && typed != null) text = typed;
			drawn.Add("text field: " + text);
			return text;
		}
		public static bool Button(Rect position, string text)
		{
			drawn.Add("button: " + text);
			return Hit(position);
		}
		public static void DrawTexture(Rect position, Texture image)
		{
			drawn.Add(image == null ? "texture: none" : "texture: " + image.width + "x" + image.height);
		}
	}

	public static class GUILayout
	{
		public static void BeginVertical() { }
		public static void EndVertical() { }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
		// Reads the size from a PNG header; other bytes leave the texture as it was.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	// Downloads its URL (http or file) when made; error is set when that fails.
	public class WWW
	{
		public string text = "", error;
		public byte[] bytes;
		public WWW(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile) bytes = System.IO.File.ReadAllBytes(uri.LocalPath);
				else using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient()) bytes = client.GetByteArrayAsync(uri).Result;
				text = System.Text.Encoding.UTF8.GetString(bytes);
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
		}
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float fieldOfView = 60;
		public static Camera mainCamera { get { GameObject go = GameObject.Find("Main Camera"); return go == null ? null : go.GetComponent<Camera>(); } }
		// There is no renderer: screen coordinates are world coordinates.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { Debug.Log("[device] music " + clip); }
		public void Stop() { }
		public void PlayOneShot(AudioClip sound) { Debug.Log("[device] sound " + sound); }
	}

	public class Animation : Behaviour
	{
		public bool Play() { Debug.Log("[device] animation " + name); return true; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> values = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { values[name] = value; }
		public bool GetBool(string name) { bool v; return values.TryGetValue(name, out v) && v; }
	}

	public class Collider : Component { }

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}
}
