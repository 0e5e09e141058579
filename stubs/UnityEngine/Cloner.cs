// Stand-in for Unity's Instantiate: copies a hierarchy with its components and points references inside it at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation, Transform parent)
		{
			if (!Object.Alive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject;
			if ((object)source == null && original is Component)
			{
				source = ((Component)original).go;
			}
			if ((object)source == null)
			{
				return original.CopyAsset();
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			List<MonoBehaviour> created = new List<MonoBehaviour>();
			GameObject copy = CopyTree(source, null, map, sources, created);
			foreach (Component c in sources)
			{
				CopyFields(c, (Component)map[c], map);
			}
			if (Object.Alive(parent))
			{
				Transform t = copy.transform;
				t.parentTransform = parent;
				parent.children.Add(t);
				if (parent.go.prefab)
				{
					Runtime.MarkPrefab(copy);
				}
			}
			else if (!place && (object)source.transform.parentTransform != null)
			{
				// A copy of a child object starts where the original is in the world.
				copy.transform.localPos = source.transform.position;
				copy.transform.localRot = source.transform.rotation;
			}
			if (place)
			{
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			if (!Runtime.loading)
			{
				Runtime.WakeAll(created);
			}
			return map[original];
		}

		// Objects and component instances, depth first; fields are filled once every copy exists.
		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources, List<MonoBehaviour> created)
		{
			Transform st = src.transform;
			GameObject dst = new GameObject(src.name, st is RectTransform ? new RectTransform() : new Transform());
			dst.active = src.active;
			Transform dt = dst.transform;
			dt.localPos = st.localPos;
			dt.localRot = st.localRot;
			dt.localScl = st.localScl;
			if ((object)parent != null)
			{
				dt.parentTransform = parent;
				parent.children.Add(dt);
			}
			map[src] = dst;
			map[st] = dt;
			for (int i = 1; i < src.components.Count; i++)
			{
				Component sc = src.components[i];
				if (sc.destroyed)
				{
					continue;
				}
				Component dc = (Component)Activator.CreateInstance(sc.GetType(), true);
				Behaviour sb = sc as Behaviour;
				if (sb != null)
				{
					((Behaviour)dc).isEnabled = sb.isEnabled;
				}
				Runtime.Attach(dst, dc);
				map[sc] = dc;
				sources.Add(sc);
				MonoBehaviour s = dc as MonoBehaviour;
				if (s != null)
				{
					created.Add(s);
				}
			}
			foreach (Transform child in st.children.ToArray())
			{
				if (!child.destroyed)
				{
					CopyTree(child.go, dt, map, sources, created);
				}
			}
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in FieldsOf(src.GetType()))
			{
				f.SetValue(dst, CopyValue(f.GetValue(src), map));
			}
		}

		// Stand-in types (this assembly): every instance field. Game scripts: public and [SerializeField] fields.
		// Never the engine's bookkeeping (declared on Component, Behaviour, MonoBehaviour), delegates or [NonSerialized] fields.
		static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] cached;
			if (fieldCache.TryGetValue(type, out cached))
			{
				return cached;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			Assembly stubs = typeof(Object).Assembly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						continue;
					}
					if (t.Assembly == stubs || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly))
					{
						list.Add(f);
					}
				}
			}
			cached = list.ToArray();
			fieldCache[type] = cached;
			return cached;
		}

		// References into the copied hierarchy point at the copies; arrays and lists are copied; a Material is copied.
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
			{
				return null;
			}
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped))
				{
					return mapped;
				}
				if (o is Material && !o.destroyed)
				{
					return o.CopyAsset();
				}
				return o;
			}
			Array array = value as Array;
			if (array != null)
			{
				Type element = array.GetType().GetElementType();
				if (element.IsPrimitive || element.IsEnum || element == typeof(string))
				{
					return array.Clone();
				}
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			// Any other value, such as an instance of a plain [Serializable] class or a
			// Dictionary, is shared by the original and the copy here. Unity's Instantiate gives
			// the clone its own copy of a serializable class's fields, and leaves fields of types
			// Unity does not serialize at the value the new instance starts with.
			return value;
		}
	}
}
