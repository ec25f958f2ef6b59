// Stand-in for the game engine (UnityEngine): Object, GameObject, Component and the MonoBehaviour
// base with coroutines. Only the members the game's scripts, the host and the other stand-ins call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, whose Equals treats a destroyed object as equal to null just as == does, this
	/// stub's Equals override compares references only.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { EnginePlayer.DestroyLater(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = source.CloneTree(null, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Value is Component c && !(c is Transform)) c.RepointFields(map);
			}
			if (EnginePlayer.building == 0) EnginePlayer.AwakeTree(clone);
			return map[original];
		}

		public static Object FindObjectOfType(Type type)
		{
			return EnginePlayer.AllObjects().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components).FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool inScene = true;
		bool active = true;

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Attach(types.Any(t => typeof(RectTransform).IsAssignableFrom(t)) ? new RectTransform() : new Transform());
			EnginePlayer.roots.Add(this);
			foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null ? inScene : transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (!value)
			{
				foreach (MonoBehaviour mb in EnginePlayer.Tree(this).SelectMany(go => go.components).OfType<MonoBehaviour>()) mb.StopAllCoroutines();
			}
			else if (EnginePlayer.building == 0 && activeInHierarchy)
			{
				EnginePlayer.AwakeTree(this);
			}
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (EnginePlayer.building == 0 && c is MonoBehaviour mb && activeInHierarchy) EnginePlayer.Awake(mb);
			return c;
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			c.bornFrame = EnginePlayer.frameCount;
			if (c is Transform t) transform = t;
			components.Add(c);
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
			{
				received |= EnginePlayer.Send(mb, methodName, value);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in EnginePlayer.AllObjects())
			{
				if (go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == path[i];
				}
				if (match && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
		/// <summary>
		/// A tag that no object carries gives null here, and so does a tag that is not defined,
		/// unlike Unity, which throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			return EnginePlayer.AllObjects().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(name) { tag = tag, active = active };
			map[this] = clone;
			if (transform is RectTransform rt)
			{
				clone.components.Clear();
				clone.Attach(new RectTransform { sizeDelta = rt.sizeDelta });
			}
			map[transform] = clone.transform;
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localScale = transform.localScale;
			if (parent != null) clone.transform.SetParent(parent, false);
			foreach (Component c in components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component copy = c.CloneFor(clone);
				clone.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in transform) child.gameObject.CloneTree(clone.transform, map);
			return clone;
		}
	}

	public class Component : Object
	{
		internal int bornFrame;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		internal virtual Component CloneFor(GameObject owner)
		{
			// MemberwiseClone copies every field, private and non-serialized ones too, and the
			// copy shares lists and other reference-type values with its source. Unity's
			// Instantiate copies only serialized fields and gives the clone its own copies of
			// serialized lists.
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}

		// Points the copy's references to objects of the cloned tree at their clones.
		internal void RepointFields(Dictionary<Object, Object> map)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(this);
					if (value is Object o && map.TryGetValue(o, out Object clone)) f.SetValue(this, clone);
					else if (value is Object[] array && array.Any(e => e != null && map.ContainsKey(e)))
					{
						var copy = (Object[])array.Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							if ((object)copy[i] != null && map.TryGetValue(copy[i], out Object c)) copy[i] = c;
						}
						f.SetValue(this, copy);
					}
				}
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal int resumeFrame;
		internal float resumeTime;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { routine = routine };
			coroutines.Add(co);
			EnginePlayer.Step(this, co);
			return co;
		}
		public void StopAllCoroutines() { coroutines.Clear(); }

		internal override Component CloneFor(GameObject owner)
		{
			var copy = (MonoBehaviour)base.CloneFor(owner);
			copy.awoken = copy.started = false;
			copy.coroutines = new List<Coroutine>();
			return copy;
		}
	}

	public class ScriptableObject : Object { }
}
