// Stand-in for Unity's runtime services: Time, Input, Event, Screen, Application, Resources, Debug, Physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
	}

	public static class Screen {
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
	}

	public static class Input {
		public static int touchCount => Engine.s_bPointerDown && !Engine.s_bInputReset ? 1 : 0;
		/// <summary>
		/// Always the middle of the screen, where Unity reports the pointer's actual position in
		/// pixels.
		/// </summary>
		public static Vector3 mousePosition => new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		/// <summary>
		/// Only button 0 can be held, and only while the host has set the pointer down, so other
		/// buttons always read false, unlike Unity, which tracks each of them.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && touchCount > 0;
		public static bool GetKeyDown(KeyCode key) => Engine.s_KeysDown.Contains(key);
		// "1", "a", "return", ...
		public static bool GetKeyDown(string name) {
			if (name.Length == 1 && char.IsDigit(name[0])) return GetKeyDown(KeyCode.Alpha0 + (name[0] - '0'));
			return Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) && GetKeyDown(k);
		}
		public static void ResetInputAxes() { Engine.s_KeysDown.Clear(); Engine.s_bInputReset = true; }
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, mouseUp = 1 }

	public class Event {
		public static Event current { get; set; }
		public EventType type;
		public KeyCode keyCode;
		public char character;
		public bool shift, alt, numeric, functionKey;
		public int button;
	}

	public static class Application {
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static SystemLanguage systemLanguage =>
			Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
		public static bool isLoadingLevel => false;
		public static void LoadLevelAdditive(string name) => Engine.LevelLoader?.Invoke(name);
		public static void OpenURL(string url) => Engine.UrlOpened?.Invoke(url);
		public static void Quit() => Engine.Quitting?.Invoke();
		/// <summary>
		/// Writes nothing, whereas Unity saves an image of the screen under the given file name.
		/// </summary>
		public static void CaptureScreenshot(string filename) { }
	}

	public class AsyncOperation {
		/// <summary>
		/// Always done at once, while Unity's operations finish over later frames.
		/// </summary>
		public bool isDone => true;
	}

	public static class Resources {
		internal static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, null);
		// a data file under the Resources folder is a TextAsset; anything else is missing art: a blank placeholder
		public static Object Load(string path, Type type) {
			if (s_Cache.TryGetValue(path, out Object o) && o != null && (type == null || type.IsInstanceOfType(o))) return o;
			string full = Path.Combine(Engine.ResourcesFolder, path), dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			string found = null;
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir, file + ".*"))
					if (Path.GetFileNameWithoutExtension(f) == file) found = f;
			if (found != null && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
				o = new TextAsset(File.ReadAllBytes(found));
			else if (type == typeof(GameObject)) {
				GameObject go = new GameObject(file, true);
				go.AddComponent(typeof(Transform));
				Engine.MarkPlaceholder(go);
				o = go;
			} else {
				if (type == null || type == typeof(Object))
					type = path.StartsWith("Fonts/Materials/") ? typeof(Material) : path.StartsWith("Fonts/") ? typeof(Font) : typeof(Texture2D);
				else if (type == typeof(Texture)) type = typeof(Texture2D);
				o = (Object)Activator.CreateInstance(type, true);
			}
			o.name = o is TextAsset || o is GameObject ? file : path;	// missing art: named after its path
			return s_Cache[path] = o;
		}
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	public static class Debug {
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
		public static void LogError(object message, Object context) => LogError(message);
	}

	public static class Physics {
		// no geometry: the ray hits the collider of the object the host put under the pointer, if the camera the ray
		// starts at (the one nearest its origin) renders that object's layer
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			GameObject go = Engine.PointerTarget;
			if (go == null || !go.activeInHierarchy) return false;
			Camera cam = Engine.AllObjects().SelectMany(g => g.m_Components.OfType<Camera>()).OrderBy(c => (c.transform.position - ray.origin).sqrMagnitude).FirstOrDefault();
			if (cam != null && (cam.cullingMask & 1 << go.layer) == 0) return false;
			Collider c = go.collider;
			if (c == null || !c.enabled) return false;
			hitInfo.collider = c;
			return true;
		}
	}
}
