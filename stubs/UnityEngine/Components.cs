// Stand-in for Unity's rendering, animation, audio and asset types: plain holders of the values the scripts set, nothing drawn or played.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class RenderTexture : Texture { }
	public class Shader : Object { }
	public class AudioClip : Object { }
	// a blank clip (the art is missing) plays for a second
	public class AnimationClip : Object {
		public float length = 1f;
	}

	public class TextAsset : Object {
		public byte[] bytes { get; } = new byte[0];
		internal TextAsset() { }
		internal TextAsset(byte[] data) { bytes = data; }
		public string text => new StreamReader(new MemoryStream(bytes)).ReadToEnd();
	}

	public class Material : Object {
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		public Color color { get => m_Colors.TryGetValue("_Color", out Color c) ? c : Color.white; set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Texture GetTexture(string propertyName) => m_Textures.TryGetValue(propertyName, out Texture t) ? t : null;
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		internal override Object Clone() {
			Material m = (Material)base.Clone();
			m.m_Textures = new Dictionary<string, Texture>(m_Textures);
			m.m_Colors = new Dictionary<string, Color>(m_Colors);
			return m;
		}
	}

	public class Font : Object {
		public Material material = new Material();
	}

	public class Renderer : Component {
		internal Material[] m_Materials = { new Material() };
		bool m_bShared;
		public bool enabled = true;
		public Bounds bounds;
		// as Unity: a copied renderer gets its own material instances on first use
		public Material[] materials {
			get {
				if (m_bShared) { m_Materials = m_Materials.Select(m => m == null ? null : (Material)m.Clone()).ToArray(); m_bShared = false; }
				return m_Materials;
			}
			set { m_Materials = value; m_bShared = false; }
		}
		public Material material { get => materials[0]; set => materials[0] = value; }
		internal override Object Clone() {
			Renderer r = (Renderer)base.Clone();
			r.m_bShared = true;
			return r;
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer {
		public bool useWorldSpace = true;
		internal Vector3[] m_Positions = new Vector3[0];
		public void SetVertexCount(int count) { System.Array.Resize(ref m_Positions, count); }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
	}

	public class TextMesh : Component {
		string m_strText = "";
		public string text { get => m_strText; set => m_strText = value ?? ""; }	// as Unity's: never null
		public Font font;
		public float characterSize = 1f, lineSpacing = 1f;
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Bounds bounds;
	}
	public class MeshFilter : Component {
		public Mesh mesh = new Mesh();
	}

	public class Camera : Behaviour {
		public Color backgroundColor;
		public int cullingMask = -1;
		// the first active camera tagged or named MainCamera, else the first active camera
		public static Camera main {
			get {
				Camera first = null;
				foreach (GameObject go in Engine.s_Objects) {
					if (!go.activeInHierarchy) continue;
					Camera c = (Camera)go.m_Components.FirstOrDefault(x => x is Camera);
					if (c == null) continue;
					if (go.tag == "MainCamera" || go.name == "MainCamera") return c;
					first ??= c;
				}
				// Unity gives null when no enabled camera is tagged MainCamera and never matches
				// by name; here any active camera serves, and Camera.enabled is not checked.
				return first;
			}
		}
		// the ray starts at the camera (Physics.Raycast knows the camera by that)
		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * Vector3.forward);
		/// <summary>
		/// Returns the screen point unchanged; Unity maps it through the camera's projection into
		/// world space.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}

	public class AnimationState {
		public string name;
		public bool enabled;
		public float speed = 1f, weight = 1f;
		public WrapMode wrapMode;
		public AnimationClip clip = new AnimationClip();
		internal bool m_bPlaying;
		internal float m_fEnd;	// a clip played once stops by itself at its end
		internal bool Playing => m_bPlaying && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || Time.time < m_fEnd);
		internal void Start(float from) { m_bPlaying = enabled = true; m_fEnd = from + clip.length / System.Math.Abs(speed); }
		internal AnimationState Copy() => (AnimationState)MemberwiseClone();
	}

	// records which clip plays; the states stand for the clips of the unwritten art
	public class Animation : Behaviour, IEnumerable {
		List<AnimationState> m_States = new List<AnimationState>();
		public AnimationClip clip;
		public AnimationState this[string name] {
			get {
				AnimationState s = m_States.FirstOrDefault(x => x.name == name);
				// An unknown name creates a new state here, whereas Unity's indexer returns null
				// for a clip the component does not have.
				if (s == null) { s = new AnimationState { name = name }; s.clip.name = name; m_States.Add(s); }
				return s;
			}
		}
		public IEnumerator GetEnumerator() => m_States.ToList().GetEnumerator();
		public bool isPlaying => m_States.Any(s => s.Playing);
		public bool IsPlaying(string name) => m_States.Any(s => s.name == name && s.Playing);
		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string animation) {
			Stop();
			this[animation].Start(Time.time);
			return true;
		}
		/// <summary>
		/// Ignores fadeLength and switches at once; Unity blends the weights over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
		// queued after the others: it starts when the last playing one ends
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers) {
			float from = queue == QueueMode.PlayNow ? Time.time : m_States.Where(x => x.Playing).Select(x => x.m_fEnd).DefaultIfEmpty(Time.time).Max();
			AnimationState s = this[animation];
			s.Start(System.Math.Max(from, Time.time));
			return s;
		}
		public void Stop() { foreach (AnimationState s in m_States) s.m_bPlaying = s.enabled = false; }
		/// <summary>
		/// Rewind and Sample do nothing here; in Unity Rewind sets the state times back to zero and
		/// Sample poses the object at the current state.
		/// </summary>
		public void Rewind() { }
		public void Rewind(string name) { }
		public void Sample() { }
		internal override Object Clone() {
			Animation a = (Animation)base.Clone();
			a.m_States = m_States.Select(s => s.Copy()).ToList();
			return a;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		float m_fEnd = -1f;
		// a clip plays for a second (the sounds are missing), a looping one until stopped
		public bool isPlaying => m_fEnd >= 0f && (loop || Time.time < m_fEnd);
		public void Play() { m_fEnd = Time.time + 1f; }
		public void Stop() { m_fEnd = -1f; }
	}

	public class GUIText : Behaviour { }
	public class GUIStyle { }
	public class TouchScreenKeyboard { }
}
