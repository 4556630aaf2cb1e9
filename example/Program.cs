/*
 * Runs a console session against the scenes. Main calls Start, which registers the scene builders
 * and loads MenuScene, then reads one command a line until input ends or quit comes. Command
 * checks each word count and range before acting, and turns a match into GameManager's
 * TilesMatched at a lane position from Scenes. It then advances the engine with Frames, so each
 * effect takes hold before the next line is read. Look and Click work on Engine.Objects and see
 * only objects active in the hierarchy.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's part: typed commands, one a line, run against the scenes on the engine stand-in.
/// </summary>
public static class Game {
	/// <summary>
	/// One frame is 0.02 seconds, so wait 1 runs Math.Round(1 / 0.02) = 50 frames.
	/// </summary>
	public const float FrameTime = 0.02f;

	public static void Start () {
		Scenes.Register ();
		Application.LoadLevel ("MenuScene");
		Frames (2);
	}

	/// <summary>Runs frames; the second after a click lets a scene that it loads show.</summary>
	static void Frames (int count) {
		for (int frame = 0; frame < count; frame++) Engine.Step (FrameTime);
	}

	public static void Main () {
		Start ();
		Console.WriteLine ("Commands: look, click NAME, match COUNT TYPE ROW, wait SECONDS, wipe, quit");
		string line;
		// Ends when input ends as well as on quit, and quit may carry surrounding spaces.
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			Command (line);
		}
	}

	public static void Command (string line) {
		var words = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		var command = words.Length > 0 ? words[0] : "";
		int count, type, row;
		float seconds;
		if (command == "look" && words.Length == 1) {
			Look ();
		} else if (command == "click" && words.Length == 2) {
			Click (words[1]);
		} else if (command == "match" && words.Length == 4 && Whole (words[1], 1, 99, out count) && Whole (words[2], 0, 3, out type) && Whole (words[3], 0, 3, out row)) {
			// GameManager.Instance is set only in Awake and never cleared, so without this check
			// it could point at the object of an earlier GameScene.
			if (Application.loadedLevelName != "GameScene") {
				Console.WriteLine ("There is no board in " + Application.loadedLevelName);
				return;
			}
			// The words have passed their ranges: count 1 to 99, type 0 to 3 in BulletType order,
			// and row 0 to 3 for the four lanes. For example, match 3 1 2 fires three fire tiles
			// from (-9, 4, -56).
			GameManager.Instance.TilesMatched (count, Scenes.MatchPosition (row), type);
			Frames (1);
		} else if (command == "wait" && words.Length == 2 && float.TryParse (words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0) {
			// Frames are rounded: wait 1 runs 50 frames, and anything under half a frame, such as
			// 0.009, runs none.
			Frames ((int)Math.Round (seconds / FrameTime));
		} else if (command == "wipe" && words.Length == 1) {
			// Only MenuScene builds a DeletePlayerPrefs, and only the first one found is used.
			var wipe = (DeletePlayerPrefs)UnityEngine.Object.FindObjectsOfType (typeof(DeletePlayerPrefs)).FirstOrDefault ();
			if (wipe == null) {
				Console.WriteLine ("There is nothing to wipe in " + Application.loadedLevelName);
				return;
			}
			wipe.Delete = true;
			Frames (1);
		} else {
			Console.WriteLine ("Not understood: " + line + " (look, click NAME, match COUNT TYPE ROW, wait SECONDS, wipe, quit)");
		}
	}

	static bool Whole (string word, int min, int max, out int value) {
		// NumberStyles.None admits digits only, so -1, +2 or 1e2 fail before the range check.
		return int.TryParse (word, NumberStyles.None, CultureInfo.InvariantCulture, out value) && value >= min && value <= max;
	}

	static void Look () {
		Console.WriteLine ("Scene " + Application.loadedLevelName);
		foreach (var shown in Engine.Objects.Where (o => o.activeInHierarchy)) {
			var text = shown.GetComponent<Text> ();
			var button = shown.GetComponent<Button> ();
			var monster = shown.GetComponent<MonsterBehavior> ();
			if (text != null) Console.WriteLine ("Text " + shown.name + ": " + text.text);
			if (button != null) Console.WriteLine ("Button " + shown.name + (button.interactable ? "" : " (disabled)"));
			// Monsters walk at z = -3r, so the row is read back from z: z = -6 gives row 2.
			if (monster != null) Console.WriteLine ("Monster " + shown.name + " row=" + Mathf.RoundToInt (-shown.transform.position.z / 3) + " x=" + shown.transform.position.x.ToString ("0.00", CultureInfo.InvariantCulture) + " Health=" + monster.Health.ToString (CultureInfo.InvariantCulture));
		}
	}

	static void Click (string name) {
		// Several GameScene panels have a button named Menu; the first active object of that name
		// that carries a Button is the one clicked.
		var button = Engine.Objects.Where (o => o.name == name && o.activeInHierarchy).Select (o => o.GetComponent<Button> ()).FirstOrDefault (b => b != null);
		if (button == null) {
			Console.WriteLine ("There is no button " + name);
		} else if (!button.Click ()) {
			Console.WriteLine ("Button " + name + " can't be clicked");
		} else {
			Frames (2);
		}
	}
}
