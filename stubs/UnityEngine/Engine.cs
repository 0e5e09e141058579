// Stand-in for the Unity player loop: the host's handle to boot scenes, run frames and move a finger.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		// Exceptions caught from game callbacks (also logged).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		// Fresh process state: destroys every object and prefab, clears invokes/coroutines/events (SceneManager.sceneLoaded),
		// Time to 0, Screen 1080x1920, pointer up, Analytics.events and Exceptions cleared, Random re-seeded from the clock,
		// PlayerPrefs loaded from prefsPath (empty if missing), Debug log appended to logPath (null = no log),
		// and DG.Tweening.DOTween.Clear().
		public static void Reset(string prefsPath, string logPath)
		{
			Runtime.Reset();
			Exceptions.Clear();
			Random.Reseed();
			Debug.Open(logPath);
			PlayerPrefs.Load(prefsPath);
			DG.Tweening.DOTween.Clear();
		}

		// The builder for a scene: it creates the scene's GameObjects (new GameObject, AddComponent, field wiring).
		public static void RegisterScene(string name, Action build)
		{
			Runtime.builders[name] = build;
		}

		// Builds the first scene ("Boot") with the given builder, then runs Awake and OnEnable on every active script and
		// fires SceneManager.sceneLoaded. Start runs before each script's first Update.
		public static void Boot(Action build)
		{
			Runtime.Build("Boot", build);
		}

		// One frame of FrameTime seconds.
		public static void Frame()
		{
			Runtime.Frame();
		}

		// Frames until that many seconds have passed (at least one).
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / (double)FrameTime - 1e-4);
			if (frames < 1)
			{
				frames = 1;
			}
			for (int i = 0; i < frames; i++)
			{
				Runtime.Frame();
			}
		}

		// The loaded scene's name.
		public static string SceneName
		{
			get { return Runtime.sceneName; }
		}

		public static void SetScreen(int width, int height)
		{
			Screen.screenWidth = width;
			Screen.screenHeight = height;
		}

		// Takes go and its children out of every scene: never woken, updated, found, collided or pointed at.
		public static void MarkPrefab(GameObject go)
		{
			Runtime.MarkPrefab(go);
		}

		// Every live (not destroyed) non-prefab GameObject, in creation order, active or not.
		public static IEnumerable<GameObject> Objects
		{
			get { return Runtime.LiveObjects(); }
		}

		// Finger down: OnMouseDown on the nearest collider under the point.
		public static void Press(Vector3 worldPoint)
		{
			Runtime.Press(worldPoint);
		}

		// The finger moves (stays down).
		public static void Drag(Vector3 worldPoint)
		{
			Runtime.Drag(worldPoint);
		}

		// Finger up: OnMouseUp on the object that got OnMouseDown.
		public static void Release()
		{
			Runtime.Release();
		}
	}
}
