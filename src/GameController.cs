using UnityEngine;

public class GameController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reloads the current scene, resetting every object that lives in it.
    /// </summary>
    public void RestartLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
