// Stand-in for UnityEngine.SceneManagement (Scene, LoadSceneMode, SceneManager) and UnityEngine.Events (UnityAction).
using System;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
	using UnityEngine.Events;

	public struct Scene
	{
		readonly string sceneName;

		internal Scene(string name)
		{
			sceneName = name;
		}

		public string name
		{
			get { return sceneName ?? ""; }
		}
	}

	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		// Takes effect at the end of the frame.
		public static void LoadScene(string sceneName)
		{
			Runtime.pendingScene = sceneName;
		}

		public static Scene GetActiveScene()
		{
			return new Scene(Runtime.sceneName);
		}

		internal static void ClearEvents()
		{
			sceneLoaded = null;
		}

		// Each subscriber is called on its own; an exception is logged and the others still run.
		internal static void RaiseLoaded(string name)
		{
			UnityAction<Scene, LoadSceneMode> handlers = sceneLoaded;
			if (handlers == null)
			{
				return;
			}
			foreach (Delegate d in handlers.GetInvocationList())
			{
				try
				{
					((UnityAction<Scene, LoadSceneMode>)d)(new Scene(name), LoadSceneMode.Single);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
