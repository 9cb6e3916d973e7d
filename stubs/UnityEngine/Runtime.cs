// Plain stand-in for the Unity engine: Time, Input, PlayerPrefs, Resources, Application and Debug.
// The host drives time and input through Host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }
	}



	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97,
		D = 100,
		E = 101,
		M = 109,
		Q = 113,
		R = 114
	}

	public enum CursorLockMode
	{
		None,
		Locked
	}

	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
	}



	public static class Input
	{
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		internal static readonly HashSet<string> buttonsUp = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<int> mouseButtons = new HashSet<int>();

		public static float GetAxis(string axisName)
		{
			// An axis that was never set reads as 0 in this stub, whereas Unity throws an
			// ArgumentException for an axis name missing from its input settings.
			return axes.TryGetValue(axisName, out float v) ? v : 0;
		}

		public static bool GetMouseButton(int button)
		{
			return mouseButtons.Contains(button);
		}

		/// <summary>True only in the frame in which the button was released.</summary>
		public static bool GetButtonUp(string buttonName)
		{
			return buttonsUp.Contains(buttonName);
		}

		/// <summary>True only in the frame in which the key was pressed.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}
	}



	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			values[key] = value;
		}
	}



	/// <summary>Loads the assets shipped under src/Resources, copied beside the program.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (loaded.TryGetValue(path, out Object asset))
			{
				return asset;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".mat");
			// Only Material assets load here, read from a .mat text file with just its _Color
			// value kept; any other type gives null, unlike Unity, which loads every asset type
			// stored under a Resources folder.
			if (systemTypeInstance != typeof(Material) || !File.Exists(file))
			{
				return null;
			}
			Material material = new Material();
			material.name = path;
			Match c = Regex.Match(File.ReadAllText(file), @"_Color: \{r: ([\d.]+), g: ([\d.]+), b: ([\d.]+), a: ([\d.]+)\}");
			if (c.Success)
			{
				Func<int, float> channel = i => float.Parse(c.Groups[i].Value, CultureInfo.InvariantCulture);
				material.color = new Color(channel(1), channel(2), channel(3), channel(4));
			}
			loaded[path] = material;
			return material;
		}
	}



	public class AsyncOperation : YieldInstruction
	{
	}



	public static class Application
	{
		/// <summary>Loads the scene at the end of the frame.</summary>
		public static AsyncOperation LoadLevelAsync(int index)
		{
			World.pendingScene = index;
			// The returned operation has no progress or isDone in this stub, unlike Unity's
			// AsyncOperation.
			return new AsyncOperation();
		}
	}



	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception);
		}
	}
}
