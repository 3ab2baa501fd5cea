// Stand-in for Unity's scene graph: Object (fake null after Destroy, Instantiate), GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string m_strName = "";
		internal bool m_bDestroyed;
		public virtual string name { get => m_strName; set => m_strName = value; }

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.m_bDestroyed, bNull = (object)b == null || b.m_bDestroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		// Unity removes the object at the end of the frame
		public static void Destroy(Object obj) { if (obj != null) Engine.s_DestroyQueue.Add(obj); }

		internal virtual Object Clone() { Object o = (Object)MemberwiseClone(); o.m_bDestroyed = false; return o; }

		public static Object Instantiate(Object original) {
			if (original is GameObject go) return CloneTree(go);
			if (original is Component c) return CloneTree(c.gameObject).m_Components[c.gameObject.m_Components.IndexOf(c)];
			Object o = original.Clone();
			o.name = original.name + "(Clone)";
			return o;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object o = Instantiate(original);
			Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
			t.position = position;
			t.rotation = rotation;
			return o;
		}

		// deep copy of the hierarchy; references into the copied hierarchy are re-pointed to the copies
		static GameObject CloneTree(GameObject src) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyObject(src, map);
			foreach (Object o in map.Values.ToList())
				if (o is Component c) Repoint(c, map);
			Transform t = copy.transform, st = src.transform;
			t.m_Parent = null;
			t.m_vLocalPosition = st.position;
			t.m_LocalRotation = st.rotation;
			copy.name = src.name + "(Clone)";
			Engine.AwakeTree(copy);
			return copy;
		}

		static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(src.name, false);
			go.m_bActive = src.m_bActive;
			go.layer = src.layer;
			go.tag = src.tag;
			go.m_bPlaceholder = src.m_bPlaceholder;
			go.m_bStated = src.m_bStated;
			map[src] = go;
			foreach (Component c in src.m_Components) {
				Component cc = (Component)c.Clone();
				go.m_Components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in src.transform.m_Children) CopyObject(child.gameObject, map);
			return go;
		}

		static void Repoint(object target, Dictionary<Object, Object> map) {
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(target), nv = Remap(v, map);
					if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map) {
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a) {
				Array b = (Array)a.Clone();
				if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
				return b;
			}
			Type lt = v?.GetType();
			if (lt != null && lt.IsGenericType && lt.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(lt);
				foreach (object x in (IList)v) l.Add(Remap(x, map));
				return l;
			}
			return v;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> m_Components = new List<Component>();
		internal bool m_bActive = true, m_bPlaceholder, m_bAsset, m_bStated;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { AddComponent(typeof(Transform)); }
		// a bare object (no Transform yet); an asset is not part of the scene
		internal GameObject(string name, bool asset) {
			this.name = name;
			m_bAsset = asset;
			if (!asset) Engine.s_Objects.Add(this);
		}

		public Transform transform => (Transform)m_Components[0];
		public GameObject gameObject => this;
		public bool activeSelf => m_bActive;
		public bool activeInHierarchy => m_bActive && !m_bDestroyed && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			m_bActive = value;
			if (value) Engine.AwakeTree(this);
		}

		// by name or by path ("a/b": b whose parent is a; "/a/b": a is a root), active objects only
		public static GameObject Find(string name) {
			bool rooted = name.StartsWith("/");
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.s_Objects) {
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i]) { t = t.m_Parent; i--; }
				if (i < 0 && (!rooted || t == null)) return go;
			}
			return null;
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.AwakeTree(this);
			return c;
		}

		public Component GetComponent(Type type) {
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return m_bPlaceholder && Blank(type) ? AddPlaceholderComponent(type) : null;
		}
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type) {
			foreach (Component c in m_Components)
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType) if (t.Name == type) return c;
			Type found = m_bPlaceholder ? Engine.ComponentType(type) : null;
			return found != null && Blank(found) ? AddPlaceholderComponent(found) : null;
		}
		// a placeholder's missing part comes blank (prefab content); where the host's table stated the scripts, a script
		// looked up is not there, as Unity makes none on a lookup (its renderer, text... still come blank)
		bool Blank(Type type) => !type.IsAbstract && typeof(Component).IsAssignableFrom(type) && (!m_bStated || type.Assembly == typeof(GameObject).Assembly);
		Component AddPlaceholderComponent(Type type) {
			Component c = AddComponent(type == typeof(Renderer) ? typeof(MeshRenderer) : type);
			if (c is Renderer r) r.m_Materials = Enumerable.Range(0, 4).Select(i => new Material { mainTexture = new Texture() }).ToArray();	// the prefab's art: a blank texture
			Engine.PlaceholderComponentCreated?.Invoke(c);
			return c;
		}

		public Component GetComponentInChildren(Type type) {
			Component c = FindInChildren(type);
			return c == null && m_bPlaceholder && activeInHierarchy ? GetComponent(type) : c;
		}
		Component FindInChildren(Type type) {
			if (!activeInHierarchy) return null;
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			foreach (Transform child in transform.m_Children) {
				Component c = child.gameObject.FindInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public Component[] GetComponentsInChildren(Type type) {
			var list = new List<Component>();
			CollectInChildren(type, list);
			return list.ToArray();
		}
		void CollectInChildren(Type type, List<Component> list) {
			if (!activeInHierarchy) return;
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform child in transform.m_Children) child.gameObject.CollectInChildren(type, list);
		}

		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
		public Animation animation => (Animation)GetComponent(typeof(Animation));
		public Collider collider => (Collider)GetComponent(typeof(Collider));
		public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));

		public void SendMessage(string methodName) => Message(methodName, false, null, false);
		public void SendMessage(string methodName, object value) => Message(methodName, true, value, false);
		public void BroadcastMessage(string methodName) => Message(methodName, false, null, true);
		public void BroadcastMessage(string methodName, object value) => Message(methodName, true, value, true);

		void Message(string methodName, bool hasArg, object arg, bool broadcast) {
			if (!Deliver(methodName, hasArg, arg, broadcast))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		bool Deliver(string methodName, bool hasArg, object arg, bool broadcast) {
			bool received = false;
			foreach (Component c in m_Components.ToArray()) {
				MethodInfo pick = null;
				object[] args = null;
				foreach (MethodInfo m in Engine.Methods(c.GetType(), methodName)) {
					ParameterInfo[] p = m.GetParameters();
					if (hasArg && p.Length == 1 && (arg == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(arg))) { pick = m; args = new[] { arg }; break; }
					if (p.Length == 0 && (pick == null || !hasArg)) { pick = m; args = null; if (!hasArg) break; }
					if (!hasArg && p.Length == 1 && p[0].HasDefaultValue && pick == null) { pick = m; args = new[] { p[0].DefaultValue }; }
				}
				if (pick == null) continue;
				received = true;
				Engine.Call(pick, c, args);
			}
			if (broadcast)
				foreach (Transform child in transform.m_Children.ToArray())
					if (child.gameObject.m_bActive) received |= child.gameObject.Deliver(methodName, hasArg, arg, true);
			return received;
		}
	}

	public class Component : Object {
		internal GameObject m_GameObject;
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;
		public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
		public Renderer renderer => m_GameObject.renderer;
		public Animation animation => m_GameObject.animation;
		public Collider collider => m_GameObject.collider;
		public AudioSource audio => m_GameObject.audio;
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public Component GetComponent(string type) => m_GameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => m_GameObject.GetComponent<T>();
		public Component GetComponentInChildren(Type type) => m_GameObject.GetComponentInChildren(type);
		public Component[] GetComponentsInChildren(Type type) => m_GameObject.GetComponentsInChildren(type);
		public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
		public void BroadcastMessage(string methodName) => m_GameObject.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, object value) => m_GameObject.BroadcastMessage(methodName, value);
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field here: changing it calls no OnEnable or OnDisable, as Unity does for
		/// scripts.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool m_bAwoken, m_bStarted;
		internal override Object Clone() {
			MonoBehaviour m = (MonoBehaviour)base.Clone();
			m.m_bAwoken = m.m_bStarted = false;
			return m;
		}
	}

	public class Transform : Component, IEnumerable {
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_vLocalPosition, m_vLocalScale = Vector3.one;
		internal Quaternion m_LocalRotation = Quaternion.identity;

		public Transform parent {
			get => m_Parent;
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				m_Parent?.m_Children.Remove(this);
				m_Parent = value;
				value?.m_Children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				m_vLocalScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		static float Div(float a, float b) => b == 0f ? a : a / b;

		public Vector3 localPosition { get => m_vLocalPosition; set => m_vLocalPosition = value; }
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localScale { get => m_vLocalScale; set => m_vLocalScale = value; }
		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
		/// <summary>
		/// Private here, while Unity's Transform exposes lossyScale as a public read-only property.
		/// </summary>
		Vector3 lossyScale => m_Parent == null ? m_vLocalScale : Vector3.Scale(m_Parent.lossyScale, m_vLocalScale);

		public Vector3 position {
			get => m_Parent == null ? m_vLocalPosition : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, m_vLocalPosition);
			set {
				if (m_Parent == null) { m_vLocalPosition = value; return; }
				Vector3 v = Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), s = m_Parent.lossyScale;
				m_vLocalPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
			}
		}
		public Quaternion rotation {
			get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self) {
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.Self ? rotation * translation : translation;
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

		// direct children by name, "a/b" walks down; on a placeholder a missing child is made
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = t.m_Children.FirstOrDefault(c => c.name == part);
				if (next == null && t.gameObject.m_bPlaceholder) {
					GameObject go = new GameObject(part, t.gameObject.m_bAsset);
					go.AddComponent(typeof(Transform));
					Engine.MarkPlaceholder(go);
					go.layer = t.gameObject.layer;
					go.transform.m_Parent = t;
					t.m_Children.Add(go.transform);
					next = go.transform;
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);
		public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
	}
}
