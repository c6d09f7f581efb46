// Stand-in for the Unity player loop: the scene's root objects, Awake/Start/Update, coroutines, Invoke, deferred Destroy and level loads, stepped one frame at a time by the player program or a test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resumeAt;
		internal Coroutine waitFor;
		internal bool done;
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal class Invocation { public MonoBehaviour owner; public string method; public float at; }
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static string pendingLevel;
		static readonly List<Action> later = new List<Action>();

		/// <summary>Builds a scene by name; the player program installs its scene table here.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Exceptions thrown by game code in a frame or a message, logged as Unity logs them and kept for a test to read.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>The folder of PlayerPrefs, persistentDataPath and ES2 files.</summary>
		public static string DataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Path.GetTempPath(), "mandrake-data");

		public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }
		public static string LoadedLevel { get; internal set; }

		/// <summary>Clears the scene and everything the loop holds, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject g in roots.ToArray()) foreach (GameObject d in g.SelfAndDescendants()) Kill(d);
			roots.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); later.Clear(); Errors.Clear();
			pendingLevel = null; LoadedLevel = null;
			Time.time = 0; Time.frameCount = 0;
			PlayerPrefs.cache = null;
			Input.heldKeys.Clear();
		}

		public static void LoadLevel(string name) { pendingLevel = name; }

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		/// <summary>Runs an action at the start of the next frame, as a PlayMaker state entered on an event does.</summary>
		public static void Later(Action action) { later.Add(action); }

		public static void Frame()
		{
			foreach (Action a in later.ToArray())
			{
				later.Remove(a);
				try { a(); } catch (Exception e) { Log(e is TargetInvocationException t ? t.InnerException : e); }
			}
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject g in roots.ToArray())
				foreach (GameObject d in g.SelfAndDescendants())
					if (d.activeInHierarchy && !d.destroyed)
						foreach (Component c in d.components.ToArray())
							if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) live.Add(mb);
			foreach (MonoBehaviour mb in live)
				if (!mb.started && !mb.destroyed)
				{
					mb.started = true;
					object r = Call(mb, "Start");
					if (r is IEnumerator e) StartCoroutine(mb, e);
				}
			foreach (MonoBehaviour mb in live) if (!mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "Update");
			foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToArray())
			{
				invokes.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.method);
			}
			// Coroutines still step here after their object is deactivated, unlike Unity, which
			// stops them then; only a destroyed owner ends one (see Step).
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.resumeAt <= Time.time && (c.waitFor == null || c.waitFor.done)) Step(c);
			coroutines.RemoveAll(c => c.done);
			Input.mouseDown = Input.mouseUp = false;
			Time.frameCount++;
			Time.time += Time.deltaTime;
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject g in roots.ToArray())
					if (!g.keepOnLoad) { foreach (GameObject d in g.SelfAndDescendants()) Kill(d); roots.Remove(g); }
				coroutines.RemoveAll(c => c.owner.destroyed);
				LoadedLevel = level;
				if (SceneBuilder != null) SceneBuilder(level);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.waitFor = null;
			while (c.stack.Count > 0)
			{
				if (c.owner.destroyed) { c.done = true; return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Log(e); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is WaitForSeconds w) { c.resumeAt = Time.time + w.seconds; return; }
				if (y is Coroutine other) { if (!other.done) { c.waitFor = other; return; } continue; }
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				// Any other value, null included, waits one frame: with half a frame's delay it
				// runs in the next Frame, after Time.time has grown by deltaTime. Any other
				// yielded instruction also waits just that one frame here, whatever Unity would
				// wait for.
				c.resumeAt = Time.time + Time.deltaTime / 2;
				return;
			}
			c.done = true;
		}

		internal static void InvokeLater(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time });
		}

		internal static void DestroyLater(Object o) { if ((object)o != null) toDestroy.Add(o); }

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (GameObject d in g.SelfAndDescendants()) Kill(d);
				g.transform.SetParentRaw(null);
				roots.Remove(g);
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
		}

		/// <summary>The object of that name or path, or null; unlike GameObject.Find it creates nothing.</summary>
		public static GameObject FindByName(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				GameObject root = roots.FirstOrDefault(r => r.name == parts[0] && !r.destroyed);
				return root == null ? null : root.transform.FindChild(parts[1]).gameObject;
			}
			GameObject inactive = null;
			foreach (GameObject g in roots.ToArray())
				foreach (GameObject d in g.SelfAndDescendants())
					if (d.name == name && !d.destroyed)
					{
						if (d.activeInHierarchy) return d;
						if (inactive == null) inactive = d;
					}
			return inactive;
		}

		internal static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name, false);
				if (t != null) break;
			}
			types[name] = t;
			return t;
		}

		internal static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			MethodInfo best = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					int n = m.GetParameters().Length;
					if (n > 1) continue;
					if (best == null || (n == 1) == hasArg) best = m;
				}
			return best;
		}

		static object Call(MonoBehaviour mb, string method)
		{
			MethodInfo m = FindMethod(mb.GetType(), method, false);
			return m == null || m.GetParameters().Length != 0 ? null : Invoke(mb, m, new object[0]);
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Log(e.InnerException); return null; }
			catch (ArgumentException e) { Log(e); return null; }
		}

		internal static void Log(Exception e)
		{
			Errors.Add(e);
			Debug.Log("Exception: " + e);
		}

		internal static void Awake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			if (c is MonoBehaviour mb) Call(mb, "Awake");
		}

		/// <summary>Public GameObject/Transform fields still null get a blank child named after the field; null elements of an array likewise.</summary>
		internal static void FillPlaceholders(Component c)
		{
			// Unity leaves an unassigned field null; this stub fills it instead, so reading such a
			// field here finds a blank object.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform))
				{
					if ((Object)f.GetValue(c) == null) f.SetValue(c, Placeholder(c, f.Name, f.FieldType));
				}
				else if (f.FieldType == typeof(GameObject[]) || f.FieldType == typeof(Transform[]))
				{
					Array arr = (Array)f.GetValue(c);
					if (arr == null) continue;
					for (int i = 0; i < arr.Length; i++)
						if ((Object)arr.GetValue(i) == null) arr.SetValue(Placeholder(c, f.Name + i, f.FieldType.GetElementType()), i);
				}
			}
		}

		static object Placeholder(Component c, string name, Type type)
		{
			GameObject g = new GameObject(name, c.gameObject.inScene);
			g.transform.SetParentRaw(c.transform);
			return type == typeof(Transform) ? (object)g.transform : g;
		}

		internal static object ShallowCopy(object o)
		{
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
		}

		internal static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "gameObject") continue;
					object v = f.GetValue(c);
					if (v == null) continue;
					object mapped;
					if (map.TryGetValue(v, out mapped)) f.SetValue(c, mapped);
					else if (v is Object[] arr && arr.Any(e => (object)e != null && map.ContainsKey(e)))
					{
						Array copy = (Array)arr.Clone();
						for (int i = 0; i < arr.Length; i++)
							if ((object)arr[i] != null && map.TryGetValue(arr[i], out mapped)) copy.SetValue(mapped, i);
						f.SetValue(c, copy);
					}
				}
		}
	}
}
