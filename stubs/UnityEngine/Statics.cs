// Stand-in for UnityEngine's static services: Time, Debug (to a log file), Application, Screen, PlayerPrefs (to a file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal static float currentTime;
		internal static float frameDelta = Engine.FrameTime;

		public static float time
		{
			get { return currentTime; }
		}

		public static float deltaTime
		{
			get { return frameDelta; }
		}
	}

	// Writes lines to the log file the host names (Unity's player log), not to the console.
	public static class Debug
	{
		static StreamWriter writer;

		internal static void Open(string logPath)
		{
			if (writer != null)
			{
				writer.Dispose();
				writer = null;
			}
			if (logPath != null)
			{
				writer = new StreamWriter(logPath, true, new UTF8Encoding(false));
				writer.AutoFlush = true;
			}
		}

		static void Write(string kind, string text)
		{
			// Before Open is given a path, or after it is given null, messages are dropped,
			// whereas Unity always writes them to its log.
			if (writer != null)
			{
				writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:F3}] {1}: {2}", Time.time, kind, text));
			}
		}

		public static void Log(object message)
		{
			Write("Log", message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			Write("Warning", message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Write("Error", message == null ? "Null" : message.ToString());
		}

		// Also adds the exception to Engine.Exceptions.
		public static void LogException(Exception exception)
		{
			Write("Exception", exception == null ? "Null" : exception.ToString());
			if (exception != null)
			{
				Engine.Exceptions.Add(exception);
			}
		}
	}

	public static class Application
	{
		static int frameRate = -1;

		public static int targetFrameRate
		{
			get { return frameRate; }
			set { frameRate = value; }
		}

		internal static void Reset()
		{
			frameRate = -1;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These sizes stay fixed at 1080 by 1920 unless the host changes these fields, unlike
		/// Unity, where Screen.width and height report the actual display or window size.
		/// </summary>
		internal static int screenWidth = 1080;
		internal static int screenHeight = 1920;

		public static int width
		{
			get { return screenWidth; }
		}

		public static int height
		{
			get { return screenHeight; }
		}
	}

	// Kept in memory and written to the host's file ("key<TAB>type<TAB>value" lines) on every change.
	public static class PlayerPrefs
	{
		sealed class Entry
		{
			public char type;
			public string value;
		}

		static readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
		static string path;

		internal static void Load(string prefsPath)
		{
			entries.Clear();
			path = prefsPath;
			if (path == null || !File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3 || parts[1].Length != 1)
				{
					continue;
				}
				entries[Unescape(parts[0])] = new Entry { type = parts[1][0], value = Unescape(parts[2]) };
			}
		}

		static void Write()
		{
			if (path == null)
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, Entry> pair in entries)
			{
				sb.Append(Escape(pair.Key)).Append('\t').Append(pair.Value.type).Append('\t').Append(Escape(pair.Value.value)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					i++;
					char n = s[i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		static void Set(string key, char type, string value)
		{
			entries[key] = new Entry { type = type, value = value };
			Write();
		}

		static string Get(string key, char type)
		{
			Entry e;
			if (key != null && entries.TryGetValue(key, out e) && e.type == type)
			{
				return e.value;
			}
			return null;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value)
		{
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string v = Get(key, 's');
			return v == null ? defaultValue : v;
		}

		public static void SetString(string key, string value)
		{
			Set(key, 's', value ?? "");
		}

		public static bool HasKey(string key)
		{
			return key != null && entries.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (key != null && entries.Remove(key))
			{
				Write();
			}
		}

		public static void DeleteAll()
		{
			entries.Clear();
			Write();
		}

		public static void Save()
		{
			Write();
		}
	}
}
