using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

// The game's Instance fields are static, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example anew at MenuScene with no saved progress and an unpaid market,
/// then plays it through the typed commands and reads what they print.
/// </summary>
public abstract class GameTest {
	readonly StringWriter output = new StringWriter ();
	int read;

	protected GameTest () {
		Console.SetOut (output);
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
		Market.Pays = false;
		Game.Start ();
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected string Do (params string[] commands) {
		foreach (var command in commands) Game.Command (command);
		var all = output.ToString ();
		var said = all.Substring (read);
		read = all.Length;
		return said;
	}

	/// <summary>A new start of the program, keeping what was saved.</summary>
	protected void Restart () {
		Engine.Reset ();
		Game.Start ();
	}

	/// <summary>Starts the game from a saved game over in the given round.</summary>
	protected void StartFromGameOver (int round) {
		PlayerPrefs.SetString ("MainGameState", "GameOver");
		PlayerPrefs.SetInt ("CurrentLevel", round);
		PlayerPrefs.SetInt ("TutorialShowed", 1);
		Restart ();
		Do ("click Play", "wait 0.02");
	}

	protected void Until (Func<bool> done, float seconds = 40) {
		for (float waited = 0; !done (); waited += Game.FrameTime) {
			Assert.True (waited < seconds, "waited too long");
			Do ("wait 0.02");
		}
	}

	protected static T[] All<T> () {
		return UnityEngine.Object.FindObjectsOfType (typeof(T)).Cast<T> ().ToArray ();
	}

	protected static GameObject Named (string name) {
		return Engine.Objects.FirstOrDefault (o => o.name == name);
	}

	protected static int Row (MonsterBehavior monster) {
		return Mathf.RoundToInt (-monster.transform.position.z / 3);
	}

	/// <summary>The element whose bullet matches the colour: fire red, earth green, water blue.</summary>
	protected static int Element (Color color) {
		return color == Color.red ? 1 : color == Color.green ? 2 : 3;
	}

	protected void FireAt (MonsterBehavior monster, int tiles) {
		Do ("match " + tiles + " " + Element (monster.MyColor) + " " + Row (monster));
	}

	/// <summary>Through the tutorial into round 1 of a first start.</summary>
	protected void StartRoundOne () {
		Do ("click Play", "click TutorialContinue");
	}
}
