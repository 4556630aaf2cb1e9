/*
 * Checks the game's rules by direct setup instead of play: one placed monster hit by one bullet,
 * LevelInfo's monster counts per round, the spawn gap in rounds seven to fourteen, the skull
 * ShowDeath picks, and the game-over panel's buttons for given balances. Each theory starts from
 * the menu that GameTest leaves; clicking Play without TutorialContinue keeps round spawns away
 * while the test places its own objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest {
	/// <summary>
	/// Indexes 0 to 2 match elements 1 to 3 in GameTest.Element, and index 3 is white, which
	/// matches no element.
	/// </summary>
	static readonly Color[] Colors = { Color.red, Color.green, Color.blue, new Color (1, 1, 1) };

	/// <summary>
	/// A monster of colour index color and the given health meets a bullet of tiles tiles of type
	/// element in lane 0, while the tutorial holds off the round's own spawns.
	/// </summary>
	[Theory]
	[InlineData (0, 10, 4, 1, 6, 0, 800)]   // same colour: full damage, doubled score, bullet spent
	[InlineData (0, 1, 4, 1, 0, 3, 200)]    // same colour, low health: killed, bullet flies on
	[InlineData (0, 10, 4, 3, 8, 0, 200)]   // other colour: half damage, bullet spent
	[InlineData (0, 1, 4, 3, 0, 3, 100)]    // other colour, low health: killed, bullet flies on
	[InlineData (1, 10, 4, 0, 9, 0, 100)]   // air: a quarter a tile, never doubled
	public void DamageFollowsTheColourRule (int color, float health, int tiles, int element, float healthLeft, float bulletLeft, float score) {
		Do ("click Play");
		// Placed at the origin, so its row, minus z over 3, is lane 0.
		var monster = ((GameObject)Object.Instantiate (GameplayManager.Instance.Monsters[1], new Vector3 (0, 0, 0), Quaternion.identity)).GetComponent<MonsterBehavior> ();
		monster.MyColor = Colors[color];
		monster.Health = health;
		monster.Monster = new IAmMonster (MyMonsterType.Peon);
		Do ("match " + tiles + " " + element + " 0");
		var bullet = All<Bullet> ().Single ();
		Until (() => monster.Health != health);
		// Health 10, four fire tiles on red: 4 damage leaves 6 and scores 4 × 100 × 2 = 800. On
		// blue, half leaves 8 and scores 200. At health 1 only 1 is spent, scoring 200 or 100, and
		// the bullet flies on with 3. Air does 1 and scores 100.
		Assert.Equal (healthLeft, monster.Health);
		Assert.Equal (score, MainGameStateManager.Instance.Damage);
		Assert.Equal (bulletLeft == 0, bullet.NeedDelete);
		if (bulletLeft > 0) {
			Assert.Equal (bulletLeft, bullet.Damage);
			// A bullet that flies on keeps particle size 4.
			Assert.Equal (4f, bullet.GetComponent<ParticleSystem> ().startSize);
		}
	}

	[Theory]
	[InlineData (1, 2, 1, 0)]
	[InlineData (10, 6, 6, 4)]
	[InlineData (11, 7, 7, 4)]
	[InlineData (12, 8, 8, 4)]
	[InlineData (13, 8, 8, 4)]
	[InlineData (14, 9, 9, 5)]
	[InlineData (15, 10, 10, 5)]
	[InlineData (16, 10, 10, 5)]
	public void LevelInfoCountsTheMonstersOfARound (int round, int speeders, int peons, int biggies) {
		var level = LevelInfo.GetLevel (round);
		// Counts do not rise evenly: rounds 12 and 13 both give 8 speeders and 8 peons.
		Assert.Equal (new[] { speeders, peons, biggies }, new[] { level.SpeedersCount, level.PeonsCount, level.BiggiesCount });
	}

	[Theory]
	[InlineData (6, 10, false)]
	[InlineData (7, 10, true)]
	[InlineData (7, 9, false)]
	[InlineData (14, 20, true)]
	[InlineData (15, 10, false)]
	public void RoundsSevenToFourteenPauseLongAfterEveryTenthSpawn (int round, int spawned, bool longGap) {
		PlayerPrefs.SetString ("MainGameState", "GamePlay");
		PlayerPrefs.SetInt ("CurrentLevel", round);
		Restart ();
		Do ("click Play");
		// One frame after the spawn count is forced, the gap is 5 to 10 seconds only after a tenth
		// spawn in rounds 7 to 14; otherwise it is 2.
		GameplayManager.Instance.CurrentLevelMonstersInstantiateCount = spawned;
		Do ("wait 0.02");
		var gap = GameplayManager.Instance.SpawnInterval;
		Assert.True (longGap ? gap >= 5 && gap <= 10 : gap == 2, "gap " + gap);
		// A tenth of a second later the gap has not been drawn again.
		Do ("wait 0.1");
		Assert.Equal (gap, GameplayManager.Instance.SpawnInterval);
	}

	[Theory]
	[InlineData (0, MyMonsterType.Peon, "MiddleRedSkull(Clone)")]
	[InlineData (1, MyMonsterType.Biggy, "BigGreenSkull(Clone)")]
	[InlineData (2, MyMonsterType.MainType, "BlueSkull(Clone)")]
	[InlineData (0, MyMonsterType.Speeder, null)]
	[InlineData (3, MyMonsterType.Peon, null)]
	public void ShowDeathPicksTheSkullByColourAndType (int color, MyMonsterType type, string skull) {
		Do ("click Play");
		BulletsManager.Instance.ShowDeath (new Vector3 (), Colors[color], type);
		// No skull is left for a Speeder or for a white monster.
		Assert.Equal (skull, Engine.Objects.Select (o => o.name).SingleOrDefault (n => n.EndsWith ("Skull(Clone)")));
	}

	[Theory]
	[InlineData (0, 0, 0, "BuyContinue BuyRestart Timer")]
	[InlineData (1, 1, 0, "ContinueGame Restart")]
	[InlineData (1, 0, 1, "ContinueGame(disabled) Restart")]
	public void GameOverPanelShowsTheButtonsTheBalancesCallFor (int tries, int continues, int continueBought, string shown) {
		Soomla.Store.StoreInventory.GiveItem ("currency_tries", tries);
		Soomla.Store.StoreInventory.GiveItem ("game_continue", continues);
		StartFromGameOver (1);
		var panel = GameplayManager.Instance.GameOverPanel;
		// Turning the panel off and on makes it choose its buttons again with ContinueBought set.
		// For example, one try, no continue and ContinueBought 1 show ContinueGame disabled beside
		// Restart.
		panel.SetActive (false);
		GameplayManager.Instance.ContinueBought = continueBought;
		panel.SetActive (true);
		var buttons = panel.GetComponent<GameOverPanel> ();
		var visible = new[] { buttons.RestartButton, buttons.BuyRestartButton, buttons.BuyContinueButton, buttons.ContinueGameButton }
			.Where (b => b.gameObject.activeInHierarchy).Select (b => b.name + (b.interactable ? "" : "(disabled)"))
			.Concat (buttons.TimerToNewLiveText.gameObject.activeInHierarchy ? new[] { "Timer" } : new string[0]);
		Assert.Equal (shown, string.Join (" ", visible.OrderBy (n => n)));
	}
}
