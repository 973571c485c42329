// Stand-in for the Unity engine (not Unity itself): objects, components, the transform hierarchy,
// Instantiate and Destroy, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return a ? (object)a == (object)b : !b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

		// Deep copy of the object's tree; the root is placed at the given pose and named "<name>(Clone)".
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is MonoBehaviour)
					CopyFields(pair.Key, pair.Value, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			var added = new List<MonoBehaviour>();
			foreach (var pair in map)
				if (pair.Value is MonoBehaviour mb)
					added.Add(mb);
			Engine.behaviours.AddRange(added);
			if (Engine.started)
				foreach (var mb in added)
					if (mb.gameObject.activeInHierarchy)
						mb.Wake();
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, active = src.active };
			Transform t = go.transform, st = src.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[src] = go;
			map[st] = t;
			foreach (var c in src.components)
			{
				if (c is Transform)
					continue;
				Component copy = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.Copy();
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in st.children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(t, false);
			}
			return go;
		}

		// Public and [SerializeField] fields are copied, references into the tree pointing at the copies.
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			for (Type type = src.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					f.SetValue(dst, MapValue(f.GetValue(src), map));
				}
			}
		}

		static object MapValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o && map.TryGetValue(o, out Object m))
				return m;
			if (v is IList list && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (var item in list)
					copy.Add(MapValue(item, map));
				return copy;
			}
			// Only generic lists are rebuilt here; arrays and plain class instances come back as
			// the same reference, so clone and original share them, whereas Unity's instantiation
			// gives the clone its own copy of serialized arrays and serializable class fields.
			return v;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

		internal void Attach(Component c)
		{
			c.gameObject = this;
			// The component's name is copied once here, unlike Unity, where a component's name
			// always reads its GameObject's current name; renaming the object afterwards, as
			// Instantiate does with "(Clone)", leaves its components under the old name.
			c.name = name;
			components.Add(c);
			if (c is Collider col)
				Engine.colliders.Add(col);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (c is MonoBehaviour mb)
			{
				Engine.behaviours.Add(mb);
				if (Engine.started && activeInHierarchy)
					mb.Wake();
			}
			return c;
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			var before = new List<(MonoBehaviour, bool)>();
			Collect(transform, before);
			active = value;
			if (!Engine.started)
				return;
			foreach (var (mb, was) in before)
			{
				bool now = mb.gameObject.activeInHierarchy;
				if (!was && now)
					mb.Wake();
				else if (was && !now && mb.awoken && mb.enabled)
					Engine.Call(mb, "OnDisable");
			}
		}

		static void Collect(Transform t, List<(MonoBehaviour, bool)> into)
		{
			foreach (var c in t.gameObject.components)
				if (c is MonoBehaviour mb)
					into.Add((mb, mb.gameObject.activeInHierarchy));
			foreach (var child in t.children)
				Collect(child, into);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, startCalled;

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.Call(this, "Awake");
			}
			if (enabled && gameObject.activeInHierarchy)
				Engine.Call(this, "OnEnable");
		}

		// Runs at once up to the first yield; the engine resumes it every frame after Update.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine, frame = Engine.frameCount };
			if (routine.MoveNext())
				Engine.coroutines.Add(co);
			return co;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentT;
		internal List<Transform> children = new List<Transform>();

		// Setting the parent keeps the world pose, as in the engine.
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentT is not null)
				parentT.children.Remove(this);
			parentT = p;
			if (p is not null)
				p.children.Add(this);
			if (!worldPositionStays)
				return;
			position = pos;
			rotation = rot;
			Vector3 ps = p is null ? Vector3.one : p.lossyScale;
			localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 lossyScale { get { return parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentT is null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT is null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		// "a/b/c" through the children, active or not.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part);
				if (t is null)
					return null;
			}
			return t;
		}
	}
}
