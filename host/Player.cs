// Plays Unity's part for one run: the frame loop at a fixed step, the typed commands as touches and keys, and the
// screen as printed lines (texts shown on TextMeshes, scenes loaded, URLs opened).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace BrainHost {
	public class Player {
		public const float STEP = 1f / 30f, SETTLE = 1f;
		public const string HELP = "commands: touch <name, path, shown text, button param or character>, type <text>, key <KeyCode>, wait <seconds>, buttons, look, quit";
		public bool Quit;
		public int Errors;	// exceptions thrown by the project's code
		public Action<string> Echo = s => { };
		List<string> m_Out = new List<string>();
		Dictionary<TextMesh, string> m_Texts = new Dictionary<TextMesh, string>();
		Dictionary<TextMesh, string> m_Inks = new Dictionary<TextMesh, string>();
		HashSet<(object, string)> m_Printed = new HashSet<(object, string)>();	// this command's lines, by the object that printed them

		public Player() {
			Engine.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
			Engine.LevelLoader = name => { if (Scenes.Load(name)) Print("[scene] " + name); };
			Engine.UrlOpened = url => Print("[url] " + url);
			Engine.Quitting = () => Quit = true;
			Engine.PlaceholderComponentCreated = Scenes.Fill;
			Engine.ExceptionLogged = Log;
		}

		// Unity logs an exception and goes on
		void Log(Exception e) {
			Errors++;
			Console.Error.WriteLine(e);
		}

		// the main scene, then the frames until the start has settled
		public List<string> Start() {
			Scenes.BuildMain();
			Run(2 * SETTLE);
			return Flush();
		}

		public List<string> Do(string line) {
			string[] p = line.Trim().Split(' ', 2);
			string arg = p.Length > 1 ? p[1].Trim() : "";
			switch (p[0]) {
				case "touch":
					GameObject go = Touchables().Where(g => Matches(g, arg)).GroupBy(Root).LastOrDefault()?.First();	// the latest scene lies on top
					if (go != null) Touch(go); else Print("nothing to touch: " + arg);
					break;
				case "type": foreach (char ch in arg) Type(ch); break;
				case "key":
					if (Enum.TryParse(arg, true, out KeyCode key)) Key(key); else Print("no key " + arg);
					break;
				case "wait": Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "buttons": foreach (GameObject g in Touchables()) Print("[button] " + PathOf(g) + Label(g) + Drawn(g, true), g); break;
				// what the game window and the result screen draw: each shown renderer as the code last set it
				case "look":
					foreach (GameObject g in Shown().Select(x => x.Key).Where(g => Root(g).name == "GameRoot" || Root(g).name == "ResultScreenRoot"))
						if (Own<Renderer>(g)?.enabled == true && (Own<TextMesh>(g)?.text != "" || Drawn(g, false) != "") || Own<Renderer>(g) == null && (Playing(g) != "" || Own<Camera>(g) != null))	// (a camera's walk, place and turn)
							Print("[look] " + PathOf(g) + (Own<Renderer>(g) == null ? "" : Drawn(g, false)) + Place(g.transform) + Playing(g), g);
					break;
				case "quit": Quit = true; break;
				case "": break;
				default: Print(HELP); break;
			}
			if (p[0] != "wait" && p[0] != "buttons" && p[0] != "look") Run(SETTLE);
			if (Quit) Frame(Engine.SendQuit);
			return Flush();
		}

		void Run(float seconds) {
			for (float t = 0f; t < seconds && !Quit; t += STEP) Frame(() => Engine.Step(STEP));
		}

		void Frame(Action a) {
			try { a(); }
			catch (Exception e) { Log(e); }
			ScanTexts();
		}

		// as on a phone: a finger down on the object for a frame (MouseScript.cs:106 raycasts while touched), then up
		void Touch(GameObject go) {
			Engine.PointerTarget = go;
			Engine.SetPointer(true);
			Frame(() => Engine.Step(STEP));
			Engine.SetPointer(false);
			Frame(() => Engine.Step(STEP));
			Engine.PointerTarget = null;
		}

		void Key(KeyCode key, char ch = '\0') {
			Engine.PressKey(key);
			Frame(() => Engine.SendGui(new Event { type = EventType.KeyDown, keyCode = key, character = ch }));
			Frame(() => Engine.SendGui(new Event { type = EventType.KeyUp, keyCode = key }));
			Frame(() => Engine.Step(STEP));
		}

		// a letter on the on-screen keyboard when it is out (WS_ControlCenter.ShowKbd), else a key of the hardware keyboard
		void Type(char ch) {
			WS_ControlCenter cc = (WS_ControlCenter)GameObject.Find("WS_ControlCenter")?.GetComponent(typeof(WS_ControlCenter));
			if (cc != null && cc.KbdVisible()) {
				GameObject key = KbdKey(ch.ToString(), false);
				if (key == null && KbdKey(ch.ToString(), true) != null) {
					Touch(KbdKey("UP", false));
					key = KbdKey(ch.ToString(), false);
				}
				if (key != null) { Touch(key); return; }
			}
			char low = char.ToLowerInvariant(ch);
			Key(Enum.IsDefined(typeof(KeyCode), (int)low) ? (KeyCode)low : KeyCode.None, ch);
		}

		GameObject KbdKey(string param, bool ignoreCase) => Touchables().FirstOrDefault(g => Own<ButtonScript>(g) is ButtonScript b
			&& b.m_strIdent == "WS_KEYBOARD" && string.Equals(b.m_strCallbackParam, param, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));

		// components of the shown objects, by object
		static ILookup<GameObject, Component> Shown() => Engine.AllObjects().Where(g => g.transform.parent == null)
			.SelectMany(g => g.GetComponentsInChildren(typeof(Component))).Where(c => InView(c.gameObject)).ToLookup(c => c.gameObject);

		// what the camera shows of an object active in hierarchy: its renderer (if any) enabled, and within the view; the code
		// moves what it hides out of it (ProfileDisplayScript.cs:1251, :2880-2892, PlayerAwarenessScript.cs:116, GameMgr.cs:373)
		public const float VIEW = 100f;
		static bool InView(GameObject go) {
			Vector3 p = go.transform.position;
			return Math.Abs(p.x) < VIEW && Math.Abs(p.y) < VIEW && Own<Renderer>(go)?.enabled != false;
		}

		// what MouseScript acts on: a collider (a placeholder makes one when hit) with a ButtonScript on it or its
		// parent, or a CharacterControl on its parent (MouseScript.cs:382-440)
		List<GameObject> Touchables() {
			ILookup<GameObject, Component> shown = Shown();
			return shown.Where(g => {
				Collider c = g.OfType<Collider>().FirstOrDefault();
				Transform parent = g.Key.transform.parent;
				if (g.OfType<ButtonScript>().FirstOrDefault() is ButtonScript b)	// SetVisible(false, false) moves its collider away (ButtonScript.cs:385-388)
					return (c == null ? Engine.IsPlaceholder(g.Key) : c.enabled) && !(b.m_CollisionPlane != null && b.m_CollisionPlane.localPosition.x == 99999f);
				return c != null && c.enabled && parent != null && shown[parent.gameObject].Any(x => x is ButtonScript || x is CharacterControl);
			}).Select(g => g.Key).ToList();
		}

		// a component on the object itself, without making one on a placeholder
		static T Own<T>(GameObject go) where T : Component => (T)go.GetComponentsInChildren(typeof(T)).FirstOrDefault(x => x.gameObject == go);

		static Transform Root(GameObject go) => go.transform.parent == null ? go.transform : Root(go.transform.parent.gameObject);

		static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

		// the texts shown on it (ButtonScript.SetVisible hides a button's text with its collider)
		static IEnumerable<string> TextsUnder(GameObject go) => go.GetComponentsInChildren(typeof(TextMesh)).Where(t => InView(t.gameObject))
			.Select(t => ((TextMesh)t).text).Where(t => t != "");

		// a button's ident and param, or a character's ident
		static string Ident(GameObject go) => Own<ButtonScript>(go) is ButtonScript b ? b.m_strIdent + " " + b.m_strCallbackParam
			: Own<CharacterControl>(go.transform.parent.gameObject)?.m_strCharacterIdent ?? "";	// "": a collider under a button (a tooltip)

		static string Label(GameObject go) => " [" + Ident(go) + "]" + string.Concat(TextsUnder(go).Select(t => " \"" + OneLine(t) + "\""));

		// by name, path, shown text, the button's callback param (or "ident param", as "buttons" lists it) or the character's ident
		static bool Matches(GameObject go, string arg) => go.name == arg || ("/" + PathOf(go)).EndsWith("/" + arg)
			|| TextsUnder(go).Append((Ident(go) ?? "").Split(' ').Last()).Append(Ident(go) ?? "").Any(t => string.Equals(OneLine(t), arg, StringComparison.OrdinalIgnoreCase));

		// the pictures drawn on it (a button: also on its parts, e.g. its icon), their colour where not plain, its text
		static string Drawn(GameObject go, bool parts) {
			var drawn = (parts ? go.GetComponentsInChildren(typeof(Renderer)).Cast<Renderer>().Where(r => r.enabled) : new[] { Own<Renderer>(go) })
				.Select(r => r.material).Where(m => m != null && (!parts || Picture(m) != ""))
				.Select(m => Picture(m) + (m.color.Equals(Color.white) ? "" : " in " + Num(m.color.r, m.color.g, m.color.b, m.color.a))).Where(d => d != "");
			string text = parts ? "" : string.Concat(TextsUnder(go).Take(1).Select(t => " \"" + OneLine(t) + "\""));
			return (drawn.Any() ? " {" + string.Join(", ", drawn) + "}" : "") + text;
		}

		static string Picture(Material m) => m.mainTexture != null ? m.mainTexture.name : m.name;

		// position, size and turn, the latter two where not plain
		static string Place(Transform t) => " at " + Num(t.position.x, t.position.y, t.position.z) + (t.localScale == Vector3.one ? "" : " size " + Num(t.localScale.x, t.localScale.y, t.localScale.z))
			+ (t.localRotation.Equals(Quaternion.identity) ? "" : " turn " + Num(t.localEulerAngles.x, t.localEulerAngles.y, t.localEulerAngles.z));

		// the clips of the missing art played on it last (a movement or a pose the art would show), and whether they still play
		static string Playing(GameObject go) => Own<Animation>(go) is Animation an
			? string.Concat(an.Cast<AnimationState>().Where(a => a.enabled).Select(a => (an.IsPlaying(a.name) ? " playing " : " played ") + a.name)) : "";

		static string Num(params float[] f) => string.Join(",", f.Select(x => x.ToString("0.##", CultureInfo.InvariantCulture)));

		static string OneLine(string s) => s.Replace("\r", "").Replace("\n", " / ");

		// each text that appears or changes on a shown TextMesh (again when it comes back into view)
		void ScanTexts() {
			var seen = new HashSet<TextMesh>();
			foreach (GameObject root in Engine.AllObjects().Where(g => g.transform.parent == null))
				foreach (TextMesh tm in root.GetComponentsInChildren(typeof(TextMesh))) {
					if (!InView(tm.gameObject)) continue;
					Renderer r = Own<Renderer>(tm.gameObject);
					if (tm.transform.parent?.parent?.name == "KeyboardScaler") continue;	// the keys' letters ("buttons" lists them)
					seen.Add(tm);
					if (!m_Texts.TryGetValue(tm, out string old) || old != tm.text) {
						m_Texts[tm] = tm.text;
						if (!string.IsNullOrEmpty(tm.text)) Print("[text] " + tm.name + ": " + OneLine(tm.text), tm);
					}
					// in a game, a text's colour can be the challenge (StroopTestGameLogic.cs:578) or the judgement (NumpadScript.cs:221)
					Color c = r == null || !PathOf(tm.gameObject).StartsWith("GameRoot/") ? Color.white : r.material.color;
					string ink = c.r == c.g && c.g == c.b && (c.r == 1f || c.r == 0f) ? "" : string.Format(CultureInfo.InvariantCulture, "{0:0.##},{1:0.##},{2:0.##}", c.r, c.g, c.b);
					if (tm.text == "") m_Inks.Remove(tm);	// a new text's ink is reported anew
					if (tm.text == "" || m_Inks.GetValueOrDefault(tm, "") == ink) continue;
					m_Inks[tm] = ink;
					if (ink == "") continue;
					m_Out.Add("[colour] " + tm.name + ": " + OneLine(tm.text) + " in " + ink);	// each, in the objects' order
					Echo(m_Out.Last());
				}
			foreach (TextMesh tm in m_Texts.Keys.Where(k => !seen.Contains(k)).ToList()) { m_Texts.Remove(tm); m_Inks.Remove(tm); }
		}

		// a repeat is dropped only when the same object printed it
		void Print(string line, object by = null) {
			if (!m_Printed.Add((by, line))) return;
			m_Out.Add(line);
			Echo(line);
		}

		List<string> Flush() {
			List<string> lines = m_Out;
			m_Out = new List<string>();
			m_Printed.Clear();
			return lines;
		}
	}
}
