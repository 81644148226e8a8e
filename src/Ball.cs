/*
 * Reads input in Update and moves the 2D rigidbody with it in FixedUpdate; Cancel reloads the
 * current scene.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public float speed;
    public float _force;
    Rigidbody2D _body;
    Vector2 _vec;
    Vector3 _vec3;
    Vector2 velocity;

    void Start()
    {
        _body = GetComponent<Rigidbody2D>();
        velocity = new Vector2(1.75f, 1.1f);
     }
     
    void Update()
    {
        // Speed is added to the vertical axis, so with no input the body still drifts upward.
        _vec = Vector2.right * Input.GetAxis("Horizontal") + Vector2.up * (speed + Input.GetAxis("Vertical"));

        if (Input.GetButton("Cancel"))
        {
            Application.LoadLevel(Application.loadedLevel);
        }
    }

    private void FixedUpdate()
    {
        _body.MovePosition(_body.position + _vec * _force * Time.fixedDeltaTime);
    }
}
