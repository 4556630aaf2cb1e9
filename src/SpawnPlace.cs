using UnityEngine;

public class SpawnPlace : MonoBehaviour
{
    void Start()
    {
        Vector3 vec = transform.position;
        // The x value is the world position of the screen's right edge.
        vec.Set(Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, 0)).x, gameObject.transform.position.y, gameObject.transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
