// Stand-in for UnityEngine.Transform and RectTransform: parent/children and local values; world = parent world + parent world scale x local (rotation ignored for positions).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		// Engine bookkeeping: the local values and the hierarchy.
		internal Vector3 localPos = Vector3.zero;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 position
		{
			get
			{
				if ((object)parentTransform == null)
				{
					return localPos;
				}
				Vector3 pp = parentTransform.position;
				Vector3 ps = parentTransform.lossyScale;
				return new Vector3(pp.x + ps.x * localPos.x, pp.y + ps.y * localPos.y, pp.z + ps.z * localPos.z);
			}
			set
			{
				if ((object)parentTransform == null)
				{
					localPos = value;
					return;
				}
				Vector3 pp = parentTransform.position;
				Vector3 ps = parentTransform.lossyScale;
				localPos = new Vector3(Unscale(value.x - pp.x, ps.x, localPos.x), Unscale(value.y - pp.y, ps.y, localPos.y),
					Unscale(value.z - pp.z, ps.z, localPos.z));
			}
		}

		// Divides by a parent's scale; keeps the old local value when that scale is 0.
		static float Unscale(float value, float scale, float old)
		{
			return scale == 0f ? old : value / scale;
		}

		public Vector3 lossyScale
		{
			get
			{
				if ((object)parentTransform == null)
				{
					return localScl;
				}
				Vector3 ps = parentTransform.lossyScale;
				return new Vector3(ps.x * localScl.x, ps.y * localScl.y, ps.z * localScl.z);
			}
		}

		public Quaternion rotation
		{
			get { return (object)parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		// Setting it keeps the world position, rotation and scale (as Unity does).
		public Transform parent
		{
			get { return Alive(parentTransform) ? parentTransform : null; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		// worldPositionStays false keeps the local values instead.
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (!Alive(parent))
			{
				parent = null;
			}
			if (ReferenceEquals(parent, parentTransform))
			{
				return;
			}
			for (Transform t = parent; (object)t != null; t = t.parentTransform)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("SetParent: " + name + " cannot become a child of its own child");
					return;
				}
			}
			bool wasActive = go.activeInHierarchy;
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			if ((object)parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = parent;
			if ((object)parent != null)
			{
				parent.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				if ((object)parent != null)
				{
					Vector3 ps = parent.lossyScale;
					localScl = new Vector3(Unscale(worldScale.x, ps.x, localScl.x), Unscale(worldScale.y, ps.y, localScl.y),
						Unscale(worldScale.z, ps.z, localScl.z));
				}
				else
				{
					localScl = worldScale;
				}
			}
			Runtime.Reparented(this, wasActive);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws ArgumentOutOfRangeException from the list here, unlike
			// Unity, which throws a UnityException for a child out of bounds.
			return children[index];
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.parentTransform != null)
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		// In the object's own axes (its rotation applies, its scale does not), as Unity's Space.Self.
		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		// Around the object's own axes.
		public void Rotate(Vector3 eulers)
		{
			localRot = localRot * Quaternion.Euler(eulers);
		}
	}

	public sealed class RectTransform : Transform
	{
		// Maps to localPosition x and y.
		public Vector2 anchoredPosition
		{
			// Unity measures anchoredPosition from the anchors rather than from the parent's
			// origin, so there the two differ unless the anchors sit at the parent's pivot.
			get { return new Vector2(localPos.x, localPos.y); }
			set { localPos = new Vector3(value.x, value.y, localPos.z); }
		}
	}
}
