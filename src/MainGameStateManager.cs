/*
 * Keeps the game's persistent progress (state, current and best level, tutorial and continue
 * counters, game-over timer, damage score and a record-saved flag) as properties backed by
 * PlayerPrefs. On Awake the single instance registers itself statically and Init loads each value
 * from its key, falling back to a default when the key is absent. Other scripts change the
 * properties and then call the matching Fix method, which writes that value back under the same
 * key. Damage is the one value that also drives the on-screen ScoreLabel, through FixDamage and
 * ResetDamage.
 */
using System;
using UnityEngine;

public class MainGameStateManager : MonoBehaviour {

    /// <summary>
    /// Overwritten by every instance that wakes, so the most recently awoken manager is the one
    /// other scripts such as MonsterBehavior reach through it.
    /// </summary>
    public static MainGameStateManager Instance;
    public float PrevDamageSaveValue;
    public float  DamageSaveInterval = 5;
 
   
    /// <summary>
    /// Loading happens here rather than in Start, so the values are ready by the time any other
    /// component's Start reads Instance.
    /// </summary>
    void Awake()
    {
        Instance = this;
        Init();
    }

   

    public MainGameState State{
        get;set;
    }

     public int CurrentLevel{
        get;set;
    }

     public int ContinueBought
     {
         get;
         set;
     }

     public int TutorialShowed
     {
         get;
         set;
     }

     public bool GameOverTimerActive
     {
         get;
         set;
     }

     public DateTime GameOverTimerDateTime
     {
         get;
         set;
     }

     public int MaxLevelReached
     {
         get;
         set;
     }

     public int MaxPrevLevelReached
     {
         get;
         set;
     }

     public bool LastRecordSaved
     {
         get;
         set;
     }



 

      public int ResetDamageVersion
     {
         get;
         set;
     }

     public float Damage
     {
         get;
         set;
     }

    /// <summary>
    /// CheckResetDamage must run before CheckDamage: on a first launch it writes a zero Damage key,
    /// which CheckDamage then reads back.
    /// </summary>
    private void Init()
     {
         CheckResetDamage();
         CheckDamage();
         CheckGameOverTimer();
         CheckCurrentLevelNumber();
         CheckTutorialShowed();
         CheckContinueBought();
         CheckMainGameState();
         CheckCurrentScene();
         CheckMaxLevelReached();
         CheckLastRecordSaved();
           
     }


    /// <summary>
    /// Runs the reset only when the version key is missing, then writes 1 so later launches skip
    /// it; the ResetDamageVersion property is not touched here.
    /// </summary>
    private void CheckResetDamage()
    {
        if (!PlayerPrefs.HasKey("ResetDamageVersion"))
        {
            ResetDamage();
            PlayerPrefs.SetInt("ResetDamageVersion",1);
        }
    }

    /// <summary>
    /// An absent key counts as saved (true); a stored value counts as true only when it is exactly
    /// 1.
    /// </summary>
    private void CheckLastRecordSaved()
    {
        if (PlayerPrefs.HasKey("LastRecordSaved"))
        {
            LastRecordSaved = PlayerPrefs.GetInt("LastRecordSaved") == 1;
        }
        else
        {
            LastRecordSaved = true;
        }
    }

    private void CheckDamage()
    {
        if (PlayerPrefs.HasKey("Damage"))
        {
            Damage = PlayerPrefs.GetFloat("Damage");
           
        }
        else
        {
            Damage = 0;   
        }
    }

    /// <summary>
    /// The previous best is read only when the MaxLevelReached key exists, so both keys are
    /// expected to be written together, as FixMaxLevelReached does.
    /// </summary>
    private void CheckMaxLevelReached()
    {
        if (PlayerPrefs.HasKey("MaxLevelReached"))
        {
            MaxLevelReached = PlayerPrefs.GetInt("MaxLevelReached");
            MaxPrevLevelReached = PlayerPrefs.GetInt("MaxPrevLevelReached");
        }
        else
        {
            MaxLevelReached = 0;
            MaxPrevLevelReached = 0;
        }
    }

    /// <summary>
    /// Reverses FixCurrentTimer: the stored string is parsed to a long and decoded with
    /// DateTime.FromBinary. The active flag comes from a separate key, and any value above 0 counts
    /// as active. With no timer key both properties keep their defaults, false and
    /// DateTime.MinValue.
    /// </summary>
    private void CheckGameOverTimer()
     {
         if (PlayerPrefs.HasKey("GameOverTimer"))
         {
             GameOverTimerActive = PlayerPrefs.GetInt("GameOverTimerActive")>0;
             GameOverTimerDateTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("GameOverTimer")));
         }
         else
         {
             
         }
     
     }
     /// <summary>
     /// With no stored key, CurrentLevel keeps its current value, which is 0 on a fresh component.
     /// </summary>
     private void CheckCurrentLevelNumber()
     {
         if (PlayerPrefs.HasKey("CurrentLevel"))
         {

             CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
             Debug.Log("Current level " + CurrentLevel);
         }
         else
         {
            
         }
     }

     private void CheckTutorialShowed()
     {
         if (PlayerPrefs.HasKey("TutorialShowed"))
         {
             TutorialShowed = PlayerPrefs.GetInt("TutorialShowed");
             Debug.Log("Current TutorialShowed " + TutorialShowed);
         }
         else
         {
             TutorialShowed = 0;
         }
     }

     private void CheckContinueBought()
     {
         if (PlayerPrefs.HasKey("ContinueBought"))
         {
             ContinueBought = PlayerPrefs.GetInt("ContinueBought");
             Debug.Log("ContinueBought " + ContinueBought);
         }
         else
         {

         }
     }
    
     /// <summary>
     /// The saved state is matched against enum member names. A string that matches no member
     /// leaves State at its default, NewGame.
     /// </summary>
     private void CheckMainGameState()
     {
        

         if (PlayerPrefs.HasKey("MainGameState"))
         {
             string state = PlayerPrefs.GetString("MainGameState");

             Debug.Log(state);
             if (state == MainGameState.NewGame.ToString())
             {
                 State = MainGameState.NewGame;
             }
             else if (state == MainGameState.GamePlay.ToString())
             {
                 State = MainGameState.GamePlay;
                 // GamePlay and GameOver both reload the level that was being played;
                 // PlayerPrefs.GetInt returns 0 when that key is missing.
                 CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
             }
             else if (state == MainGameState.GameOver.ToString())
             {
                 State = MainGameState.GameOver;
                 CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
             }          
         }
         else
         {
             // On a first run NewGame is written straight away, so the key exists on the next
             // launch.
             State = MainGameState.NewGame;
             FixCurrentState();
           
         }
     }

    private void CheckCurrentScene()
    {
        if (Application.loadedLevelName == "MenuScene")
        {
        }
    }

    /// <summary>
    /// PlayerPrefs cannot hold a long, so the time is stored as the string form of
    /// DateTime.ToBinary, which CheckGameOverTimer parses back.
    /// </summary>
    public void FixCurrentTimer(bool isActive)
    {
        GameOverTimerDateTime = DateTime.Now;
        GameOverTimerActive = isActive;
        PlayerPrefs.SetString("GameOverTimer", GameOverTimerDateTime.ToBinary().ToString());
        PlayerPrefs.SetInt("GameOverTimerActive", isActive? 1:0);
    }

    public void FixCurrentState()
    {
        PlayerPrefs.SetString("MainGameState", State.ToString());
    }

    public void FixCurrentLevel()
    {
        PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);
    }

    public void FixCurrentContinueBought()
    {
        PlayerPrefs.SetInt("ContinueBought", ContinueBought);
    }

    public void FixTutorialShowed()
    {
        PlayerPrefs.SetInt("TutorialShowed",TutorialShowed);
    }


    /// <summary>
    /// ScoreLabel may not exist yet when this runs from Init during Awake, hence the null check
    /// before the label is cleared.
    /// </summary>
    public void ResetDamage()
    {
        if (ScoreLabel.Instance != null)
        {
            ScoreLabel.Instance.SetValue(0);
        }
        
        Damage = 0;
        PlayerPrefs.SetFloat("Damage", 0);
    }

    public void FixDamage(float damage)
    {
        Debug.Log(damage*100);
        // The input is scaled by 100 before it is added, e.g. damage = 1.5 adds 150. The label
        // shows the rounded total.
        Damage += damage*100;
        if (ScoreLabel.Instance != null)
        {
            ScoreLabel.Instance.SetValue(Mathf.RoundToInt(Damage));
        }
        
        // The running total is written on every hit, so progress survives even if the game is
        // closed mid-level.
        PlayerPrefs.SetFloat("Damage", Damage);
    }

    /// <summary>
    /// Writes both bests together, which keeps the two keys consistent for CheckMaxLevelReached.
    /// </summary>
    public void FixMaxLevelReached()
    {
        PlayerPrefs.SetInt("MaxLevelReached", MaxLevelReached);
        PlayerPrefs.SetInt("MaxPrevLevelReached", MaxPrevLevelReached);
    }

    public void FixLastRecordSaved( bool saved)
    {
        LastRecordSaved = saved;
        PlayerPrefs.SetInt("LastRecordSaved",LastRecordSaved? 1 :0);
    }
}

/// <summary>
/// Values are persisted by their names via ToString, so renaming a member makes existing saves fall
/// back to NewGame.
/// </summary>
public enum MainGameState
{
    NewGame,
    GamePlay,
    GameOver
}
