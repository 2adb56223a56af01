// Stand-in for the Unity engine's player loop (not the engine): scenes, frames, messages,
// coroutines and destruction. The host (example/) registers the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }

	public static class Engine
	{
		class Routine { public MonoBehaviour owner; public IEnumerator steps; public object wait; public float until; public int frame; }

		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static List<Routine> routines = new List<Routine>();
		internal static List<Object> doomed = new List<Object>();
		internal static bool building;
		internal static string pendingScene;
		static int frameCount;
		public static bool quit;
		public static string scene;

		public static void Register(string name, Action build) { scenes[name] = build; }

		// A prefab: an inactive template whose copies come out active.
		public static GameObject Prefab(GameObject template) { template.active = false; template.prefab = true; return template; }

		// Any object, active or not, by name; the newest first.
		public static GameObject Find(string name) { return objects.LastOrDefault(o => o.name == name); }

		// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.
		public static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.keep && go.transform.parent == null) DestroyNow(go);
			scene = name;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep && go.activeInHierarchy) Activate(go);
		}

		public static void Frame(float delta)
		{
			frameCount++;
			Time.unscaledDeltaTime = delta;
			Time.deltaTime = delta * Time.timeScale;
			Time.time += Time.deltaTime;
			Each(b => { if (!b.started) { b.started = true; Call(b, "Start", null); } });
			Each(b => Call(b, "Update", null));
			Step(false);
			Each(b => Call(b, "LateUpdate", null));
			GUI.drawn.Clear();
			// OnGUI runs once per frame here. Unity calls it at least twice a frame, once for
			// layout and once for repaint, and again for each input event.
			Each(b => Call(b, "OnGUI", null));
			GUI.click = null;
			Step(true);
			Input.touches = new Touch[0];
			foreach (Object o in doomed.ToArray()) DestroyNow(o);
			doomed.Clear();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		// The mouse: moves the pointer and sends OnMouseDown, OnMouseDrag or OnMouseUp.
		public static void Mouse(string message, float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			// Every active behaviour with the method gets the message, wherever the pointer is.
			// Unity sends OnMouseDown and the others only to the object whose collider is under
			// the pointer.
			Each(b => Call(b, message, null));
		}

		static void Each(Action<MonoBehaviour> action)
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && b.awoken && b.enabled && !b.dead && go.activeInHierarchy) action(b);
		}

		internal static MethodInfo Method(Type type, string name, int args)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, args), out found)) return found;
			for (Type t = type; found == null && t != null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			return methods[(type, name, args)] = found;
		}

		// Calls a method by name, with the argument when it takes one; an exception is printed, as the engine logs it.
		internal static object Call(Component target, string name, object value)
		{
			MethodInfo m = Method(target.GetType(), name, 1);
			if (m == null || value == null && Method(target.GetType(), name, 0) != null)
				m = Method(target.GetType(), name, 0);
			else if (value is string s && m.GetParameters()[0].ParameterType != typeof(string))
				value = Convert.ChangeType(s, m.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); return null; }
		}

		internal static void Wake(Component c)
		{
			if (!(c is Behaviour b) || b.awoken) return;
			b.awoken = true;
			Call(b, "Awake", null);
			if (b.enabled && !b.dead && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (go.destroyed) return;
				if (!(c is Behaviour b)) continue;
				if (!b.awoken) Wake(b);
				else if (b.enabled) Call(b, "OnEnable", null);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.active) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b && b.awoken && b.enabled) Call(b, "OnDisable", null);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.active) Deactivate(child.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				if (go.activeInHierarchy) Deactivate(go);
				foreach (Component c in go.components.ToArray())
					if (c is Behaviour b && b.awoken) Call(b, "OnDestroy", null);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				foreach (Component c in go.components) c.destroyed = true;
			}
			else if (o is Component c)
			{
				if (c is Behaviour b && b.awoken)
				{
					if (b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
					Call(b, "OnDestroy", null);
				}
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		// Copies an object with its components and children; references inside the copy point into the copy.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, map);
			foreach (Object o in map.Values)
				for (Type t = o.GetType(); o is Component && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(o) is Object r && map.ContainsKey(r)) f.SetValue(o, map[r]);
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(original.name);
			go.active = original.active || original.prefab;
			map[original] = go;
			map[original.transform] = go.transform;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localScale = original.transform.localScale;
			go.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				// MemberwiseClone copies every field, private and unserialized ones too, and the
				// copy shares lists and arrays with the original. Unity's Instantiate copies only
				// serialized fields and gives the copy its own lists and arrays.
				Component k = (Component)c.Copy();
				k.gameObject = go;
				if (k is Behaviour b) b.awoken = b.started = false;
				go.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, map).transform.parent = go.transform;
			return go;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps, frame = frameCount };
			if (Advance(r)) routines.Add(r);
			return new Coroutine();
		}

		static bool Advance(Routine r)
		{
			try
			{
				if (!r.steps.MoveNext()) return false;
			}
			catch (Exception e) { Console.Error.WriteLine(e); return false; }
			r.wait = r.steps.Current;
			if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
			return true;
		}

		// Resumes the coroutines whose wait is over; those of destroyed or inactive objects stop.
		static void Step(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner == null || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				// A yielded Coroutine, as from yield return StartCoroutine(...), waits only until
				// the next frame here. Unity waits until that inner coroutine has finished.
				bool ready = endOfFrame ? r.wait is WaitForEndOfFrame
					: !(r.wait is WaitForEndOfFrame) && (r.wait is WaitForSeconds ? Time.time >= r.until : r.frame < frameCount);
				if (ready && !Advance(r)) routines.Remove(r);
			}
		}
	}
}
