using UnityEngine;
using System.Collections.Generic;


public class Turn: MonoBehaviour
{
    private float _axis_x;
    public Rigidbody _body2d;
    public float speed;

    private Vector3 fp; //First touch position
    private Vector3 lp; //Last touch position
    private float dragDistance; //minimum distance for a swipe to be registered
    public bool hinge;
    private List<Vector3> touchPositions = new List<Vector3>();

    void Start()
    {
        _body2d = GetComponent<Rigidbody>();
        // Screen.height is an int, so this truncates: 1920 pixels gives 384, 1001 gives 200.
        dragDistance = Screen.height * 20 / 100; //dragDistance is 20% height of the screen
    }

    void Update()
    {
        _axis_x = Input.GetAxis("Horizontal");
        if (_body2d != null)
        {
            // Left times -1 is right, so a positive axis pushes right.
            _body2d.AddForce(Vector3.left * speed * _axis_x * -1); //Speed de-synced with Framespersecond
        }

        
        if (Input.GetKey(KeyCode.Space))
        {
            if (_body2d != null)
            {
                _body2d.AddForce(Vector3.up * speed);

            }
        }

        foreach (var touch in Input.touches){ //for every touch
            if(touch.phase == TouchPhase.Began){
                touchPositions.Add (touch.position);
            }
            if(touch.phase == TouchPhase.Ended && touchPositions.Count > 0){
                // Index 0 is the earliest Began since the last Ended, from any finger; the Count
                // check keeps this off an empty list.
                fp = touchPositions[0];
                lp = touch.position; //need the last position to tell where the finger went
                touchPositions.Clear();

                if (Mathf.Abs (lp.x - fp.x) > dragDistance || Mathf.Abs (lp.y - fp.y) > dragDistance) { //start and endpoint have to be far away
                    if (Mathf.Abs (lp.x - fp.x) > Mathf.Abs (lp.y - fp.y)) { //check if the swipe is more horizontal or vertical
                        if (lp.x > fp.x) {
                                // The push grows with screen height: speed 5 on a 1920-pixel
                                // screen gives 1920, against at most 5 from the arrow keys.
                                _body2d.AddForce(Vector3.right * speed * dragDistance);
                            Debug.Log ("Right Swipe");
                            }else{ //Left swipe
                                _body2d.AddForce(Vector3.left * speed * dragDistance);
                            Debug.Log("Left Swipe");
                            }
                        }else{ //Vertical swipe
                            if (lp.y > fp.y) {
                                Debug.Log("Up Swipe");
                            }else{
                                Debug.Log("Down Swipe");
                            }
                        }
                    }
                }
            }
        }
    }
