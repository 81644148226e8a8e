/*
 * A cube on the level grid. Its cell (pos_x, pos_y) comes from its rounded world x and z, and it
 * reads and writes the board array shared with CubeSync, where its cell holds 2. MoveCube slides
 * it one cell at a time along a swipe while the next cell is open, yielding between steps so other
 * cubes can move, and reports any movement through CubeSync.turn_tmp. The mesh is detached and
 * eased toward the cube each frame, so the visible cube trails the logical one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCube : MonoBehaviour
{
    public int pos_x;
    public int pos_y;

    public int[,] array_pos = new int[4, 4];

    public bool isPlayer;

    public bool onMarker;

    public GameObject go_mesh;

    void Start()
    {
        pos_x = Mathf.RoundToInt(transform.position.x);
        pos_y = Mathf.RoundToInt(transform.position.z);

        go_mesh = GetComponentInChildren<MeshFilter>().gameObject;
        // Reparented to the root so the mesh no longer follows the cube rigidly; Update then pulls
        // it along.
        go_mesh.transform.parent = transform.root;


        array_pos[pos_x, pos_y] = 2;

        startTime = Time.time;
        journeyLength = 1.1f;
        speed = 0.01f;
    }

    float startTime;
    float journeyLength;
    [HideInInspector]
    public float speed = 0.05f;

    public Transform startMarker;
    public Transform endMarker;

    void Update()
    {
        // The lerp factor grows with time since Start: (Time.time - startTime) * 0.01 / 1.1, e.g.
        // about 0.09 after 10 s, reaching 1 at 110 s.
        float distCovered = (Time.time - startTime) * speed;

        float fractionOfJourney = distCovered / journeyLength;

        // Lerping from the mesh's current position each frame closes that fraction of the
        // remaining gap, so the mesh eases in and slows near the target.
        go_mesh.transform.position = Vector3.Lerp(go_mesh.transform.position, transform.position, fractionOfJourney);
    }

    public void NewPos()
    {
        for (var i = pos_x; i < array_pos.Length - 1; i++)
        {
            if (array_pos[pos_x + 1, pos_y] == 1)
            {
                array_pos[pos_x, pos_y] = 1;
                pos_x++;
                CubeSync.Instance.array_pos = array_pos;
            }
        }
    }

    /// <summary>
    /// Writes into both arrays; once CubeSync.Start has shared the grid they are the same object,
    /// otherwise the cube keeps its own 4x4 array.
    /// </summary>
    public void UpdatePosArray()
    {
        CubeSync.Instance.array_pos[pos_x, pos_y] = 2;
        array_pos[pos_x, pos_y] = 2;
    }

    int tmp_turn;

    public IEnumerator MoveCube(Vector2 vec)
    {
        tmp_turn = 0;

        if (vec.x > 0)
        {
            // i only bounds the step count: from pos_x 1 with 5 rows it runs i = 1..3, at most
            // three steps. pos_x itself is re-read after each step.
            for (var i = pos_x; i < CubeSync.Instance.myIntArray.Length - 1; i++)
            {
                if (array_pos[pos_x + 1, pos_y] == 1)
                {
                    // The vacated cell is freed before yielding, so a following cube started after
                    // this one can enter it.
                    array_pos[pos_x, pos_y] = 1;
                    CubeSync.Instance.array_pos[pos_x, pos_y] = 1;

                    transform.Translate(vec.x, 0, vec.y);
                    // WaitForSeconds(0) pauses until a later frame, giving other cubes' coroutines
                    // a turn between steps.
                    yield return new WaitForSeconds(0);

                    pos_x = Mathf.RoundToInt(transform.position.x);
                    pos_y = Mathf.RoundToInt(transform.position.z);

                    UpdatePosArray();
                    tmp_turn++;
                }
                else
                if (array_pos[pos_x + 1, pos_y] == 0 ||
                    array_pos[pos_x + 1, pos_y] == 2)
                {
                    break;
                }
            }
        }

        if (vec.x < 0)
        {
            // Counts down from pos_x, so at most pos_x steps, ending no lower than x = 0.
            for (var i = pos_x; i > 0; i--)
            {
                if (array_pos[pos_x - 1, pos_y] == 1)
                {
                    array_pos[pos_x, pos_y] = 1;
                    CubeSync.Instance.array_pos[pos_x, pos_y] = 1;
                    transform.Translate(vec.x, 0, vec.y);
                    yield return new WaitForSeconds(0);

                    pos_x = Mathf.RoundToInt(transform.position.x);
                    pos_y = Mathf.RoundToInt(transform.position.z);

                    UpdatePosArray();
                    tmp_turn++;
                }
                else
                if (array_pos[pos_x - 1, pos_y] == 0 ||
                    array_pos[pos_x - 1, pos_y] == 2)
                {
                    break;
                }
            }
        }

        if (vec.y > 0)
        {
            for (var i = pos_y; i < CubeSync.Instance.myIntArray.Length - 1; i++)
            {
                if (array_pos[pos_x, pos_y + 1] == 1)
                {
                    array_pos[pos_x, pos_y] = 1;
                    CubeSync.Instance.array_pos[pos_x, pos_y] = 1;
                    transform.Translate(vec.x, 0, vec.y);
                    yield return new WaitForSeconds(0);

                    pos_x = Mathf.RoundToInt(transform.position.x);
                    pos_y = Mathf.RoundToInt(transform.position.z);

                    UpdatePosArray();
                    tmp_turn++;
                }
                else
                if (array_pos[pos_x, pos_y + 1] == 0 ||
                    array_pos[pos_x, pos_y + 1] == 2)
                {
                    break;
                }
            }
        }

        if (vec.y < 0)
        {
            for (var i = pos_y; i > 0; i--)
            {
                if (array_pos[pos_x, pos_y - 1] == 1)
                {
                    array_pos[pos_x, pos_y] = 1;
                    CubeSync.Instance.array_pos[pos_x, pos_y] = 1;
                    transform.Translate(vec.x, 0, vec.y);
                    yield return new WaitForSeconds(0);

                    pos_x = Mathf.RoundToInt(transform.position.x);
                    pos_y = Mathf.RoundToInt(transform.position.z);

                    UpdatePosArray();
                    tmp_turn++;
                }
                else
                if (array_pos[pos_x, pos_y - 1] == 0
                    || array_pos[pos_x, pos_y - 1] == 2)
                {
                    break;
                }
            }
        }

        // One increment per cube per swipe, however many cells it slid.
        if (tmp_turn > 0)
        {
            CubeSync.Instance.turn_tmp++;
            tmp_turn = 0;
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Marker" && isPlayer == true)
        {
            onMarker = true;
        }
    }

    private void OnTriggerStay(Collider coll)
    {
        if (coll.tag == "Marker" && isPlayer == true)
        {
            onMarker = true;
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        if (coll.tag == "Marker" && isPlayer == true)
        {
            onMarker = false;
        }
    }

}
