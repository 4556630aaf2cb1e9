using UnityEngine;

/// <summary>
/// Where the player's move reaches the game: a match fires its bullet only while canMove.
/// </summary>
public class GameManager : MonoBehaviour {
	public static GameManager Instance;
	public bool canMove = true;

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// A match of tileCount tiles of one element (0 air, 1 fire, 2 earth, 3 water) at pos.
	/// </summary>
	public void TilesMatched (int tileCount, Vector3 pos, int type) {
		if (canMove) {
			BulletsManager.Instance.Shoot (tileCount, pos, type);
		}
	}
}
