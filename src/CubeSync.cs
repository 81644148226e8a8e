/*
 * Start spawns a checkerboard of floor tiles from the serialized rows in myIntArray, copies those
 * rows into the array_pos grid and hands that same grid object to every PlayerCube, so all cubes
 * read and write one board. A swipe arrives through MoveCubes, which orders the cubes so the one
 * furthest along the swipe moves first and starts each cube's MoveCube coroutine; after a short
 * wait it counts one turn if any cube moved. Update checks whether every Player-tagged cube sits
 * on a marker and then runs Victory once, which scores stars and opens the win popup.
 */
using CnControls;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;


public class CubeSync : MonoBehaviour
{
    public int _count;

    private static CubeSync instance;

    /// <summary>
    /// Returns the cached object, else the first CubeSync found in the scene, else a new GameObject
    /// carrying one, so callers get an object even when none is placed in the scene.
    /// </summary>
    public static CubeSync Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(CubeSync)) as CubeSync;
            }
            if (instance == null)
            {
                instance = new GameObject("CubeSync").AddComponent(typeof(CubeSync)) as
               CubeSync;
                Debug.Log(
               "Could not locate an Ads object. Ads was generated automatically.");
            }
            return instance;
        }
        private set
        {
        }
    }


    [Serializable]
    public class MultiDimensionalInt
    {
        /// <summary>
        /// Unity does not serialize int[,], so the level is authored as an array of rows; row index
        /// i becomes world x and entry index j becomes world z.
        /// </summary>
        public int[] intArray;
    }

    public int cur_level;

    public int[,] matrix_level = new int[5,5];
    public bool consentValue;

    public Text txt_turn;

    public int turn;
    /// <summary>
    /// turn_tmp is raised by each PlayerCube whose MoveCube moved at least one cell; MoveCubes
    /// turns any nonzero value into a single turn and clears it.
    /// </summary>
    public int turn_tmp;
    public int turn_best;
    public int cur_stars;

    public GameObject[] cubes;

    public PlayerCube[] pl_cube;

    public GameObject marker;

    public float speed;

    public GameObject[] level_cube;

    public bool move;
    public bool isMove;

    public bool isMenu;

    public void UpdateArrayPos(PlayerCube _cu)
    {
        for (int i = 0; i < array_pos.Length; i++)
        {
            int ww = 0;
            for (var x = i; x < array_pos.Length; x++)
            {
                ww++;
            }

        }

        for (int i = 0; i < array_pos.Length; i++)
        {
            int ww = 0;
            for (var x = i; x < array_pos.Length; x++)
            {
                ww++;
            }

        }

    }

    public IEnumerator MoveCubes(Vector2 vec)
    {
        if (won)
            yield break;
        
        if (isMenu)
            yield break;

        isMove = true;

        // The double loop swaps whenever the outer cube is further right, which leaves cubes
        // ordered by x from largest to smallest; e.g. x values 1, 3, 2 end as 3, 2, 1. The leading
        // cube then frees its cell before the ones behind test theirs.
        if (vec.x > 0)
        {
            for (int i = 0; i < cubes.Length; i++)
            {
                for (int k = 0; k < cubes.Length; k++)
                {
                    if (cubes[i].transform.position.x > cubes[k].transform.position.x)
                    {
                        GameObject h = cubes[i];
                        cubes[i] = cubes[k];
                        cubes[k] = h;
                    }
                }
            }

            for (int i = 0; i < cubes.Length; i++)
            {
                pl_cube[i].MoveCube(vec);
                StartCoroutine(cubes[i].GetComponent<PlayerCube>().MoveCube(vec));
            }
        }

        // Same ordering reversed: smallest x first, since that cube leads a leftward move.
        if (vec.x < 0)
        {
            for (int i = 0; i < cubes.Length; i++)
            {
                for (int k = 0; k < cubes.Length; k++)
                {
                    if (cubes[i].transform.position.x < cubes[k].transform.position.x)
                    {
                        GameObject h = cubes[i];
                        cubes[i] = cubes[k];
                        cubes[k] = h;
                    }
                }
            }

            for (int i = 0; i < cubes.Length; i++)
            {
                pl_cube[i].MoveCube(vec);
                StartCoroutine(cubes[i].GetComponent<PlayerCube>().MoveCube(vec));
            }
        }

        // Moves along +y in swipe space run along world z, so ordering uses z.
        if (vec.y > 0)
        {
            for (int i = 0; i < cubes.Length; i++)
            {
                for (int k = 0; k < cubes.Length; k++)
                {
                    if (cubes[i].transform.position.z > cubes[k].transform.position.z)
                    {
                        GameObject h = cubes[i];
                        cubes[i] = cubes[k];
                        cubes[k] = h;
                    }
                }
            }

            for (int i = 0; i < cubes.Length; i++)
            {
                pl_cube[i].MoveCube(vec);
                StartCoroutine(cubes[i].GetComponent<PlayerCube>().MoveCube(vec));
            }
        }

        if (vec.y < 0)
        {
            for (int i = 0; i < cubes.Length; i++)
            {
                for (int k = 0; k < cubes.Length; k++)
                {
                    if (cubes[i].transform.position.z < cubes[k].transform.position.z)
                    {
                        GameObject h = cubes[i];
                        cubes[i] = cubes[k];
                        cubes[k] = h;
                    }
                }
            }

            for (int i = 0; i < cubes.Length; i++)
            {
                pl_cube[i].MoveCube(vec);
                StartCoroutine(cubes[i].GetComponent<PlayerCube>().MoveCube(vec));
            }
        }

        // Waits before clearing isMove and reading turn_tmp, so Update skips the victory check and
        // cubes can report movement in between.
        yield return new WaitForSeconds(0.1f);
        isMove = false;

        if (turn_tmp > 0)
        {
            turn++;
            GetComponent<AudioSource>().Play();

            turn_tmp = 0;
        }
    }

    public MultiDimensionalInt[] myIntArray;

    /// <summary>
    /// Cell codes: 1 is open floor a cube may enter, 0 blocks, 2 holds a cube. Cubes stop on 0 or
    /// 2.
    /// </summary>
    public int[,] array_pos;

    /// <summary>
    /// Tile kind alternates like a checkerboard: level_cube[1] where i and j have equal parity,
    /// level_cube[0] otherwise; e.g. (0,0) and (1,1) get 1, (0,1) gets 0. Only cells with value 1
    /// get a tile.
    /// </summary>
    public void CreateLevel()
    {
        for (int i = 0; i < myIntArray.Length; i++)
        {
            for (int j = 0; j < myIntArray[i].intArray.Length; j++)
            {
                if (myIntArray[i].intArray[j] == 1)
                {
                    int rnd = 0;

                    if (i % 2 == 0)
                    {
                        if (j % 2 == 0)
                        {
                            rnd = 1;
                        }

                        if (j % 2 != 0)
                        {
                            rnd = 0;
                        }
                    }

                    if (i % 2 != 0)
                    {
                        if (j % 2 == 0)
                        {
                            rnd = 0;
                        }

                        if (j % 2 != 0)
                        {
                            rnd = 1;
                        }
                    }

                    GameObject go = Instantiate(level_cube[rnd]);
                    go.transform.position = new Vector3(i, 0, j);
                    go.transform.parent = this.gameObject.transform;
                }
            }
        }
    }

    private GameObject[] tmpcube;

    public GameObject[] players;

    void Start()
    {
        CreateLevel();
        // Sized from row 0, so every row needs the same length and myIntArray must not be empty.
        array_pos = new int[myIntArray.Length, myIntArray[0].intArray.Length];

        for (var i = 0; i < myIntArray.Length; i++)
        {
            for (var j = 0; j < myIntArray[i].intArray.Length; j++)
            {
                array_pos[i, j] = myIntArray[i].intArray[j];
            }
        }

        markers = GameObject.FindGameObjectsWithTag("Marker");

        pl_cube = FindObjectsOfType<PlayerCube>();
        cubes = new GameObject[pl_cube.Length];

        for (int i = 0; i < pl_cube.Length; i++)
        {
            cubes[i] = pl_cube[i].gameObject;
            pl_cube[i].UpdatePosArray();
            // From here the cube holds the same array object as CubeSync, so a cell written
            // through either is seen by both.
            pl_cube[i].array_pos = array_pos;
        }

        players = GameObject.FindGameObjectsWithTag("Player");
    }

    public GameObject[] markers;

    public Vector3 vec_orbit;

    public Vector3 vec_cam;

    void FixedUpdate()
    {
    }

    public GameObject panel_win;

    int players_on_marker;

    void Update()
    {
        txt_turn.text = turn + "";
        
        if (!isMove)
        {
            players_on_marker = 0;
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i].GetComponent<PlayerCube>().onMarker == true)
                {
                    players_on_marker++;
                }
            }

            if (players_on_marker == players.Length)
            {
                Victory();
            }

            players_on_marker = 0;
        }
    }

    public bool won;

    IEnumerator Win()
    {
        // With turn_best 5: 11 or more turns give 1 star, 6 to 10 give 2, 5 or fewer give 3; each
        // later test overrides the earlier one.
        if (turn > (turn_best * 2))
        {
            cur_stars = 1;
        }

        if (turn <= (turn_best * 2))
        {
            cur_stars = 2;
        }

        if (turn <= turn_best)
        {
            cur_stars = 3;
        }

        panel_win.SetActive(true);
        yield return new WaitForSeconds(0.25f);

        FindObjectOfType<PopupStars>().OnWin();
    }

    public void Victory()
    {
        // won also stops MoveCubes, so after the first victory no further moves or win coroutines
        // start.
        if (won)
            return;

        Debug.Log("win");
        StartCoroutine(Win());
        won = true;
    }

    void Awake()
    {
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
    }
}
