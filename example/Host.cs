/*
 * Drives the game from typed commands. Start wipes static singleton state and the button map,
 * resets the engine and native host, registers four scene builders, boots, and runs two frames.
 * Execute splits a line into a verb and its rest and dispatches it to engine input, a reflective
 * method call, the globe or a screen dump. Most verbs then advance one frame. Every result gets
 * any exceptions the engine recorded since the previous command, tracked by a counter that Start
 * zeroes. Click consults ButtonCommands, which the scene builders fill, to refuse commands whose
 * buttons are all disabled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The host's part: boots the engine stand-in with the boot scene, registers the scene builders and carries out
	/// the typed commands.
	/// </summary>
	public static class Host
	{
		// What each built button's onClick does, as a click command.
		public static readonly Dictionary<Button, string> ButtonCommands = new Dictionary<Button, string>();

		/// <summary>
		/// Index into Engine.Exceptions of the first exception not yet printed. NewExceptions
		/// advances it, and Start sets it back to zero when it resets the engine.
		/// </summary>
		static int exceptionsShown;

		/// <summary>Starts the game as a fresh process would, with the saved profile in prefsPath.</summary>
		public static void Start(string prefsPath, string logPath)
		{
			// Runs before the engine reset and any scene build, so leftovers from an earlier Start
			// are cleared before new scripts are created.
			ResetGameStatics();
			ButtonCommands.Clear();
			exceptionsShown = 0;
			ScreenView.Reset();
			Engine.Reset(prefsPath, logPath);
			NativeHost.Reset();
			Engine.RegisterScene("SceneIntro", Scenes.BuildIntro);
			Engine.RegisterScene("SceneMainMenu", Scenes.BuildMainMenu);
			Engine.RegisterScene("SceneWorld", Scenes.BuildWorld);
			Engine.RegisterScene("SceneGame", Scenes.BuildGame);
			Engine.Boot(Scenes.BuildBoot);
			// The boot scene's Start loads the first scene, whose scripts start in the next frame.
			Engine.Frame();
			Engine.Frame();
		}

		/// <summary>The static state a fresh process starts with: singleton caches and AppManager.created.</summary>
		static void ResetGameStatics()
		{
			foreach (Type type in typeof(GameManager).Assembly.GetTypes())
			{
				// Static fields of an open generic type cannot be set without a concrete type
				// argument, so such types are skipped.
				if (type.ContainsGenericParameters)
					continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					// Constants and readonly fields are left alone. Among the rest, a field named
					// "instance" of any type is nulled, while "created" is reset only when it is a
					// bool.
					if (field.IsLiteral || field.IsInitOnly)
						continue;
					if (field.Name == "instance")
						field.SetValue(null, null);
					else if (field.Name == "created" && field.FieldType == typeof(bool))
						field.SetValue(null, false);
				}
			}
		}

		/// <summary>Carries out one typed command and returns what it prints.</summary>
		public static string Execute(string line)
		{
			// Splits into at most two pieces, so "click Foo.Bar a b" gives the verb "click" and
			// rest "Foo.Bar a b". A blank line returns empty without running a frame or reporting
			// exceptions.
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return string.Empty;
			string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
			string output;
			switch (words[0])
			{
				case "wait":
					// Parses the rest as an invariant-culture float. A malformed number throws out
					// of Execute.
					Engine.Run(Number(rest));
					output = string.Empty;
					break;
				case "click":
					output = Click(rest);
					Engine.Frame();
					break;
				case "press":
					Engine.Press(Point(rest));
					Engine.Frame();
					output = string.Empty;
					break;
				case "drag":
					Engine.Drag(Point(rest));
					Engine.Frame();
					output = string.Empty;
					break;
				case "release":
					Engine.Release();
					Engine.Frame();
					output = string.Empty;
					break;
				case "answer":
					// Any answer other than exactly "yes" counts as no.
					output = NativeHost.Answer(rest == "yes") ? string.Empty : "no dialog is open";
					Engine.Frame();
					break;
				case "country":
					output = PointAtCountry(rest);
					Engine.Frame();
					break;
				case "screen":
					// Does not advance a frame, so the same state can be inspected repeatedly.
					output = ScreenView.Render();
					break;
				default:
					output = "unknown command: " + words[0];
					break;
			}
			// Each exception line starts with a newline, so a command with no output of its own
			// yields a leading newline.
			return output + NewExceptions();
		}

		static float Number(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		static Vector3 Point(string s)
		{
			string[] xy = s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// "press 0.1 0.5" gives (0.1, 0.5, 0). Fewer than two numbers throws.
			return new Vector3(Number(xy[0]), Number(xy[1]), 0);
		}

		/// <summary>`Type.Method [arg]` or `Type[N].Method [arg]`: calls the public method on the active object of that type.</summary>
		static string Click(string command)
		{
			// A person cannot press a disabled button.
			Button[] buttons = ButtonCommands.Where(b => b.Key != null && b.Value == command).Select(b => b.Key).ToArray();
			// A command is refused only when at least one button maps to that exact string and
			// every such button is non-interactable. Commands with no registered button always go
			// through.
			if (buttons.Length > 0 && buttons.All(b => !b.interactable))
				return "the button is disabled";
			string[] parts = command.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string target = parts[0];
			// Splitting at the last dot keeps namespaced type names whole: "WPM.Foo.Bar" gives
			// type "WPM.Foo" and method "Bar".
			int dot = target.LastIndexOf('.');
			if (dot < 0)
				return "usage: click Type.Method [arg]";
			string typeName = target.Substring(0, dot);
			string methodName = target.Substring(dot + 1);
			int index = 0;
			int bracket = typeName.IndexOf('[');
			if (bracket > 0)
			{
				// For "ButtonLottery[2]" the bracket is at 13 and the length is 16, so
				// Substring(14, 1) yields "2".
				index = int.Parse(typeName.Substring(bracket + 1, typeName.Length - bracket - 2));
				typeName = typeName.Substring(0, bracket);
			}
			Type type = typeof(GameManager).Assembly.GetType(typeName);
			if (type == null)
				return "no such type: " + typeName;
			UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(type);
			if (index >= found.Length)
				return "no active " + typeName + (index > 0 ? "[" + index + "]" : string.Empty);
			// Takes the first public instance method with that name and one parameter when an
			// argument was given, or none otherwise.
			MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (parts.Length > 1 ? 1 : 0));
			if (method == null)
				return "no public method " + typeName + "." + methodName;
			object[] args = new object[0];
			if (parts.Length > 1)
			{
				Type parameter = method.GetParameters()[0].ParameterType;
				// "ClickedButtonAbility 2" with an int parameter converts "2" to 2. Strings pass
				// through unchanged.
				args = new[] { parameter == typeof(string) ? parts[1] : Convert.ChangeType(parts[1], parameter, CultureInfo.InvariantCulture) };
			}
			try
			{
				method.Invoke(found[index], args);
			}
			catch (TargetInvocationException e)
			{
				// Exceptions from the called method are logged rather than ending the command
				// loop.
				Debug.LogException(e.InnerException);
			}
			return string.Empty;
		}

		static string PointAtCountry(string name)
		{
			WPM.WorldMapGlobe globe = UnityEngine.Object.FindObjectOfType<WPM.WorldMapGlobe>();
			if (globe == null)
				return "no globe in this scene";
			return globe.PointAtCountry(name) ? string.Empty : "no such country: " + name;
		}

		static string NewExceptions()
		{
			StringBuilder text = new StringBuilder();
			// The counter advances as each exception is printed, so each is shown once.
			for (; exceptionsShown < Engine.Exceptions.Count; exceptionsShown++)
				text.Append("\nerror: " + Engine.Exceptions[exceptionsShown].GetType().Name + ": " + Engine.Exceptions[exceptionsShown].Message);
			return text.ToString();
		}
	}
}
