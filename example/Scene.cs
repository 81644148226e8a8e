// The scene that the Unity editor would hold for the game, built in code and wired as the editor would
// wire it. Art is left out: meshes, sounds and particles are blank placeholders.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    public static void Build()
    {
        // The orbit point and the camera start where every level's vec_orbit and vec_cam put them,
        // (2, 0, 2) and (2, 6, -3).
        var orbit = Make("go_orbit_camera", null, 2, 0, 2);
        var camera = Make("camera", null, 2, 6, -3);
        camera.transform.eulerAngles = new Vector3(50, 0, 0);
        // While the scene is built, added behaviours get no Awake or OnEnable. The host sends
        // those to the active ones after Build returns, so the fields set below are already in
        // place when they run.
        var levels = camera.AddComponent<LevelsManager>();
        levels.go_orbit_camera = orbit;

        var canvas = Make("canvas");
        levels.txt_level = Label("txt_level", canvas);
        levels.txt_all_level = Label("txt_all_level", canvas);
        var menu = levels.panel_menu = Make("panel_menu", canvas);
        var gameplay = levels.panel_gameplay = Make("panel_gameplay", canvas);
        levels.panel_tutorial = Make("panel_tutorial", canvas);
        // Among these panels only the tutorial starts hidden. The menu and gameplay panels both
        // start active.
        levels.panel_tutorial.SetActive(false);
        var win = Make("panel_win", canvas);

        MakeButton("btn_play", menu, () => { menu.SetActive(false); gameplay.SetActive(true); levels.PlayGame(); });
        var turn = Label("txt_turn", gameplay);
        MakeButton("btn_restart_level", gameplay, Make("game_controller").AddComponent<GameController>().RestartLevel);
        MakeButton("btn_skip", gameplay, null).gameObject.AddComponent<RewardedAdsButton>();
        MakeButton("btn_no_ads", gameplay, levels.NoAds);

        var popup = win.AddComponent<PopupStars>();
        popup.stars = new[] { Make("star_1", win), Make("star_2", win), Make("star_3", win) };
        popup.text_win = new[] { "Try again", "Good", "Great", "Perfect" };
        popup.txt_win = Label("txt_win", win);
        // OK moves on a level and builds it, while restart builds the same level again. Both hide
        // the win panel first.
        popup.btn_ok = MakeButton("btn_ok", win, () => { win.SetActive(false); levels.NextLevel(); levels.CreateLevel(); }).gameObject;
        popup.btn_restart = MakeButton("btn_restart", win, () => { win.SetActive(false); levels.CreateLevel(); }).gameObject;
        popup.panel_game = gameplay;
        // The stars, both popup buttons and the win panel itself all start hidden.
        foreach (var hidden in new[] { popup.stars[0], popup.stars[1], popup.stars[2], popup.btn_ok, popup.btn_restart, win })
        {
            hidden.SetActive(false);
        }

        Make("input").AddComponent<InputController>();
        Make("push_notification").AddComponent<PushNotification>();
        Make("facebook").AddComponent<FaceB>();

        // Floor tile prefabs: active under an inactive holder, so that their clones come out active.
        var prefabs = Make("prefabs");
        var floor = new[] { Make("tile_dark", prefabs), Make("tile_light", prefabs) };
        // While the holder is inactive, Find, FindGameObjectsWithTag and FindObjectsOfType skip
        // the tiles, although each tile's own activeSelf stays true.
        prefabs.SetActive(false);
        // Each tuple gives x, z, name and whether the cube is the player. For example, level_1 has
        // one player cube on cell (1, 2) and one marker on (3, 2), both inside the 3x3 floor.
        levels.levels = new[]
        {
            Level("level_1", 1, floor, turn, win, new[] { (1, 2, "cube_a", true) }, new[] { (3, 2) }),
            Level("level_2", 2, floor, turn, win,
                new[] { (1, 1, "cube_a", true), (1, 2, "cube_b", true), (2, 3, "cube_n", false) }, new[] { (3, 2), (2, 3) }),
        };

        var tap = Make("cube_tap", null, -3, 1, 2);
        var cube = tap.AddComponent<Cube>();
        cube.audio_source = tap.AddComponent<AudioSource>();
        cube.mesh = tap.AddComponent<MeshRenderer>();
        cube.box = tap.AddComponent<BoxCollider>();
        // The particle is a child placed at the cube's own position, and it starts hidden.
        cube.particle = Make("particle", tap, -3, 1, 2);
        cube.particle.SetActive(false);

        var ball = Make("ball", null, -6, 0, 0);
        ball.AddComponent<Rigidbody2D>();
        var ballScript = ball.AddComponent<Ball>();
        ballScript.speed = 1;
        ballScript._force = 1;
        var ball1 = Make("ball1", null, -8, 0, 0);
        ball1.AddComponent<Rigidbody2D>();
        var ball1Script = ball1.AddComponent<Ball1>();
        ball1Script.speed = 1;
        ball1Script._force = 1;

        Make("cam_turn").AddComponent<CamTurn>();
        var climb = Make("cam_climb");
        climb.transform.eulerAngles = new Vector3(0, 0, 90);
        climb.AddComponent<CameraControllerz>().speed = 0.01f;
        Make("mouse_look").AddComponent<MouseLook>();
        var pusher = Make("pusher", null, 6, 0, 0);
        pusher.AddComponent<Rigidbody>();
        pusher.AddComponent<Turn>().speed = 5;
    }

    /// <summary>
    /// A 5x5 grid walled by 0 round a 3x3 floor; cubes stand at y 1 on cells (x, z), a cell's grid
    /// index as the inspector shows it, and markers on the target cells. Kept inactive.
    /// </summary>
    static GameObject Level(string name, int turnBest, GameObject[] floor, Text turn, GameObject win,
        (int x, int z, string name, bool player)[] cubes, (int x, int z)[] markers)
    {
        var level = Make(name);
        level.AddComponent<AudioSource>();
        var sync = level.AddComponent<CubeSync>();
        sync.myIntArray = new CubeSync.MultiDimensionalInt[5];
        for (int i = 0; i < 5; i++)
        {
            sync.myIntArray[i] = new CubeSync.MultiDimensionalInt { intArray = new int[5] };
            for (int j = 0; j < 5; j++)
            {
                // Rows and columns 0 and 4 are wall. Cell [0][2] gives 0 because 0 % 4 == 0, while
                // [2][3] gives 1, so indices 1 to 3 in both directions form the floor.
                sync.myIntArray[i].intArray[j] = i % 4 == 0 || j % 4 == 0 ? 0 : 1;
            }
        }
        sync.level_cube = floor;
        sync.txt_turn = turn;
        sync.panel_win = win;
        sync.turn_best = turnBest;
        // These are the same points as the scene's starting orbit point and camera.
        sync.vec_orbit = new Vector3(2, 0, 2);
        sync.vec_cam = new Vector3(2, 6, -3);

        foreach (var c in cubes)
        {
            var cube = Make(c.name, level, c.x, 1, c.z);
            cube.AddComponent<BoxCollider>();
            // The mesh is a child at the same world position as its cube.
            Make("mesh", cube, c.x, 1, c.z).AddComponent<MeshFilter>();
            var player = cube.AddComponent<PlayerCube>();
            player.pos_x = c.x;
            // The grid's second index is z, and pos_y holds it. The height is not stored.
            player.pos_y = c.z;
            player.isPlayer = c.player;
            if (c.player)
            {
                // Only player cubes are tagged, so a search for Player skips non-player cubes such
                // as cube_n.
                cube.tag = "Player";
            }
        }
        foreach (var (x, z) in markers)
        {
            var marker = Make("marker", level, x, 1, z);
            marker.tag = "Marker";
            marker.AddComponent<BoxCollider>();
        }
        // The level is built inactive, so none of its behaviours get Awake or OnEnable at scene
        // load.
        level.SetActive(false);
        return level;
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        // The position is set after the parent, so x, y and z are world coordinates. A child made
        // at (-3, 1, 2) under a parent at (-3, 1, 2) sits at local (0, 0, 0).
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static Text Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static Button MakeButton(string name, GameObject parent, UnityAction onClick)
    {
        var button = Make(name, parent).AddComponent<Button>();
        // A null action, as for btn_skip, leaves the button with no listener.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }
}
