using UnityEngine;

public class CameraControllerz : MonoBehaviour
{
    public float speed;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Translate uses local axes, so the object climbs along its own up direction.
        transform.Translate(Vector3.up * speed);
    }
}
