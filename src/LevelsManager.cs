/*
 * Runs the level sequence and the camera that frames it. The saved level index is read in Awake,
 * and Start sets up banner ads unless the no_ads flag is saved, then builds the first level.
 * CreateLevel restarts the Restart coroutine, which swaps the level prefab, places the orbit pivot
 * and camera from CubeSync's vec_orbit and vec_cam, and, outside the menu, sweeps the pivot into
 * view. Update keeps level labels current, hides the tutorial after the first turn on level 0, and
 * spins the pivot in the menu or after a win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LevelsManager : MonoBehaviour
{
    public int no_ads;
    public Text txt_level;

    public Text txt_all_level;

    public GameObject[] levels;

    public int rnd_level;

    public GameObject go_level;

    public GameObject camera;

    public GameObject go_orbit_camera;

    bool won;
    public bool isMenu = true;

    public GameObject panel_menu;
    public GameObject panel_gameplay;
    public GameObject panel_tutorial;

    bool tutorial;

    // PLACE HERE YOUR ADS GAMEID
    string gameId = "YOUR_GAME_ID";
    public string placementId = "bannerPlacement";

    bool testMode = false;

    Coroutine bannerRoutine;

    IEnumerator ShowBannerWhenReady()
    {
        // Polls every 0.5 s; the banner shows only once the placement reports ready.
        while (!Advertisement.IsReady(placementId))
        {
            yield return new WaitForSeconds(0.5f);
        }

        Advertisement.Banner.Show(placementId);
    }

    public void NoAds()
    {
        // Stops a banner still waiting so it cannot appear after this call, then hides it and
        // saves the flag that Start reads.
        if (bannerRoutine != null)
        {
            StopCoroutine(bannerRoutine);
            bannerRoutine = null;
        }
        Advertisement.Banner.Hide(true);
        no_ads = 1;
        PlayerPrefs.SetInt("no_ads", 1);
    }

    public void PlayGame()
    {
        isMenu = false;
        CubeSync.Instance.isMenu = false;

        // Level 0 is the tutorial level: its panel shows on play and Update hides it once CubeSync
        // counts a turn.
        if (rnd_level == 0)
        {
            panel_tutorial.SetActive(true);
        }
    }

    void Awake()
    {
        if (PlayerPrefs.HasKey("rnd_level"))
        {
            rnd_level = PlayerPrefs.GetInt("rnd_level");
        }
        else
        {
            rnd_level = 0;
        }
    }
    void Start()
    {
        if (PlayerPrefs.HasKey("no_ads"))
        {
            no_ads = PlayerPrefs.GetInt("no_ads");
        }
        else
        {
            no_ads = 0;
        }

        AnalyticsEvent.GameStart();

        if (no_ads == 0)
        {
            // If the ad's GameId has been set, initialize the Advertisement system:
            Advertisement.Initialize(gameId, testMode);
            // Asynchronously wait for the Banner Ad to be ready
            bannerRoutine = StartCoroutine(ShowBannerWhenReady());
        }

        // This component's own object is treated as the camera; Restart parents it under
        // go_orbit_camera.
        camera = gameObject;

        panel_menu.SetActive(true);
        panel_gameplay.SetActive(false);

        CreateLevel();
    }

    public void SkipLevel()
    {
        // Runs before NextLevel, so the skip event carries the skipped level's index; NextLevel
        // also logs LevelComplete for it.
        AnLevelSkip();
        NextLevel();
        CreateLevel();
    }

    public void NextLevel()
    {
        AnalyticsEvent.LevelComplete(rnd_level);
        rnd_level += 1;

        // Wraps past the last prefab: with 20 levels, 19 becomes 20 and then 0. The index is saved
        // so Awake resumes here.
        if (rnd_level >= levels.Length)
        {
            rnd_level = 0;
        }

        PlayerPrefs.SetInt("rnd_level", rnd_level);
    }

    void OnApplicationQuit()
    {
        AnalyticsEvent.LevelQuit(rnd_level);
    }

    public void AnLevelSkip()
    {
        AnalyticsEvent.LevelSkip(rnd_level);
    }

    Coroutine restartRoutine;

    /// <summary>
    /// A Restart still waiting is stopped first, so quick calls make one level.
    /// </summary>
    public void CreateLevel()
    {
        if (restartRoutine != null)
        {
            StopCoroutine(restartRoutine);
        }
        restartRoutine = StartCoroutine(Restart());
    }

    IEnumerator Restart()
    {
        if (go_level != null)
        {
            Destroy(go_level.gameObject);
            go_level = null;

        }

        // The camera is detached before the pivot is moved and reattached afterwards, so it is
        // placed by vec_cam rather than carried along.
        transform.parent = null;
        yield return new WaitForSeconds(0.5f);

        go_level = Instantiate(levels[rnd_level]);
        go_level.SetActive(true);

        go_orbit_camera.transform.position = CubeSync.Instance.vec_orbit;
        transform.parent = go_orbit_camera.transform;

        transform.position = CubeSync.Instance.vec_cam;
        yield return new WaitForSeconds(0.25f);
        // Set again after the wait, because Update rotates the pivot meanwhile and that moves the
        // child camera.
        transform.position = CubeSync.Instance.vec_cam;

        if (!isMenu)
        {
            StartCoroutine(SceneRotate());
        }

        CubeSync.Instance.isMenu = isMenu;
    }

    IEnumerator SceneRotate()
    {
        // Pivot yaw steps -46, -44, ..., -2, one step per 0.01 s; after that Update, outside the
        // menu and before a win, sets it to 0.
        for (int i = 0; i < 46; i += 2)
        {
            go_orbit_camera.transform.eulerAngles = new Vector3(0, -46 +i, 0);
            yield return new WaitForSeconds(0.01f);
        }
    }

    bool start_rot;

    bool start_rot2;

    /// <summary>
    /// Menu spin starts 1.5 s after the first menu Update with a level present; start_rot keeps the
    /// coroutine from being started again each frame.
    /// </summary>
    IEnumerator StartSceneRotate()
    {
        start_rot = true;
        yield return new WaitForSeconds(1.5f);
        start_rot2 = true;
    }

    void Update()
    {
        txt_level.text = "Level " + (1 + rnd_level);
        txt_all_level.text = "Level " + (1 + rnd_level)+ "/20";

        if (go_level != null)
        {
            won = CubeSync.Instance.won;
            

            if (rnd_level == 0)
            {
                if (!tutorial)
                {
                    if (CubeSync.Instance.turn > 0)
                        tutorial = true;
                }

                if (tutorial)
                {
                    panel_tutorial.SetActive(false);
                }
            }

            if (isMenu)
            {
                if (!start_rot)
                {
                    StartCoroutine(StartSceneRotate());
                }

                if (start_rot2)
                {
                    if (camera.transform.parent != null)
                    {
                        go_orbit_camera.transform.Rotate(0, 1, 0);
                    }
                }

            }
            else
            {
                if (won)
                {
                    go_orbit_camera.transform.Rotate(0, 1, 0);
                }
                else
                {
                    go_orbit_camera.transform.eulerAngles = new Vector3(0, 0, 0);
                }
            }
        }
    }
}
