// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and Transform: a plain object tree that the frame loop in Engine.cs drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object o) { Engine.DestroyLater(o); }
		/// <summary>
		/// The delay t is ignored here, and the object goes to the same deferred destroy as
		/// Destroy(o). Unity waits t seconds first.
		/// </summary>
		public static void Destroy(Object o, float t) { Engine.DestroyLater(o); }
		public static void DestroyObject(Object o) { Engine.DestroyLater(o); }
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component c ? c.gameObject : o as GameObject;
			if (go != null) go.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, Vector3.zero, Quaternion.identity, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, rotation, true); }
		static Object Instantiate(Object original, Vector3 position, Quaternion rotation, bool place)
		{
			GameObject src = original is Component c ? c.gameObject : original as GameObject;
			if (src == null) return original;
			GameObject copy = src.Clone(null);
			copy.name = src.name + "(Clone)";
			// Only the position is placed. The rotation argument is dropped here, while Unity
			// gives the copy that rotation.
			if (place) copy.transform.position = position;
			copy.RunAwake();
			return original is Component oc ? copy.GetComponent(oc.GetType()) : copy;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, keepOnLoad, inScene;
		public Transform transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool scene)
		{
			this.name = name;
			inScene = scene;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (scene) Engine.roots.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool active { get { return activeSelf; } set { activeSelf = value; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { activeSelf = value; }
		public void SetActiveRecursively(bool state)
		{
			activeSelf = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>The object of that name (a path "a/b" walks children), else a blank root object of that name, as the scene would have held it.</summary>
		public static GameObject Find(string name)
		{
			GameObject found = Engine.FindByName(name);
			// Unity's GameObject.Find gives null for a name it cannot find; this stub never gives
			// null.
			return found ?? new GameObject(name.Substring(name.LastIndexOf('/') + 1));
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			if (type.IsAbstract || type.IsInterface) return null;
			// A missing concrete component is added, and awakened on a scene object, here. Unity's
			// GetComponent gives null in that case.
			return AddComponent(type);
		}
		public Component GetComponent(string type) { return GetComponent(Engine.FindType(type)); }
		public T GetComponentInChildren<T>() where T : class
		{
			// Inactive objects are searched too. Unity's GetComponentInChildren without
			// includeInactive returns only components found on active objects.
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			foreach (Transform child in transform.children) { T t = child.gameObject.GetComponentInChildren<T>(); if (t != null) return t; }
			return null;
		}
		public Component[] GetComponents() { return components.Where(c => !c.destroyed).ToArray(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.FillPlaceholders(c);
			if (inScene) Engine.Awake(c);
			return c;
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), method, value != null);
				if (m == null) continue;
				any = true;
				Engine.Invoke(c, m, m.GetParameters().Length == 1 ? new object[] { value } : new object[0]);
			}
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + method + " has no receiver on " + name);
		}

		/// <summary>The copy of the whole tree; references anywhere inside the tree are pointed at their copies, as Unity does.</summary>
		internal GameObject Clone(Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Clone(parent, map);
			foreach (GameObject g in copy.SelfAndDescendants()) foreach (Component c in g.components) Engine.Remap(c, map);
			return copy;
		}

		GameObject Clone(Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(name, parent == null);
			copy.activeSelf = activeSelf;
			copy.tag = tag;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			if (parent != null) copy.transform.SetParentRaw(parent);
			map[this] = copy;
			map[transform] = copy.transform;
			foreach (Component c in components)
			{
				if (c is Transform) continue;
				Component cc = (Component)Engine.ShallowCopy(c);
				cc.gameObject = copy;
				cc.started = false;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Clone(copy.transform, map);
			}
			return copy;
		}

		internal void RunAwake()
		{
			foreach (Component c in components.ToArray()) Engine.Awake(c);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.RunAwake();
		}

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject g in child.gameObject.SelfAndDescendants()) yield return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string method) { gameObject.SendMessage(method); }
		public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }
		public void SendMessage(string method, object value, SendMessageOptions options) { gameObject.SendMessage(method, value, options); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string method) { return Engine.StartCoroutine(this, (IEnumerator)Engine.Invoke(this, Engine.FindMethod(GetType(), method, false), new object[0])); }
		public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }
		public void Invoke(string method, float time) { Engine.InvokeLater(this, method, time); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 eulerAngles;

		public Transform parent
		{
			get { return parentT; }
			set { SetParentRaw(value); }
		}
		internal void SetParentRaw(Transform value)
		{
			if (parentT != null) parentT.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			parentT = value;
			if (value != null) value.children.Add(this);
			else if (gameObject.inScene) Engine.roots.Add(gameObject);
		}
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public Vector3 position
		{
			// Only the parent's position is added; the parent's rotation and scale are not
			// applied, unlike Unity.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		/// <summary>
		/// Only eulerAngles changes and rotation stays as it was, while Unity's Rotate turns the
		/// transform's rotation.
		/// </summary>
		public void Rotate(Vector3 axis, float angle) { eulerAngles += axis * angle; }

		public Transform Find(string path) { return FindChild(path); }
		/// <summary>The child at that path, else a blank child of that name, as the scene would have held it.</summary>
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.gameObject.destroyed);
				// Unity's Transform.Find gives null here; it does not make a child.
				if (next == null)
				{
					GameObject g = new GameObject(part, gameObject.inScene);
					g.transform.SetParentRaw(t);
					next = g.transform;
				}
				t = next;
			}
			return t;
		}
	}
}
