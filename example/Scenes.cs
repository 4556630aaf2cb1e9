/*
 * Builds the two scenes in code. Register stores one builder per scene name in Engine.Scenes and
 * puts the DeadAudio prefab and the sound clips in Engine.Assets, so it must run before the first
 * level loads. Each builder makes its objects with Make, adds the game's scripts and links their
 * fields, buttons and listeners. Bullets, effects, monsters and DeadAudio are built like scene
 * objects and then taken out by Engine.Prefab, so they get no messages. Dialogs get their children
 * first and are hidden last, so the children start inactive with them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The engine's part: MenuScene and GameScene with their prefabs, built in code as the Inspector
/// would have set them. Lane r runs along y = 2r; its monsters walk left at z = -3r.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The x of every lane's left end, where matches fire from.
	/// </summary>
	public const float LeftEnd = -9f;

	public static void Register () {
		Engine.Scenes["MenuScene"] = MenuScene;
		Engine.Scenes["GameScene"] = GameScene;
		// Made in the scene like any object, then turned into an asset by Engine.Prefab, which
		// takes it and its children out of the scene.
		var deadAudio = Make ("DeadAudio");
		deadAudio.AddComponent<AudioSource> ();
		deadAudio.AddComponent<DeadAudio> ();
		Engine.Assets["DeadAudio"] = Engine.Prefab (deadAudio);
		foreach (var clip in new[] { "Sounds/dead_big", "Sounds/middle_start", "Sounds/dead_middle", "Sounds/warning" }) {
			Engine.Assets[clip] = new AudioClip (clip, 1f);
		}
	}

	/// <summary>Where a match in board row ROW fires from: the left end of that row's lane.</summary>
	public static Vector3 MatchPosition (int row) {
		// Row 2 gives (-9, 4, -56): x at the left end, y on the lane, and z 50 below the lane's
		// -3r.
		return new Vector3 (LeftEnd, 2 * row, -3 * row - 50);
	}

	/// <summary>
	/// Engine.Load calls this while building, so Awake and OnEnable reach these scripts only after
	/// the whole scene exists.
	/// </summary>
	static void MenuScene () {
		Make ("Main Camera").AddComponent<Camera> ();
		var audio = Make ("AudioController");
		audio.AddComponent<AudioSource> ();
		audio.AddComponent<AudioController> ().Music = new[] { new AudioClip ("Music/track1", 30), new AudioClip ("Music/track2", 40), new AudioClip ("Music/track3", 50) };
		Make ("MainGameStateManager").AddComponent<MainGameStateManager> ();
		Make ("BillingManager").AddComponent<BillingManager> ();
		Make ("GPSManager").AddComponent<GPSManager> ();
		var navigation = Make ("NavigationManager").AddComponent<NavigationManager> ();
		navigation.AboutPanel = Make ("AboutPanel");
		MakeText ("AboutText", navigation.AboutPanel, "Match tiles to fire elemental bullets at the monsters.");
		MakeButton ("Close", navigation.AboutPanel, () => navigation.SetAboutVisible (false));
		// Hidden after its text and Close button are made, so both start inactive with it.
		navigation.AboutPanel.SetActive (false);
		// The menu buttons call NavigationManager directly; About and Close reach the same
		// SetAboutVisible with opposite arguments.
		MakeButton ("Play", null, navigation.StartGame);
		MakeButton ("Leaderboard", null, navigation.ShowLeaderboard);
		MakeButton ("BuyTries", null, navigation.BuyTry);
		MakeButton ("SpendTry", null, navigation.SpendTry);
		MakeButton ("About", null, () => navigation.SetAboutVisible (true));
		SoundButton ();
		// The Tries label shows its count through ShopAssetsListener of type Tries.
		MakeText ("Tries", null).gameObject.AddComponent<ShopAssetsListener> ().Type = ShopAssetsListener.AssetType.Tries;
		Make ("DeletePlayerPrefs").AddComponent<DeletePlayerPrefs> ();
	}

	static void GameScene () {
		// The camera sits at (0, 3, -10), unlike MenuScene's camera at the origin.
		Make ("Main Camera", null, 0, 3, -10).AddComponent<Camera> ();
		Make ("MainGameStateManager").AddComponent<MainGameStateManager> ();
		Make ("GPSManager").AddComponent<GPSManager> ();
		Make ("GameManager").AddComponent<GameManager> ();
		var bullets = Make ("BulletsManager").AddComponent<BulletsManager> ();
		// The shoot sound is an AudioSource on the BulletsManager's own object.
		bullets.ShootSound = bullets.gameObject.AddComponent<AudioSource> ();
		bullets.AirPrefab = Bullet ("AirBullet", BulletType.Air);
		bullets.FirePrefab = Bullet ("FireBullet", BulletType.Fire);
		bullets.EarthPrefab = Bullet ("EarthBullet", BulletType.Earth);
		bullets.WaterPrefab = Bullet ("WaterBullet", BulletType.Water);
		bullets.BigAirPrefab = Bullet ("BigAirBullet", BulletType.Air);
		bullets.BigFirePrefab = Bullet ("BigFireBullet", BulletType.Fire);
		bullets.BigEarthPrefab = Bullet ("BigEarthBullet", BulletType.Earth);
		bullets.BigWaterPrefab = Bullet ("BigWaterBullet", BulletType.Water);
		bullets.AirExplosion = Effect ("AirExplosion");
		bullets.FireExplosion = Effect ("FireExplosion");
		bullets.EarthExplosion = Effect ("EarthExplosion");
		bullets.WaterExplosion = Effect ("WaterExplosion");
		bullets.RedSkull = Effect ("RedSkull");
		bullets.GreenSkull = Effect ("GreenSkull");
		bullets.BlueSkull = Effect ("BlueSkull");
		bullets.BigRedSkull = Effect ("BigRedSkull");
		bullets.BigGreenSkull = Effect ("BigGreenSkull");
		bullets.BigBlueSkull = Effect ("BigBlueSkull");
		bullets.MiddleRedSkull = Effect ("MiddleRedSkull");
		bullets.MiddleGreenSkull = Effect ("MiddleGreenSkull");
		bullets.MiddleBlueSkull = Effect ("MiddleBlueSkull");
		var warning = Make ("WarningSound");
		warning.AddComponent<AudioSource> ();
		warning.AddComponent<WarningSound> ();
		var navigation = Make ("NavigationManager").AddComponent<NavigationManager> ();

		var gameplay = Make ("GameplayManager").AddComponent<GameplayManager> ();
		// One spawn place per lane: Respawn r at y = 2r, for rows 0 to 3, which are the rows
		// Program's match accepts.
		gameplay.Respawns = new GameObject[4];
		for (int row = 0; row < 4; row++) {
			gameplay.Respawns[row] = Make ("Respawn" + row, null, 0, 2 * row);
			gameplay.Respawns[row].AddComponent<SpawnPlace> ();
		}
		// Health and speed: Speeder 1 and 1.5, Peon 2 and 1, Biggy 4 and 0.5.
		gameplay.Monsters = new[] { Monster ("Speeder", 1, 1.5f), Monster ("Peon", 2, 1), Monster ("Biggy", 4, 0.5f) };
		gameplay.RoundNumberLabel = MakeText ("RoundNumberLabel", null);
		gameplay.GameOverLabel = MakeText ("GameOverLabel", null, "Game Over");
		gameplay.GameOverLabel.gameObject.SetActive (false);
		gameplay.BeginLevelAudioSource = gameplay.gameObject.AddComponent<AudioSource> ();
		gameplay.BeginLevelAudioSource.clip = new AudioClip ("Sounds/round_begin", 1);
		// Box centred at (-5, 3, -5) with size 1 by 10 by 20, spanning y -2 to 8 and z -15 to 5,
		// so it covers all four lanes (y 0 to 6, z 0 to -9). A monster's 1-wide box overlaps it
		// while the monster's x is between -6 and -4.
		Make ("DangerObject", null, -5, 3, -5).AddComponent<Collider> ().size = new Vector3 (1, 10, 20);
		// Same box two units further left, at x = -7, so a monster walking left reaches
		// DangerObject first.
		Make ("GameOverObject", null, -7, 3, -5).AddComponent<Collider> ().size = new Vector3 (1, 10, 20);
		MakeText ("Score", null).gameObject.AddComponent<ScoreLabel> ();
		MakeButton ("Pause", null, gameplay.Pause);
		MakeButton ("Help", null, gameplay.ShowTutorial);
		// The game scene's sound button has IsMainMenu set to false; MenuScene's keeps the
		// component's own value.
		SoundButton ().IsMainMenu = false;

		gameplay.TutorialDialog = Make ("TutorialDialog");
		MakeText ("TutorialText", gameplay.TutorialDialog, "Match tiles of one element to fire at the monster of its colour.");
		MakeButton ("TutorialContinue", gameplay.TutorialDialog, gameplay.TutorialContinue);

		gameplay.PauseDialog = Make ("PauseDialog");
		var pause = gameplay.PauseDialog.AddComponent<PausePanel> ();
		pause.ContinueButton = MakeButton ("Continue", gameplay.PauseDialog, gameplay.RunFromPause).gameObject;
		// Restart first opens the inner RestartPanel, and only its Yes button calls
		// RestartButtonClick.
		pause.RestartButton = MakeButton ("Restart", gameplay.PauseDialog, pause.ShowRestartDialog).gameObject;
		pause.MenuButton = MakeButton ("Menu", gameplay.PauseDialog, navigation.GoToMenu).gameObject;
		pause.RestartPanel = Make ("RestartPanel", gameplay.PauseDialog);
		MakeButton ("Yes", pause.RestartPanel, pause.RestartButtonClick);
		MakeButton ("No", pause.RestartPanel, pause.HideRestartPanel);
		// Hidden inside a dialog that is itself hidden below, so it stays inactive when
		// PauseDialog is shown.
		pause.RestartPanel.SetActive (false);

		gameplay.RoundCompleteDialog = Make ("RoundCompleteDialog");
		gameplay.RoundCompleteDialog.AddComponent<RoundCompletePanel> ().RoundCompleteLabel = MakeText ("RoundCompleteLabel", gameplay.RoundCompleteDialog);
		MakeButton ("Next", gameplay.RoundCompleteDialog, gameplay.StartNextLevel);
		// Round complete offers NavigationManager.ShowMenu, while the pause dialog's Menu calls
		// GoToMenu.
		MakeButton ("Menu", gameplay.RoundCompleteDialog, navigation.ShowMenu);

		gameplay.FacebookPanel = Make ("FacebookPanel");
		MakeText ("FacebookText", gameplay.FacebookPanel, "New best round! Share it?");
		// Skip leaves the share panel by calling GameOver with false.
		MakeButton ("Skip", gameplay.FacebookPanel, () => gameplay.GameOver (false));

		gameplay.GameOverPanel = Make ("GameOverPanel");
		var gameOver = gameplay.GameOverPanel.AddComponent<GameOverPanel> ();
		gameOver.RestartButton = StateButton ("Restart", gameplay.GameOverPanel, gameplay.Restart, InteractibeButtonType.HasTries);
		// BuyRestart and BuyContinue get no listener here; both are handed to DinamicEventsAdd
		// below, as ToMenu and BuyContinue.
		gameOver.BuyRestartButton = MakeButton ("BuyRestart", gameplay.GameOverPanel, null);
		gameOver.BuyContinueButton = StateButton ("BuyContinue", gameplay.GameOverPanel, null, InteractibeButtonType.NoContinues);
		// Restart, BuyContinue and ContinueGame each carry an InteractibeStateButton whose
		// ButtonType names the store condition it follows.
		gameOver.ContinueGameButton = StateButton ("ContinueGame", gameplay.GameOverPanel, gameplay.Continue, InteractibeButtonType.HasContinues);
		gameOver.TimerToNewLiveText = MakeText ("Timer", gameplay.GameOverPanel);
		MakeButton ("Menu", gameplay.GameOverPanel, gameplay.ToMainMenu);
		MakeText ("Continues", gameplay.GameOverPanel).gameObject.AddComponent<ShopAssetsListener> ().Type = ShopAssetsListener.AssetType.Continues;
		var buying = gameplay.gameObject.AddComponent<DinamicEventsAdd> ();
		buying.BuyContinue = gameOver.BuyContinueButton;
		buying.ToMenu = gameOver.BuyRestartButton;

		// All five dialogs are hidden only after their children are built, so every child starts
		// inactive with its dialog.
		foreach (var dialog in new[] { gameplay.TutorialDialog, gameplay.PauseDialog, gameplay.RoundCompleteDialog, gameplay.FacebookPanel, gameplay.GameOverPanel }) {
			dialog.SetActive (false);
		}
	}

	/// <summary>
	/// The position is set as localPosition after parenting, so for a child it is an offset: a
	/// monster's ProgressBar sits 1.2 above the monster.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		var made = new GameObject (name);
		if (parent != null) made.transform.parent = parent.transform;
		made.transform.localPosition = new Vector3 (x, y, z);
		return made;
	}

	static Text MakeText (string name, GameObject parent, string text = "") {
		var label = Make (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static Button MakeButton (string name, GameObject parent, UnityAction click) {
		var button = Make (name, parent).AddComponent<Button> ();
		// A null click adds no listener, which leaves the button to be wired elsewhere.
		if (click != null) button.onClick.AddListener (click);
		return button;
	}

	static Button StateButton (string name, GameObject parent, UnityAction click, InteractibeButtonType type) {
		var button = MakeButton (name, parent, click);
		button.gameObject.AddComponent<InteractibeStateButton> ().ButtonType = type;
		return button;
	}

	static MainMenuSoundButton SoundButton () {
		var button = MakeButton ("Sound", null, null);
		var sound = button.gameObject.AddComponent<MainMenuSoundButton> ();
		// The listener is added after MakeButton because its target is the MainMenuSoundButton
		// that lives on the button's own object.
		button.onClick.AddListener (sound.MainMenuSoundButtonClick);
		return sound;
	}

	/// <summary>Small bullets keep Damage 1; BulletsManager sets the damage of air and big ones.</summary>
	static GameObject Bullet (string name, BulletType type) {
		var bullet = Make (name);
		var script = bullet.AddComponent<Bullet> ();
		script.Type = type;
		script.Speed = 10;
		var particles = bullet.AddComponent<ParticleSystem> ();
		particles.startSize = 6;
		particles.emissionRate = 60;
		Make ("Collider", bullet).AddComponent<Collider> ().size = new Vector3 (0.5f, 0.5f, 1);
		return Engine.Prefab (bullet);
	}

	static GameObject Effect (string name) {
		var effect = Make (name);
		effect.AddComponent<Explosion> ();
		return Engine.Prefab (effect);
	}

	static GameObject Monster (string name, float health, float speed) {
		var monster = Make (name);
		var script = monster.AddComponent<MonsterBehavior> ();
		script.Health = health;
		script.Speed = speed;
		monster.AddComponent<Animator> ();
		monster.AddComponent<SpriteRenderer> ();
		monster.AddComponent<Collider> ().size = new Vector3 (1, 2, 1);
		// The bar and its Background and Foreground children are part of the monster's subtree, so
		// Engine.Prefab takes them out of the scene with it.
		var bar = Make ("ProgressBar", monster, 0, 1.2f);
		script.ProgressBar = bar.AddComponent<ProgressBar> ();
		script.ProgressBar.Background = Make ("Background", bar);
		script.ProgressBar.Foreground = Make ("Foreground", bar);
		return Engine.Prefab (monster);
	}
}
