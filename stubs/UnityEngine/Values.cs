// Stand-in for Unity's engine (UnityEngine), not Unity itself: the value types, clocks, saved
// preferences, scenes, resources and leaderboards that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) : this (x, y, 0) { }
		public void Set (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	/// <summary>Rotations are not simulated: bullets and monsters move along x whatever they are given.</summary>
	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion (); } }
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion (); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color (1, 0, 0); } }
		public static Color green { get { return new Color (0, 1, 0); } }
		public static Color blue { get { return new Color (0, 0, 1); } }
		/// <summary>
		/// Channels must match exactly here, whereas Unity's Color equality allows a tiny
		/// difference.
		/// </summary>
		public static bool operator == (Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator != (Color x, Color y) { return !(x == y); }
		public override bool Equals (object other) { return other is Color && this == (Color)other; }
		public override int GetHashCode () { return HashCode.Combine (r, g, b, a); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random ();

		public static int Range (int min, int max) { return generator.Next (min, max); }
		/// <summary>
		/// The maximum is never returned here, unlike Unity's float Range, which includes it.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }
	}

	public static class Mathf
	{
		public static int RoundToInt (float f) { return (int)Math.Round (f); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>Kept in PlayerPrefs.json in the working folder, written at every change.</summary>
	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.json";
		static readonly Dictionary<string, string> prefs = System.IO.File.Exists (File)
			? JsonSerializer.Deserialize<Dictionary<string, string>> (System.IO.File.ReadAllText (File))
			: new Dictionary<string, string> ();

		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static string GetString (string key) { string value; return prefs.TryGetValue (key, out value) ? value : ""; }
		public static int GetInt (string key) { int value; return int.TryParse (GetString (key), out value) ? value : 0; }
		public static float GetFloat (string key) { float value; return float.TryParse (GetString (key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0; }
		public static void SetInt (string key, int value) { SetString (key, value.ToString (CultureInfo.InvariantCulture)); }
		public static void SetFloat (string key, float value) { SetString (key, value.ToString ("R", CultureInfo.InvariantCulture)); }

		public static void SetString (string key, string value)
		{
			prefs[key] = value;
			Save ();
		}

		public static void DeleteAll ()
		{
			prefs.Clear ();
			Save ();
		}

		static void Save () { System.IO.File.WriteAllText (File, JsonSerializer.Serialize (prefs)); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		/// <summary>Takes effect at the end of the frame, from the builder registered in Engine.Scenes.</summary>
		public static void LoadLevel (string name) { Engine.pendingLevel = name; }
	}

	public static class Resources
	{
		public static Object Load (string path) { Object asset; return Engine.Assets.TryGetValue (path, out asset) ? asset : null; }
		public static T Load<T> (string path) where T : Object { return Load (path) as T; }
	}

	/// <summary>Stands in for the game service's leaderboards: each board keeps its best score.</summary>
	public static class Social
	{
		internal static readonly Dictionary<string, long> boards = new Dictionary<string, long> ();

		public static void ReportScore (long score, string board, Action<bool> callback)
		{
			long best;
			boards[board] = boards.TryGetValue (board, out best) ? Math.Max (best, score) : score;
			callback (true);
		}

		public static void ShowLeaderboardUI ()
		{
			foreach (var board in boards) Debug.Log ("Leaderboard " + board.Key + ": " + board.Value);
		}
	}
}
