// The engine's host-facing handle (not Unity API): frame loop, scene loading, input, placeholders for unwritten scene/prefab content.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static string ResourcesFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Action<string> LevelLoader;
		public static Action<string> UrlOpened;
		public static Action Quitting;
		public static Action<Component> PlaceholderComponentCreated;
		public static GameObject PointerTarget;
		// an exception thrown by a behaviour's message: Unity logs it and goes on with the next behaviour
		public static Action<Exception> ExceptionLogged = e => Console.Error.WriteLine(e);

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Object> s_DestroyQueue = new List<Object>();
		internal static HashSet<KeyCode> s_KeysPending = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>();
		internal static bool s_bPointerDown, s_bInputReset;
		static bool s_bInScene;
		static Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		static Dictionary<string, Type> s_ComponentTypes = new Dictionary<string, Type>();

		public static void SetPointer(bool down) { s_bPointerDown = down; }
		public static void PressKey(KeyCode key) { s_KeysPending.Add(key); }

		public static void BeginScene() { s_bInScene = true; }
		public static void EndScene() {
			s_bInScene = false;
			foreach (GameObject go in s_Objects.ToArray()) if (go.transform.m_Parent == null) AwakeTree(go);
		}

		public static void Step(float dt) {
			Time.deltaTime = Time.smoothDeltaTime = dt;
			Time.time += dt;
			s_KeysDown = s_KeysPending;
			s_KeysPending = new HashSet<KeyCode>();
			s_bInputReset = false;
			foreach (MonoBehaviour b in Behaviours()) if (b.m_bAwoken && !b.m_bStarted && b.gameObject.activeInHierarchy) { b.m_bStarted = true; Send(b, "Start"); }
			// FixedUpdate runs exactly once per Step with the frame's dt, whereas Unity runs it on
			// its own fixed timestep, zero or more times per frame.
			foreach (MonoBehaviour b in Behaviours()) if (b.m_bStarted) Send(b, "FixedUpdate");
			foreach (MonoBehaviour b in Behaviours()) if (b.m_bStarted) Send(b, "Update");
			s_KeysDown.Clear();
			FlushDestroyed();
		}

		public static void SendGui(Event e) {
			Event.current = e;
			// OnGUI runs once for each event the host passes in, while Unity also calls it for its
			// own Layout and Repaint events every frame.
			try { foreach (MonoBehaviour b in Behaviours()) if (b.m_bStarted) Send(b, "OnGUI"); }
			finally { Event.current = null; }
		}

		public static void SendQuit() {
			foreach (GameObject go in s_Objects.ToArray())
				foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour b) Send(b, "OnApplicationQuit", false);
		}

		public static void MarkPlaceholder(GameObject go, bool stated = false) { go.m_bPlaceholder = true; go.m_bStated = stated; }
		public static bool IsPlaceholder(GameObject go) => go.m_bPlaceholder;
		// a prefab the scene refers to: kept out of the scene (not found, drawn or touched); Instantiate gives scene copies
		public static void MakeAsset(GameObject go) {
			go.m_bAsset = true;
			s_Objects.Remove(go);
			foreach (Transform child in go.transform.m_Children) MakeAsset(child.gameObject);
		}
		public static List<GameObject> AllObjects() => s_Objects.Where(g => !g.m_bDestroyed).ToList();

		public static void Reset() {
			foreach (GameObject go in s_Objects) { go.m_bDestroyed = true; foreach (Component c in go.m_Components) c.m_bDestroyed = true; }
			s_Objects.Clear();
			s_DestroyQueue.Clear();
			s_KeysPending.Clear();
			s_KeysDown.Clear();
			s_bPointerDown = s_bInputReset = s_bInScene = false;
			PointerTarget = null;
			Time.time = Time.deltaTime = Time.smoothDeltaTime = 0f;
			Event.current = null;
			Resources.s_Cache.Clear();
			Screen.width = 640;
			Screen.height = 960;
		}

		// enabled behaviours of active objects, in creation order
		static List<MonoBehaviour> Behaviours() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components) if (c is MonoBehaviour b && b.enabled && !b.m_bDestroyed) list.Add(b);
			return list;
		}

		static void Send(MonoBehaviour b, string message, bool onlyEnabled = true) {
			if (b.m_bDestroyed || onlyEnabled && (!b.enabled || !b.gameObject.activeInHierarchy)) return;
			// Only a parameterless method is called, and its return value is dropped, so a Start
			// written as an IEnumerator runs none of its body, unlike Unity, which starts it as a
			// coroutine.
			MethodInfo m = Methods(b.GetType(), message).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m != null) try { Call(m, b, null); } catch (Exception e) { ExceptionLogged(e); }
		}

		// Awake on every behaviour not yet awoken of an active object in the tree (deferred while a scene loads)
		internal static void AwakeTree(GameObject go) {
			if (s_bInScene || go.m_bAsset || !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour b && !b.m_bAwoken) { b.m_bAwoken = true; Send(b, "Awake", false); }
			foreach (Transform child in go.transform.m_Children.ToArray()) AwakeTree(child.gameObject);
		}

		static void FlushDestroyed() {
			List<Object> queue = s_DestroyQueue;
			s_DestroyQueue = new List<Object>();
			foreach (Object o in queue) {
				if (o is GameObject go) {
					go.transform.m_Parent?.m_Children.Remove(go.transform);
					go.transform.m_Parent = null;
					Kill(go);
				} else if (o is Transform t) {
					Debug.LogError("Can't destroy Transform component of '" + t.name + "'.");
				} else {
					if (o is Component c) c.gameObject.m_Components.Remove(c);
					o.m_bDestroyed = true;
				}
			}
		}
		static void Kill(GameObject go) {
			go.m_bDestroyed = true;
			s_Objects.Remove(go);
			foreach (Component c in go.m_Components) c.m_bDestroyed = true;
			foreach (Transform child in go.transform.m_Children) Kill(child.gameObject);
		}

		// methods of that name on the type and its bases, any access level, most derived first
		internal static MethodInfo[] Methods(Type type, string name) {
			if (!s_Methods.TryGetValue((type, name), out MethodInfo[] found)) {
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
				s_Methods[(type, name)] = found = list.ToArray();
			}
			return found;
		}
		internal static void Call(MethodInfo m, object target, object[] args) =>
			m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

		// a component class by its simple name, in any loaded assembly
		internal static Type ComponentType(string name) {
			if (!s_ComponentTypes.TryGetValue(name, out Type found)) {
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
					found = types.FirstOrDefault(t => t.Name == name && !t.IsAbstract && typeof(Component).IsAssignableFrom(t));
					if (found != null) break;
				}
				if (found != null) s_ComponentTypes[name] = found;
			}
			return found;
		}
	}
}
