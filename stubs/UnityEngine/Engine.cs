// Stand-in for the Unity engine (not Unity itself): the little player loop that runs the scripts.
// The host (example/ or a test) builds the objects, then calls Frame; keys and mouse drags are
// fed through HoldKey and SendMouse. Not a renderer and no physics beyond trigger contacts.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Collider> colliders = new List<Collider>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static bool started;
		static List<Event> events = new List<Event>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static int frameCount { get; private set; }

		// Exceptions thrown by the scripts: logged and passed over, as the engine does.
		public static List<Exception> errors = new List<Exception>();

		public static void HoldKey(KeyCode key) { held.Add(key); }

		public static void SendMouse(EventType type, Vector2 position) { events.Add(new Event { type = type, mousePosition = position }); }

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !Application.isQuitting; i++)
				Frame();
		}

		public static void Frame()
		{
			if (!started)
			{
				// The scene's objects: every Awake/OnEnable first, then the Start calls below.
				started = true;
				foreach (var mb in behaviours.ToArray())
					if (mb.gameObject.activeInHierarchy)
						mb.Wake();
			}
			frameCount++;
			Time.Advance();
			var list = behaviours.ToArray();
			foreach (var mb in list)
				if (Runs(mb) && mb.awoken && !mb.startCalled)
				{
					mb.startCalled = true;
					Call(mb, "Start");
				}
			foreach (var mb in list)
				if (Runs(mb) && mb.startCalled)
					Call(mb, "Update");
			ResumeCoroutines();
			Contacts();
			events.Add(new Event { type = EventType.Repaint });
			foreach (var e in events.ToArray())
			{
				Event.current = e;
				foreach (var mb in list)
					if (Runs(mb) && mb.startCalled)
						Call(mb, "OnGUI");
			}
			events.Clear();
			held.Clear();
			DestroyQueued();
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void ResumeCoroutines()
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
					coroutines.Remove(co);
				else if (co.frame == frameCount || (co.routine.Current is WWW www && !www.isDone))
					continue;
				else if (!co.routine.MoveNext())
					coroutines.Remove(co);
			}
		}

		// A collider on an object with a Rigidbody that starts to overlap a trigger collider: both
		// sides get OnTriggerEnter. Colliders are boxes round their object's world position.
		static void Contacts()
		{
			var live = colliders.FindAll(c => !c.destroyed && c.gameObject.activeInHierarchy);
			var bounds = new Dictionary<Collider, (Vector3, Vector3)>();
			foreach (var c in live)
				bounds[c] = (c.transform.position, c.HalfSize(c.transform.lossyScale));
			var now = new HashSet<(Collider, Collider)>();
			var entered = new List<(Collider, Collider)>();
			foreach (var a in live)
			{
				if (a.GetComponent<Rigidbody>() is null)
					continue;
				var (pa, ha) = bounds[a];
				foreach (var b in live)
				{
					if (!b.isTrigger || b.gameObject == a.gameObject)
						continue;
					var (pb, hb) = bounds[b];
					if (Math.Abs(pa.x - pb.x) < ha.x + hb.x && Math.Abs(pa.y - pb.y) < ha.y + hb.y && Math.Abs(pa.z - pb.z) < ha.z + hb.z)
					{
						now.Add((a, b));
						if (!touching.Contains((a, b)))
							entered.Add((a, b));
					}
				}
			}
			touching = now;
			foreach (var (a, b) in entered)
			{
				CallAll(a.gameObject, "OnTriggerEnter", b);
				CallAll(b.gameObject, "OnTriggerEnter", a);
			}
		}

		static void CallAll(GameObject go, string method, object arg)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && Runs(mb))
					Call(mb, method, arg);
		}

		static void DestroyQueued()
		{
			if (destroyQueue.Count == 0)
				return;
			var queue = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (var o in queue)
			{
				if (o.destroyed)
					continue;
				GameObject go = o as GameObject;
				if (go is null)
				{
					o.destroyed = true;
					((Component)o).gameObject.components.Remove((Component)o);
					continue;
				}
				if (go.activeInHierarchy)
					foreach (var c in go.GetComponentsInTree())
						if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
							Call(mb, "OnDisable");
				go.transform.SetParent(null, false);
				foreach (var c in go.GetComponentsInTree())
				{
					c.destroyed = true;
					c.gameObject.destroyed = true;
				}
			}
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
		}

		internal static List<Component> GetComponentsInTree(this GameObject go)
		{
			var all = new List<Component>(go.components);
			foreach (var child in go.transform.children)
				all.AddRange(child.gameObject.GetComponentsInTree());
			return all;
		}

		// Lifecycle and message methods are found by name at any visibility.
		internal static void Call(MonoBehaviour mb, string name, params object[] args)
		{
			var key = (mb.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						x => x.Name == name && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			if (m == null)
				return;
			try
			{
				m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				errors.Add(e.InnerException);
				Console.Error.WriteLine(e.InnerException);
			}
		}

		// Forgets every object and all engine state, as a fresh start of the player.
		public static void Reset()
		{
			foreach (var go in objects)
				foreach (var c in go.components)
				{
					c.destroyed = true;
					go.destroyed = true;
				}
			objects.Clear();
			behaviours.Clear();
			colliders.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			touching.Clear();
			events.Clear();
			held.Clear();
			errors.Clear();
			started = false;
			frameCount = 0;
			Time.Reset();
			Application.Reset();
			PlayerPrefs.DeleteAll();
		}
	}
}
