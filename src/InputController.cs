/*
 * Turns a mouse drag or single-finger touch into one move: once the pointer has travelled
 * swipeMinDistance pixels from where it went down, the swipe is snapped to its dominant axis and
 * passed as a unit vector to CubeSync.MoveCubes. Clearing isSwiping at that point means one drag
 * makes one move until the pointer is pressed again.
 */
using UnityEngine;

[System.Serializable]
public class UnityEventVector2 : UnityEngine.Events.UnityEvent<Vector2> { }

public class InputController : MonoBehaviour
{
    public bool isSwiping { get; private set; }

    public float swipeMinDistance = 100;

    private Vector2 startPos;

    public UnityEventVector2 OnChangeMoveDirection;

    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            isSwiping = true;
            startPos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isSwiping = false;
        }

        if (isSwiping)
        {
            // mousePosition is a Vector3; the cast drops z.
            Vector2 swipe = (Vector2)Input.mousePosition - startPos;
            if (swipe.magnitude >= swipeMinDistance)
            {
                isSwiping = false;
                ChangeMoveDirection(swipe);
            }

        }

        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                startPos = touch.position;
                isSwiping = true;
            }
            else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Moved)
            {
                if (isSwiping)
                {
                    Vector2 swipe = touch.position - startPos;
                    if (swipe.magnitude >= swipeMinDistance)
                    {
                        isSwiping = false;
                        ChangeMoveDirection(swipe);
                    }
                }
            }
        }
    }

    void ChangeMoveDirection(Vector2 vector)
    {
        var dir = vector.normalized;

        // E.g. a swipe of (120, -40) normalizes to about (0.95, -0.32) and becomes (1, 0); equal
        // components go to the vertical branch.
        var dirA = Mathf.Abs(dir.x) > Mathf.Abs(dir.y) ?
            new Vector2(dir.x, 0).normalized :
            new Vector2(0, dir.y).normalized;

        StartCoroutine(CubeSync.Instance.MoveCubes(dirA));
    }
}
