// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour (Invoke, coroutines) and the yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		// Engine bookkeeping: the owner.
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return (object)go == null ? null : go.transform; }
		}

		// A component's name is its GameObject's.
		public override string name
		{
			get { return (object)go == null ? base.name : go.name; }
			set
			{
				if ((object)go != null)
				{
					go.name = value;
				}
			}
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return go.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return go.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return go.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		// Engine bookkeeping (copied by Instantiate).
		internal bool isEnabled = true;

		// A script gets OnEnable/OnDisable when this changes on an active object.
		public bool enabled
		{
			get { return isEnabled; }
			set { Runtime.SetEnabled(this, value); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Engine bookkeeping.
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Runtime.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Runtime.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Runtime.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Runtime.CancelInvoke(this, methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Runtime.IsInvoking(this, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Runtime.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Runtime.StopCoroutines(this);
		}
	}

	// What StartCoroutine returns; yielding it waits until that coroutine ends.
	public sealed class Coroutine
	{
		internal bool done;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	/// <summary>
	/// A coroutine that yields this resumes on the next frame, as for null; Unity resumes it after
	/// the next physics step.
	/// </summary>
	public sealed class WaitForFixedUpdate
	{
	}
}
