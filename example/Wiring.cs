using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds a scene's objects as the scene file would: every unassigned public field of a script gets a blank
	/// object of its type (a child, filled the same way); a field of one of the game's script types reuses the
	/// scene's one object of that type; fields that are only instantiated get prefabs.
	/// </summary>
	public class Wiring
	{
		public const float CanvasWidth = 1080, CanvasHeight = 1920;

		// Fields that the game only instantiates, besides those named ...Prefab.
		static readonly HashSet<string> PrefabFields = new HashSet<string> { "abilityDrop", "firework", "spriteSkeleton" };

		readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();

		public readonly Transform canvas;
		public readonly Transform top;
		public readonly Transform bottom;

		public Wiring(bool withCanvas = true)
		{
			if (!withCanvas)
				return;
			GameObject canvasObject = new GameObject("Canvas");
			canvasObject.AddComponent<Canvas>();
			canvas = canvasObject.transform;
			top = Child("Top", canvas, 0, CanvasHeight / 2).transform;
			bottom = Child("Bottom", canvas, 0, -CanvasHeight / 2).transform;
		}

		public static GameObject Child(string name, Transform parent, float x = 0, float y = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		/// <summary>Creates an object holding T under parent, registers it as the scene's one T and fills it.</summary>
		public T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
		{
			return (T)Add(typeof(T), name, parent, x, y, false);
		}

		/// <summary>Like Add, but leaves the fields for the caller to set before it calls Fill.</summary>
		public T Create<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
		{
			T c = (T)AddComponent(Child(name, parent, x, y), typeof(T));
			shared[typeof(T)] = c;
			return c;
		}

		public T Get<T>() where T : Component
		{
			Component c;
			shared.TryGetValue(typeof(T), out c);
			return (T)c;
		}

		/// <summary>A text label under parent.</summary>
		public Text Label(string name, Transform parent, string text, float x = 0, float y = 0)
		{
			Text label = Child(name, parent, x, y).AddComponent<Text>();
			label.text = text;
			return label;
		}

		/// <summary>A button under parent, with its image and label; `command` is what its onClick does.</summary>
		public Button Button(string name, Transform parent, string command, float x = 0, float y = 0)
		{
			GameObject go = Child(name, parent, x, y);
			Button button = MakeButton(go);
			button.GetComponentInChildren<Text>().text = name;
			if (command != null)
				Host.ButtonCommands[button] = command;
			return button;
		}

		static Button MakeButton(GameObject go)
		{
			go.AddComponent<Image>();
			Button button = go.AddComponent<Button>();
			Child("Text", go.transform).AddComponent<Text>();
			return button;
		}

		Component Add(Type type, string name, Transform parent, float x, float y, bool prefab)
		{
			GameObject go = Child(name, parent, x, y);
			Component c = AddComponent(go, type);
			if (IsGameScript(type) && !prefab && !shared.ContainsKey(type))
				shared[type] = c;
			if (prefab)
				Engine.MarkPrefab(go);
			Fill(c, prefab);
			return c;
		}

		static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform))
				return go.transform;
			if (type == typeof(Button))
				return MakeButton(go);
			if (type == typeof(ParticleSystem))
				go.AddComponent<Renderer>();
			if (typeof(MenuBar).IsAssignableFrom(type) || type == typeof(ImageRotate))
				go.AddComponent<RectTransform>();
			return go.AddComponent(type);
		}

		static bool IsGameScript(Type type)
		{
			return type.Assembly == typeof(GameManager).Assembly;
		}

		/// <summary>Fills every unassigned public field of c (inside a prefab when prefab is set).</summary>
		public void Fill(Component c, bool prefab = false)
		{
			foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.GetValue(c) != null)
					continue;
				Type type = field.FieldType;
				object value = null;
				if (type == typeof(GameObject))
					value = Child(field.Name, c.transform);
				else if (type == typeof(AudioClip))
					value = new AudioClip(field.Name);
				else if (typeof(Texture).IsAssignableFrom(type))
					value = new Texture2D(1, 1, TextureFormat.RGB24, false);
				else if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()))
					value = Array.CreateInstance(type.GetElementType(), 0);
				else if (typeof(Component).IsAssignableFrom(type))
				{
					Component existing;
					if (IsGameScript(type) && shared.TryGetValue(type, out existing))
						value = existing;
					else if (field.Name.EndsWith("Prefab") || PrefabFields.Contains(field.Name))
						value = Add(type, field.Name, null, 0, 0, true);
					else
						value = Add(type, field.Name, c.transform, 0, 0, prefab);
				}
				if (value != null)
					field.SetValue(c, value);
			}
		}
	}
}
