using UnityEngine;

public class CamTurn : MonoBehaviour
{
    public Vector3 _rot;
    float _timer01;

    // Use this for initialization
    void Start()
    {
        _timer01 = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Holding the button resets the timer every frame, so the turn pauses only while pressed.
        _timer01 += 1 * Time.deltaTime;
        if (Input.GetMouseButton(0))
        {
            _timer01 = 0;
        }
        if (_timer01 > 0)
            transform.Rotate(0, 0.25f, 0);
    }
}
