// Stand-in for Unity's player internals: object registry, script messages, Invoke, coroutines, triggers, pointer, destroys, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal const double Epsilon = 1e-6;

		// Every registered object and component, in creation order (destroyed ones are dropped at the end of a frame).
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();

		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static string sceneName = "";
		internal static string pendingScene;
		internal static bool loading;
		internal static int frame;
		internal static double now;

		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<TimedDestroy> timedDestroys = new List<TimedDestroy>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Routine> routines = new List<Routine>();
		static HashSet<long> contacts = new HashSet<long>();
		static long invokeSeq;

		static bool fingerDown;
		static Vector3 finger;
		static GameObject pressed;
		static GameObject lastOver;

		sealed class TimedDestroy
		{
			public Object target;
			public double due;
		}

		sealed class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public MethodInfo method;
			public double due;
			public double rate;
			public long seq;
			public bool over;
		}

		enum Wait
		{
			NextFrame,
			Seconds,
			EndOfFrame,
			Routine
		}

		sealed class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public Wait wait;
			public double due;
			public Coroutine awaited;
			public int lastFrame;
			public Coroutine handle;
		}

		// ---------------------------------------------------------------- messages

		sealed class Messages
		{
			public MethodInfo Awake;
			public MethodInfo Start;
			public MethodInfo Update;
			public MethodInfo OnEnable;
			public MethodInfo OnDisable;
			public MethodInfo OnDestroy;
			public MethodInfo OnTriggerEnter;
			public MethodInfo OnMouseDown;
			public MethodInfo OnMouseOver;
			public MethodInfo OnMouseUp;
		}

		static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> invokeCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		static Messages MessagesOf(MonoBehaviour s)
		{
			Type type = s.GetType();
			Messages m;
			if (!messageCache.TryGetValue(type, out m))
			{
				m = new Messages
				{
					Awake = FindMethod(type, "Awake", null),
					Start = FindMethod(type, "Start", null),
					Update = FindMethod(type, "Update", null),
					OnEnable = FindMethod(type, "OnEnable", null),
					OnDisable = FindMethod(type, "OnDisable", null),
					OnDestroy = FindMethod(type, "OnDestroy", null),
					OnTriggerEnter = FindMethod(type, "OnTriggerEnter", typeof(Collider)),
					OnMouseDown = FindMethod(type, "OnMouseDown", null),
					OnMouseOver = FindMethod(type, "OnMouseOver", null),
					OnMouseUp = FindMethod(type, "OnMouseUp", null)
				};
				messageCache[type] = m;
			}
			return m;
		}

		// An instance method of that name declared in the class or a base class below MonoBehaviour, any access level,
		// with no parameter (or one parameter of the given type).
		static MethodInfo FindMethod(Type type, string name, Type parameter)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition)
					{
						continue;
					}
					ParameterInfo[] ps = mi.GetParameters();
					if (parameter == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType == parameter)
					{
						return mi;
					}
				}
			}
			return null;
		}

		static MethodInfo InvokeTarget(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!invokeCache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo>();
				invokeCache[type] = byName;
			}
			MethodInfo mi;
			if (!byName.TryGetValue(name, out mi))
			{
				mi = FindMethod(type, name, null);
				byName[name] = mi;
			}
			return mi;
		}

		// Every call into game code goes through here: an exception is logged and the frame goes on.
		static void Call(MonoBehaviour s, MethodInfo method, object[] args)
		{
			if (method == null)
			{
				return;
			}
			object result;
			try
			{
				result = method.Invoke(s, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
			{
				StartCoroutine(s, routine);
			}
		}

		static void Wake(MonoBehaviour s)
		{
			s.awoken = true;
			Call(s, MessagesOf(s).Awake, null);
		}

		// Awake (once) then OnEnable (if enabled) on each script of the list that sits on an active object.
		internal static void WakeAll(List<MonoBehaviour> list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				MonoBehaviour s = list[i];
				if (s.destroyed || s.awoken || s.go.prefab || !s.go.activeInHierarchy)
				{
					continue;
				}
				Wake(s);
				if (s.isEnabled && !s.destroyed && s.go.activeInHierarchy)
				{
					Call(s, MessagesOf(s).OnEnable, null);
				}
			}
		}

		// ---------------------------------------------------------------- objects and components

		internal static void RegisterObject(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			components.Add(c);
			MonoBehaviour s = c as MonoBehaviour;
			if (s != null)
			{
				scripts.Add(s);
			}
			Collider col = c as Collider;
			if (col != null)
			{
				colliders.Add(col);
			}
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				throw new ArgumentException("AddComponent: " + type + " is not a component type");
			}
			if (go.destroyed)
			{
				return null;
			}
			if (type == typeof(Transform))
			{
				return go.transform;
			}
			if (type == typeof(RectTransform))
			{
				return go.transform as RectTransform ?? ReplaceTransform(go);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			MonoBehaviour s = c as MonoBehaviour;
			if (s != null && !loading && !go.prefab && go.activeInHierarchy)
			{
				Wake(s);
				if (s.isEnabled && !s.destroyed && go.activeInHierarchy)
				{
					Call(s, MessagesOf(s).OnEnable, null);
				}
			}
			return c;
		}

		// The object's Transform becomes a RectTransform with the same parent, children and local values.
		static RectTransform ReplaceTransform(GameObject go)
		{
			Transform old = go.transform;
			RectTransform rt = new RectTransform();
			rt.go = go;
			rt.localPos = old.localPos;
			rt.localRot = old.localRot;
			rt.localScl = old.localScl;
			rt.parentTransform = old.parentTransform;
			if ((object)old.parentTransform != null)
			{
				List<Transform> siblings = old.parentTransform.children;
				siblings[siblings.IndexOf(old)] = rt;
			}
			foreach (Transform child in old.children)
			{
				child.parentTransform = rt;
				rt.children.Add(child);
			}
			old.children.Clear();
			old.parentTransform = null;
			old.destroyed = true;
			go.components[0] = rt;
			components.Add(rt);
			return rt;
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.destroyed || go.active == value)
			{
				return;
			}
			bool was = go.activeInHierarchy;
			go.active = value;
			if (loading || go.prefab)
			{
				return;
			}
			bool isNow = go.activeInHierarchy;
			if (was && !isNow)
			{
				Deactivated(go);
			}
			else if (!was && isNow)
			{
				Activated(go);
			}
		}

		// Called after a Transform changed parent.
		internal static void Reparented(Transform t, bool wasActive)
		{
			GameObject go = t.go;
			if ((object)t.parentTransform != null && t.parentTransform.go.prefab && !go.prefab)
			{
				SetPrefab(go);
			}
			if (loading || go.prefab)
			{
				return;
			}
			bool isNow = go.activeInHierarchy;
			if (wasActive && !isNow)
			{
				Deactivated(go);
			}
			else if (!wasActive && isNow)
			{
				Activated(go);
			}
		}

		// OnDisable on the enabled scripts of go and its active children; their coroutines stop.
		static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour s = c as MonoBehaviour;
				if (s == null || s.destroyed)
				{
					continue;
				}
				if (s.awoken && s.isEnabled)
				{
					Call(s, MessagesOf(s).OnDisable, null);
				}
				StopCoroutines(s);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.go.active && !child.go.destroyed)
				{
					Deactivated(child.go);
				}
			}
		}

		// Awake (first activation) then OnEnable on the scripts of go and its active children.
		static void Activated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour s = c as MonoBehaviour;
				if (s == null || s.destroyed)
				{
					continue;
				}
				if (!go.activeInHierarchy)
				{
					return;
				}
				if (!s.awoken)
				{
					Wake(s);
				}
				if (s.isEnabled && !s.destroyed && go.activeInHierarchy)
				{
					Call(s, MessagesOf(s).OnEnable, null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.go.active && !child.go.destroyed)
				{
					Activated(child.go);
				}
			}
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.isEnabled == value)
			{
				return;
			}
			b.isEnabled = value;
			MonoBehaviour s = b as MonoBehaviour;
			if (s == null || loading || s.destroyed || !s.awoken || (object)s.go == null || s.go.prefab || !s.go.activeInHierarchy)
			{
				return;
			}
			Call(s, value ? MessagesOf(s).OnEnable : MessagesOf(s).OnDisable, null);
		}

		internal static void MarkPrefab(GameObject go)
		{
			SetPrefab(go);
		}

		static void SetPrefab(GameObject go)
		{
			go.prefab = true;
			foreach (Transform child in go.transform.children)
			{
				SetPrefab(child.go);
			}
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component)
			{
				go = ((Component)target).go;
			}
			if (!Object.Alive(go))
			{
				return;
			}
			// Marks the root of the target's hierarchy, so a child target keeps its whole tree.
			// Unity applies DontDestroyOnLoad only to root objects, or components on them, and
			// warns for any other.
			go.transform.root.go.keepOnLoad = true;
		}

		internal static List<Object> FindObjects(Type type, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in objects)
				{
					if (!go.destroyed && !go.prefab && go.activeInHierarchy)
					{
						found.Add(go);
						if (firstOnly)
						{
							break;
						}
					}
				}
				return found;
			}
			for (int i = 0; i < components.Count; i++)
			{
				Component c = components[i];
				if (!c.destroyed && type.IsInstanceOfType(c) && !c.go.prefab && c.go.activeInHierarchy)
				{
					found.Add(c);
					if (firstOnly)
					{
						break;
					}
				}
			}
			return found;
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			List<GameObject> live = new List<GameObject>();
			foreach (GameObject go in objects)
			{
				if (!go.destroyed && !go.prefab)
				{
					live.Add(go);
				}
			}
			return live;
		}

		// ---------------------------------------------------------------- destroy

		internal static void Destroy(Object obj, float t)
		{
			if (!Object.Alive(obj))
			{
				return;
			}
			if (t > 0f)
			{
				timedDestroys.Add(new TimedDestroy { target = obj, due = now + t });
			}
			else
			{
				destroyQueue.Add(obj);
			}
		}

		static void ProcessDestroys()
		{
			for (int i = 0; i < timedDestroys.Count; i++)
			{
				if (timedDestroys[i].due <= now + Epsilon)
				{
					destroyQueue.Add(timedDestroys[i].target);
					timedDestroys.RemoveAt(i);
					i--;
				}
			}
			FlushDestroyQueue();
		}

		static void FlushDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch)
				{
					DestroyNow(o);
				}
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
			{
				return;
			}
			GameObject go = o as GameObject;
			if ((object)go != null)
			{
				DestroyHierarchy(go);
				return;
			}
			if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted: destroy the GameObject instead (" + o.name + ")");
				return;
			}
			Component c = o as Component;
			if (c != null)
			{
				DestroyComponent(c);
				return;
			}
			o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour s = c as MonoBehaviour;
			if (s != null && s.awoken && !c.go.prefab)
			{
				if (s.isEnabled && c.go.activeInHierarchy)
				{
					Call(s, MessagesOf(s).OnDisable, null);
				}
				if (!s.destroyed)
				{
					Call(s, MessagesOf(s).OnDestroy, null);
				}
			}
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		// OnDisable then OnDestroy on the scripts of the hierarchy, then every object of it is gone.
		static void DestroyHierarchy(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			List<bool> wasActive = new List<bool>();
			Gather(root, root.activeInHierarchy, all, wasActive);
			Transform t = root.transform;
			if ((object)t.parentTransform != null)
			{
				t.parentTransform.children.Remove(t);
				t.parentTransform = null;
			}
			for (int i = 0; i < all.Count; i++)
			{
				if (!wasActive[i] || all[i].prefab)
				{
					continue;
				}
				foreach (Component c in all[i].components.ToArray())
				{
					MonoBehaviour s = c as MonoBehaviour;
					if (s != null && !s.destroyed && s.awoken && s.isEnabled)
					{
						Call(s, MessagesOf(s).OnDisable, null);
					}
				}
			}
			for (int i = 0; i < all.Count; i++)
			{
				if (all[i].prefab)
				{
					continue;
				}
				foreach (Component c in all[i].components.ToArray())
				{
					MonoBehaviour s = c as MonoBehaviour;
					if (s != null && !s.destroyed && s.awoken)
					{
						Call(s, MessagesOf(s).OnDestroy, null);
					}
				}
			}
			foreach (GameObject go in all)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
		}

		static void Gather(GameObject go, bool active, List<GameObject> all, List<bool> wasActive)
		{
			all.Add(go);
			wasActive.Add(active);
			foreach (Transform child in go.transform.children)
			{
				Gather(child.go, active && child.go.active, all, wasActive);
			}
		}

		// Drops destroyed entries from the registries.
		static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
			scripts.RemoveAll(s => s.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			invokes.RemoveAll(i => i.over || i.owner.destroyed);
			routines.RemoveAll(r => r.handle.done || r.owner.destroyed);
			if ((object)pressed != null && pressed.destroyed)
			{
				pressed = null;
			}
			if ((object)lastOver != null && lastOver.destroyed)
			{
				lastOver = null;
			}
		}

		// ---------------------------------------------------------------- Invoke

		internal static void AddInvoke(MonoBehaviour s, string name, float time, float rate)
		{
			MethodInfo method = name == null ? null : InvokeTarget(s.GetType(), name);
			if (method == null)
			{
				Debug.LogError("Trying to Invoke method: " + s.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			invokes.Add(new Invocation
			{
				owner = s,
				name = name,
				method = method,
				due = now + Math.Max(0f, time),
				rate = rate,
				seq = ++invokeSeq
			});
		}

		internal static void CancelInvoke(MonoBehaviour s, string name)
		{
			foreach (Invocation inv in invokes)
			{
				if (ReferenceEquals(inv.owner, s) && (name == null || inv.name == name))
				{
					inv.over = true;
				}
			}
		}

		internal static bool IsInvoking(MonoBehaviour s, string name)
		{
			foreach (Invocation inv in invokes)
			{
				if (!inv.over && ReferenceEquals(inv.owner, s) && inv.name == name)
				{
					return true;
				}
			}
			return false;
		}

		static void InvokePhase()
		{
			List<Invocation> due = new List<Invocation>();
			foreach (Invocation inv in invokes)
			{
				if (!inv.over && !inv.owner.destroyed && inv.due <= now + Epsilon)
				{
					due.Add(inv);
				}
			}
			due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
			foreach (Invocation inv in due)
			{
				if (inv.over || inv.owner.destroyed)
				{
					continue;
				}
				if (inv.rate > 0)
				{
					inv.due += inv.rate;
				}
				else
				{
					inv.over = true;
				}
				Call(inv.owner, inv.method, null);
			}
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour s, IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			if (s.destroyed || (object)s.go == null || !s.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + s.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine { owner = s, handle = new Coroutine() };
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour s)
		{
			foreach (Routine r in routines)
			{
				if (ReferenceEquals(r.owner, s))
				{
					r.handle.done = true;
				}
			}
		}

		// Runs the routine to its next yield; a nested IEnumerator runs as a sub-routine at once.
		static void Step(Routine r)
		{
			r.lastFrame = frame;
			while (!r.handle.done)
			{
				if (r.owner.destroyed || r.stack.Count == 0)
				{
					r.handle.done = true;
					return;
				}
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					r.handle.done = true;
					return;
				}
				if (r.handle.done)
				{
					return;
				}
				if (!more)
				{
					r.stack.Pop();
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					r.stack.Push(nested);
					continue;
				}
				WaitForSeconds seconds = y as WaitForSeconds;
				if (seconds != null)
				{
					r.wait = Wait.Seconds;
					r.due = now + seconds.seconds;
					return;
				}
				if (y is WaitForEndOfFrame)
				{
					r.wait = Wait.EndOfFrame;
					return;
				}
				Coroutine other = y as Coroutine;
				if (other != null)
				{
					if (other.done)
					{
						continue;
					}
					r.wait = Wait.Routine;
					r.awaited = other;
					return;
				}
				r.wait = Wait.NextFrame;
				return;
			}
		}

		static void CoroutinePhase()
		{
			int count = routines.Count;
			for (int i = 0; i < count; i++)
			{
				Routine r = routines[i];
				if (r.handle.done || r.lastFrame == frame)
				{
					continue;
				}
				switch (r.wait)
				{
					case Wait.NextFrame:
						Step(r);
						break;
					case Wait.Seconds:
						if (r.due <= now + Epsilon)
						{
							Step(r);
						}
						break;
					case Wait.Routine:
						if (r.awaited.done)
						{
							Step(r);
						}
						break;
				}
			}
			List<Routine> endOfFrame = new List<Routine>();
			foreach (Routine r in routines)
			{
				if (!r.handle.done && r.wait == Wait.EndOfFrame)
				{
					endOfFrame.Add(r);
				}
			}
			foreach (Routine r in endOfFrame)
			{
				if (!r.handle.done)
				{
					Step(r);
				}
			}
		}

		// ---------------------------------------------------------------- triggers and pointer

		struct Box
		{
			public Collider collider;
			public float minX;
			public float maxX;
			public float minY;
			public float maxY;
			public float z;
		}

		static bool Touchable(Collider c)
		{
			return !c.destroyed && c.isEnabled && !c.go.prefab && c.go.activeInHierarchy;
		}

		static Box BoxOf(Collider c)
		{
			Transform t = c.go.transform;
			Vector3 p = t.position;
			Vector3 s = t.lossyScale;
			Vector3 center = Vector3.zero;
			Vector3 size = Vector3.zero;
			BoxCollider box = c as BoxCollider;
			if (box != null)
			{
				center = box.center;
				size = box.size;
			}
			float cx = p.x + center.x * s.x;
			float cy = p.y + center.y * s.y;
			float hx = Math.Abs(size.x * s.x) / 2f;
			float hy = Math.Abs(size.y * s.y) / 2f;
			return new Box
			{
				collider = c,
				minX = cx - hx,
				maxX = cx + hx,
				minY = cy - hy,
				maxY = cy + hy,
				z = p.z + center.z * s.z
			};
		}

		static List<Box> Boxes()
		{
			List<Box> boxes = new List<Box>();
			for (int i = 0; i < colliders.Count; i++)
			{
				if (Touchable(colliders[i]))
				{
					boxes.Add(BoxOf(colliders[i]));
				}
			}
			return boxes;
		}

		static long PairKey(Collider a, Collider b)
		{
			int x = Math.Min(a.instanceId, b.instanceId);
			int y = Math.Max(a.instanceId, b.instanceId);
			return ((long)x << 32) | (uint)y;
		}

		// Pairs that overlap in x and y now and did not at the last check get OnTriggerEnter on both sides.
		static void TriggerPhase()
		{
			// Overlap is tested on x and y only, and no isTrigger flag or Rigidbody is required.
			// Any collider other than a BoxCollider counts as a point at its position. Unity tests
			// in 3D with each collider's real shape, and sends OnTriggerEnter only when one side
			// is a trigger and one has a Rigidbody. No OnTriggerStay or OnTriggerExit is sent
			// here.
			List<Box> boxes = Boxes();
			boxes.Sort((a, b) => a.minX != b.minX ? a.minX.CompareTo(b.minX) : a.collider.instanceId.CompareTo(b.collider.instanceId));
			HashSet<long> current = new HashSet<long>();
			List<Collider> enters = new List<Collider>();
			for (int i = 0; i < boxes.Count; i++)
			{
				Box a = boxes[i];
				for (int j = i + 1; j < boxes.Count && boxes[j].minX < a.maxX; j++)
				{
					Box b = boxes[j];
					if (b.minY < a.maxY && a.minY < b.maxY && !ReferenceEquals(a.collider.go, b.collider.go))
					{
						long key = PairKey(a.collider, b.collider);
						current.Add(key);
						if (!contacts.Contains(key))
						{
							enters.Add(a.collider);
							enters.Add(b.collider);
						}
					}
				}
			}
			contacts = current;
			for (int i = 0; i < enters.Count; i += 2)
			{
				Collider a = enters[i];
				Collider b = enters[i + 1];
				if (!Touchable(a) || !Touchable(b))
				{
					continue;
				}
				SendTrigger(a.go, b);
				SendTrigger(b.go, a);
			}
		}

		static void SendTrigger(GameObject go, Collider other)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour s = c as MonoBehaviour;
				if (s != null && !s.destroyed && s.awoken)
				{
					MethodInfo m = MessagesOf(s).OnTriggerEnter;
					if (m != null)
					{
						Call(s, m, new object[] { other });
					}
				}
			}
		}

		// The nearest (lowest world z) collider whose box holds the point.
		static Collider ColliderAt(Vector3 p)
		{
			Collider best = null;
			float bestZ = 0f;
			for (int i = 0; i < colliders.Count; i++)
			{
				Collider c = colliders[i];
				if (!Touchable(c))
				{
					continue;
				}
				Box b = BoxOf(c);
				if (p.x >= b.minX && p.x <= b.maxX && p.y >= b.minY && p.y <= b.maxY && ((object)best == null || b.z < bestZ))
				{
					best = c;
					bestZ = b.z;
				}
			}
			return best;
		}

		static void SendMouse(GameObject go, int which)
		{
			if (!Object.Alive(go))
			{
				return;
			}
			// Only OnMouseDown, OnMouseOver and OnMouseUp reach scripts, and OnMouseOver fires
			// only while a finger is down. Unity also sends OnMouseEnter, OnMouseExit, OnMouseDrag
			// and OnMouseUpAsButton, and calls OnMouseOver whenever the pointer hovers, pressed or
			// not.
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour s = c as MonoBehaviour;
				if (s == null || s.destroyed || !s.awoken || !s.isEnabled)
				{
					continue;
				}
				Messages m = MessagesOf(s);
				Call(s, which == 0 ? m.OnMouseDown : which == 1 ? m.OnMouseOver : m.OnMouseUp, null);
			}
		}

		internal static void Press(Vector3 p)
		{
			fingerDown = true;
			finger = p;
			Collider c = ColliderAt(p);
			pressed = (object)c == null ? null : c.go;
			lastOver = null;
			SendMouse(pressed, 0);
		}

		internal static void Drag(Vector3 p)
		{
			finger = p;
			if (!fingerDown)
			{
				return;
			}
			Collider c = ColliderAt(p);
			if ((object)c != null && !ReferenceEquals(c.go, lastOver))
			{
				lastOver = c.go;
				SendMouse(c.go, 1);
			}
		}

		internal static void Release()
		{
			fingerDown = false;
			GameObject go = pressed;
			pressed = null;
			lastOver = null;
			SendMouse(go, 2);
		}

		static void PointerPhase()
		{
			if (!fingerDown)
			{
				return;
			}
			Collider c = ColliderAt(finger);
			if ((object)c != null)
			{
				lastOver = c.go;
				SendMouse(c.go, 1);
			}
		}

		// ---------------------------------------------------------------- frames and scenes

		internal static void Frame()
		{
			// The clock advances by a fixed Engine.FrameTime each frame instead of by measured
			// time. Only Start and Update are called from scripts: unlike Unity, no FixedUpdate or
			// LateUpdate is looked up or run.
			frame++;
			now = frame * (double)Engine.FrameTime;
			Time.currentTime = (float)now;
			Time.frameDelta = Engine.FrameTime;

			int count = scripts.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour s = scripts[i];
				if (!s.destroyed && s.awoken && !s.started && s.isEnabled && !s.go.prefab && s.go.activeInHierarchy)
				{
					s.started = true;
					Call(s, MessagesOf(s).Start, null);
				}
			}
			count = scripts.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour s = scripts[i];
				if (s.destroyed || !s.started || !s.isEnabled || s.go.prefab)
				{
					continue;
				}
				MethodInfo update = MessagesOf(s).Update;
				if (update != null && s.go.activeInHierarchy)
				{
					Call(s, update, null);
				}
			}
			try
			{
				DG.Tweening.DOTween.Step(Engine.FrameTime);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			InvokePhase();
			CoroutinePhase();
			TriggerPhase();
			PointerPhase();
			ProcessDestroys();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				Load(name);
			}
			Compact();
		}

		// Every object not kept by DontDestroyOnLoad goes (prefabs too), then the scene's builder runs.
		static void Load(string name)
		{
			// Unlike Unity, where prefab assets outlive a scene load, root objects marked as
			// prefabs are destroyed here like scene objects unless kept on load.
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && (object)go.transform.parentTransform == null && !go.keepOnLoad)
				{
					DestroyHierarchy(go);
				}
			}
			FlushDestroyQueue();
			Compact();
			Action build;
			if (!builders.TryGetValue(name, out build))
			{
				Debug.Log("Scene '" + name + "' is not built: loading an empty scene");
				build = null;
			}
			Build(name, build);
		}

		// While the builder runs no Awake/OnEnable is called; then they run on every active script, and sceneLoaded fires.
		internal static void Build(string name, Action build)
		{
			sceneName = name;
			loading = true;
			try
			{
				if (build != null)
				{
					build();
				}
			}
			finally
			{
				loading = false;
			}
			WakeAll(new List<MonoBehaviour>(scripts));
			SceneManager.RaiseLoaded(name);
		}

		// A fresh process: every object, invoke, coroutine, contact and event is dropped, the clock goes back to 0.
		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			objects.Clear();
			components.Clear();
			scripts.Clear();
			colliders.Clear();
			destroyQueue.Clear();
			timedDestroys.Clear();
			invokes.Clear();
			foreach (Routine r in routines)
			{
				r.handle.done = true;
			}
			routines.Clear();
			contacts = new HashSet<long>();
			pendingScene = null;
			sceneName = "";
			loading = false;
			frame = 0;
			now = 0;
			Time.currentTime = 0f;
			Time.frameDelta = Engine.FrameTime;
			fingerDown = false;
			pressed = null;
			lastOver = null;
			Screen.screenWidth = 1080;
			Screen.screenHeight = 1920;
			Application.Reset();
			SceneManager.ClearEvents();
			UnityEngine.Analytics.Analytics.events.Clear();
			UnityEngine.Advertisements.Advertisement.shown = 0;
		}
	}
}
