/*
 * Tilts this object from the keyboard axes plus the CnControls virtual axes: vertical input
 * changes pitch, kept between minimumVert and maximumVert, and horizontal input adds to roll
 * around z without a limit.
 */
using UnityEngine;
using CnControls;

public class MouseLook : MonoBehaviour
{
    public float sensitivityHor = 9.0f;
    public float sensitivityVert = 9.0f;

    public float minimumVert = -45.0f;
    public float maximumVert = 45.0f;

    private float _rotationX = -15;
    private float rotationY = 342;

    float _timer01;

    void Start()
    {
        _timer01 = 1;
    }

    void Update()
    {
        _timer01 += 1 * Time.deltaTime;
        if (Input.GetMouseButton(0))
        {
            _timer01 = 0;
        }

        var vert = (Input.GetAxis("Vertical") + CnInputManager.GetAxis("Vertical")) * sensitivityVert;
        // DeltaAngle maps the stored 0..360 angle to -180..180 so the clamp works; e.g. 350
        // becomes -10.
        _rotationX = Mathf.Clamp(Mathf.DeltaAngle(0, transform.localEulerAngles.x) + vert, minimumVert, maximumVert);

        var hor = (Input.GetAxis("Horizontal") + CnInputManager.GetAxis("Horizontal")) * sensitivityHor;
        float delta = transform.localEulerAngles.z + hor;

        transform.localEulerAngles = new Vector3(_rotationX, 0, delta);
    }
}
