// Stand-in for the game engine's player: the scene tree, the frame loop (Start, Update, coroutines,
// OnGUI, deferred Destroy, LoadLevel), the messages found by name, and the taps, keys and answers
// that the host types in. Not part of the engine's API: the host and the phone stand-ins call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class EnginePlayer
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static int building;
		internal static int frameCount;
		internal static string pendingScene;
		internal static bool quitRequested;
		internal static GameObject tapped;
		static GameObject pendingTap;
		static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Queue<Action<string>> questions = new Queue<Action<string>>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static TextWriter Output = Console.Out;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static bool QuitRequested { get { return quitRequested; } }

		public static void Print(string line) { Output.WriteLine(line); }
		public static void Ask(Action<string> onAnswer) { questions.Enqueue(onAnswer); }
		public static bool Answer(string answer)
		{
			if (questions.Count == 0) return false;
			Guard(() => questions.Dequeue()(answer));
			return true;
		}

		public static void Tap(GameObject target) { pendingTap = target; }
		public static void Key(KeyCode key) { pendingKeys.Add(key); }

		// Keeps an object out of the scene, as an asset that Instantiate copies.
		public static GameObject MakePrefab(GameObject go)
		{
			roots.Remove(go);
			go.inScene = false;
			return go;
		}

		// Destroys every root not kept by DontDestroyOnLoad, builds the named scene, then awakes it.
		public static void LoadScene(string name)
		{
			foreach (GameObject go in roots.Where(r => !r.keepOnLoad).ToList()) DestroyNow(go);
			if (!Scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
				return;
			}
			building++;
			try { build(); }
			finally { building--; }
			foreach (GameObject root in roots.ToList()) AwakeTree(root);
		}

		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.keysUp.Clear();
			Input.keysUp.UnionWith(Input.keysDown);
			Input.keysDown.Clear();
			Input.keysDown.UnionWith(pendingKeys);
			pendingKeys.Clear();
			tapped = pendingTap;
			pendingTap = null;
			Input.mouseUp = tapped != null;
			GameObject target = tapped == null ? null : PointerTarget(tapped);
			var pointer = new PointerEventData(EventSystem.current);
			Pointer<IPointerEnterHandler>(target, h => h.OnPointerEnter(pointer));
			// A tap goes to the nearest object, from the tapped one upward, that has any event
			// handler, and each event reaches only that object's handlers of its type. Unity looks
			// upward separately for each event type, so in Unity a click handler on a parent still
			// gets the click when the tapped child has only another kind of handler.
			Pointer<IPointerDownHandler>(target, h => h.OnPointerDown(pointer));

			foreach (MonoBehaviour mb in Behaviours().Where(mb => mb.awoken && !mb.started && mb.bornFrame < frameCount))
			{
				if (!Live(mb) || Doomed(mb)) continue;
				mb.started = true;
				if (Call(mb, "Start", null) is IEnumerator routine) mb.StartCoroutine(routine);
			}
			foreach (MonoBehaviour mb in Behaviours().Where(mb => mb.started))
			{
				if (Live(mb)) Call(mb, "Update", null);
			}
			foreach (MonoBehaviour mb in Behaviours().Where(mb => mb.coroutines.Count > 0))
			{
				foreach (Coroutine co in mb.coroutines.ToList())
				{
					if (Live(mb) && mb.coroutines.Contains(co) && frameCount >= co.resumeFrame && Time.time >= co.resumeTime) Step(mb, co);
				}
			}

			Pointer<IPointerUpHandler>(target, h => h.OnPointerUp(pointer));
			Pointer<IPointerClickHandler>(target, h => h.OnPointerClick(pointer));
			Pointer<IPointerExitHandler>(target, h => h.OnPointerExit(pointer));
			tapped = null;
			Input.mouseUp = false;

			// This stub never calls LateUpdate or FixedUpdate. Unity calls LateUpdate after each
			// frame's Updates and calls FixedUpdate on its fixed time step.
			foreach (MonoBehaviour mb in Behaviours().Where(mb => mb.started))
			{
				if (Live(mb)) Call(mb, "OnGUI", null);
			}
			while (toDestroy.Count > 0)
			{
				Object obj = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		// Sends a message (OnApplicationPause, OnApplicationFocus) to every awake script.
		public static void SendToAll(string methodName, object value)
		{
			foreach (MonoBehaviour mb in Behaviours().Where(mb => mb.awoken)) Send(mb, methodName, value);
		}

		// Prints the active objects under root (or the whole scene), each Text's text and each
		// CanvasRenderer's alpha.
		public static void Show(GameObject root)
		{
			foreach (GameObject go in root == null ? roots.ToList() : new List<GameObject> { root }) ShowTree(go, 0);
		}

		static void ShowTree(GameObject go, int depth)
		{
			if (!go.activeInHierarchy) return;
			string line = new string(' ', depth * 2) + go.name;
			UI.Text text = go.GetComponent<UI.Text>();
			if (text != null) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
			CanvasRenderer cr = go.GetComponent<CanvasRenderer>();
			if (cr != null) line += " a=" + cr.GetAlpha().ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
			Print(line);
			foreach (Transform child in go.transform) ShowTree(child.gameObject, depth + 1);
		}

		internal static IEnumerable<GameObject> AllObjects() { return roots.ToList().SelectMany(Tree); }
		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform)
			{
				foreach (GameObject g in Tree(child.gameObject)) yield return g;
			}
		}
		static List<MonoBehaviour> Behaviours() { return AllObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList(); }
		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }
		static bool Doomed(Component c)
		{
			if (toDestroy.Contains(c)) return true;
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				if (toDestroy.Contains(t.gameObject)) return true;
			}
			return false;
		}

		internal static void AwakeTree(GameObject go)
		{
			foreach (GameObject g in Tree(go).ToList())
			{
				if (!g.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Awake(mb);
			}
		}
		internal static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
		}

		internal static void DestroyLater(Object obj)
		{
			if ((object)obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyNow(c);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				else roots.Remove(go);
				return;
			}
			var component = (Component)obj;
			// Only OnDestroy is sent here. Unity also calls OnDisable first on a script that is
			// enabled and active when it is destroyed.
			if (component is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
			component.destroyed = true;
			if (!(component is Transform)) component.gameObject.components.Remove(component);
		}

		// Runs a coroutine to its next yield: null or a number waits a frame, WaitForSeconds game time.
		internal static void Step(MonoBehaviour mb, Coroutine co)
		{
			bool more = false;
			Guard(() => more = co.routine.MoveNext());
			if (!more)
			{
				mb.coroutines.Remove(co);
				return;
			}
			co.resumeFrame = frameCount + 1;
			// Any other yielded value, including a nested coroutine, resumes on the next frame
			// here. Unity waits for a yielded coroutine to finish.
			co.resumeTime = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
		}

		internal static bool Send(MonoBehaviour mb, string methodName, object value)
		{
			if (Method(mb.GetType(), methodName) == null) return false;
			Call(mb, methodName, value);
			return true;
		}

		// The message is found by name on the most derived declaration, private or public.
		static MethodInfo Method(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			}
			return messages[(type, name)] = found;
		}

		static object Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo method = Method(mb.GetType(), name);
			if (method == null) return null;
			object result = null;
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			Guard(() => result = method.Invoke(mb, args));
			return result;
		}

		static GameObject PointerTarget(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				if (t.gameObject.components.Any(c => c is IEventSystemHandler)) return t.gameObject;
			}
			return null;
		}

		static void Pointer<T>(GameObject target, Action<T> send)
		{
			if (target == null) return;
			foreach (T handler in target.components.OfType<T>().ToList()) Guard(() => send(handler));
		}

		// A script's exception is reported and the frame goes on, as in the engine.
		static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				string frame = (e.StackTrace ?? string.Empty).Split('\n').FirstOrDefault()?.Trim();
				Print("[exception] " + e.GetType().Name + ": " + e.Message + " " + frame);
			}
		}
	}
}
