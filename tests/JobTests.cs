/*
 * Plays the example end to end: each fact types commands through GameTest's Do, such as click,
 * wait, match and look, and then checks the printed scene, the game's static Instance objects,
 * Time, the store balances and PlayerPrefs. The base constructor resets the engine and the saved
 * preferences, so every fact starts at MenuScene with nothing saved and an unpaid market. A fact
 * reaches play either through StartRoundOne, which passes the tutorial, or through
 * StartFromGameOver, which saves a game over and restarts into it. Balances given before
 * StartFromGameOver are already in place when the game-over panel first shows; balances changed
 * afterwards show only after a wait.
 */
using System;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class JobTests : GameTest {
	[Fact]
	public void MusicPlaysOnAcrossScenesAndSoundTogglesIt () {
		var music = AudioController.Instance;
		Assert.True (music.Player.isPlaying);
		Assert.Contains (music.Player.clip, music.Music);
		Do ("wait 51");
		Assert.True (music.Player.isPlaying);
		StartRoundOne ();
		Do ("click Pause", "click Menu");
		// Going into a round and back to the menu still leaves exactly one AudioController, and it
		// is the same one found at the start.
		Assert.Same (music, Assert.Single (All<AudioController> ()));
		Assert.Same (music, AudioController.Instance);
		// Sound toggles playback on that same player, so the second click starts it again.
		Do ("click Sound");
		Assert.False (music.Player.isPlaying);
		Do ("click Sound");
		Assert.True (music.Player.isPlaying);
	}

	[Fact]
	public void MenuOpensTheGameAndAboutAndPauseMenuReturnsWithTimeRunning () {
		Do ("click About");
		Assert.Contains ("Button Close", Do ("look"));
		Do ("click Close");
		Assert.DoesNotContain ("Button Close", Do ("look"));
		StartRoundOne ();
		Assert.StartsWith ("Scene GameScene", Do ("look"));
		Do ("click Pause", "click Menu");
		Assert.StartsWith ("Scene MenuScene", Do ("look"));
		// Pause stops time, as PauseStopsTimeUntilContinue shows, so leaving through the pause
		// menu must set timeScale back to 1.
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void FirstStartShowsTheTutorialAndHelpFreezesTime () {
		Do ("click Play");
		Assert.Contains ("Button TutorialContinue", Do ("look"));
		Do ("click TutorialContinue");
		Assert.Contains ("Text RoundNumberLabel: Round 1", Do ("look"));
		Do ("click Help");
		// Time.time is unchanged after a one-second wait, so Help stops game time until
		// TutorialContinue is clicked.
		var time = Time.time;
		Do ("wait 1");
		Assert.Equal (time, Time.time);
		Do ("click TutorialContinue");
		Assert.True (Time.time > time);
		Assert.DoesNotContain ("TutorialContinue", Do ("look"));
	}

	[Fact]
	public void ARoundSpawnsItsMonstersOneByOneAtTheRightEdge () {
		StartRoundOne ();
		Assert.Contains ("Round 1", Do ("look"));
		// Screen x at pixelWidth, turned into world space, is the right edge of the view.
		var rightEdge = Camera.main.ScreenToWorldPoint (new Vector3 (Camera.main.pixelWidth, 0)).x;
		Do ("wait 1");
		// Checks at 3, 5, 7 and 9 seconds see 1, 2, 3 and 3 monsters, because round 1 holds three:
		// two speeders and a peon, as the LevelInfo theory also gives.
		for (int spawned = 1; spawned <= 4; spawned++) {
			Do ("wait 2");
			var monsters = All<MonsterBehavior> ();
			Assert.Equal (Math.Min (spawned, 3), monsters.Length);
			var newest = monsters.OrderByDescending (m => m.transform.position.x).First ();
			// The newest monster is the one furthest right, within 0.4 to 1.6 units of the edge;
			// at the fourth check nothing new has spawned, so the position is skipped.
			if (spawned <= 3) Assert.InRange (newest.transform.position.x, rightEdge - 1.6f, rightEdge - 0.4f);
			// A fresh monster's bar foreground has its full width of 6.
			Assert.Equal (6f, newest.ProgressBar.Foreground.transform.localScale.x);
		}
		Assert.Equal (new[] { "Peon(Clone)", "Speeder(Clone)", "Speeder(Clone)" }, All<MonsterBehavior> ().Select (m => m.name).OrderBy (n => n));
	}

	[Fact]
	public void AMatchFiresItsBulletOnlyWhilePlayGoesOn () {
		StartRoundOne ();
		// The command is match, then tiles, then element, then row. Elements 1, 2 and 3 give fire,
		// earth and water, and 0 gives air. Damage equals the tiles, but air gives a quarter per
		// tile: 4 air tiles make 1, one makes 0.25. One tile gives the plain bullet; three or four
		// tiles give the Big one.
		Do ("match 1 1 0", "match 4 3 1", "match 4 0 2", "match 1 0 3", "match 3 2 0");
		var fired = All<Bullet> ().Select (b => b.name + " " + b.Type + " " + b.Damage).OrderBy (s => s);
		Assert.Equal (new[] { "AirBullet(Clone) Air 0.25", "BigAirBullet(Clone) Air 1", "BigEarthBullet(Clone) Earth 3", "BigWaterBullet(Clone) Water 4", "FireBullet(Clone) Fire 1" }, fired);
		// While paused, a match fires nothing, so the count stays at five.
		Do ("click Pause", "match 3 1 0");
		Assert.Equal (5, All<Bullet> ().Length);
	}

	[Fact]
	public void AHitDamagesScoresShrinksTheBarAndStopsTheMonsterAWhile () {
		StartRoundOne ();
		// At 2.5 seconds exactly one monster has spawned.
		Do ("wait 2.5");
		var monster = Assert.Single (All<MonsterBehavior> ());
		var health = monster.Health;
		// One air tile does 0.25 damage and adds 25 to the score, which is 100 times the damage,
		// with no doubling for air.
		Do ("match 1 0 " + Row (monster));
		Until (() => monster.Health != health);
		Assert.Equal (health - 0.25f, monster.Health);
		Assert.NotNull (Named ("AirExplosion(Clone)"));
		Assert.Contains ("Text Score: 25", Do ("look"));
		// The bar width is 6 times the share of health left.
		Assert.Equal (6 * monster.Health / health, monster.ProgressBar.Foreground.transform.localScale.x);
		// A hit puts the monster into damaged with a Stand animation; 1.1 seconds later it is back
		// to run.
		Assert.Equal (MonsterState.damaged, monster.State);
		Assert.EndsWith ("Stand", monster.MyAnimator.playing);
		Do ("wait 1.1");
		Assert.Equal (MonsterState.run, monster.State);
		Assert.EndsWith ("Run", monster.MyAnimator.playing);
	}

	[Fact]
	public void KillsEndTheRoundAndNextStartsTheNext () {
		StartRoundOne ();
		Do ("wait 6.5");
		var peon = All<MonsterBehavior> ().Single (m => m.name == "Peon(Clone)");
		// Nine tiles of the peon's own element are fired in its row; Until then waits for the
		// destroyed peon to compare equal to null.
		FireAt (peon, 9);
		Until (() => peon == null);
		// The dead peon leaves a Middle skull, the size ShowDeath picks for a Peon.
		Assert.Contains (Engine.Objects, o => o.name.StartsWith ("Middle") && o.name.EndsWith ("Skull(Clone)"));
		Do ("wait 0.02");
		Assert.True (Named ("DeadAudio(Clone)").GetComponent<AudioSource> ().isPlaying);
		foreach (var monster in All<MonsterBehavior> ()) FireAt (monster, 9);
		Until (() => All<MonsterBehavior> ().Length == 0);
		// The extra 0.1 seconds lets the round-complete label appear after the last kill.
		Assert.Contains ("Text RoundCompleteLabel: Round 1 completed!", Do ("wait 0.1", "look"));
		Do ("click Next");
		Assert.Contains ("Text RoundNumberLabel: Round 2", Do ("look"));
	}

	[Fact]
	public void AMonsterAtTheDangerLineFlickersAndWarns () {
		StartRoundOne ();
		// Waits until any sprite is tinted away from white, the monster's flicker near the danger
		// line.
		Until (() => All<SpriteRenderer> ().Any (s => s.color != new Color (1, 1, 1)));
		Assert.True (WarningSound.Instance.GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void GameOverReportsScoresThenShowsThePanelTheBalancesCallFor () {
		StartRoundOne ();
		// With nothing fired, the monsters are left to end the round, and Until allows up to 40
		// seconds for Skip.
		Until (() => Do ("look").Contains ("Button Skip"));
		Do ("click Skip");
		Assert.Contains ("Text GameOverLabel: Game Over", Do ("look"));
		// The Game Over label shows for between 2.4 and 2.6 seconds before the panel replaces it.
		Do ("wait 2.4");
		Assert.DoesNotContain ("BuyRestart", Do ("look"));
		var panel = Do ("wait 0.2", "look");
		Assert.DoesNotContain ("GameOverLabel", panel);
		Assert.Contains ("Button BuyRestart", panel);
		Assert.Contains ("Button BuyContinue", panel);
		Assert.Contains ("Text Timer: Time to extra life ", panel);
		Assert.DoesNotContain ("Button Restart", panel);
		Assert.DoesNotContain ("Button ContinueGame", panel);
		// Score 0 and one round reach the leaderboards; the Social stub prints each board's best.
		var boards = Do ("click Menu", "click Leaderboard");
		Assert.Contains ("Leaderboard score: 0", boards);
		Assert.Contains ("Leaderboard rounds: 1", boards);
	}

	[Fact]
	public void WithNoTriesAFreeTryComesOnceTheIntervalHasPassed () {
		StartFromGameOver (2);
		// The timer counts down from 30 minutes; 29:5x is allowed because some time passes before
		// look.
		Assert.Matches ("Time to extra life (30:00|29:5)", Do ("look"));
		// Moving the stored time back ten minutes brings the countdown to 20:00; ten plus twenty
		// minutes then reaches the full 30, and a free try is given with the timer turned off.
		MainGameStateManager.Instance.GameOverTimerDateTime -= TimeSpan.FromMinutes (10);
		Assert.Matches ("Time to extra life (20:00|19:5)", Do ("wait 0.02", "look"));
		MainGameStateManager.Instance.GameOverTimerDateTime -= TimeSpan.FromMinutes (20);
		var panel = Do ("wait 0.02", "look");
		Assert.Contains ("Button Restart", panel);
		Assert.DoesNotContain ("Time to extra life", panel);
		Assert.Equal (1, StoreInventory.GetItemBalance ("currency_tries"));
		Assert.False (MainGameStateManager.Instance.GameOverTimerActive);
	}

	[Fact]
	public void RestartSpendsATryAndStartsRoundOneWithNoScore () {
		// Plants a saved damage of 500 with ResetDamageVersion set, so a score carried over would
		// show in the final Score check.
		PlayerPrefs.SetFloat ("Damage", 500);
		PlayerPrefs.SetInt ("ResetDamageVersion", 1);
		StoreInventory.GiveItem ("currency_tries", 2);
		StartFromGameOver (3);
		// Restarting from game over spends one of the two tries.
		Do ("click Restart", "wait 2.5");
		Assert.Contains ("Round 1", Do ("look"));
		Assert.Equal (1, StoreInventory.GetItemBalance ("currency_tries"));
		var monster = Assert.Single (All<MonsterBehavior> ());
		Do ("match 1 0 " + Row (monster));
		Until (() => MainGameStateManager.Instance.Damage > 0);
		// Restarting from pause needs Yes, spends the last try, removes the monsters and sets the
		// score to 0.
		Do ("click Pause", "click Restart", "click Yes", "wait 0.1");
		Assert.Contains ("Text Score: 0", Do ("look"));
		Assert.Empty (All<MonsterBehavior> ());
		Assert.Equal (0, StoreInventory.GetItemBalance ("currency_tries"));
	}

	[Fact]
	public void AContinueReplaysTheRoundOnceAGame () {
		StoreInventory.GiveItem ("game_continue", 1);
		StartFromGameOver (3);
		Do ("click ContinueGame");
		Assert.Contains ("Round 3", Do ("look"));
		Assert.Equal (0, StoreInventory.GetItemBalance ("game_continue"));
		Do ("wait 2.5");
		Assert.NotEmpty (All<MonsterBehavior> ());
		Until (() => Do ("look").Contains ("Button Skip"));
		// After a second game over in the same game, the used continue leaves ContinueGame
		// disabled and BuyContinue hidden.
		var panel = Do ("click Skip", "wait 2.6", "look");
		Assert.Contains ("Button ContinueGame (disabled)", panel);
		Assert.DoesNotContain ("BuyContinue", panel);
	}

	[Fact]
	public void BuyingCreditsOnlyWhatTheMarketIsPaidFor () {
		StartFromGameOver (2);
		// With an unpaid market both purchases print unpaid and credit nothing.
		Assert.Contains ("unpaid", Do ("click BuyRestart", "click BuyContinue"));
		Assert.Equal (0, StoreInventory.GetItemBalance ("currency_tries"));
		Assert.Equal (0, StoreInventory.GetItemBalance ("game_continue"));
		Assert.DoesNotContain ("Button Restart", Do ("look"));
		Market.Pays = true;
		// Paid, BuyRestart gives three tries and BuyContinue one continue, so the plain buttons
		// replace the Buy ones.
		var panel = Do ("click BuyRestart", "click BuyContinue", "look");
		Market.Pays = false;
		Assert.Contains ("Button Restart", panel);
		Assert.Contains ("Button ContinueGame", panel);
		Assert.DoesNotContain ("Button BuyRestart", panel);
		Assert.Equal (3, StoreInventory.GetItemBalance ("currency_tries"));
		Assert.Equal (1, StoreInventory.GetItemBalance ("game_continue"));
	}

	[Fact]
	public void PauseStopsTimeUntilContinue () {
		StartRoundOne ();
		Do ("wait 2.5", "click Pause");
		var monster = Assert.Single (All<MonsterBehavior> ());
		var x = monster.transform.position.x;
		// Restart shows disabled while paused, and a one-second wait does not move the monster.
		Assert.Contains ("Button Restart (disabled)", Do ("wait 1", "look"));
		Assert.Equal (x, monster.transform.position.x);
		Do ("click Continue", "wait 0.5");
		// After Continue the monster moves left again, so its x falls.
		Assert.True (monster.transform.position.x < x);
	}

	[Fact]
	public void ANewStartResumesTheSavedGame () {
		StartRoundOne ();
		Do ("wait 2.5");
		// A hit is saved at once, so a new start resumes round 1 with score 25 and skips the
		// tutorial.
		Do ("match 1 0 " + Row (All<MonsterBehavior> ()[0]));
		Until (() => MainGameStateManager.Instance.Damage > 0);
		Restart ();
		Do ("click Play");
		var resumed = Do ("look");
		Assert.DoesNotContain ("TutorialContinue", resumed);
		Assert.Contains ("Round 1", resumed);
		Assert.Contains ("Text Score: 25", resumed);
		Until (() => Do ("look").Contains ("Button Skip"));
		Do ("click Skip");
		// After a game over, a new start goes straight to the panel and keeps round 1 as the best
		// and 25 as the damage.
		Restart ();
		Assert.Contains ("Button BuyRestart", Do ("click Play", "look"));
		Assert.Equal (1, MainGameStateManager.Instance.MaxLevelReached);
		Assert.Equal (25f, MainGameStateManager.Instance.Damage);
	}

	[Fact]
	public void TriesAndContinuesLabelsFollowTheBalances () {
		Assert.Contains ("Text Tries: 0 live(s)", Do ("look"));
		StoreInventory.GiveItem ("currency_tries", 2);
		// A balance changed outside the UI shows on the label after the next frame; SpendTry
		// updates it at once.
		Assert.Contains ("Text Tries: 2 live(s)", Do ("wait 0.02", "look"));
		Do ("click SpendTry");
		Assert.Contains ("Text Tries: 1 live(s)", Do ("look"));
		StartFromGameOver (1);
		StoreInventory.GiveItem ("game_continue", 1);
		Assert.Contains ("Text Continues: You have 1 continue(s)", Do ("wait 0.02", "look"));
	}

	[Fact]
	public void StateButtonsFollowTheBalances () {
		StoreInventory.GiveItem ("currency_tries", 1);
		StoreInventory.GiveItem ("game_continue", 1);
		StartFromGameOver (1);
		// Both balances are taken after the panel shows, and the next frame disables both buttons.
		StoreInventory.TakeItem ("currency_tries", 1);
		StoreInventory.TakeItem ("game_continue", 1);
		var panel = Do ("wait 0.02", "look");
		Assert.Contains ("Button Restart (disabled)", panel);
		Assert.Contains ("Button ContinueGame (disabled)", panel);
	}

	[Fact]
	public void WipeClearsTheSavedProgress () {
		StartRoundOne ();
		// Wipe in the menu removes TutorialShowed, so Play shows the tutorial again.
		Do ("click Pause", "click Menu", "wipe");
		Assert.False (PlayerPrefs.HasKey ("TutorialShowed"));
		Assert.Contains ("Button TutorialContinue", Do ("click Play", "look"));
	}

	[Fact]
	public void EffectsRemoveThemselvesAfterTheirLifetime () {
		Do ("click Play");
		var here = new Vector3 ();
		BulletsManager.Instance.InstantiateExplosion (here, BulletType.Fire);
		BulletsManager.Instance.ShowDeath (here, Color.red, MyMonsterType.Peon);
		UnityEngine.Object.Instantiate (Resources.Load ("DeadAudio"), here, Quaternion.identity);
		// After 1.1 seconds the explosion and the skull are gone but DeadAudio remains; it is gone
		// after a further 2 seconds.
		Do ("wait 1.1");
		Assert.Null (Named ("FireExplosion(Clone)"));
		Assert.Null (Named ("MiddleRedSkull(Clone)"));
		Assert.NotNull (Named ("DeadAudio(Clone)"));
		Do ("wait 2");
		Assert.Null (Named ("DeadAudio(Clone)"));
	}
}
