/*
 * Spawns projectile, explosion and skull death prefabs for four elements and three skull colours.
 * Shoot plays the shot sound and turns a numeric element code into one of the four Shoot methods.
 * Each Shoot method picks the big prefab when more than one tile is given and scales its damage
 * from the tile count. Instance is set in Awake, so callers may use it from Start onward, and
 * Shoot also needs AudioController.Instance to be set already.
 */
using UnityEngine;

public class BulletsManager : MonoBehaviour {
	public GameObject FirePrefab;//red
	public GameObject WaterPrefab;//blue
	public GameObject AirPrefab;//green
    public GameObject EarthPrefab;//yellow

	public GameObject BigFirePrefab;//red
	public GameObject BigWaterPrefab;//blue
	public GameObject BigAirPrefab;//green
	public GameObject BigEarthPrefab;//yellow

	public static BulletsManager Instance;

	public AudioSource ShootSound;

	public GameObject FireExplosion;
	public GameObject WaterExplosion;
	public GameObject AirExplosion;
    public GameObject EarthExplosion;

	public GameObject GreenSkull;
	public GameObject RedSkull;
	public GameObject BlueSkull;

	public GameObject BigGreenSkull;
	public GameObject BigRedSkull;
	public GameObject BigBlueSkull;

	public GameObject MiddleGreenSkull;
	public GameObject MiddleRedSkull;
	public GameObject MiddleBlueSkull;

	// Use this for initialization
	void Awake () {

		Instance = this;
	}
	
	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Element codes are 0 for air, 1 for fire, 2 for earth and 3 for water. Any other value plays
	/// the sound but spawns nothing.
	/// </summary>
	public void Shoot(int tileCount, Vector3 pos, int type)
	{
		// This reads AudioController.Instance, which is only assigned in that controller's Start,
		// so calling Shoot before that throws.
		if (AudioController.Instance.SoundEnabled) {
			ShootSound.Play ();
		}

		if (type == 0) {
			ShootAir (pos, tileCount);
		}
		if (type == 1) {
			ShootFire (pos, tileCount);
		}
		if (type == 2) {
			ShootEarth (pos, tileCount);
		}
		if (type == 3) {
			ShootWater (pos, tileCount);
		}
	}

	public void ShootFire(Vector3 pos, int tileCount)
	{
		if (tileCount > 1) {
			// Every Shoot method spawns 50 units forward in z with the same rotation. A big
			// bullet's damage equals the tile count, so 3 tiles give Damage 3. The single-tile
			// branch keeps whatever Damage the prefab holds.
			Bullet bullet = ((GameObject)Instantiate (BigFirePrefab, pos + new Vector3 (0, 0, 50), Quaternion.Euler (0, -90f, 90))).GetComponent<Bullet> ();
			bullet.Damage = tileCount;
		} else {
			Instantiate (FirePrefab, pos + new Vector3 (0, 0, 50), Quaternion.Euler (0, -90f, 90));
		}
	}

	public void ShootAir(Vector3 pos, int tileCount)
	{
		if (tileCount > 1) {
			Bullet bullet = ((GameObject)Instantiate (BigAirPrefab, pos + new Vector3 (0, 0, 50), Quaternion.Euler (0, -90f, 90))).GetComponent<Bullet> ();
			// Air does a quarter of the damage per tile: 4 tiles give 1.0 and a single tile gives
			// 0.25, so air needs four times as many tiles to match the other elements.
			bullet.Damage = tileCount*0.25f;
		} else {
			Bullet bullet = ((GameObject)Instantiate (AirPrefab, pos + new Vector3 (0, 0, 50), Quaternion.Euler (0, -90f, 90))).GetComponent<Bullet> ();
			bullet.Damage = 0.25f;
		}

	}

	public void ShootEarth(Vector3 pos, int tileCount)
	{
		if (tileCount > 1) {
			Bullet bullet = ((GameObject)Instantiate (BigEarthPrefab, pos + new Vector3 (0, 0, 50), Quaternion.Euler (0, -90f, 90))).GetComponent<Bullet> ();
			bullet.Damage = tileCount;
		} else {
			Instantiate (EarthPrefab, pos + new Vector3 (0, 0, 50), Quaternion.Euler (0, -90f, 90));
		}
	}

	public void ShootWater(Vector3 pos, int tileCount)
	{
		if (tileCount > 1) {
			Bullet bullet = ((GameObject)Instantiate (BigWaterPrefab, pos + new Vector3 (0, 0, 50), Quaternion.Euler (0, -90f, 90))).GetComponent<Bullet> ();
			bullet.Damage = tileCount;
		} else {
			Instantiate (WaterPrefab, pos + new Vector3 (0, 0, 50), Quaternion.Euler (0, -90f, 90));
		}
	}

	/// <summary>
	/// Spawns at most one explosion, the one whose element matches. Any other BulletType value
	/// spawns nothing.
	/// </summary>
	public void InstantiateExplosion(Vector3 pos, BulletType bulletType)
	{
		if (bulletType == BulletType.Air) {
			Instantiate (AirExplosion, pos, Quaternion.identity);
		}
		if (bulletType == BulletType.Water) {
			Instantiate (WaterExplosion, pos, Quaternion.identity);
		}
		if (bulletType == BulletType.Fire) {
			Instantiate (FireExplosion, pos, Quaternion.identity);
		}
		if (bulletType == BulletType.Earth) {
			Instantiate (EarthExplosion, pos, Quaternion.identity);
		}
	}

	/// <summary>
	/// The colour must equal Color.red, Color.green or Color.blue exactly. Any other colour, or an
	/// unlisted monster type, shows no skull. Peon uses the Middle skull set.
	/// </summary>
	public void ShowDeath(Vector3 pos, Color color, MyMonsterType type)
	{
		if (type == MyMonsterType.MainType) {
			if (Color.red == color) {
				Instantiate (RedSkull, pos, Quaternion.identity);
			}
			if (Color.green == color) {
				Instantiate (GreenSkull, pos, Quaternion.identity);
			}
			if (Color.blue == color) {
				Instantiate (BlueSkull, pos, Quaternion.identity);
			}
		} else if (type == MyMonsterType.Biggy) {
			if (Color.red == color) {
				Instantiate (BigRedSkull, pos, Quaternion.identity);
			}
			if (Color.green == color) {
				Instantiate (BigGreenSkull, pos, Quaternion.identity);
			}
			if (Color.blue == color) {
				Instantiate (BigBlueSkull, pos, Quaternion.identity);
			}
		} else if (type == MyMonsterType.Peon) {
			if (Color.red == color) {
				Instantiate (MiddleRedSkull, pos, Quaternion.identity);
			}
			if (Color.green == color) {
				Instantiate (MiddleGreenSkull, pos, Quaternion.identity);
			}
			if (Color.blue == color) {
				Instantiate (MiddleBlueSkull, pos, Quaternion.identity);
			}
		}
	}
}
