/*
 * Moves a 2D rigidbody like Ball, but reads the "Hor" and "Ver" input axes and has no Cancel
 * reload; Update stores the direction and FixedUpdate applies it.
 */
using UnityEngine;

public class Ball1 : MonoBehaviour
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
        _vec = Vector2.right * Input.GetAxis("Hor") + Vector2.up * (speed + Input.GetAxis("Ver"));
    }

    private void FixedUpdate()
    {
        _body.MovePosition(_body.position + _vec * _force * Time.fixedDeltaTime);
    }
}
