using UnityEngine;

public class SpawnPlace : MonoBehaviour
{
    void Start()
    {
        Vector3 vec = transform.position;
        // Moves the spawn point to the world position of the screen's right edge.
        vec.Set(Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, 0)).x, gameObject.transform.position.y, gameObject.transform.position.z);
        transform.position = vec;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
