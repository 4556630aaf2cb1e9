/*
 * Runs a round-based monster game as a state machine kept in GamePlayState. SetNewState does the
 * work of entering a state, such as showing dialogs, setting time scale and the movement flag, and
 * saving the level and continue count. Update does each frame's work for the current state: Init
 * builds the round's monster queue from LevelInfo, and Play spawns queued monsters on a timer and
 * opens the round-complete dialog once nothing is queued or alive. MonsterKilled removes a dead
 * monster from the live lists, so a round only ends once every death is reported there. IAmMonster
 * maps a monster type to a prefab index, and LevelInfo precomputes how many of each type a round
 * has.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Linq;

public class GameplayManager : MonoBehaviour 
{
	/// <summary>
	/// Spawning picks an index with Random.Range(0, 4), so this needs at least four entries.
	/// </summary>
	public GameObject[] Respawns;
	/// <summary>
	/// Indexed by IAmMonster.GetPrefabIndex: 0 speeder, 1 peon, 2 biggy.
	/// </summary>
	public GameObject[] Monsters;
	public float LastSpawnTime;
	/// <summary>
	/// Recomputed every Play frame; it differs from ConstSpawnInterval only during a rest gap
	/// between spawns.
	/// </summary>
	public float SpawnInterval = 2f;
	public float ConstSpawnInterval = 2f;
	public float ConstSpawnIntervalPauseMin = 5f;
	public float ConstSpawnIntervalPauseMax = 10f;

	public int LevelNumber;
	public LevelInfo CurrentLevel;
	public Text RoundNumberLabel;
	/// <summary>
	/// Holds monsters queued but not yet spawned. MonstersToKill holds spawned ones still alive,
	/// and MonsterObjects holds their scene objects.
	/// </summary>
	List<IAmMonster> MonstersToInstantiate = new List<IAmMonster>();
	List<IAmMonster> MonstersToKill = new List<IAmMonster>();
	List<GameObject> MonsterObjects = new List<GameObject>();
	public LevelState GamePlayState;
	public Text GameOverLabel;
	public GameObject GameOverPanel;
	public int ContinueBought;
	public float GameOverLabelVisibleInterval = 2.5f;
	/// <summary>
	/// Set on entering FBShare or GameOverLabel; Update measures GameOverLabelVisibleInterval from
	/// it.
	/// </summary>
	float GameOverTimeBegin;
	public GameObject PauseDialog, RoundCompleteDialog, TutorialDialog;
	public AudioSource BeginLevelAudioSource;
	public GameObject FacebookPanel;

	public Color[] Colors = new Color[] { Color.red, Color.green, Color.blue };

	#region Static references
	public static GameplayManager Instance = null;
	#endregion

	#region Monobehaviour
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// The saved main state picks the entry: a saved GameOver opens the menu, a saved GamePlay
	/// replays the stored level through Init, and anything else opens the tutorial, which resets to
	/// level 1 unless the current state is Play.
	/// </summary>
	void Start () 
	{
		if (MainGameStateManager.Instance.State == MainGameState.GameOver ||
			MainGameStateManager.Instance.State == MainGameState.GamePlay)
		{
			LevelNumber = MainGameStateManager.Instance.CurrentLevel;
			if (MainGameStateManager.Instance.State == MainGameState.GameOver)
			{
				SetNewState (LevelState.GameOverMenu);
				InitRoundNumberLabel ();
			}
			if (MainGameStateManager.Instance.State == MainGameState.GamePlay)
			{
				SetNewState (LevelState.Init);
			}
			ContinueBought = MainGameStateManager.Instance.ContinueBought;
		}
		else
		{
			SetNewState(LevelState.TutoriaDialog);
		}
	}

	/// <summary>
	/// Entries leave MonsterObjects only through MonsterKilled; this loop just asks each object to
	/// destroy itself.
	/// </summary>
	private void CleanMonsters()
	{
		MonstersToInstantiate.Clear ();
		MonstersToKill.Clear ();
		foreach (var monsterObject in MonsterObjects)
		{
			monsterObject.GetComponent<MonsterBehavior> ().SelfDestroy ();
		}
	}

	#endregion

	#region Private
	/// <summary>
	/// Appends without clearing. The order of types does not matter because spawning picks from the
	/// queue at random.
	/// </summary>
	private void FillMonsters()
	{
		for (int i = 0; i < CurrentLevel.BiggiesCount; i++)
		{
			MonstersToInstantiate.Add(new IAmMonster(MyMonsterType.Biggy));
		}
		for (int i = 0; i < CurrentLevel.PeonsCount; i++)         
		{
			MonstersToInstantiate.Add(new IAmMonster(MyMonsterType.Peon));        
		}         
		for (int i = 0; i < CurrentLevel.SpeedersCount; i++)         
		{             
			MonstersToInstantiate.Add(new IAmMonster(MyMonsterType.Speeder));         
		}
	}
	#endregion

	#region Public
	/// <summary>
	/// Removes by reference, so it relies on the IAmMonster instance that spawning stored on the
	/// MonsterBehavior.
	/// </summary>
	public void MonsterKilled(GameObject monster)
	{
		MonstersToKill.Remove (monster.GetComponent<MonsterBehavior>().Monster);
		MonsterObjects.Remove (monster);
	}

	/// <summary>
	/// With prepareResult set, reaching a level above the saved best records it and shifts the old
	/// best into MaxPrevLevelReached. For example, level 5 over a best of 3 gives Max 5 and Prev 3,
	/// then FBShare. The same happens if MaxPrevLevelReached is 0.
	/// </summary>
	public void GameOver(bool prepareResult)
	{
		GPSManager.Instance.SendHighestScoreToLeaderBoard (Mathf.RoundToInt (MainGameStateManager.Instance.Damage));
		MainGameStateManager.Instance.PrevDamageSaveValue = 0;

		if (prepareResult)
		{
			bool newBestValue = Instance.LevelNumber > MainGameStateManager.Instance.MaxLevelReached;
			if (newBestValue || MainGameStateManager.Instance.MaxPrevLevelReached == 0)
			{
				MainGameStateManager.Instance.MaxPrevLevelReached = MainGameStateManager.Instance.MaxLevelReached;
				MainGameStateManager.Instance.MaxLevelReached = Instance.LevelNumber;
				MainGameStateManager.Instance.FixMaxLevelReached ();
				GPSManager.Instance.SendResultToLeaderBoard (MainGameStateManager.Instance.MaxLevelReached);
				SetNewState (LevelState.FBShare);
			} else
			{
				SetNewState (LevelState.GameOverLabel);
			}
		}else
		{
			FacebookPanel.SetActive (false);
			SetNewState (LevelState.GameOverLabel);
		}
	}

	public void Restart()
	{
		SetNewState (LevelState.Restart);
	}

	public void Continue()
	{
		SetNewState (LevelState.Continue);
	}

	/// <summary>
	/// This and the next two calls are ignored unless the current state matches.
	/// </summary>
	public void RunFromPause()
	{
		if (GamePlayState == LevelState.PauseDialog)
		{
			SetNewState (LevelState.Play);
		}
	}

	public void Pause()
	{
		if (GamePlayState == LevelState.Play)
		{
			SetNewState (LevelState.PauseDialog);
		}
	}

	public void ShowTutorial()
	{
		if (GamePlayState == LevelState.Play)
		{
			SetNewState (LevelState.TutoriaDialog);
		}
	}

	public void StartNextLevel()
	{
		SetNewState(LevelState.Init);
	}
	#endregion

	#region FSM
	/// <summary>
	/// Resetting LastSpawnTime makes the first spawn wait one full interval.
	/// </summary>
	private void InitLevel()
	{
		LastSpawnTime = Time.time;
		CurrentLevel = LevelInfo.GetLevel(LevelNumber);
		FillMonsters();
		InitRoundNumberLabel();
		CurrentLevelMonstersInstantiateCount = 0;
		if (ScoreLabel.Instance != null) ScoreLabel.Instance.SetValue (Mathf.RoundToInt (MainGameStateManager.Instance.Damage));
	}

	private void InitRoundNumberLabel()
	{
		RoundNumberLabel.text = "Round " + LevelNumber.ToString();
	}

	/// <summary>
	/// Saves the level and updates LevelNumber. SaveLevelWithoutCheckout below saves only, so the
	/// shown round stays current until Init advances it.
	/// </summary>
	void SetNewLevel(int value)
	{
		MainGameStateManager.Instance.CurrentLevel = value;
		MainGameStateManager.Instance.FixCurrentLevel ();
		LevelNumber = value;
	}
	void SaveLevelWithoutCheckout(int value)
	{
		MainGameStateManager.Instance.CurrentLevel = value;
		MainGameStateManager.Instance.FixCurrentLevel ();
	}

	/// <summary>
	/// On the first showing this marks the tutorial as seen and starts the round through Init;
	/// after that it resumes play.
	/// </summary>
	public void TutorialContinue()
	{
		if(MainGameStateManager.Instance.TutorialShowed == 0)
		{
			MainGameStateManager.Instance.TutorialShowed = 1;
			MainGameStateManager.Instance.FixTutorialShowed ();
			SetNewState (LevelState.Init);
		}else
		{
			SetNewState(LevelState.Play);
		}
		TutorialDialog.SetActive(false);
	}

	/// <summary>
	/// Branches compare the new value with the old GamePlayState, so the assignment at the end must
	/// stay last. The first two checks are independent; the rest form one chain.
	/// </summary>
	private void SetNewState(LevelState value)
	{
		if (value == LevelState.TutoriaDialog)
		{
			if (GamePlayState == LevelState.Play)
			{
				GameManager.Instance.canMove = false;
				Time.timeScale = 0f;
			} else
			{
				SetNewLevel (1);
			}
			TutorialDialog.SetActive(true);
		}
		// Entering Init from the round-complete dialog advances the round, for example 4 to 5.
		if (value == LevelState.Init && GamePlayState == LevelState.RoundCompletedDialog)
		{
			RoundCompleteDialog.SetActive(false);
			SetNewLevel(1 + LevelNumber);
			GameManager.Instance.canMove = true;
		}
		if (value == LevelState.Play)
		{
			// Play entered from the tutorial also resets time scale here; TutorialContinue hides
			// the tutorial dialog itself.
			if (GamePlayState == LevelState.PauseDialog || GamePlayState == LevelState.TutoriaDialog)
			{
				PauseDialog.SetActive(false);
				Time.timeScale = 1f;
				GameManager.Instance.canMove = true;
			}
			MainGameStateManager.Instance.State = MainGameState.GamePlay;
		}else if (value == LevelState.FBShare)
		{
			CleanMonsters();
			GameManager.Instance.canMove = false;
			GameOverTimeBegin = Time.time;
			FacebookPanel.SetActive (true);
		}
		else if (value == LevelState.GameOverLabel)
		{
			CleanMonsters();
			GameManager.Instance.canMove = false;
			GameOverTimeBegin = Time.time;
			MainGameStateManager.Instance.State = MainGameState.GameOver;
			GameOverLabel.gameObject.SetActive (true);
		}
		else if (value == LevelState.GameOverMenu)
		{
			GameOverLabel.gameObject.SetActive (false);
			GameOverPanel.SetActive (true);
		}
		else if (value == LevelState.PauseDialog)
		{
			GameManager.Instance.canMove = false;
			Time.timeScale = 0f;
			PauseDialog.SetActive (true);
		} else if (value == LevelState.RoundCompletedDialog)
		{
			GameManager.Instance.canMove = false;
			RoundCompleteDialog.SetActive (true);
			// Saves the next round so a reload resumes there, while LevelNumber stays until Init
			// adds one.
			SaveLevelWithoutCheckout (1 + LevelNumber);
		}
		else if (value == LevelState.Restart)
		{
			// Update then moves Restart straight to Init without SetNewState, so level 1 set below
			// is what InitLevel loads.
			MainGameStateManager.Instance.ResetDamage();
			if (GamePlayState == LevelState.PauseDialog)
			{
				Time.timeScale = 1f;
				PauseDialog.SetActive (false);
				CleanMonsters ();
			}
			if (GamePlayState == LevelState.GameOverMenu)
			{
				GameOverPanel.SetActive (false);
			}
			SetNewLevel (1);
			GameManager.Instance.canMove = true;
			SetContinueBought(0);
			BillingManager.Instance.SpendTry();
		}
		else if (GamePlayState == LevelState.Continue)
		{
			GameManager.Instance.canMove = true;
			GameOverPanel.SetActive (false);
			BillingManager.Instance.SpendContinue();
			SetContinueBought(1);
		}
		// The main state is saved only on entering Play or GameOverLabel.
		if (value == LevelState.Play || value == LevelState.GameOverLabel)
		{
			MainGameStateManager.Instance.FixCurrentState ();
		}
		GamePlayState = value;
	}

	void Update()
	{
		if (GamePlayState == LevelState.Init)
		{
			InitLevel ();
			if (AudioController.Instance.SoundEnabled)
			{
				BeginLevelAudioSource.Play ();
			}
			SetNewState(LevelState.Play);
		}
		else if (GamePlayState == LevelState.Play)
		{
			// The spawn code below still runs this frame, but an empty queue makes it do nothing.
			if (MonstersToInstantiate.Count == 0 && MonstersToKill.Count == 0)
			{
				SetNewState(LevelState.RoundCompletedDialog);
			}

			if (MonstersToInstantiate.Count > 0) 
			{
				// In rounds 7 to 14, after every tenth spawn, the next gap becomes a random 5 to
				// 10 seconds instead of 2, drawn once and kept until that spawn. For example, the
				// 11th monster of round 8 waits that long.
				SpawnInterval = LevelNumber > 6 && LevelNumber < 15 && CurrentLevelMonstersInstantiateCount > 0 && CurrentLevelMonstersInstantiateCount % 10 == 0 ? 
					(SpawnInterval != ConstSpawnInterval ? SpawnInterval : UnityEngine.Random.Range (ConstSpawnIntervalPauseMin, ConstSpawnIntervalPauseMax))
					: ConstSpawnInterval;
			}
			if (SpawnInterval != ConstSpawnInterval) Debug.Log ("New spawn interval is " + SpawnInterval);
			// The check uses strict >, so at least SpawnInterval seconds must have passed since
			// LastSpawnTime.
			if (Time.time - LastSpawnTime > SpawnInterval && MonstersToInstantiate.Count > 0)
			{
				LastSpawnTime = Time.time;
				var nextMonster = MonstersToInstantiate[UnityEngine.Random.Range(0, MonstersToInstantiate.Count)];
				CurrentLevelMonstersInstantiateCount++;
				MonstersToInstantiate.Remove(nextMonster);
				MonstersToKill.Add(nextMonster);
				// The integer Random.Range excludes its upper bound, so this gives lanes 0 to 3.
				int respawnIndex = UnityEngine.Random.Range(0, 4);
				var go = (GameObject)Instantiate(Monsters[IAmMonster.GetPrefabIndex(nextMonster)], Respawns[respawnIndex].transform.position, Quaternion.identity);
					if (nextMonster.Type == MyMonsterType.Biggy)
				{
					go.transform.Translate (0, 1, 0);
				}
				// Each lane sits 3 units further along negative z, so lane 2 is moved by -6;
				// biggies are also raised 1 unit.
				go.transform.Translate(0, 0, -3 * respawnIndex);
				// The index is 0 to 2, so Colors needs at least three entries.
				go.GetComponent<MonsterBehavior>().MyColor = Colors[UnityEngine.Random.Range(0, 3)];
				go.GetComponent<MonsterBehavior>().Monster = nextMonster;
				MonsterObjects.Add(go);
			}
		}
		else if (GamePlayState == LevelState.PauseDialog || GamePlayState == LevelState.RoundCompletedDialog)
		{
			
		}
		else if (GamePlayState == LevelState.GameOverLabel)
		{
			// With the default 2.5 seconds, the label shows that long before the menu opens.
			if (GameOverLabelVisibleInterval < Time.time - GameOverTimeBegin)
			{
				SetNewState (LevelState.GameOverMenu);
			}
		}
		else if (GamePlayState == LevelState.GameOverMenu)
		{
		}
		else if (GamePlayState == LevelState.Restart)
		{
			// Assigned directly, so no entry work runs; the next frame's Init builds the round.
			GamePlayState = LevelState.Init;
		}else if(GamePlayState == LevelState.Continue)
		{
			// Goes through SetNewState so the continue branch runs, then replays the same
			// LevelNumber.
			SetNewState(LevelState.Init);
		}
	}
	#endregion

	/// <summary>
	/// Spawns so far this round; InitLevel resets it, and the rest-gap rule in Update reads it.
	/// </summary>
	public int CurrentLevelMonstersInstantiateCount;
	/// <summary>
	/// Keeps the field and the saved copy in step and saves it.
	/// </summary>
	private void SetContinueBought(int val)
	{
		ContinueBought = val;
		MainGameStateManager.Instance.ContinueBought = val;
		MainGameStateManager.Instance.FixCurrentContinueBought ();
	}

	public void ToMainMenu()
	{
		Application.LoadLevel ("MenuScene");
	}
}

/// <summary>
/// A type tag compared by reference in the monster lists; GetPrefabIndex returns 1 for any type it
/// does not list.
/// </summary>
public class IAmMonster
{
	public MyMonsterType Type;
	public IAmMonster(MyMonsterType type)
	{
		Type = type;
	}

	public static int GetPrefabIndex(IAmMonster monster)
	{
		if (monster.Type == MyMonsterType.Speeder)
		{
			return 0;
		}
		if (monster.Type == MyMonsterType.Peon)
		{
			return 1;
		} 
		if (monster.Type == MyMonsterType.Biggy)
		{
			return 2;
		}
		return 1;
	}
}
/// <summary>
/// Speeder, peon and biggy counts for 1000 rounds. The first ten rounds are set by hand, and the
/// rest grow in groups of three.
/// </summary>
public class LevelInfo
{
	public static int[] SpeedersCounting = new int[1000] ;
	public static int[] PeonsCounting = new int[1000] ;
	public static int[] BiggiesCounting = new int[1000] ;
	
	static LevelInfo()
	{
		int speedersAndPeons = 7;
		int biggies = 4;
		SpeedersCounting [0] = 2;
		SpeedersCounting [1] = 2;
		SpeedersCounting [2] = 2;
		SpeedersCounting [3] = 3;
		SpeedersCounting [4] = 3;
		SpeedersCounting [5] = 4;
		SpeedersCounting [6] = 4;
		SpeedersCounting [7] = 5;
		SpeedersCounting [8] = 6;
		SpeedersCounting [9] = 6;
		PeonsCounting [0] = 1;
		PeonsCounting [1] = 2;
		PeonsCounting [2] = 2;
		PeonsCounting [3] = 3;
		PeonsCounting [4] = 3;
		PeonsCounting [5] = 4;
		PeonsCounting [6] = 4;
		PeonsCounting [7] = 5;
		PeonsCounting [8] = 6;
		PeonsCounting [9] = 6;
		BiggiesCounting [0] = 0;
		BiggiesCounting [1] = 0;
		BiggiesCounting [2] = 1;
		BiggiesCounting [3] = 1;
		BiggiesCounting [4] = 2;
		BiggiesCounting [5] = 2;
		BiggiesCounting [6] = 3;
		BiggiesCounting [7] = 3;
		BiggiesCounting [8] = 3;
		BiggiesCounting [9] = 4;
		// Trace for rounds 11 to 16: speeders and peons 7, 8, 8, 9, 10, 10 and biggies 4, 4, 4, 5,
		// 5, 5.
		int roundInGroup = 0;
		for (int i = 10; i < 1000; i++)
		{
			if (roundInGroup == 0 || roundInGroup == 1)
			{
				SpeedersCounting[i] = PeonsCounting[i] = speedersAndPeons;
				BiggiesCounting[i] = biggies;
				if(roundInGroup != 1) speedersAndPeons++;
				roundInGroup++;
			} else
			if (roundInGroup == 2)
			{
				SpeedersCounting[i] = PeonsCounting[i] = speedersAndPeons;
				BiggiesCounting[i] = biggies;
				speedersAndPeons++;
				biggies++;
				roundInGroup = 0;
			}
		}
	}

	public LevelInfo(int sp, int pe, int big)
	{
		SpeedersCount = sp;
		PeonsCount = pe;
		BiggiesCount = big;
	}
	public int SpeedersCount {get;set;}
	public int PeonsCount {get;set;}
	public int BiggiesCount {get;set;}

	/// <summary>
	/// levelNumber is 1-based. From 1000 on, the index wraps, so level 1000 reuses round 1's
	/// counts.
	/// </summary>
	public static LevelInfo GetLevel(int levelNumber)
	{
		Debug.Log ("levelNumber " + levelNumber);
		if(levelNumber < 1000)
			return new LevelInfo(SpeedersCounting[levelNumber - 1], PeonsCounting[levelNumber - 1], BiggiesCounting[levelNumber - 1]);

		else
		return new LevelInfo(SpeedersCounting[levelNumber - 1000], PeonsCounting[levelNumber - 1000], BiggiesCounting[levelNumber - 1000]);
	}




}
