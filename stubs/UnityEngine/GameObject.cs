// Stand-in for UnityEngine.GameObject: a named node holding components (the first is its Transform), with an active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType
	{
		Sphere,
		Capsule,
		Cylinder,
		Cube,
		Plane,
		Quad
	}

	public sealed class GameObject : Object
	{
		// Engine bookkeeping.
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefab;
		internal bool keepOnLoad;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Transform())
		{
		}

		internal GameObject(string name, Transform transform)
		{
			this.name = name;
			Runtime.RegisterObject(this);
			Runtime.Attach(this, transform);
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			// Only a Renderer is added here. Unity's CreatePrimitive also adds a MeshFilter and a
			// collider for the shape (a BoxCollider for a Cube), so a primitive made here has no
			// collider for Engine.Press to hit.
			go.AddComponent<Renderer>();
			return go;
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				GameObject go = this;
				while (true)
				{
					if (go.destroyed || !go.active)
					{
						return false;
					}
					Transform p = go.transform.parentTransform;
					if ((object)p == null)
					{
						return true;
					}
					go = p.go;
				}
			}
		}

		public void SetActive(bool value)
		{
			Runtime.SetActive(this, value);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Runtime.AddComponent(this, componentType);
		}

		public T GetComponent<T>()
		{
			for (int i = 0; i < components.Count; i++)
			{
				if (components[i] is T found && !components[i].destroyed)
				{
					return found;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			for (int i = 0; i < components.Count; i++)
			{
				if (type.IsInstanceOfType(components[i]) && !components[i].destroyed)
				{
					return components[i];
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			for (int i = 0; i < components.Count; i++)
			{
				Type t = components[i].GetType();
				if ((t.Name == type || t.FullName == type) && !components[i].destroyed)
				{
					return components[i];
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			for (int i = 0; i < components.Count; i++)
			{
				if (components[i] is T c && !components[i].destroyed)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		// Depth first, this object first; only active objects.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (go.destroyed || (!includeInactive && !go.activeInHierarchy))
			{
				return;
			}
			for (int i = 0; i < go.components.Count; i++)
			{
				if (go.components[i] is T c && !go.components[i].destroyed)
				{
					found.Add(c);
				}
			}
			List<Transform> children = go.transform.children;
			for (int i = 0; i < children.Count; i++)
			{
				Collect(children[i].go, includeInactive, found);
			}
		}
	}
}
