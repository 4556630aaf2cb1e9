/*
 * Drives one monster that walks left, takes colour-typed bullet hits and dies. Update runs a
 * three-state machine: run moves at Speed; damaged nearly stops for DamagedIdleInterval seconds
 * and then returns to run; die reports the kill, spawns death effects and destroys the object.
 * OnTriggerEnter routes contacts: bullet hits go through PrepareDamage, which lowers Health,
 * consumes bullet damage, adds score through MainGameStateManager and picks the next state.
 * Touching the game-over object ends the game, and the danger object starts a colour-pulse
 * warning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class MonsterBehavior : MonoBehaviour
{
    public float Health;
    public float Speed = 1;
    public ProgressBar ProgressBar;

    public IAmMonster Monster;
    public MonsterState State;
    public Color MyColor;
    public Animator MyAnimator;
    private float DamagedStartTime;
    float DamagedIdleInterval =1;

    public bool FlickDirection = false;

    /// <summary>
    /// Gives the monster colour that counts as a match for each bullet type. Any non-Air type used
    /// against a monster needs an entry, or the dictionary lookup in PrepareDamage throws.
    /// </summary>
    public static Dictionary<BulletType, Color> BulletColorAccordance = new Dictionary<BulletType, Color>()
    {
        { BulletType.Fire, Color.red },
        { BulletType.Earth,Color.green },
        { BulletType.Water, Color.blue }

    }; 

	// Use this for initialization
	void Start ()
	{
        // The run clip is chosen by comparing MyColor with red, blue and green; any other colour
        // starts no clip.
        MyAnimator = GetComponent<Animator>();
        if (MyAnimator != null)
        {
            if (MyColor == Color.red)
            {
                MyAnimator.Play("RedRun");
            }
            if (MyColor == Color.blue)
            {
                MyAnimator.Play("BlueRun");
            }
            if (MyColor == Color.green)
            {
                MyAnimator.Play("GreenRun");
            }
        }
        // The bar starts full, with the starting Health passed as both arguments.
        ProgressBar.Init(Health,Health);
    }
	
	// Update is called once per frame
	void Update () {
	   if (State == MonsterState.run)
	   {
           transform.Translate(new Vector3(-Speed*Time.deltaTime, 0, 0));
	   }
       else if (State == MonsterState.damaged)
	    {
            // Dividing by 1000 leaves the monster almost still while it is stunned by a hit.
            transform.Translate(new Vector3(-Speed*Time.deltaTime / 1000, 0, 0));

	        if (Health <= 0)
	        {
	            State = MonsterState.die;
	        }

           // Each hit resets DamagedStartTime, so with the 1-second interval a monster hit again
           // while stunned stays stopped until one second after the latest hit.
           if (Time.time > DamagedIdleInterval + DamagedStartTime)
            {
                if (MyColor == Color.red)
                {
                    MyAnimator.Play("RedRun");
                }
                if (MyColor == Color.blue)
                {
                    MyAnimator.Play("BlueRun");
                }
                if (MyColor == Color.green)
                {
                    MyAnimator.Play("GreenRun");
                }
                State = MonsterState.run;
            }
	    }
       else  if (State == MonsterState.die)
	    {
            // This branch reports the kill, shows the death effect and spawns the death sound
            // (only when sound is on) before destroying the object, so Update does not run again
            // for this monster.
            GameplayManager.Instance.MonsterKilled(gameObject);
            BulletsManager.Instance.ShowDeath(transform.position,MyColor,Monster.Type);
            if (AudioController.Instance.SoundEnabled)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("DeadAudio"), new Vector3(0, 0, -100), Quaternion.identity);
                go.GetComponent<DeadAudio>().Type = Monster.Type;
            }
          
            Destroy(gameObject);

	    }
	}



    void OnTriggerEnter(Collider col)
    {
        // Bullets are detected through a child object named "Collider", so the Bullet component is
        // looked up on its parent.
        if (col.gameObject.name == "Collider")
        {
           var bullet = col.gameObject.transform.parent.GetComponent<Bullet>();
            if (bullet != null)
            {

                float damage = bullet.Damage;
                float totalDamage;
                PrepareDamage(bullet.Type, damage, out totalDamage);

                // A bullet survives only if its damage is greater than what this monster absorbed;
                // it then carries the remainder on and its particle effect shrinks.
                if (bullet.Damage <= totalDamage)
                {
                    bullet.NeedDelete = true;
                }
                else
                {
                    bullet.Damage -= totalDamage;

                    col.gameObject.GetComponentInParent<ParticleSystem>().startSize -= 2;
                    col.gameObject.GetComponentInParent<ParticleSystem>().emissionRate -= 20;
                }
          
            }
            else
            {

            }
        }
        else if (col.gameObject.name == "GameOverObject")
        {
            GameplayManager.Instance.GameOver(true);
        }
        else if (col.gameObject.name == "DangerObject")
        {
            // Started by name, so the pulse runs until the coroutine is stopped or the object is
            // destroyed.
            StartCoroutine("Flick");
            WarningSound.Instance.PlayWarning();
        }
    }


    /// <summary>
    /// Every 0.1 s the green and blue channels move together by 0.2 while red stays fixed.
    /// Direction flips once green reaches 1 or drops to 0, so the sprite swings between its red
    /// tint and a lighter, whiter tone.
    /// </summary>
    public IEnumerator Flick()
    {
        while (true)
        {
            if (FlickDirection)
            {
                var clr = GetComponent<SpriteRenderer>().color;
                GetComponent<SpriteRenderer>().color = new Color(clr.r, clr.g + 0.2f, clr.b + 0.2f);
                if (GetComponent<SpriteRenderer>().color.g >= 1)
                {
                    FlickDirection = false;
                }
            }
            else
            {
                var clr = GetComponent<SpriteRenderer>().color;
                GetComponent<SpriteRenderer>().color = new Color(clr.r, clr.g - 0.2f, clr.b - 0.2f);
                if (GetComponent<SpriteRenderer>().color.g <= 0)
                {
                    FlickDirection = true;
                }
            }
                
            yield return new WaitForSeconds(0.1f);
        }
        
    }

    /// <summary>
    /// Air hits any colour at full strength, and so does a matching colour; a mismatched bullet
    /// removes only half its damage from Health. Example of a mismatch: Health 10 and damage 8 give
    /// totalDamage 8 and leave Health 6, so the bullet is used up. Health 3 and damage 8 give
    /// totalDamage 3 and Health 0, so the bullet continues with 5.
    /// </summary>
    private void PrepareDamage(BulletType type,float damage,out float totalDamage)
    {
        BulletsManager.Instance.InstantiateExplosion(transform.position, type);
        bool sameColor = false;
        var initHealth = Health;
        if (type == BulletType.Air)
        {
            if (Health <= damage)
            {
                totalDamage = Health;
                
            }
            else
            {
                totalDamage = damage;
            }
            Health -= totalDamage;
        }
        else
        {
            sameColor = MyColor == BulletColorAccordance[type];
            if (sameColor)
            {
                if (Health <= damage)
                {
                    totalDamage = Health;
                }
                else
                {
                    totalDamage = damage;
                }
                Health -= totalDamage;
            }
            else
            {

                if (Health <= 0.5f*damage)
                {
                    totalDamage = Health;
                }
                else
                {
                    totalDamage = damage;
                }

                if (Health <= 0.5f*damage)
                {
                    Health = 0;
                   
                }
                else
                {
                    Health -= 0.5f*damage;
                } 
            }
        }

        // The score counts health actually lost, doubled for a colour match. Example: a matching
        // hit of 4 gives FixDamage(8), which adds 800. Air hits leave sameColor false and are
        // never doubled.
        MainGameStateManager.Instance.FixDamage(sameColor?2*(initHealth-Health):initHealth-Health);

        if (Health <= 0)
        {
            State = MonsterState.die;
        }
        else
        {
            ProgressBar.SetNewValue(Health);
            // A surviving monster switches to the stand clip and restarts its stun timer.
            State = MonsterState.damaged;
            DamagedStartTime = Time.time;
            if (MyColor == Color.red)
            {
                MyAnimator.Play("RedStand");
            }
            if (MyColor == Color.blue)
            {
                MyAnimator.Play("BlueStand");
            }
            if (MyColor == Color.green)
            {
                MyAnimator.Play("GreenStand");
            }
        }
    }

    /// <summary>
    /// Only sets the state; the kill report, effects and Destroy happen on the next Update.
    /// </summary>
    public void SelfDestroy()
    {
        State = MonsterState.die;
    }
}
