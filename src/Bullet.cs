using UnityEngine;

public class Bullet : MonoBehaviour {
    public BulletType Type;
    public bool NeedDelete = false;
	public float Speed = 0.5f;
	public float Damage = 1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves right along x at Speed units per second and removes itself past x = 100.
		transform.position += new Vector3 (Time.deltaTime * Speed,0,0);
		if (transform.position.x > 100f) NeedDelete = true;

		if (NeedDelete) {
			DestroyImmediate (gameObject);
		}
	}
}
